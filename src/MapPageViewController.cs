/*
 * Drives the map's level buttons. Init enables the colliders of buttons up to the unlocked level
 * and hides their sprites, and UnlockLevels does the same for all of them. A button's object is
 * passed to ChangeScene, which reads the level from the object's name, stops the background, plays
 * effects, shows a blocking layer and loads that level's scene three seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using BubbleUniversal;
using UnityEngine.Events;

public class MapPageViewController : BaseView {

    public BgController bgController;
    public Transform container;
    public Transform btnContainer;
    public RectTransform handTap;

    public Particle2DSystem functionSprkle;

    private int m_unLockLevel = 1;

    public void Init() {

        m_unLockLevel = UnlockManager.instance.GetUnlockMapLevel();
        // Unlocking everything raises the level to 7, the highest button index the loops visit.
        if (UnlockManager.instance.GetUnlockAllLevel()) {
            m_unLockLevel = 7;
        }

        // Children 1 to 7 are visited and child 0 is left alone; GetChild throws when btnContainer
        // has fewer than 8 children.
        for (int i = 1; i < 8; i++) {
            Transform btn = btnContainer.GetChild(i);
            if (btn != null) {
                if (i <= m_unLockLevel) {
                    btn.GetComponent<BoxCollider2D>().enabled = true;
                    // Unlocked buttons keep an active collider and a hidden sprite, while locked
                    // ones keep their sprite and lose the collider.
                    btn.GetComponent<SpriteRenderer>().enabled = false;
                } else {
                    btn.GetComponent<BoxCollider2D>().enabled = false;
                }
            }
        }
    }

    public void UnlockLevels() {
        for (int i = 1; i < 8; i++) {
            Transform btn = btnContainer.GetChild(i);
            if (btn != null) {
                btn.GetComponent<BoxCollider2D>().enabled = true;
                btn.GetComponent<SpriteRenderer>().enabled = false;
            }
        }
    }

    public void ChangeScene(GameObject go) {
        // The level number is whatever follows the first five characters, so a name such as
        // "abcde3" gives 3; a name of five or fewer characters, or a non-numeric rest, makes this
        // throw.
        int _level = int.Parse(go.name.Substring(5));
        Debug.Log("ChangeScene " + _level);
        if (_level > 0) {
            bgController.Stop();
            handTap.gameObject.SetActive(false);
            functionSprkle.transform.position = go.transform.position;
            functionSprkle.Play();
            BlockLayer.Show("BlockLayer2", true);
            AudioManager.Instance.PlaySoundEffect("UI/button_press");
            AudioManager.Instance.PlaySoundEffect("Map/" + _level, 0.5f);
            StartCoroutine(DelayChangeScene(_level));
        }
    }

    public void ClickStore() {
        AudioManager.Instance.PlaySoundEffect("Map/8");
    }

    /// <summary>
    /// The wait lets the effects and sounds play before the "Level{n}" scene is loaded.
    /// </summary>
    private IEnumerator DelayChangeScene(int level) {
        yield return new WaitForSeconds(3f);
        Loading.Create(string.Format("Level{0}", level), 0);
    }


    /// <summary>
    /// Levels 1 to 5 get fixed targets and any other level targets the origin; with localScale.x =
    /// 1, level 1 gives x = 5.76 − 3.84 = 1.92. The container then scales to 1.5 and moves over one
    /// second.
    /// </summary>
    private void ZoomIn(int level) {
        Vector3 _targetPos = Vector3.zero;
        if (level == 1) {
            _targetPos = new Vector3((5.76f * transform.localScale.x) - (0.64f * 6), 0);
        } else if (level == 2) {
            _targetPos = new Vector3((5.76f * transform.localScale.x) - (0.64f * 6), 2.5f);
        } else if (level == 3) {
            _targetPos = new Vector3(-(5.76f * transform.localScale.x) + (0.64f * 6), 0f);
        } else if (level == 4) {
            _targetPos = new Vector3(-(5.76f * transform.localScale.x) + (0.64f * 6), 2.5f);
        } else if (level == 5) {
            _targetPos = new Vector3((5.76f * transform.localScale.x) - (0.64f * 6), -2.5f);
        }

        container.DOScale(1.5f, 1f);
        container.DOLocalMove(_targetPos, 1f);
    }

    public void StopClickStore() {
    }
}
