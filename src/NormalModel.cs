/*
 * Dresses a model whose clothing slots each have a sprite renderer. Each Change method builds a
 * path from a folder and index, starts a coroutine to load the sprite into that slot's renderer,
 * and shows the slot, while an index of 0 or below hides it. The isPlayEffect flag controls two
 * things together: storing the index in the slot's field and playing a sparkle at the slot through
 * the game page instance. Calling with false changes what is shown but leaves the stored index
 * unchanged.
 */
using DG.Tweening;
using UnityEngine;

public class NormalModel : BaseView {
    public SpriteRenderer hair;
    public SpriteRenderer shirt;
    public SpriteRenderer pant;
    public SpriteRenderer shoe;
    public SpriteRenderer sock;

    public SpriteRenderer dress;
    public SpriteRenderer necklace;

    /// <summary>
    /// 0表该类型的饰品没有选择
    /// </summary>
    public int m_shirtIdx = 0;
    /// <summary>
    /// 裤子的号码. 0表该类型的饰品没有选择
    /// </summary>
    public int m_pantIdx = 0;
    /// <summary>
    /// 袜子的号码. 0表该类型的饰品没有选择
    /// </summary>
    public int m_sockIdx = 0;
    /// <summary>
    /// 鞋子的号码. 0表该类型的饰品没有选择
    /// </summary>
    public int m_shoeIdx = 0;
    /// <summary>
    /// 连衣裙的号码. 0表该类型的饰品没有选择
    /// </summary>
    public int m_dressIdx = 0;
    /// <summary>
    /// 项链的号码. 0表该类型的饰品没有选择
    /// </summary>
    public int m_neclaceIdx = 0;

    private void Awake() {
    }

    public void ChangeShirt(int idx, bool isPlayEffect = true) {
        // The index is stored only when the effect plays, so a call with false leaves m_shirtIdx
        // at its earlier value even though the sprite changes.
        if (isPlayEffect) {
            m_shirtIdx = idx;
        }

        if (idx > 0) {
            // For example, idx 3 loads "level7/shirt/3.png".
            string _path = string.Format("level7/shirt/{0}.png", idx);
            StartCoroutine(LoadSpriteAndReplace(_path, shirt, null));
            shirt.gameObject.SetActive(true);

            if (isPlayEffect) {
                GamePageManager.gamePageInstance.PlaySelectionSparkleParticle(shirt.transform.position);
            }
        } else {
            // Any index of 0 or below hides the slot, and no sprite is loaded.
            shirt.gameObject.SetActive(false);
        }
    }
    public void ChangePant(int idx, bool isPlayEffect = true) {
        if (isPlayEffect) {
            m_pantIdx = idx;
        }

        if (idx > 0) {
            // Same pattern as ChangeShirt, using the bottoms folder for the pant renderer.
            string _path = string.Format("level7/bottoms/{0}.png", idx);
            StartCoroutine(LoadSpriteAndReplace(_path, pant, null));
            pant.gameObject.SetActive(true);

            if (isPlayEffect) {
                GamePageManager.gamePageInstance.PlaySelectionSparkleParticle(pant.transform.position);
            }
        } else {
            pant.gameObject.SetActive(false);
        }
    }
    public void ChangeSock(int idx, bool isPlayEffect = true) {
        if (isPlayEffect) {
            m_sockIdx = idx;
        }

        if (idx > 0) {
            // Same pattern, using the sock folder; with a false flag m_sockIdx keeps its earlier
            // value.
            string _path = string.Format("level7/sock/{0}.png", idx);
            StartCoroutine(LoadSpriteAndReplace(_path, sock, null));
            sock.gameObject.SetActive(true);

            if (isPlayEffect) {
                GamePageManager.gamePageInstance.PlaySelectionSparkleParticle(sock.transform.position);
            }

        } else {
            sock.gameObject.SetActive(false);
        }

    }
    public void ChangeShoes(int idx, bool isPlayEffect = true) {
        if (isPlayEffect) {
            m_shoeIdx = idx;
        }
        if (idx > 0) {
            // Shoes load from the shoes folder, with the index stored in m_shoeIdx.
            string _path = string.Format("level7/shoes/{0}.png", idx);

            StartCoroutine(LoadSpriteAndReplace(_path, shoe, null));
            shoe.gameObject.SetActive(true);

            if (isPlayEffect) {
                GamePageManager.gamePageInstance.PlaySelectionSparkleParticle(shoe.transform.position);
            }
        } else {
            shoe.gameObject.SetActive(false);
        }
    }

    public void ChangeDress(int idx, bool isPlayEffect = true) {
        if (isPlayEffect) {
            m_dressIdx = idx;
        }

        if (idx > 0) {
            // Dress sprites come from the dress folder; this slot is handled on its own, and other
            // slots are not hidden here.
            string _path = string.Format("level7/dress/{0}.png", idx);

            StartCoroutine(LoadSpriteAndReplace(_path, dress, null));
            dress.gameObject.SetActive(true);

            if (isPlayEffect) {
                GamePageManager.gamePageInstance.PlaySelectionSparkleParticle(dress.transform.position);
            }
        } else {
            dress.gameObject.SetActive(false);
        }
    }

    public void ChangeNecklace(int idx, bool isPlayEffect = true) {
        if (isPlayEffect) {
            m_neclaceIdx = idx;
        }

        if (idx > 0) {
            // Necklace sprites load from the necklace folder, and the index goes into m_neclaceIdx
            // only when the effect plays.
            string _path = string.Format("level7/necklace/{0}.png", idx);

            StartCoroutine(LoadSpriteAndReplace(_path, necklace, null));
            necklace.gameObject.SetActive(true);

            if (isPlayEffect) {
                GamePageManager.gamePageInstance.PlaySelectionSparkleParticle(necklace.transform.position);
            }
        } else {
            necklace.gameObject.SetActive(false);
        }

    }
}
