/*
 * A decorating popup for the captured photos. It shows the four pictures, switches the active tool
 * bar and scrolls it, lets the player draw while the color bar is showing, and places draggable
 * stickers that are removed when dropped outside rangeCollider. Pressing OK captures the area
 * between lb and rt with the models and the OK button hidden, then closes the popup. On close,
 * completion progress is saved and a PhotoPopUp opens with that capture.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class PhotoDesignPopUp : BasePopUp
{
    public RectTransform secondContent;
    public RectTransform colorIcons;
    public Transform stickerContainer1;
    public Transform stickerContainer2;
    public RenderTexturePainter drawPaint;
    public BoxCollider2D rangeCollider;
    public Particle2DSystem particle;
    public Image[] photos;

    private Texture2D m_designTexure;
    /// <summary>
    /// Pen colors chosen by the numeric suffix in ChangeColor; suffix N maps to entry N-1, so the
    /// valid suffixes are 1 to 20.
    /// </summary>
    Color32[] drawColors = new Color32[] {
        new Color32(0xff, 0xc6, 0x46, 0xff),
        new Color32(0xa9, 0xe9, 0x41, 0xff),
        new Color32(0x36, 0xd8, 0x22, 0xff),
        new Color32(0xaf, 0x8e, 0xff, 0xff),
        new Color32(0x33, 0x85, 0xd2, 0xff),
        new Color32(0x47, 0xc4, 0x79, 0xff),
        new Color32(0xc4, 0x82, 0x47, 0xff),
        new Color32(0xa2, 0xb7, 0xff, 0xff),
        new Color32(0xa0, 0x5f, 0xff, 0xff),
        new Color32(0xff, 0x83, 0x91, 0xff),
        new Color32(0xf9, 0x36, 0x3e, 0xff),
        new Color32(0x60, 0xdc, 0xff, 0xff),
        new Color32(0x6f, 0x16, 0xd2, 0xff),
        new Color32(0x1E, 0xad, 0x82, 0xff),
        new Color32(0xcb, 0x38, 0xc8, 0xff),
        new Color32(0x77, 0xdb, 0xab, 0xff),
        new Color32(0xf5, 0x7e, 0xaa, 0xff),
        new Color32(0xd6, 0x7a, 0xcb, 0xff),
        new Color32(0xe8, 0x1f, 0x83, 0xff),
        new Color32(0xbe, 0x65, 0x42, 0xff),
    };

    public RectTransform[] barIcons;
    public RectTransform lb;
    public RectTransform rt;

    protected override void OnUnlockContents(){
        foreach(var icon in barIcons){
            // Passing true also reaches inactive buttons, so bars that are not showing get
            // unlocked too.
            foreach(var button in icon.GetComponentsInChildren<ToolIconButton>(true)){
                button.Unlock(false);
            }
        }
    }

    protected override void OnShow(){
        base.OnShow();
        ShowSecondBar(barIcons[0]);
        AudioManager.Instance.PlaySoundEffect ("lv5/7", 1, 0);
    }

    public void LoadPictures(Texture2D[] photosTexture){
        // Nothing is loaded unless the counts match exactly; a partial array leaves every photo
        // unchanged.
        if(this.photos.Length != photosTexture.Length)
            return;
        for(int i=0; i<photosTexture.Length; i++){
            var tex = photosTexture [i];
            photos [i].sprite = Sprite.Create (tex, new Rect (0, 0, tex.width, tex.height), Vector2.one * 0.5f);
            photos [i].SetNativeSize ();
            // Scales each photo to 234 units tall; a native height of 468 gives scale 0.5.
            photos [i].transform.localScale = Vector3.one * 234 / (photos [i].transform as RectTransform).sizeDelta.y;
        }
    }

    /// <summary>
    /// Scrolls by half the viewport width, clamped at 0. With a 600-wide parent, x = -200 would
    /// become 100, so it is clamped to 0.
    /// </summary>
    public void TurnLeft(RectTransform content){
        float width = (content.parent as RectTransform).sizeDelta.x;
        content.DOKill();
        float x = content.anchoredPosition.x + width / 2;
        if(x > 0) x = 0;
        content.DOAnchorPosX(x, 0.5f);
    }

    public void TurnRight(RectTransform content){
        float width = (content.parent as RectTransform).sizeDelta.x;
        content.DOKill();
        float x = content.anchoredPosition.x - width / 2;
        // The lower limit keeps the content's right edge inside the viewport. With content 1500
        // wide and viewport 600, the minimum is -900, so -600 moves to -900 and goes no further.
        if(x < -content.sizeDelta.x + width) x = -content.sizeDelta.x + width;
        content.DOAnchorPosX(x, 0.5f);
    }

    public void ShowSecondBar(RectTransform bar){
        // Pressing the bar that is already showing does nothing, so it does not replay the
        // slide-in.
        if(secondContent.childCount > 0 && secondContent.GetChild(0) == bar){
            return;
        }
        ClearSecondBarContent();
        bar.gameObject.SetActive(true);
        bar.SetParent(secondContent);
        bar.localScale = Vector3.one;
        bar.anchoredPosition = new Vector2(bar.sizeDelta.x * 0.3f, 0);
        // secondContent takes the bar's width, which gives TurnRight the bounds it clamps against.
        secondContent.sizeDelta = new Vector2(bar.sizeDelta.x, secondContent.sizeDelta.y);
        secondContent.anchoredPosition = Vector2.zero;
        bar.DOKill();
        bar.DOAnchorPosX(0, 1f).SetDelay(0.1f).SetEase(Ease.OutBack);
    }

    void ClearSecondBarContent(){
        if(secondContent.childCount > 0){
            var child = secondContent.GetChild(0) as RectTransform;
            child.SetParent(transform);
            // Bars are parked off-screen and kept, not destroyed, so ShowSecondBar can bring them
            // back later.
            child.anchoredPosition = new Vector2(2000, 2000);
            child.gameObject.SetActive(false);
        }
    }

    void Update(){
        // Drawing happens only while IapPopUp.Instance is null and the color bar is the one
        // showing.
        if(IapPopUp.Instance == null && secondContent.childCount > 0
                && secondContent.GetChild(0) == colorIcons){
            if(Input.GetMouseButton(0)){
                drawPaint.Drawing(Input.mousePosition);
            }else if(Input.GetMouseButtonUp(0)){
                drawPaint.EndDraw();
            }
        }
    }

    public void ChangeColor(GameObject go){
        // The tool is chosen by the text after the last underscore in the button name: "-1"
        // selects the colorful line, and "X_3" selects drawColors[2]. A suffix that is not a
        // number makes int.Parse throw.
        var suffix = go.name.Substring(go.name.LastIndexOf("_") + 1);
        if (suffix == "-1") {
            drawPaint.paintType = RenderTexturePainter.PaintType.DrawColorfulLine;
        } else {
            drawPaint.paintType = RenderTexturePainter.PaintType.DrawLine;
            drawPaint.penColor = drawColors[int.Parse(suffix) - 1];
        }
        GamePageManager.gamePageInstance.PlayGeneralRandomSound ();
    }

    public void AddDecoration1(GameObject go){
        // A suffix of 0 clears every sticker in this container and a positive one adds a sticker;
        // a negative one does nothing.
        var index = int.Parse(go.name.Substring(go.name.LastIndexOf("_") + 1));
        if(index > 0){
            AddStickers(stickerContainer1, go);
        }else if(index == 0){
            for(int i=0; i< stickerContainer1.childCount; i++){
                Destroy(stickerContainer1.GetChild(i).gameObject);
            }
        }
    }

    public void AddDecoration2(GameObject go){
        var index = int.Parse(go.name.Substring(go.name.LastIndexOf("_") + 1));
        if(index > 0){
            AddStickers(stickerContainer2, go);
        }else if(index == 0){
            for(int i=0; i< stickerContainer2.childCount; i++){
                Destroy(stickerContainer2.GetChild(i).gameObject);
            }
        }
    }

    public void AddStickers(Transform stickerContainer, GameObject go){
        // Each container holds at most 20 stickers; past that, only the error sound plays.
        if(stickerContainer.childCount < 20){
            GamePageManager.gamePageInstance.PlayGeneralRandomSound ();
            var image = go.transform.Find ("Icon").GetComponent<Image> ();
            var sticker = new GameObject (image.sprite.name);
            sticker.transform.parent = stickerContainer;
            var x = Random.Range (-1.8f, 1.8f);
            var y = Random.Range (-1.8f, 1.8f);
            // Placed at random within ±1.8 local units of the container center.
            sticker.transform.localPosition = new Vector3 (x, y, 0);
            sticker.transform.localScale = Vector3.one; 
            sticker.layer = LayerMask.NameToLayer("UI");

            var sr = sticker.AddComponent<SpriteRenderer> ();
            sr.sprite = image.sprite;
            sr.sortingLayerName = "UI";
            sr.sortingOrder = 5;
            var collider = sticker.AddComponent<BoxCollider2D>();
            collider.isTrigger = true;
            var drager = sticker.AddComponent<SpriteDrag> ();
            drager.dragRayCastMask = 1 << LayerMask.NameToLayer("UI");
            drager.dropRayCastMask = 1 << LayerMask.NameToLayer("UI");
            drager.dragCheckUGUI = false;
            drager.dragOffsetZ = -1;
            drager.isDragOriginPoint = true;
            drager.dragOffset = new Vector2(-0.25f, 0.25f);
            drager.OnEndDragAction += (SpriteDrag drag) =>
            {
                drag.transform.localScale = Vector3.one;
                // Keeps the sticker only if its point hits rangeCollider on the DecorateRangeLayer
                // mask.
                var overlap = Physics2D.OverlapPointAll(drag.transform.position, 1 << LayerMask.NameToLayer("DecorateRangeLayer"));
                bool isIn = false;
                foreach(var item in overlap){
                    if(item == rangeCollider){
                        isIn = true;
                        break;
                    }
                }
                if(!isIn){
                    var stickerTransform = drag.transform;
                    // The SpriteDrag is removed first so the shrinking sticker can no longer be
                    // grabbed before it is destroyed.
                    Destroy(drag);
                    stickerTransform.DOScale(Vector3.zero, 0.5f).SetEase(Ease.InBack).OnComplete(() => Destroy(stickerTransform.gameObject));
                }
            };
            drager.OnDragAction += (SpriteDrag drag) =>
            {
                var overlap = Physics2D.OverlapPointAll(drag.transform.position, 1 << LayerMask.NameToLayer("DecorateRangeLayer"));
                bool isIn = false;
                foreach(var item in overlap){
                    if(item == rangeCollider){
                        isIn = true;
                        break;
                    }
                }
                if(!isIn){
                    // Outside the range, the scale is changed every frame by a sine of the frame
                    // count, which makes the sticker wobble as a warning.
                    var value = Mathf.Sin(Time.frameCount) * 0.1f;
                    drager.transform.localScale += new Vector3(value, value, 1);
                }else{
                    drag.transform.localScale = Vector3.one;
                }
            };
            PlayParticle(sticker.transform.position);

        }else{
            AudioManager.Instance.PlaySoundEffect ("UI/Error", 1f, 0.2f);
        }
    }

    public void ClearAll(){
        drawPaint.ClearCanvas ();
        for (int i = 0; i < stickerContainer1.childCount; i++) {
            Destroy (stickerContainer1.GetChild (i).gameObject);
        }
        for (int i = 0; i < stickerContainer2.childCount; i++) {
            Destroy (stickerContainer2.GetChild (i).gameObject);
        }
    }

    public void OnClickOK(){
        StartCoroutine (SetTexture ());
    }

    System.Collections.IEnumerator SetTexture(){
        // The corner positions are converted to screen points before anything is hidden for the
        // capture.
        var scLB = Camera.main.WorldToScreenPoint (lb.position);
        var scRT = Camera.main.WorldToScreenPoint (rt.position);

        // The models and the OK button are hidden for one frame so they are left out of the
        // capture, then shown again afterwards.
        CameraPageManager.Instance.viewController.ShowParticularSprite (false);
        this.container.Find("OK").gameObject.SetActive (false);
        yield return new WaitForEndOfFrame ();

        // Any previous design capture is destroyed before a new one is made.
        Texture2D.DestroyImmediate (this.m_designTexure, false);

        int width = (int)(scRT.x - scLB.x);
        int height = (int)(scRT.y - scLB.y);
        m_designTexure = new Texture2D (width, height, TextureFormat.RGB24, false);
        m_designTexure.ReadPixels (new Rect (scLB.x, scLB.y, width, height), 0, 0, false);
        m_designTexure.Apply ();

        // The models and the button are restored only after ReadPixels has run, so the hidden
        // frame is what gets captured.
        CameraPageManager.Instance.viewController.ShowParticularSprite (true);
        this.container.Find("OK").gameObject.SetActive (true);
        yield return new WaitForEndOfFrame ();

        Close ();
    }

    void PlayParticle(Vector3 pos){
        if(particle != null){
            particle.transform.position = pos;
            particle.Play();
        }
    }

    protected override void OnClose(){
        base.OnClose();
        ShowDownloadPopUp();
    }

    /// <summary>
    /// Saves progress, then hands the captured texture to the new PhotoPopUp and sets it to show
    /// the design.
    /// </summary>
    private void ShowDownloadPopUp(){
        UnlockManager.instance.SaveLvCompleteCount ();
        UnlockManager.instance.SetMapLevel(6);
        PhotoPopUp popup = Show<PhotoPopUp>("PhotoPopUp");
        popup.m_designTexture = this.m_designTexure;
        popup.isShowDesignPhoto = true;
    }
}
