/*
 * Runs a dress-up memory game over seven levels: a target outfit is shown on a board for a few
 * seconds, the model is then put in decoy clothes, and the player rebuilds the outfit from short
 * icon lists before it is scored. Control passes from StartGame to ShowWelcome, StartLevel,
 * ShowTargetModel, ShowNotFitClothes and ShowLevelBench. Once ShowResultBoard is started (it is
 * public and not started within this class), control goes on to NextLevel with ShowLevelUp, or to
 * TryAgain; both call StartLevel again. The target ids and id lists are the state shared along
 * this path: a target id of 0 marks a category the level leaves out, and each id list holds
 * exactly the icons offered, which always include the target. Timing runs through coroutines and
 * DOTween sequences, so most steps start the next only after their tweens or waits finish.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;

public class MemoryViewController : BaseView {
    public MemoryUIController uiController;
    /// <summary>
    /// Bench children 0 to 5 are the category groups for dress, shirt, pant, shoe, sock and
    /// necklace, in that order, as the Clone* methods and ShowLevelBench use them.
    /// </summary>
    public RectTransform bench;
    public Transform container;
    public NormalModel model;

    public SpriteRenderer backBoard;
    public Transform textBoard;
    /// <summary>
    /// Each target indicator has child 0, the item shown while memorising, and child 1, the right
    /// or wrong mark shown when scored; ShowFlashEffect plays the first Particle2DSystem found
    /// under it.
    /// </summary>
    public Transform shirtBtn;
    public Transform pantBtn;
    public Transform dressBtn;
    public Transform sockBtn;
    public Transform shoeBtn;
    public Transform necklaceBtn;
    public Sprite rightSp;
    public Sprite wrongSp;
    /// <summary>
    /// Played by both ShowWelcome and ShowLevelUp as their label starts to grow.
    /// </summary>
    public Particle2DSystem endLevelParticle;

    /// <summary>
    /// Current level, 1 to 7; StartLevel, ShowLevelBench and ShowLevelUp branch on it, and
    /// NextLevel stops raising it at 7.
    /// </summary>
    int m_level = 1;

    /// <summary>
    /// Target item per category for the current level; 0 means the category is not used this level,
    /// and every show, decoy and score step skips it.
    /// </summary>
    int m_targetShirtId;
    int m_targetPantId;
    int m_targetDressId;
    int m_targetSockId;
    int m_targetShoeId;
    int m_targetNecklaceId;

    /// <summary>
    /// Ids offered in each category's icon list for the level, filled by RandomTargertId;
    /// CloneIcons builds one icon per entry in this order.
    /// </summary>
    List<int> m_shirtIdList = new List<int>();
    List<int> m_pantIdList = new List<int>();
    List<int> m_dressIdList = new List<int>();
    List<int> m_sockIdList = new List<int>();
    List<int> m_shoeIdList = new List<int>();
    List<int> m_necklaceIdList = new List<int>();



    /// <summary>
    /// Fills idList with every id from minId to maxId, removes random entries until count remain,
    /// and returns one of the survivors, so the target is always among the offered icons. Example:
    /// range 1 to 12 with count 4 gives 12 entries and 8 random removals, leaving for instance {2,
    /// 5, 9, 11}, and one of those four is returned. If count is at least the range size nothing is
    /// removed; count must be at least 1, since indexing an emptied list throws.
    /// </summary>
    int RandomTargertId(List<int> idList, int minId,int maxId,int count)
    {

        idList.Clear();
        for (int i = minId; i <= maxId; i++)
        {
            idList.Add(i);
        }

        while (idList.Count > count)
        {
            // RemoveAt keeps the order of the remaining entries, so the offered icons stay sorted
            // by id.
            idList.RemoveAt(Random.Range(0,idList.Count));
        }

        // Random.Range with int arguments excludes the maximum, so this picks an index from 0 to
        // Count - 1.
        return idList[Random.Range(0, idList.Count)];
    }

    /// <summary>
    /// Parents the model to the back board at 0.6 scale and slides the board in to local x 0 over
    /// 0.5 s; it repeats the opening of ShowTargetModel without dressing the model or showing
    /// indicators.
    /// </summary>
    IEnumerator ShowBoard()
    {
        model.transform.SetParent(backBoard.transform);
        model.transform.localPosition = Vector3.zero;
        model.transform.localScale = Vector3.one * 0.6f;
        AudioManager.Instance.PlaySoundEffect("UI/RopeSwing");
        yield return backBoard.transform.DOLocalMoveX(0, 0.5f).SetEase(Ease.OutBack).WaitForCompletion();
    }

    /// <summary>
    /// Draws new targets and icon lists for m_level, sets the categories the level leaves out to 0,
    /// rebuilds the used lists, then starts the show phase. Every call draws again, so TryAgain
    /// also gets a fresh outfit. Levels 1 and 2 use shirt and pant with 2, then 4 icons; 3 and 4
    /// use dress, sock and shoe with 4, then 6; 5 and 6 use shirt, pant and shoe with 8; 7 adds
    /// necklace with 10. A level outside 1 to 7 draws nothing and keeps the last targets.
    /// </summary>
    void StartLevel()
    {
        if (m_level == 1)
        {
            m_targetShirtId = RandomTargertId(m_shirtIdList,1,10,2);
            m_targetPantId = RandomTargertId(m_pantIdList, 1, 12,2);
            // Zeroing matters because targets persist between levels; a dress id left from level 4
            // would otherwise still be shown and scored in level 5.
            m_targetDressId = 0;
            m_targetShoeId = 0;
            m_targetSockId = 0;
            m_targetNecklaceId =0;

            CloneShirtIcons();
            ClonePantIcons();
        }
        else if (m_level == 2)
        {
            m_targetShirtId = RandomTargertId(m_shirtIdList, 1, 10, 4);
            m_targetPantId = RandomTargertId(m_pantIdList, 1, 12, 4);
            m_targetDressId = 0;
            m_targetShoeId = 0;
            m_targetSockId = 0;
            m_targetNecklaceId = 0;

            CloneShirtIcons();
            ClonePantIcons();
        }
        else if (m_level == 3)
        {
            m_targetDressId = RandomTargertId(m_dressIdList, 1, 10, 4);
            m_targetSockId = RandomTargertId(m_sockIdList, 1, 12, 4);
            m_targetShoeId = RandomTargertId(m_shoeIdList, 1, 12, 4);
            m_targetShirtId = 0;
            m_targetPantId = 0;
            m_targetNecklaceId = 0;

            CloneDressIcons();
            CloneSockIcons();
            CloneShoeIcons();

        }
        else if (m_level == 4)
        {
            m_targetDressId = RandomTargertId(m_dressIdList, 1, 10, 6);
            m_targetSockId = RandomTargertId(m_sockIdList, 1, 12, 6);
            m_targetShoeId = RandomTargertId(m_shoeIdList, 1, 12, 6);
            m_targetShirtId = 0;
            m_targetPantId = 0;
            m_targetNecklaceId = 0;

            CloneDressIcons();
            CloneSockIcons();
            CloneShoeIcons();
        }
        else if (m_level == 5)
        {
            m_targetShirtId = RandomTargertId(m_shirtIdList, 1, 10, 8);
            m_targetPantId = RandomTargertId(m_pantIdList, 1, 12, 8);
            m_targetShoeId = RandomTargertId(m_shoeIdList, 1, 12, 8);
            m_targetDressId = 0;
            m_targetSockId =0;
            m_targetNecklaceId = 0;

            CloneShirtIcons();
            ClonePantIcons();
            CloneShoeIcons();
        }
        else if (m_level == 6)
        {
            m_targetShirtId = RandomTargertId(m_shirtIdList, 1, 10, 8);
            m_targetPantId = RandomTargertId(m_pantIdList, 1, 12, 8);
            m_targetShoeId = RandomTargertId(m_shoeIdList, 1, 12, 8);
            m_targetDressId = 0;
            m_targetSockId = 0;
            m_targetNecklaceId = 0;

            CloneShirtIcons();
            ClonePantIcons();
            CloneShoeIcons();
        }
        else if (m_level == 7)
        {
            // Shirts and necklaces range from 1 to 10, so a count of 10 removes nothing and their
            // lists hold every id.
            m_targetShirtId = RandomTargertId(m_shirtIdList, 1, 10, 10);
            m_targetPantId = RandomTargertId(m_pantIdList, 1, 12, 10);
            m_targetShoeId = RandomTargertId(m_shoeIdList, 1, 12, 10);
            m_targetNecklaceId = RandomTargertId(m_necklaceIdList, 1, 10, 10);
            m_targetDressId = 0;
            m_targetSockId = 0;

            CloneShirtIcons();
            ClonePantIcons();
            CloneShoeIcons();
            CloneNecklaceIcons();
        }

        // The icon lists must exist before this starts, because the bench buttons shown at the end
        // of the show phase open the lists CloneIcons just built.
        StartCoroutine(ShowTargetModel());
    }

    /// <summary>
    /// Public entry point; m_level is not reset here, so a repeat call resumes at the level last
    /// reached.
    /// </summary>
    public void StartGame()
    {

        ShowWelcome();
    }

    /// <summary>
    /// Each Clone* method binds one category: icon template name, clone list name, id list, and the
    /// bench group that opens it (shirt is child 1). Clicking an icon plays a sound and dresses the
    /// model through the one-argument Change call.
    /// </summary>
    void CloneShirtIcons()
    {
        CloneIcons("DressupJacketIcons", "CloneShirtIcons", m_shirtIdList, bench.GetChild(1).GetComponent<UITouchScale>(), (id) =>
         {
             GamePageManager.gamePageInstance.PlayGeneralRandomSound();
             model.ChangeShirt(id);
         });
    }

    void ClonePantIcons()
    {
        CloneIcons("DressupPantIcons", "ClonePantIcons", m_pantIdList, bench.GetChild(2).GetComponent<UITouchScale>(), (id) =>
        {
            GamePageManager.gamePageInstance.PlayGeneralRandomSound();
            model.ChangePant(id);
        });
    }

    void CloneDressIcons()
    {
        CloneIcons("DressupDressIcons", "CloneDressIcons", m_dressIdList, bench.GetChild(0).GetComponent<UITouchScale>(), (id) =>
        {
            GamePageManager.gamePageInstance.PlayGeneralRandomSound();
            model.ChangeDress(id);
        });
    }

    void CloneSockIcons()
    {
        CloneIcons("DressupSocksIcons", "CloneSocksIcons", m_sockIdList, bench.GetChild(4).GetComponent<UITouchScale>(), (id) =>
        {
            GamePageManager.gamePageInstance.PlayGeneralRandomSound();
            model.ChangeSock(id);
        });
    }

    void CloneShoeIcons()
    {
        CloneIcons("DressupShoeIcons", "CloneShoeIcons", m_shoeIdList, bench.GetChild(3).GetComponent<UITouchScale>(), (id) =>
        {
            GamePageManager.gamePageInstance.PlayGeneralRandomSound();
            model.ChangeShoes(id);
        });
    }

    void CloneNecklaceIcons()
    {
        CloneIcons("DressupNecklaceIcons", "CloneNecklaceIcons", m_necklaceIdList, bench.GetChild(5).GetComponent<UITouchScale>(), (id) =>
        {
            GamePageManager.gamePageInstance.PlayGeneralRandomSound();
            model.ChangeNecklace(id);
        });
    }


    /// <summary>
    /// Builds a fresh vertical icon list for one category under uiController, replacing any earlier
    /// list of the same name, and makes selectTouchBtn open it in the second bar. Template children
    /// are indexed by id - 1, so ids are 1-based and no id may exceed the template's child count.
    /// </summary>
    void CloneIcons(string strTemplate ,string strClone,List<int> idList,UITouchScale selectTouchBtn, UnityAction<int> call)
    {
        uiController.ClearSecondBarContent();

        RectTransform templateList = uiController.transform.Find(strTemplate) as RectTransform;
        RectTransform oldCloneList = uiController.transform.Find(strClone) as RectTransform;
        // DestroyImmediate removes the old list now rather than at frame end, so the new list
        // created below is the only child with this name.
        if (oldCloneList != null)
            DestroyImmediate(oldCloneList.gameObject);

        GameObject itemList = new GameObject(strClone);
        itemList.transform.SetParent(uiController.transform);
        itemList.transform.localScale = Vector3.one;
        itemList.transform.localPosition = Vector3.zero;
        float spacing = 10;
        VerticalLayoutGroup vGroup = itemList.AddComponent<VerticalLayoutGroup>();
        vGroup.spacing = spacing;

        itemList.AddComponent<ToggleGroup>();

        for (int i = 0; i < idList.Count; i++)
        {
            // Copied into a local declared inside the loop, so each listener captures its own id
            // rather than a shared loop variable.
            int id = idList[i];
            // Id 3, for example, clones template child 2.
            RectTransform icon = templateList.GetChild(id - 1) as RectTransform;
            RectTransform iconClone = Instantiate(icon);
            iconClone.SetParent(itemList.transform);
            iconClone.transform.localPosition = Vector3.zero;
            iconClone.transform.localScale = icon.localScale;

            ToolIconButton toolIconButton = iconClone.GetComponent<ToolIconButton>();
            toolIconButton.onClickEvent.AddListener(() =>
            {
                if (call != null)
                    call(id);
            });
        }

        // Parked far off screen and inactive until the bench button hands it to ShowSecondBar.
        itemList.transform.localPosition = new Vector2(2000, 2000);
        itemList.gameObject.SetActive(false);
        // Listeners are replaced rather than added, because the same bench button is rebound every
        // level; a click then opens only this list and not ones built for earlier levels.
        selectTouchBtn.onTouchClick.RemoveAllListeners();
        selectTouchBtn.onTouchClick.AddListener(() =>
        {
            uiController.ShowSecondBar(itemList.transform as RectTransform);
        });

        // Height fits n icons of 132 with 10 between them: 4 icons give (132 + 10) * 4 - 10 = 558,
        // at a width of 131.
        itemList.GetComponent<RectTransform>().sizeDelta = new Vector2(131, (132 + spacing) * itemList.transform.childCount - spacing);
    }

    /// <summary>
    /// Hides every target indicator and zeroes its icon and mark scales, so ShowTargetModel can pop
    /// in only the categories in use.
    /// </summary>
    void HideButton()
    {
        shirtBtn.gameObject.SetActive(false);
        shirtBtn.GetChild(0).localScale = Vector3.zero;
        shirtBtn.GetChild(1).localScale = Vector3.zero;

        pantBtn.gameObject.SetActive(false);
        pantBtn.GetChild(0).localScale = Vector3.zero;
        pantBtn.GetChild(1).localScale = Vector3.zero;

        dressBtn.gameObject.SetActive(false);
        dressBtn.GetChild(0).localScale = Vector3.zero;

        sockBtn.gameObject.SetActive(false);
        sockBtn.GetChild(0).localScale = Vector3.zero;
        sockBtn.GetChild(1).localScale = Vector3.zero;

        necklaceBtn.gameObject.SetActive(false);
        necklaceBtn.GetChild(0).localScale = Vector3.zero;
        necklaceBtn.GetChild(1).localScale = Vector3.zero;

        shoeBtn.gameObject.SetActive(false);
        shoeBtn.GetChild(0).localScale = Vector3.zero;
        shoeBtn.GetChild(1).localScale = Vector3.zero;
    }

    /// <summary>
    /// Show phase: dresses the model in the target outfit on the back board and slides the board
    /// in. It then reveals the used indicators one by one, 0.2 s apart, holds for 5 s, and slides
    /// the board out to x -6.5. Last, it swaps in decoys and brings up the bench. For level 1 that
    /// is about 0.1 + 0.5 + 2 × 0.2 + 5 + 0.5 = 6.5 s before the bench moves.
    /// </summary>
    IEnumerator ShowTargetModel()
    {
        backBoard.gameObject.SetActive(true);
        model.transform.SetParent(backBoard.transform);
        model.transform.localScale = Vector3.one * 0.6f;
        model.transform.localPosition = Vector3.zero;
        // All six categories are set, unused ones with id 0. The code uses the false form wherever
        // it sets the outfit itself, while player clicks use the one-argument form.
        model.ChangeDress(m_targetDressId,false);
        model.ChangeShirt(m_targetShirtId, false);
        model.ChangePant(m_targetPantId, false);
        model.ChangeSock(m_targetSockId, false);
        model.ChangeShoes(m_targetShoeId, false);
        model.ChangeNecklace(m_targetNecklaceId, false);
        HideButton();

        yield return new WaitForSeconds(0.1f);
        AudioManager.Instance.PlaySoundEffect("UI/RopeSwing");
        yield return backBoard.transform.DOLocalMoveX(0, 0.5f).SetEase(Ease.OutBack).WaitForCompletion();
        // Int Random.Range excludes 5, so the clip path ends in 2, 3 or 4.
        AudioManager.Instance.PlaySoundEffect("lv7/" + Random.Range(2, 5));
        if (m_targetShirtId > 0)
        {
            shirtBtn.gameObject.SetActive(true);
            shirtBtn.GetChild(0).DOScale(1, 0.2f).SetEase(Ease.OutBack);
            // The mark stays hidden while memorising; ShowResultBoard reuses child 1 for the right
            // or wrong mark.
            shirtBtn.GetChild(1).localScale = Vector3.zero;
            yield return new WaitForSeconds(0.2f);
        }
         if (m_targetPantId > 0)
        {
            pantBtn.gameObject.SetActive(true);
            pantBtn.GetChild(0).DOScale(1, 0.2f).SetEase(Ease.OutBack);
            pantBtn.GetChild(1).localScale = Vector3.zero;
            yield return new WaitForSeconds(0.2f);
        }
        if (m_targetDressId > 0)
        {
            dressBtn.gameObject.SetActive(true);
            dressBtn.GetChild(0).DOScale(1, 0.2f).SetEase(Ease.OutBack);
            dressBtn.GetChild(1).localScale = Vector3.zero;
            yield return new WaitForSeconds(0.2f);
        }
        if (m_targetNecklaceId > 0)
        {
            necklaceBtn.gameObject.SetActive(true);
            necklaceBtn.GetChild(0).DOScale(1, 0.2f).SetEase(Ease.OutBack);
            necklaceBtn.GetChild(1).localScale = Vector3.zero;
            yield return new WaitForSeconds(0.2f);
        }
        if (m_targetSockId > 0)
        {
            sockBtn.gameObject.SetActive(true);
            sockBtn.GetChild(0).DOScale(1, 0.2f).SetEase(Ease.OutBack);
            sockBtn.GetChild(1).localScale = Vector3.zero;
            yield return new WaitForSeconds(0.2f);
        }
        if (m_targetShoeId > 0)
        {
            shoeBtn.gameObject.SetActive(true);
            shoeBtn.GetChild(0).DOScale(1, 0.2f).SetEase(Ease.OutBack);
            shoeBtn.GetChild(1).localScale = Vector3.zero;
            yield return new WaitForSeconds(0.2f);
        }

        // Memorising time, after the last indicator has popped in.
        yield return new WaitForSeconds(5);

        yield return backBoard.transform.DOLocalMoveX(-6.5f, 0.5f).SetEase(Ease.InBack).WaitForCompletion();

        // Decoys go on before the bench appears, so the player starts from a wrong outfit rather
        // than the answer still on the model.
        ShowNotFitClothes();

        StartCoroutine(ShowLevelBench());
    }

    /// <summary>
    /// Puts one random wrong item on each used category. It draws from the same id range as the
    /// target (1 to 10 or 1 to 12), not only from the offered list. Each loop redraws until the id
    /// differs from the target; with 10 ids a draw is rejected 1 time in 10.
    /// </summary>
    void ShowNotFitClothes()
    {
        // The decoys are not the player's picks, so the picks of an earlier level are cleared.
        model.m_shirtIdx = model.m_pantIdx = model.m_dressIdx = model.m_neclaceIdx = model.m_sockIdx = model.m_shoeIdx = 0;
        if (m_targetShirtId > 0)
        {
            while (true)
            {
                // Max is exclusive, so ids 1 to 10.
                int id = Random.Range(1, 11);
                if (id != m_targetShirtId)
                {
                    model.ChangeShirt(id, false);
                    break;
                }
            }
        }

        if (m_targetPantId > 0)
        {
            
            while (true)
            {
                int id = Random.Range(1, 13);
                if (id != m_targetPantId)
                {
                    model.ChangePant(id, false);
                    break;
                }
            }
        }

        if (m_targetDressId > 0)
        {
            while (true)
            {
                int id = Random.Range(1, 11);
                if (id != m_targetDressId)
                {
                    model.ChangeDress(id, false);
                    break;
                }
            }
        }
        if (m_targetNecklaceId > 0)
        {
            while (true)
            {
                int id = Random.Range(1, 11);
                if (id != m_targetNecklaceId)
                {
                    model.ChangeNecklace(id, false);
                    break;
                }
            }
        }

        if (m_targetSockId > 0)
        {
            
            while (true)
            {
                int id = Random.Range(1, 13);
                if (id != m_targetSockId)
                {
                    model.ChangeSock(id, false);
                    break;
                }
            }
        }

        if (m_targetShoeId > 0)
        {
            while (true)
            {
                int id = Random.Range(1, 13);
                if (id != m_targetShoeId)
                {
                    model.ChangeShoes(id, false);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Resets the bench: all toggles off, all six groups and their OK marks hidden. It then shows
    /// and stacks the groups for m_level symmetrically around y 0, at 360 apart for two groups, 240
    /// for three and 200 for four. Last, it slides the bench in while the model moves into
    /// container at 0.95 scale.
    /// </summary>
    IEnumerator ShowLevelBench()
    {
        ToggleGroup toggleGroup = bench.GetComponent<ToggleGroup>();
        if(toggleGroup != null)
        {
            toggleGroup.SetAllTogglesOff();
        }
        for (int i = 0; i < 6; i++)
        {
            bench.GetChild(i).gameObject.SetActive(false);
            // OK marks are hidden and zeroed so a new level starts with none showing;
            // CheckShowOKButton reads their active state.
            RectTransform ok = bench.GetChild(i).Find("OK") as RectTransform;
            if(ok!=null)
            {
                ok.localScale = Vector3.zero;
                ok.gameObject.SetActive(false);
            }
        }

        // Parked at x 330 so the slide below brings it in to 0.
        bench.transform.localPosition = new Vector3(330, 0, 0);
        if (m_level == 1 || m_level == 2)
        {
            bench.GetChild(1).gameObject.SetActive(true);
            bench.GetChild(2).gameObject.SetActive(true);
            (bench.GetChild(1) as RectTransform).anchoredPosition = new Vector3(-65.5f, 180);
            (bench.GetChild(2) as RectTransform).anchoredPosition = new Vector3(-65.5f, -180);

        }
        else if (m_level == 3 || m_level == 4)
        {
            bench.GetChild(0).gameObject.SetActive(true);
            bench.GetChild(3).gameObject.SetActive(true);
            bench.GetChild(4).gameObject.SetActive(true);
            (bench.GetChild(0) as RectTransform).anchoredPosition = new Vector3(-65.5f, 240);
            (bench.GetChild(3) as RectTransform).anchoredPosition = new Vector3(-65.5f, 0);
            (bench.GetChild(4) as RectTransform).anchoredPosition = new Vector3(-65.5f, -240);
        }
        else if (m_level == 5)
        {
            bench.GetChild(1).gameObject.SetActive(true);
            bench.GetChild(2).gameObject.SetActive(true);
            bench.GetChild(3).gameObject.SetActive(true);
            (bench.GetChild(1) as RectTransform).anchoredPosition = new Vector3(-65.5f, 240);
            (bench.GetChild(2) as RectTransform).anchoredPosition = new Vector3(-65.5f, 0);
            (bench.GetChild(3) as RectTransform).anchoredPosition = new Vector3(-65.5f, -240);
        }
        else if (m_level == 6)
        {
            bench.GetChild(1).gameObject.SetActive(true);
            bench.GetChild(2).gameObject.SetActive(true);
            bench.GetChild(3).gameObject.SetActive(true);
            (bench.GetChild(1) as RectTransform).anchoredPosition = new Vector3(-65.5f, 240);
            (bench.GetChild(2) as RectTransform).anchoredPosition = new Vector3(-65.5f, 0);
            (bench.GetChild(3) as RectTransform).anchoredPosition = new Vector3(-65.5f, -240);
        }
        else if (m_level == 7)
        {
            bench.GetChild(1).gameObject.SetActive(true);
            bench.GetChild(2).gameObject.SetActive(true);
            bench.GetChild(3).gameObject.SetActive(true);
            bench.GetChild(5).gameObject.SetActive(true);
            (bench.GetChild(1) as RectTransform).anchoredPosition = new Vector3(-65.5f, 300);
            (bench.GetChild(2) as RectTransform).anchoredPosition = new Vector3(-65.5f, 100);
            (bench.GetChild(3) as RectTransform).anchoredPosition = new Vector3(-65.5f, -100);
            (bench.GetChild(5) as RectTransform).anchoredPosition = new Vector3(-65.5f, -300);
        }

        AudioManager.Instance.PlaySoundEffect("UI/RopeSwing");
        // This tween is not yielded, so the model's move below starts at the same moment.
        bench.DOLocalMoveX(0, 0.2f).SetEase(Ease.OutBack).WaitForCompletion();

        model.transform.SetParent(container);
        model.transform.localScale = Vector3.one * 0.95f;
        yield return model.transform.DOLocalMoveX(-1, 0.5f).SetEase(Ease.OutBack).WaitForCompletion();

        // Reached once the model has settled at local x -1; CheckShowOKButton makes the same call
        // once every OK mark is visible.
        uiController.ShowMenuOK();
    }

    /// <summary>
    /// Calls ShowMenuOK only when every active bench group has its OK child active; an inactive
    /// group, or one with no OK child, does not hold it back.
    /// </summary>
    void CheckShowOKButton()
    {
        

        bool isAllDone = true;
        for (int i = 0; i < 6; i++)
        {
            Transform group = bench.GetChild(i);
            if (group.gameObject.activeSelf)
            {
                RectTransform ok = group.Find("OK") as RectTransform;
                if (ok != null && !ok.gameObject.activeSelf)
                {
                    isAllDone = false;
                    break;
                }
            }
            
        }
        

        if (isAllDone)
            uiController.ShowMenuOK();
    }

    /// <summary>
    /// Scoring phase: retracts bench and model and shows the target outfit on the back board. It
    /// then marks each used category right or wrong against the model's recorded picks and plays
    /// particles if all match. After that it slides the board out and moves on with NextLevel or
    /// TryAgain.
    /// </summary>
    public  IEnumerator ShowResultBoard()
    {
        model.transform.DOLocalMoveX(-6.5f, 0.2f);
        yield return bench.DOLocalMoveX(330, 0.2f).SetEase(Ease.OutBack).WaitForCompletion();

        // CheckIsAllRight reads m_shirtIdx and the other index fields after these calls, so it
        // reflects the player's picks only if the false form leaves those fields as they were.
        model.ChangeDress(m_targetDressId, false);
        model.ChangeShirt(m_targetShirtId, false);
        model.ChangePant(m_targetPantId, false);
        model.ChangeSock(m_targetSockId, false);
        model.ChangeShoes(m_targetShoeId, false);
        model.ChangeNecklace(m_targetNecklaceId, false);

        backBoard.gameObject.SetActive(true);
        model.transform.SetParent(backBoard.transform);
        model.transform.localScale = Vector3.one * 0.6f;
        model.transform.localPosition = Vector3.zero;

        yield return new WaitForSeconds(0.1f);

        yield return backBoard.transform.DOLocalMoveX(0, 0.5f).SetEase(Ease.OutBack).WaitForCompletion();

        bool isAllRight = CheckIsAllRight();
        // A miss plays a clip and pauses 2 s before the marks appear; a full match goes straight
        // to the marks.
        if (!isAllRight)
        {
            AudioManager.Instance.PlaySoundEffect("lv7/5");
            yield return new WaitForSeconds(2);
        }

        if(m_targetShirtId>0)
        {
            // The remembered item icon is hidden and the mark in child 1 takes its place, scaling
            // in from the zero set during the show phase.
            shirtBtn.GetChild(0).localScale = Vector3.zero;
            Transform resut = shirtBtn.GetChild(1);
            if(model.m_shirtIdx == m_targetShirtId)
            {
                resut.GetComponent<SpriteRenderer>().sprite = rightSp;
                AudioManager.Instance.PlaySoundEffect("memory/correct");
            }
            else
            {
                resut.GetComponent<SpriteRenderer>().sprite = wrongSp;
                AudioManager.Instance.PlaySoundEffect("memory/failure");
            }
            resut.DOScale(1, 0.2f);
            yield return new WaitForSeconds(0.2f);
        }

         if(m_targetPantId > 0)
        {
            pantBtn.GetChild(0).localScale = Vector3.zero;
            Transform resut = pantBtn.GetChild(1);
            if (model.m_pantIdx == m_targetPantId)
            {
                resut.GetComponent<SpriteRenderer>().sprite = rightSp;
                AudioManager.Instance.PlaySoundEffect("memory/correct");
            }
            else
            {
                resut.GetComponent<SpriteRenderer>().sprite = wrongSp;
                AudioManager.Instance.PlaySoundEffect("memory/failure");
            }
            resut.DOScale(1, 0.2f);
            yield return new WaitForSeconds(0.2f);
        }
        if (m_targetDressId > 0)
        {
            dressBtn.GetChild(0).localScale = Vector3.zero;
            Transform resut = dressBtn.GetChild(1);
            if (model.m_dressIdx == m_targetDressId)
            {
                resut.GetComponent<SpriteRenderer>().sprite = rightSp;
                AudioManager.Instance.PlaySoundEffect("memory/correct");
            }
            else
            {
                resut.GetComponent<SpriteRenderer>().sprite = wrongSp;
                AudioManager.Instance.PlaySoundEffect("memory/failure");
            }
            resut.DOScale(1, 0.2f);
            yield return new WaitForSeconds(0.2f);
        }
        if (m_targetNecklaceId > 0)
        {
            necklaceBtn.GetChild(0).localScale = Vector3.zero;
            Transform resut = necklaceBtn.GetChild(1);
            if (model.m_neclaceIdx == m_targetNecklaceId)
            {
                resut.GetComponent<SpriteRenderer>().sprite = rightSp;
                AudioManager.Instance.PlaySoundEffect("memory/correct");
            }
            else
            {
                resut.GetComponent<SpriteRenderer>().sprite = wrongSp;
                AudioManager.Instance.PlaySoundEffect("memory/failure");
            }
            resut.DOScale(1, 0.2f);
            yield return new WaitForSeconds(0.2f);
        }
        if (m_targetSockId > 0)
        {
            sockBtn.GetChild(0).localScale = Vector3.zero;
            Transform resut = sockBtn.GetChild(1);
            if (model.m_sockIdx == m_targetSockId)
            {
                resut.GetComponent<SpriteRenderer>().sprite = rightSp;
                AudioManager.Instance.PlaySoundEffect("memory/correct");
            }
            else
            {
                resut.GetComponent<SpriteRenderer>().sprite = wrongSp;
                AudioManager.Instance.PlaySoundEffect("memory/failure");
            }
            resut.DOScale(1, 0.2f);
            yield return new WaitForSeconds(0.2f);
        }
        if (m_targetShoeId > 0)
        {
            shoeBtn.GetChild(0).localScale = Vector3.zero;
            Transform resut = shoeBtn.GetChild(1);
            if (model.m_shoeIdx == m_targetShoeId)
            {
                resut.GetComponent<SpriteRenderer>().sprite = rightSp;
                AudioManager.Instance.PlaySoundEffect("memory/correct");
            }
            else
            {
                resut.GetComponent<SpriteRenderer>().sprite = wrongSp;
                AudioManager.Instance.PlaySoundEffect("memory/failure");
            }
            resut.DOScale(1, 0.2f);
            yield return new WaitForSeconds(0.2f);
        }

        // Only reached when every used category matches, so ShowFlashEffect plays the particles on
        // all of them.
        if (isAllRight)
        {
            ShowFlashEffect();
            yield return new WaitForSeconds(0.5f);
        }
        yield return new WaitForSeconds(1f);

        yield return backBoard.transform.DOLocalMoveX(-6.5f, 0.5f).SetEase(Ease.InBack).WaitForCompletion();

        if (isAllRight)
        {
            AudioManager.Instance.PlaySoundEffect("memory/success");
            NextLevel();
        }
        else
        {
            TryAgain();
        }
    }



    /// <summary>
    /// True when every used category matches; a category with target 0 is skipped, so whatever the
    /// model wears there does not count. Example: level 1 with shirt 3 and pant 7 needs m_shirtIdx
    /// 3 and m_pantIdx 7, and nothing else is checked.
    /// </summary>
    bool CheckIsAllRight()
    {
        if (m_targetShirtId > 0 && model.m_shirtIdx != m_targetShirtId)
            return false;
        if (m_targetPantId > 0 && model.m_pantIdx != m_targetPantId)
            return false;
        if (m_targetDressId > 0 && model.m_dressIdx != m_targetDressId)
            return false;
        if (m_targetNecklaceId > 0 && model.m_neclaceIdx != m_targetNecklaceId)
            return false;
        if (m_targetSockId > 0 && model.m_sockIdx != m_targetSockId)
            return false;
        if (m_targetShoeId > 0 && model.m_shoeIdx != m_targetShoeId)
            return false;

        return true;
    }

    /// <summary>
    /// Plays the particles of each used indicator whose pick matches its target, testing each
    /// category on its own rather than relying on the caller's overall result.
    /// </summary>
    void ShowFlashEffect()
    {
        if (m_targetShirtId > 0 && model.m_shirtIdx == m_targetShirtId)
        {
            shirtBtn.GetComponentInChildren<Particle2DSystem>().Play();
        }
        if (m_targetPantId > 0 && model.m_pantIdx == m_targetPantId)
        {
            pantBtn.GetComponentInChildren<Particle2DSystem>().Play();
        }
        if (m_targetDressId > 0 && model.m_dressIdx == m_targetDressId)
        {
            dressBtn.GetComponentInChildren<Particle2DSystem>().Play();
        }
        if (m_targetNecklaceId > 0 && model.m_neclaceIdx == m_targetNecklaceId)
        {
            necklaceBtn.GetComponentInChildren<Particle2DSystem>().Play();
        }
        if (m_targetSockId > 0 && model.m_sockIdx == m_targetSockId)
        {
            sockBtn.GetComponentInChildren<Particle2DSystem>().Play();
        }
        if (m_targetShoeId > 0 && model.m_shoeIdx == m_targetShoeId)
        {
            shoeBtn.GetComponentInChildren<Particle2DSystem>().Play();
        }
    }

    /// <summary>
    /// Raises the level up to 7. Finishing level 7 reports to MemoryPageManager instead and calls
    /// no StartLevel, so play stops there with m_level left at 7.
    /// </summary>
    void NextLevel()
    {
        if (m_level < 7)
        {
            m_level++;
            ShowLevelUp();
        }
        else
        {
            MemoryPageManager.Instance.CheckCompleteAll();
            print("complete all");
        }
    }


    /// <summary>
    /// Shows the try-again text growing over 1 s, then hides it and calls StartLevel at the same
    /// level, which draws a new outfit and new icon lists.
    /// </summary>
    void TryAgain()
    {
        AudioManager.Instance.PlaySoundEffect("lv7/6");
        textBoard.gameObject.SetActive(true);
        // The start text shares the board, so it is hidden to leave only the try-again text.
        textBoard.Find("start").gameObject.SetActive(false);

        Transform tryagin = textBoard.Find("tryagin");
        tryagin.gameObject.SetActive(true);
        tryagin.localScale = Vector3.zero;

        Sequence s = DOTween.Sequence();
        s.Append(tryagin.DOScale(1, 1).SetEase(Ease.Linear));
        s.AppendCallback(() =>
        {
            tryagin.gameObject.SetActive(false);
            tryagin.localScale = Vector3.zero;
            textBoard.gameObject.SetActive(false);
            StartLevel();
        });
    }

    /// <summary>
    /// Shows the label for the new m_level: level child i is the label for level i + 1, so level 3
    /// shows child 2. The label grows over 1 s, holds for 0.2 s, then the board closes and
    /// StartLevel runs.
    /// </summary>
    void ShowLevelUp()
    {
        textBoard.gameObject.SetActive(true);
        textBoard.Find("tryagin").gameObject.SetActive(false);

        Transform start = textBoard.Find("start");
        Transform levelTrans = start.Find("level");
        levelTrans.gameObject.SetActive(true);
        for (int i = 0; i < levelTrans.childCount; i++)
        {
            if (i + 1 == m_level)
                levelTrans.GetChild(i).gameObject.SetActive(true);
            else
                levelTrans.GetChild(i).gameObject.SetActive(false);
        }
        start.Find("welcome").gameObject.SetActive(false);
        start.gameObject.SetActive(true);
        start.localScale = Vector3.zero;

        endLevelParticle.Play();
        Sequence s = DOTween.Sequence();
        s.AppendCallback(() =>
        {
            AudioManager.Instance.PlaySoundEffect("lv7/8");
        });
        s.Append(start.DOScale(1, 1).SetEase(Ease.Linear));
        s.AppendInterval(0.2f);
        s.AppendCallback(() =>
        {
            start.localScale = Vector3.zero;
            start.gameObject.SetActive(false);
            textBoard.gameObject.SetActive(false);

            StartLevel();
        });
    }

    /// <summary>
    /// Opening in two stages on the shared text board. The welcome label grows over 1 s and is
    /// swapped for the current level's label, which grows again over 1 s after a 0.1 s gap. A
    /// further 1 s later the board closes and StartLevel runs, about 3.1 s in all.
    /// </summary>
    void ShowWelcome()
    {
        textBoard.gameObject.SetActive(true);
        textBoard.Find("tryagin").gameObject.SetActive(false);

        Transform start = textBoard.Find("start");
        Transform level = start.Find("level");
        level.gameObject.SetActive(false);
        start.Find("welcome").gameObject.SetActive(true);
        start.Find("levelup").gameObject.SetActive(false);
        start.gameObject.SetActive(true);
        start.localScale = Vector3.zero;

        endLevelParticle.Play();

        Sequence s = DOTween.Sequence();
        s.AppendCallback(() =>
        {
            AudioManager.Instance.PlaySoundEffect("lv7/7");
        });
        s.Append(start.DOScale(1, 1).SetEase(Ease.Linear));
        s.AppendCallback(() =>
        {
            start.Find("welcome").gameObject.SetActive(false);
            // Scale goes back to zero so the level label can grow in the second stage.
            start.localScale = Vector3.zero;
            level.gameObject.SetActive(true);
            // Same label choice as ShowLevelUp: only child m_level - 1 is active.
            for (int i = 0; i < level.childCount; i++)
            {
                if (i + 1 == m_level)
                    level.GetChild(i).gameObject.SetActive(true);
                else
                    level.GetChild(i).gameObject.SetActive(false);
            }
            AudioManager.Instance.PlaySoundEffect("lv7/1");

            
        });
        s.AppendInterval(0.1f);
        s.Append(start.DOScale(1, 1).SetEase(Ease.Linear));
        s.AppendInterval(1);
        s.AppendCallback(() =>
        {
            start.gameObject.SetActive(false);
            textBoard.gameObject.SetActive(false);

            StartLevel();
        });
    }
}
