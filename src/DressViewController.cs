using UnityEngine;
using DG.Tweening;

/// <summary>
/// Level4's view: picking one of the two girls and the six outfit steps on the picked one. Works
/// like MakeupViewController, on the whole body.
/// </summary>
public class DressViewController : BaseView
{
    public ModelController model1;
    public ModelController model2;

    private ModelController model;

    /// <summary>
    /// m_isSelected blocks a second pick while a girl is being dressed. The per-girl flags stay
    /// set, so after both the level is done.
    /// </summary>
    private bool m_isSelected = false;
    private bool m_isSelectedModel1 = false;
    private bool m_isSelectedModel2 = false;

    /// <summary>
    /// Both girls wear what was picked for them before (or the default outfit).
    /// </summary>
    public void Init()
    {
        model1.ShowDressup();
        model2.ShowDressup();
    }

    public void ShowModels()
    {
        AudioManager.Instance.PlaySoundEffect("UI/RopeSwing");
        model1.transform.DOLocalMoveX(-5.41f, 1.0f).SetEase(Ease.OutBack);
        model2.transform.DOLocalMoveX(-1.7f, 1.0f).SetEase(Ease.OutBack);
    }

    /// <summary>
    /// id 1 or 2: the other girl leaves, the picked one comes forward and the bench slides in.
    /// </summary>
    public void OnSelectGirl(int id)
    {
        if (m_isSelected)
        {
            return;
        }
        // No girl can be picked again until BackToSelectGirl has brought them back.
        model1.transform.Find("Touch").GetComponent<BoxCollider2D>().enabled = false;
        model2.transform.Find("Touch").GetComponent<BoxCollider2D>().enabled = false;
        m_isSelected = true;
        if (id == 1)
        {
            model = model1;
            model2.transform.DOLocalMoveX(3.14f, 0.5f).SetEase(Ease.Linear);
            m_isSelectedModel1 = true;
        }
        else if (id == 2)
        {
            model = model2;
            model1.transform.DOLocalMoveX(-10.32f, 0.5f).SetEase(Ease.Linear);
            m_isSelectedModel2 = true;
        }

        model.transform.Find("Arrow").gameObject.SetActive(false);
        DressPageManager.Instance.uiController.HideMenu();
        // The second girl of the level.
        if (m_isSelectedModel1 && m_isSelectedModel2)
        {
            AudioManager.Instance.PlaySoundEffect("lv1/16");
        }

        Sequence seq = DOTween.Sequence();
        seq.Append(model.transform.DOLocalMove(new Vector3(-10.45f, -20.0f), 1.0f).SetEase(Ease.Linear));
        seq.Join(model.transform.DOScale(1.2f, 1.0f).SetEase(Ease.Linear));
        seq.AppendCallback(delegate ()
        {
            DressPageManager.Instance.uiController.ShowBench();
        });
    }

    /// <summary>
    /// The back button: clears the bench and steps, and brings both girls back. After both girls
    /// the OK menu shows (and map level 5 opens), else the girls can be picked again.
    /// </summary>
    public void BackToSelectGirl()
    {
        DressPageManager.Instance.uiController.HideMenu();
        DressPageManager.Instance.uiController.ResetBench();
        DressPageManager.Instance.uiController.HideBench();

        Sequence seq = DOTween.Sequence();

        if (model == model1)
        {
            model2.transform.DOLocalMove(new Vector3(-1.7f, -6.75f), 1.0f).SetEase(Ease.Linear);
            seq.Append(model1.transform.DOLocalMove(new Vector3(-5.41f, -6.75f), 1.0f).SetEase(Ease.Linear));
            seq.Join(model1.transform.DOScale(0.5f, 1.0f).SetEase(Ease.Linear));
        }
        else
        {
            model1.transform.DOLocalMove(new Vector3(-5.41f, -6.75f), 1.0f).SetEase(Ease.Linear);
            seq.Append(model2.transform.DOLocalMove(new Vector3(-1.7f, -6.75f), 1.0f).SetEase(Ease.Linear));
            seq.Join(model2.transform.DOScale(0.5f, 1.0f).SetEase(Ease.Linear));
        }
        // The girls can be picked again only once they are back.
        seq.AppendCallback(delegate ()
        {
            model1.transform.Find("Touch").GetComponent<BoxCollider2D>().enabled = true;
            model2.transform.Find("Touch").GetComponent<BoxCollider2D>().enabled = true;
            m_isSelected = false;
            if (m_isSelectedModel1 && m_isSelectedModel2)
            {
                DressPageManager.Instance.uiController.ShowAllOverMenu();
            }
            else
            {
                DressPageManager.Instance.uiController.ShowOnSelectMenu();
            }

            if (model == model1)
            {
                GamePageManager.gamePageInstance.PlaySuccessSmallParticle(transform.Find("Container/pos1").position);
            }
            else
            {
                GamePageManager.gamePageInstance.PlaySuccessSmallParticle(transform.Find("Container/pos2").position);
            }
        });
    }

    /// <summary>
    /// The six outfit steps: each puts the icon's item on the girl, sets its step flag (steps 1 to
    /// 6 tick marks 0 to 5) and rechecks completion.
    /// </summary>
    public void ChangeDress(GameObject go)
    {
        model.ChangeDress(go);
        GamePageManager.gamePageInstance.PlayGeneralRandomSound();
        GamePageManager.gamePageInstance.STEP_1 = true;
        DressPageManager.Instance.CheckCompleteAll();
    }

    public void ChangeJacket(GameObject go)
    {
        model.ChangeJacket(go);
        GamePageManager.gamePageInstance.PlayGeneralRandomSound();
        GamePageManager.gamePageInstance.STEP_2 = true;
        DressPageManager.Instance.CheckCompleteAll();
    }

    public void ChangePant(GameObject go)
    {
        model.ChangePant(go);
        GamePageManager.gamePageInstance.PlayGeneralRandomSound();
        GamePageManager.gamePageInstance.STEP_3 = true;
        DressPageManager.Instance.CheckCompleteAll();
    }

    public void ChangeShoes(GameObject go)
    {
        model.ChangeShoes(go);
        GamePageManager.gamePageInstance.PlayGeneralRandomSound();
        GamePageManager.gamePageInstance.STEP_4 = true;
        DressPageManager.Instance.CheckCompleteAll();
    }

    public void ChangeSocks(GameObject go)
    {
        model.ChangeSocks(go);
        GamePageManager.gamePageInstance.PlayGeneralRandomSound();
        GamePageManager.gamePageInstance.STEP_5 = true;
        DressPageManager.Instance.CheckCompleteAll();
    }

    public void ChangeNecklace(GameObject go)
    {
        model.ChangeNecklace(go);
        GamePageManager.gamePageInstance.PlayGeneralRandomSound();
        GamePageManager.gamePageInstance.STEP_6 = true;
        DressPageManager.Instance.CheckCompleteAll();
    }
}
