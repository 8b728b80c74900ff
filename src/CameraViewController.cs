/*
 * Runs the camera step: two dressed-up models swing in, the player drags a coin into a slot, and
 * that arms the camera button. Each press captures the screen area between lbPos and rtPos into a
 * texture and shows it in an animated photo layer. The photo then flies to the next markup button
 * and the texture is stored in photosTexture. CoinHoverSlot must run before TakePhoto can be
 * pressed, since it re-enables cameraBtn. When every markup button holds a photo, all captured
 * textures go to PhotoDesignPopUp.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CameraViewController : BaseView
{
    public ModelController model1;
    public ModelController model2;

    public Transform lbPos;
    public Transform rtPos;
    public Transform slotPos;

    public RectTransform photoLayer;
    public RawImage pic;
    public RectTransform[] markupButtons;
    public RectTransform okBtn;
    public RectTransform buttonContainer;
    public SpriteTouch cameraBtn;
    public SpriteDrag coinTool;

    private Vector3 photoMovePos;
    private float picWidth = 311;
    /// <summary>
    /// One slot per capture, indexed by m_curPhotoIdx; each slot is overwritten in place, and its
    /// old texture is destroyed first.
    /// </summary>
    private Texture2D[] photosTexture = new Texture2D[4];
    private int m_curPhotoIdx = 0;
    private bool isTakingPhoto = false;

    public RectTransform handTip;
    /// <summary>
    /// Only one hint sequence lives at a time; both hint methods kill it before doing anything
    /// else.
    /// </summary>
    private Sequence m_HandTipQue;

    public void HideHandTip()
    {
        m_HandTipQue.Kill();
        this.handTip.gameObject.SetActive(false);
    }

    /// <summary>
    /// The hint fades in for 0.2 s, eases to endPos over during seconds, fades out for 0.2 s and
    /// pauses 0.2 s. The default loops of -1 repeats this forever until HideHandTip kills it.
    /// </summary>
    public void ShowHandTip(Vector3 startPos, Vector3 endPos, float during, int loops = -1)
    {
        m_HandTipQue.Kill();
        this.handTip.gameObject.SetActive(true);
        // Starts fully transparent so the first DOFade has something to fade in from.
        this.handTip.GetComponentInChildren<Image>().color = new Color(1f, 1f, 1f, 0f);
        this.handTip.position = startPos;
        this.handTip.transform.SetAsLastSibling();
        m_HandTipQue = DOTween.Sequence();
        m_HandTipQue.Append(this.handTip.GetComponentInChildren<Image>().DOFade(1, 0.2f));
        m_HandTipQue.Append(this.handTip.DOMove(endPos, during).SetEase(Ease.OutSine));
        m_HandTipQue.Append(this.handTip.GetComponentInChildren<Image>().DOFade(0, 0.2f));
        m_HandTipQue.AppendInterval(0.2f);
        m_HandTipQue.SetLoops(loops, LoopType.Restart);
        m_HandTipQue.Play();
    }

    /// <summary>
    /// The camera stays disabled until the coin lands in the slot. The coin's BoxCollider2D is off
    /// while it is being dragged and comes back on once it tweens back after a miss.
    /// </summary>
    public void Init()
    {
        cameraBtn.enabled = false;
        coinTool.OnBeginDragAction += (obj) =>
        {
            obj.GetComponent<BoxCollider2D>().enabled = false;
        };
        coinTool.OnTweenBackAction += (obj) =>
        {
            obj.GetComponent<BoxCollider2D>().enabled = true;
        };

        this.model1.ShowDressup ();
        this.model2.ShowDressup ();
    }

    public void ShowModels(){
        AudioManager.Instance.PlaySoundEffect ("UI/RopeSwing", 1, 0);
        this.model1.transform.DOLocalMoveX(-4.79f, 1).SetEase (Ease.OutBack);
        this.model2.transform.DOLocalMoveX (-2.75f, 1).SetEase (Ease.OutBack);
    }

    /// <summary>
    /// Slides the coin into view. Only after that move ends does the hint start, because it reads
    /// coinTool's position as its start point.
    /// </summary>
    public void StartGame(){
        model1.RandomPlayAnimation();
        model2.RandomPlayAnimation();

        var seq = DOTween.Sequence ();
        seq.Append(coinTool.transform.DOLocalMove(new Vector3(2.18f, 0.97f), 0.5f).SetEase(Ease.OutBack));
        seq.AppendCallback(() => {
            this.ShowHandTip(coinTool.transform.position, slotPos.position, 0.5f);
        });

        AudioManager.Instance.PlaySoundEffect("lv5/1", 1f, 0);
    }

    public void TakePhoto(){
        // Blocks a second press while a capture is running, and any press once every markup button
        // has a photo.
        if(isTakingPhoto || m_curPhotoIdx >= markupButtons.Length)
            return;

        AudioManager.Instance.PlaySoundEffect("UI/button_common",1,0);
        AudioManager.Instance.PlaySoundEffect("UI/camera", 1, 0.2f);

        this.cameraBtn.transform.GetChild(0).gameObject.SetActive (false);
        // Saved before the coroutine starts so the photo's fly-out target matches the index used
        // at the time of the press.
        this.photoMovePos = this.markupButtons[m_curPhotoIdx].position;

        StartCoroutine(CreateTexture ());
    }

    private System.Collections.IEnumerator CreateTexture(){
        isTakingPhoto = true;

        // ReadPixels must run after rendering has finished, or it would read an incomplete frame
        // buffer.
        yield return new WaitForEndOfFrame ();

        Vector3 screenLBpos = Camera.main.WorldToScreenPoint (this.lbPos.position);
        Vector3 screenRTpos = Camera.main.WorldToScreenPoint(this.rtPos.position);

        // The capture size is the screen-space distance between the two corner markers; for
        // example, corners at (100, 200) and (500, 500) give a 400×300 texture.
        int width = (int)(screenRTpos.x - screenLBpos.x);
        int height = (int)(screenRTpos.y - screenLBpos.y);

        print("width = " + width + "  height = " + height);

        Texture2D texture = new Texture2D (width, height, TextureFormat.RGB24, false);
        texture.name = string.Format("TakePhoto_{0}.png", m_curPhotoIdx);
        texture.ReadPixels (new Rect (screenLBpos.x, screenLBpos.y, width, height), 0, 0, false);
        texture.Apply ();
        yield return new WaitForEndOfFrame ();

        pic.texture = texture;
        pic.SetNativeSize ();
        // Fits the preview to 311 units wide whatever the capture size; a 622-pixel-wide texture
        // gets scale 0.5.
        pic.transform.localScale = Vector3.one * picWidth / pic.mainTexture.width;
        yield return new WaitForSeconds(0.1f);

        this.photoLayer.transform.localRotation = Quaternion.Euler (Vector3.zero);
        this.photoLayer.transform.position = Vector3.zero;
        this.photoLayer.transform.localScale = Vector3.zero;
        this.photoLayer.DOScale (1, 1).SetEase (Ease.Linear);
        yield return this.photoLayer.DOLocalRotate (new Vector3 (0, 0, 360), 1, RotateMode.LocalAxisAdd).SetEase (Ease.Linear).WaitForCompletion ();
        // The clip depends on the photo index: photo 0 plays "lv5/3" and photo 3 plays "lv5/6".
        AudioManager.Instance.PlaySoundEffect(string.Format("lv5/{0}", 3 + m_curPhotoIdx),1,0);

        if(this.photosTexture [m_curPhotoIdx] != null)
            Texture2D.DestroyImmediate (this.photosTexture [m_curPhotoIdx]);
        this.photosTexture [m_curPhotoIdx] = texture;

        yield return new WaitForSeconds(3f);

        this.photoLayer.DOScale (0, 1).SetEase (Ease.Linear);
        this.photoLayer.DOLocalRotate (new Vector3 (0, 0, 720), 1, RotateMode.LocalAxisAdd).SetEase (Ease.Linear);
        yield return this.photoLayer.DOMove (photoMovePos, 1).SetEase (Ease.Linear).WaitForCompletion ();

        // Child 0 of the markup button is switched on to show that this slot now holds a photo.
        this.markupButtons[m_curPhotoIdx].GetChild(0).gameObject.SetActive (true);

        // The flag clears only after the fly-out finishes, so TakePhoto cannot start a new capture
        // while the layer is still moving.
        isTakingPhoto = false;
        m_curPhotoIdx++;

        if(m_curPhotoIdx == this.markupButtons.Length){
            yield return new WaitForSeconds(0.5f);
            this.ShowPhotoDesignPopUp ();
        }
    }

    private void ShowPhotoDesignPopUp(){
        this.buttonContainer.DOLocalMoveY(68, 0.2f).SetEase(Ease.InBack);
        PhotoDesignPopUp popup = BasePopUp.Show<PhotoDesignPopUp>("PhotoDesignPopUp");
        popup.LoadPictures(this.photosTexture);
    }

    /// <summary>
    /// Recurses through all descendants of tf, not tf itself, and puts each one on the
    /// "SaveImageLayer" layer.
    /// </summary>
    void SetChildrenLayer(Transform tf){
        for (int i = 0; i < tf.childCount; i++) {
            var child = tf.GetChild (i);
            child.gameObject.layer = LayerMask.NameToLayer ("SaveImageLayer");
            if (child.childCount > 0) {
                SetChildrenLayer (child);
            }
        }
    }

    public void ShowParticularSprite(bool visible){
        this.model1.gameObject.SetActive(visible);
        this.model2.gameObject.SetActive(visible);
    }

    /// <summary>
    /// Makes the coin a one-time drop: dragging is switched off and the hover collider is
    /// destroyed, so the trigger cannot fire again.
    /// </summary>
    public void CoinHoverSlot(SpriteCollisionTriggerTool tool){
        var drager = tool.GetComponent<SpriteDrag> ();
        drager.canDrag = false;
        tool.hoverCollider2D.enabled = false;
        Destroy(tool.hoverCollider2D);
        HideHandTip ();

        AudioManager.Instance.PlaySoundEffect ("lv5/Coin", 1, 0);

        var seq = DOTween.Sequence ();
        seq.Append (tool.transform.DOLocalMove (new Vector3(-2.06f, 0.97f), 0.1f));
        seq.AppendCallback (delegate {
            // The sorting order changes between the two moves, so only the second leg draws at
            // order 51.
            tool.GetComponent<SpriteRenderer>().sortingOrder = 51;
        });
        seq.Append(tool.transform.DOLocalMove(new Vector3(-1.5f, -0.21f), 0.4f));
        seq.AppendCallback (delegate {
            tool.gameObject.SetActive(false);
            this.cameraBtn.enabled = true;
            // Shows the same cameraBtn child that TakePhoto hides, marking the button as ready
            // again.
            this.cameraBtn.transform.GetChild(0).gameObject.SetActive (true);
            AudioManager.Instance.PlaySoundEffect ("lv5/2", 1f, 0);
        });
    }
}
