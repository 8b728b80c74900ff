/*
 * Dresses a 2D armature character from a per-model record of choices. Each public Change method
 * takes a UI GameObject, parses the number after the last underscore in its name, and calls a
 * private overload. That overload writes recordId, starts LoadTexture coroutines and swaps the
 * sprites on armature slots when each load calls back. The dress, jacket and pant overloads call
 * one another so that a dress and separates are never recorded together, and each writes its own
 * value first so the calls end. ShowDressup replays a stored record onto a model and fills in
 * default hair and a default outfit. Awake must run first, because it binds recordId, the anchors
 * and the hair slots.
 */
using Bones2D;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ModelController : BaseView
{
    public Armature armature;

    public Transform dressPos;
    public Transform jacketPos;
    public Transform pantPos;
    public Transform shoePos;
    public Transform socksPos;
    public Transform necklacePos;

    //hair
    [Header("头发")]
    public Transform hair1;
    public Transform hair1_2;
    public Transform hair2;
    public Transform hair3;
    public Transform hair4;
    public Transform hair5;
    public Transform hair6;

    /// <summary>
    /// Picks which static record this instance uses in Awake, and fills the g-number in the
    /// eyeshadow and lip paths. A value of 1 also picks default hairstyle 1; any other value picks
    /// style 5.
    /// </summary>
    public int modelId = 1;

    /// <summary>
    /// Static, so choices outlive any one ModelController, and every model with the same id shares
    /// one dictionary. Keys are the strings written by the private Change overloads.
    /// </summary>
    public static Dictionary<string, int> m_recordId1 = new Dictionary<string, int>();
    public static Dictionary<string, int> m_recordId2 = new Dictionary<string, int>();

    [Header("Makeup")]
    public Transform eyes;//眼睛

    /// <summary>
    /// An alias of one of the static dictionaries, not a copy, so writes here persist in it. It is
    /// null until Awake runs.
    /// </summary>
    public Dictionary<string, int> recordId;

    public Particle2DSystem select_particle;

    /// <summary>
    /// Its texture replaces any clothing load that returns null, and it blanks every dress sprite
    /// for dress 7.
    /// </summary>
    public Sprite transparentSprite;

    private void Awake()
    {
        // Must be resolved before the hair lookups below, which search under armature.transform.
        if (armature == null)
        {
            armature = GetComponentInChildren<Armature>();
        }
        if (modelId == 1)
        {
            recordId = m_recordId1;
        }
        else
        {
            recordId = m_recordId2;
        }

        // Anchors are bound by sibling order, so children 1 to 6 must be dress, jacket, pant,
        // shoe, socks and necklace in that order. Any values set in the Inspector are overwritten,
        // and child 0 is not used here.
        dressPos = transform.GetChild(1);
        jacketPos = transform.GetChild(2);
        pantPos = transform.GetChild(3);
        shoePos = transform.GetChild(4);
        socksPos = transform.GetChild(5);
        necklacePos = transform.GetChild(6);

        // The armature needs all seven hair slots under slots/, because ShowHair enables or
        // disables each one on every call.
        hair1 = armature.transform.Find("slots/hair1");
        hair1_2 = armature.transform.Find("slots/hair1_2");
        hair2 = armature.transform.Find("slots/hair2");
        hair3 = armature.transform.Find("slots/hair3");
        hair4 = armature.transform.Find("slots/hair4");
        hair5 = armature.transform.Find("slots/hair5");
        hair6 = armature.transform.Find("slots/hair6");
    }

    public void ChangeDress(GameObject go)
    {
        // The index is the text after the last underscore, so "dress_3" gives 3. A name with no
        // underscore is parsed whole, since LastIndexOf returns -1. int.Parse throws on text that
        // is not an integer.
        string str = go.name.Substring(go.name.LastIndexOf("_") + 1);
        int dressIndex = int.Parse(str);
        // Clamped to at least 1, because 0 is the take-off value the cascades pass. A UI object
        // can therefore never remove the dress.
        if (dressIndex <= 0)
        {
            dressIndex = 1;
        }
        ChangeDress(dressIndex);
        PlayParticle(dressPos.position);
    }
    /// <summary>
    /// Index 7 blanks all dress sprites at once and shows the separate dress7 slot. Any other index
    /// starts five loads, one per dress part, and applies each when it arrives.
    /// </summary>
    void ChangeDress(int idx)
    {
        // Recorded before any load starts, so every callback below can compare its own idx with
        // the current choice.
        recordId["dress"] = idx;
        if (idx == 7)
        {
            //空图
            armature.transform.Find("slots/dress7").gameObject.SetActive(true);
            armature.ChangeSpriteMesh("dress", transparentSprite.texture);
            armature.ChangeSpriteFrame("dress_l_1", transparentSprite.texture);
            armature.ChangeSpriteFrame("dress_l_2", transparentSprite.texture);
            armature.ChangeSpriteFrame("dress_r_1", transparentSprite.texture);
            armature.ChangeSpriteFrame("dress_r_2", transparentSprite.texture);
        }
        else
        {
            string path = $"dressup/dress/dress/{idx}.png";
            StartCoroutine(LoadTexture(path, (tx) =>
            {
                // Drops the texture if another dress was picked while it loaded, so the latest
                // choice wins whatever order the loads finish in.
                if (recordId["dress"] != idx) return;
                if (tx == null)
                {
                    // If nothing loads, the slot is blanked rather than left showing the previous
                    // dress.
                    tx = transparentSprite.texture;
                }
                armature.ChangeSpriteMesh("dress", tx);
                // Runs only after the texture loads. A late callback for a dress no longer picked
                // returns above, so it cannot hide dress7 again.
                armature.transform.Find("slots/dress7").gameObject.SetActive(false);
            }));

            string path_l1 = $"dressup/dress/dress_l_1/{idx}.png";
            StartCoroutine(LoadTexture(path_l1, (tx) =>
            {
                if (recordId["dress"] != idx) return;
                if (tx == null)
                {
                    tx = transparentSprite.texture;
                }
                armature.ChangeSpriteFrame("dress_l_1", tx);
            }));

            string path_l2 = $"dressup/dress/dress_l_2/{idx}.png";
            StartCoroutine(LoadTexture(path_l2, (tx) =>
            {
                if (recordId["dress"] != idx) return;
                if (tx == null)
                {
                    tx = transparentSprite.texture;
                }
                armature.ChangeSpriteFrame("dress_l_2", tx);
            }));

            string path_r1 = $"dressup/dress/dress_r_1/{idx}.png";
            StartCoroutine(LoadTexture(path_r1, (tx) =>
            {
                if (recordId["dress"] != idx) return;
                if (tx == null)
                {
                    tx = transparentSprite.texture;
                }
                armature.ChangeSpriteFrame("dress_r_1", tx);
            }));

            string path_r2 = $"dressup/dress/dress_r_2/{idx}.png";
            StartCoroutine(LoadTexture(path_r2, (tx) =>
            {
                if (recordId["dress"] != idx) return;
                if (tx == null)
                {
                    tx = transparentSprite.texture;
                }
                armature.ChangeSpriteFrame("dress_r_2", tx);
            }));
        }

        // Only a real dress removes separates. The take-off call with 0 skips this block, which is
        // what stops the mutual calls from repeating.
        if (idx > 0)
        {
            // ContainsKey covers a record that has no jacket entry yet, and the check for values
            // above 0 avoids reloading a jacket that is already off.
            if (recordId.ContainsKey("jacket") && recordId["jacket"] > 0)
            {
                ChangeJacket(0);
            }
            if (recordId.ContainsKey("pant") && recordId["pant"] > 0)
            {
                ChangePant(0);
            }
        }
    }

    public void ChangeJacket(GameObject go)
    {
        string str = go.name.Substring(go.name.LastIndexOf("_") + 1);
        int jacketIndex = int.Parse(str);
        if (jacketIndex <= 0)
        {
            jacketIndex = 1;
        }
        ChangeJacket(jacketIndex);
        PlayParticle(jacketPos.position);
    }
    void ChangeJacket(int idx)
    {
        // Recorded before the cascade below, so a nested ChangeDress or ChangePant reads this
        // jacket as already worn and does not call back.
        recordId["jacket"] = idx;

        // Jacket sleeve files carry a side suffix, unlike the dress folders: idx 2 loads
        // shirt_l_1/2_l_1.png.
        string path = $"dressup/shirt/shirt/{idx}.png";
        StartCoroutine(LoadTexture(path, (tx) =>
        {
            if (tx == null)
            {
                tx = transparentSprite.texture;
            }
            armature.ChangeSpriteFrame("shirt", tx);
        }));

        string path_l1 = $"dressup/shirt/shirt_l_1/{idx}_l_1.png";
        StartCoroutine(LoadTexture(path_l1, (tx) =>
        {
            if (tx == null)
            {
                tx = transparentSprite.texture;
            }
            armature.ChangeSpriteFrame("shirt_l_1", tx);
        }));

        string path_l2 = $"dressup/shirt/shirt_l_2/{idx}_l_2.png";
        StartCoroutine(LoadTexture(path_l2, (tx) =>
        {
            if (tx == null)
            {
                tx = transparentSprite.texture;
            }
            armature.ChangeSpriteFrame("shirt_l_2", tx);
        }));

        string path_r1 = $"dressup/shirt/shirt_r_1/{idx}_r_1.png";
        StartCoroutine(LoadTexture(path_r1, (tx) =>
        {
            if (tx == null)
            {
                tx = transparentSprite.texture;
            }
            armature.ChangeSpriteFrame("shirt_r_1", tx);
        }));

        string path_r2 = $"dressup/shirt/shirt_r_2/{idx}_r_2.png";
        StartCoroutine(LoadTexture(path_r2, (tx) =>
        {
            if (tx == null)
            {
                tx = transparentSprite.texture;
            }
            armature.ChangeSpriteFrame("shirt_r_2", tx);
        }));

        // A jacket forces bottoms on. Trace jacket 2 over dress 3 with pant 0: dress becomes 0 and
        // reloads as 0, then ChangePant(1) runs. Its own cascade finds dress 0 and jacket 2, so it
        // calls nothing more.
        if (idx > 0)
        {
            if (recordId.ContainsKey("dress") && recordId["dress"] > 0)
            {
                ChangeDress(0);
            }

            // Pant 1 is added only when the record already has a pant key. With no key at all, no
            // bottoms are put on.
            if (recordId.ContainsKey("pant") && recordId["pant"] < 1)
            {
                ChangePant(1);
            }
        }

    }

    public void ChangePant(GameObject go)
    {
        string str = go.name.Substring(go.name.LastIndexOf("_") + 1);
        int pantIndex = int.Parse(str);
        if (pantIndex <= 0)
        {
            pantIndex = 1;
        }
        ChangePant(pantIndex);
        PlayParticle(pantPos.position);
    }
    void ChangePant(int idx)
    {
        recordId["pant"] = idx;

        string path = $"dressup/bottoms/{idx}.png";
        StartCoroutine(LoadTexture(path, (tx) =>
        {
            if (tx == null)
            {
                tx = transparentSprite.texture;
            }
            // Bottoms use a single mesh slot, so one load covers them.
            armature.ChangeSpriteMesh("bottoms", tx);
        }));

        // Mirrors the jacket rule. Trace pant 3 with dress 2 and jacket 0: dress becomes 0 and
        // jacket becomes 1. ChangeJacket(1) then sees pant 3 already recorded and calls nothing
        // back.
        if (idx > 0)
        {
            if (recordId.ContainsKey("dress") && recordId["dress"] > 0)
            {
                ChangeDress(0);
            }
            if (recordId.ContainsKey("jacket") && recordId["jacket"] < 1)
            {
                ChangeJacket(1);
            }
        }
    }

    public void ChangeShoes(GameObject go)
    {
        string str = go.name.Substring(go.name.LastIndexOf("_") + 1);
        int shoeIndex = int.Parse(str);
        if (shoeIndex <= 0)
        {
            shoeIndex = 1;
        }
        ChangeShoes(shoeIndex);
        PlayParticle(shoePos.position);
    }
    /// <summary>
    /// Shoes have no cascade with other garments, and each side loads its own texture.
    /// </summary>
    void ChangeShoes(int idx)
    {
        recordId["shoe"] = idx;

        string path_l = $"dressup/shoe/shoes_l/{idx}.png";
        StartCoroutine(LoadTexture(path_l, (tx) =>
        {
            if (tx == null)
            {
                tx = transparentSprite.texture;
            }
            armature.ChangeSpriteFrame("shoes_l", tx);
        }));

        string path_r = $"dressup/shoe/shoes_r/{idx}.png";
        StartCoroutine(LoadTexture(path_r, (tx) =>
        {
            if (tx == null)
            {
                tx = transparentSprite.texture;
            }
            armature.ChangeSpriteFrame("shoes_r", tx);
        }));
    }

    public void ChangeNecklace(GameObject go)
    {
        string str = go.name.Substring(go.name.LastIndexOf("_") + 1);
        // Unlike the other garments, the necklace index is not clamped, so a name ending in _0
        // records and loads index 0.
        int idx = int.Parse(str);
        ChangeNecklace(idx);
        PlayParticle(necklacePos.position);
    }
    void ChangeNecklace(int idx)
    {
        recordId["necklace"] = idx;

        string path = $"dressup/necklace/{idx}.png";
        StartCoroutine(LoadTexture(path, (tx) =>
        {
            if (tx == null)
            {
                tx = transparentSprite.texture;
            }
            armature.ChangeSpriteFrame("necklace", tx);
        }));
    }

    public void ChangeSocks(GameObject go)
    {
        string str = go.name.Substring(go.name.LastIndexOf("_") + 1);
        int socksIndex = int.Parse(str);
        if (socksIndex <= 0)
        {
            socksIndex = 1;
        }
        ChangeSocks(socksIndex);
        PlayParticle(socksPos.position);
    }
    void ChangeSocks(int idx)
    {
        recordId["socks"] = idx;

        // Socks load left and right into separate mesh slots and do not interact with other
        // garments.
        string path_l = $"dressup/sock/sock_l/{idx}.png";
        StartCoroutine(LoadTexture(path_l, (tx) =>
        {
            if (tx == null)
            {
                tx = transparentSprite.texture;
            }
            armature.ChangeSpriteMesh("sock_l", tx);
        }));

        string path_r = $"dressup/sock/sock_r/{idx}.png";
        StartCoroutine(LoadTexture(path_r, (tx) =>
        {
            if (tx == null)
            {
                tx = transparentSprite.texture;
            }
            armature.ChangeSpriteMesh("sock_r", tx);
        }));
    }

    void PlayParticle(Vector3 pos)
    {
        // Unity's bool conversion treats an unassigned or destroyed system as false, so a model
        // without one skips the effect.
        if (select_particle)
        {
            select_particle.transform.position = pos;
            select_particle.Play();
        }
    }

    /// <summary>
    /// Shows exactly one hairstyle's slots and hides the rest; style 1 uses both hair1 and hair1_2.
    /// An id outside 1 to 6 changes nothing. colorIdx picks only the file, so style 3 with colour 2
    /// loads hairpage/hair/3/2.png into hair3.
    /// </summary>
    void ShowHair(int id, int colorIdx)
    {
        switch (id)
        {
            case 1:
                hair1.gameObject.SetActive(true);
                hair1_2.gameObject.SetActive(true);
                hair2.gameObject.SetActive(false);
                hair3.gameObject.SetActive(false);
                hair4.gameObject.SetActive(false);
                hair5.gameObject.SetActive(false);
                hair6.gameObject.SetActive(false);

                string path1_1 = $"hairpage/hair/1_1/{colorIdx}.png";
                StartCoroutine(LoadTexture(path1_1, (tx) =>
                {
                    // Hair callbacks pass tx through as it is, with no transparent fallback,
                    // unlike the clothing loads.
                    armature.ChangeSpriteMesh("hair1", tx);
                }));
                string path1_2 = $"hairpage/hair/1_2/{colorIdx}.png";
                StartCoroutine(LoadTexture(path1_2, (tx) =>
                {
                    armature.ChangeSpriteFrame("hair1_2", tx);
                }));
                break;
            case 2:
                hair1.gameObject.SetActive(false);
                hair1_2.gameObject.SetActive(false);
                hair2.gameObject.SetActive(true);
                hair3.gameObject.SetActive(false);
                hair4.gameObject.SetActive(false);
                hair5.gameObject.SetActive(false);
                hair6.gameObject.SetActive(false);

                string path2 = $"hairpage/hair/2/{colorIdx}.png";
                StartCoroutine(LoadTexture(path2, (tx) =>
                {
                    armature.ChangeSpriteFrame("hair2", tx);
                }));
                break;
            case 3:
                hair1.gameObject.SetActive(false);
                hair1_2.gameObject.SetActive(false);
                hair2.gameObject.SetActive(false);
                hair3.gameObject.SetActive(true);
                hair4.gameObject.SetActive(false);
                hair5.gameObject.SetActive(false);
                hair6.gameObject.SetActive(false);

                string path3 = $"hairpage/hair/3/{colorIdx}.png";
                StartCoroutine(LoadTexture(path3, (tx) =>
                {
                    armature.ChangeSpriteMesh("hair3", tx);
                }));
                break;
            case 4:
                hair1.gameObject.SetActive(false);
                hair1_2.gameObject.SetActive(false);
                hair2.gameObject.SetActive(false);
                hair3.gameObject.SetActive(false);
                hair4.gameObject.SetActive(true);
                hair5.gameObject.SetActive(false);
                hair6.gameObject.SetActive(false);

                string path4 = $"hairpage/hair/4/{colorIdx}.png";
                StartCoroutine(LoadTexture(path4, (tx) =>
                {
                    armature.ChangeSpriteMesh("hair4", tx);
                }));
                break;
            case 5:
                hair1.gameObject.SetActive(false);
                hair1_2.gameObject.SetActive(false);
                hair2.gameObject.SetActive(false);
                hair3.gameObject.SetActive(false);
                hair4.gameObject.SetActive(false);
                hair5.gameObject.SetActive(true);
                hair6.gameObject.SetActive(false);

                string path5 = $"hairpage/hair/5/{colorIdx}.png";
                StartCoroutine(LoadTexture(path5, (tx) =>
                {
                    armature.ChangeSpriteMesh("hair5", tx);
                }));
                break;
            case 6:
                hair1.gameObject.SetActive(false);
                hair1_2.gameObject.SetActive(false);
                hair2.gameObject.SetActive(false);
                hair3.gameObject.SetActive(false);
                hair4.gameObject.SetActive(false);
                hair5.gameObject.SetActive(false);
                hair6.gameObject.SetActive(true);

                string path6 = $"hairpage/hair/6/{colorIdx}.png";
                StartCoroutine(LoadTexture(path6, (tx) =>
                {
                    armature.ChangeSpriteFrame("hair6", tx);
                }));
                break;

        }

    }

    /// <summary>
    /// Rebuilds the model from recordId, so it must run after Awake. The clothing calls run in a
    /// fixed order because their cascades rewrite the record as they go.
    /// </summary>
    public void ShowDressup()
    {
        //hair
        if (recordId.ContainsKey("hairstyle") && recordId["hairstyle"] > 0)
        {
            // Colour defaults to 1 when none is recorded or the stored value is 0 or below.
            int colorIdx = 1;
            if (recordId.ContainsKey("haircolor") && recordId["haircolor"] > 0)
            {
                colorIdx = recordId["haircolor"];
            }
            ShowHair(recordId["hairstyle"], colorIdx);
        }
        else
        {
            //默认头发
            if (modelId == 1)
            {
                // With no recorded style, the default hair is shown but not written to recordId.
                ShowHair(1, 1);
            }
            else
            {
                ShowHair(5, 1);
            }
        }

        //衣服
        bool existClothe = false;
        // existClothe counts only a jacket, pant or dress above 0. Accessories and makeup do not
        // prevent the default outfit.
        if (recordId.ContainsKey("jacket") && recordId["jacket"] > 0)
        {
            existClothe = true;
            ChangeJacket(recordId["jacket"]);
        }
        if (recordId.ContainsKey("pant") && recordId["pant"] > 0)
        {
            existClothe = true;
            ChangePant(recordId["pant"]);
        }
        if (recordId.ContainsKey("dress") && recordId["dress"] > 0)
        {
            existClothe = true;
            // A dress wins over separates: jacket and pant are taken off and recorded as 0 before
            // the dress is applied.
            ChangeJacket(0);
            ChangePant(0);
            ChangeDress(recordId["dress"]);
        }
        else
        {
            // With no dress, index 0 is applied to reset the dress slots. A 0 triggers no cascade,
            // so the jacket and pant just applied stay.
            ChangeDress(0);
        }

        if (!existClothe)
        {
            //默认服装
            recordId["jacket"] = 1;
            // Trace of the default outfit: jacket 1 and pant 6 are recorded, then ChangeDress(1)
            // sees both above 0 and calls ChangeJacket(0) and ChangePant(0). The record ends as
            // dress 1, jacket 0, pant 0.
            recordId["pant"] = 6;
            recordId["dress"] = 1;
            ChangeDress(recordId["dress"]);
        }


        //socks
        if (recordId.ContainsKey("socks") && recordId["socks"] >= 0)
        {
            // Accessories are replayed at 0 too, because the check is >= 0, while makeup below is
            // replayed only above 0.
            ChangeSocks(recordId["socks"]);
        }
        //shoe
        if (recordId.ContainsKey("shoe") && recordId["shoe"] >= 0)
        {
            ChangeShoes(recordId["shoe"]);
        }
        //necklace
        if (recordId.ContainsKey("necklace") && recordId["necklace"] >= 0)
        {
            ChangeNecklace(recordId["necklace"]);
        }
        //eyebrow
        if (recordId.ContainsKey("eyebrow") && recordId["eyebrow"] > 0)
        {
            // A stored 0 is not replayed for any makeup, so that slot keeps whatever texture it
            // already has.
            ChangeEyebrow(recordId["eyebrow"]);
        }
        //eyes
        if (recordId.ContainsKey("eyes") && recordId["eyes"] > 0)
        {
            ChangeEyes(recordId["eyes"]);
        }
        //eyeshadow
        if (recordId.ContainsKey("eyeshadow") && recordId["eyeshadow"] > 0)
        {
            ChangeEyeshadow(recordId["eyeshadow"]);
        }
        //blush
        if (recordId.ContainsKey("blush") && recordId["blush"] > 0)
        {
            ChangeBlush(recordId["blush"]);
        }
        //lip
        if (recordId.ContainsKey("lip") && recordId["lip"] > 0)
        {
            ChangeLip(recordId["lip"]);
        }
    }

    public void ChangeEyebrow(GameObject go)
    {
        string str = go.name.Substring(go.name.LastIndexOf("_") + 1);
        // Makeup indices are not clamped, so a name ending in _0 records and loads 0.png.
        int idx = int.Parse(str);
        ChangeEyebrow(idx);
    }

    void ChangeEyebrow(int idx)
    {
        recordId["eyebrow"] = idx;
        string path = $"makeup/eyebrow/{idx}.png";
        StartCoroutine(LoadTexture(path, (tx) =>
        {
            // Makeup callbacks have no null fallback; tx goes to the slot as returned.
            armature.ChangeSpriteMesh("eyebrow", tx);
        }));
    }

    public void ChangeEyes(GameObject go)
    {
        string str = go.name.Substring(go.name.LastIndexOf("_") + 1);
        int idx = int.Parse(str);
        ChangeEyes(idx);
    }

    void ChangeEyes(int idx)
    {
        recordId["eyes"] = idx;
        string path = $"makeup/eyes/{idx}.png";
        StartCoroutine(LoadTexture(path, (tx) =>
        {
            armature.ChangeSpriteFrame("eyes", tx);
        }));
    }

    public void ChangeEyeshadow(GameObject go)
    {
        string str = go.name.Substring(go.name.LastIndexOf("_") + 1);
        int idx = int.Parse(str);
        ChangeEyeshadow(idx);
    }

    void ChangeEyeshadow(int idx)
    {
        recordId["eyeshadow"] = idx;
        // Eyeshadow files are split per model: model 2 with idx 4 loads
        // makeup/eyeshadow/g2/eyeshadow_s/4.png. The s and x textures go to separate meshes.
        string path_s = $"makeup/eyeshadow/g{modelId}/eyeshadow_s/{idx}.png";
        StartCoroutine(LoadTexture(path_s, (tx) =>
        {
            armature.ChangeSpriteMesh("eyeshadow_s", tx);
        }));
        string path_x = $"makeup/eyeshadow/g{modelId}/eyeshadow_x/{idx}.png";
        StartCoroutine(LoadTexture(path_x, (tx) =>
        {
            armature.ChangeSpriteMesh("eyeshadow_x", tx);
        }));
    }

    public void ChangeBlush(GameObject go)
    {
        string str = go.name.Substring(go.name.LastIndexOf("_") + 1);
        int idx = int.Parse(str);
        ChangeBlush(idx);
    }

    void ChangeBlush(int idx)
    {
        recordId["blush"] = idx;
        string path = $"makeup/blush/{idx}.png";
        StartCoroutine(LoadTexture(path, (tx) =>
        {
            armature.ChangeSpriteFrame("blush", tx);
        }));
    }
    public void ChangeLip(GameObject go)
    {
        string str = go.name.Substring(go.name.LastIndexOf("_") + 1);
        int idx = int.Parse(str);
        ChangeLip(idx);
    }

    void ChangeLip(int idx)
    {
        recordId["lip"] = idx;
        // Lip files are split per model under the side folder: model 1 with idx 3 loads
        // makeup/lip/lip_s/g1/3.png.
        string path_s = $"makeup/lip/lip_s/g{modelId}/{idx}.png";
        StartCoroutine(LoadTexture(path_s, (tx) =>
        {
            armature.ChangeSpriteMesh("g1_mouth2_s", tx);
        }));
        string path_x = $"makeup/lip/lip_x/g{modelId}/{idx}.png";
        StartCoroutine(LoadTexture(path_x, (tx) =>
        {
            armature.ChangeSpriteMesh("g1_mouth2_x", tx);
        }));
    }

    public void RandomPlayAnimation()
    {
        // Looks for the controller on the armature's own GameObject. Without one, the call does
        // nothing.
        ModelAnimationController animationController = armature.GetComponent<ModelAnimationController>();
        if (animationController != null)
        {
            animationController.RandomPlayAnimation();
        }
    }
}
