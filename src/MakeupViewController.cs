/*
 * Stages the makeup scene's two models. ShowModels slides both in; OnSelectGirl brings one to the
 * front, enlarged, and opens the bench; BackToSelectGirl returns it and picks the next menu. The
 * model field is set only by OnSelectGirl, so the zoom and Change methods rely on a model having
 * been chosen first. Each Change method applies an item to the chosen model, sets one step flag
 * and asks MakeupPageManager to check completion. Separate flags record whether each model has
 * ever been chosen, and they decide when the all-over menu appears.
 */
using UnityEngine;
using DG.Tweening;

public class MakeupViewController : BaseView
{
    public Transform container;

    public ModelController model1;
    public ModelController model2;

    /// <summary>
    /// The chosen model. It is null until OnSelectGirl first runs.
    /// </summary>
    private ModelController model;

    /// <summary>
    /// m_isSelected blocks a second pick while a model is out. The two per-model flags are never
    /// cleared and record that each model has been chosen at least once.
    /// </summary>
    private bool m_isSelected = false;
    private bool m_isSelectedModel1 = false;
    private bool m_isSelectedModel2 = false;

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

    public void OnSelectGirl(int id)
    {
        if (m_isSelected)
        {
            return;
        }
        // Both touch colliders are turned off so neither model can be tapped while one is being
        // edited. The return callback in BackToSelectGirl turns them back on.
        model1.transform.Find("Touch").GetComponent<BoxCollider2D>().enabled = false;
        model2.transform.Find("Touch").GetComponent<BoxCollider2D>().enabled = false;
        m_isSelected = true;
        // id 1 picks model1 and moves model2 to x = 3.14. id 2 picks model2 and moves model1 to x
        // = −10.32.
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
        MakeupPageManager.Instance.uiController.HideMenu();
        // This voice plays only on a pick made once both models have been chosen at some point.
        if (m_isSelectedModel1 && m_isSelectedModel2)
        {
            AudioManager.Instance.PlaySoundEffect("lv1/16");
        }

        // Join runs the move and the 1.2 scale together over 1 s, and the bench opens only after
        // both finish.
        Sequence seq = DOTween.Sequence();
        seq.Append(model.transform.DOLocalMove(new Vector3(-10.45f, -20.0f), 1.0f).SetEase(Ease.Linear));
        seq.Join(model.transform.DOScale(1.2f, 1.0f).SetEase(Ease.Linear));
        seq.AppendCallback(delegate ()
        {
            MakeupPageManager.Instance.uiController.ShowBench();
        });
    }

    public void BackToSelectGirl()
    {
        MakeupPageManager.Instance.uiController.HideMenu();
        // ResetBench clears the step flags and check marks before the model goes back, so the next
        // pick starts with nothing done.
        MakeupPageManager.Instance.uiController.ResetBench();
        MakeupPageManager.Instance.uiController.HideBench();

        Sequence seq = DOTween.Sequence();

        // The other model's move is not in the sequence. The callback waits only for the chosen
        // model's move and its shrink back to 0.5.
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
        seq.AppendCallback(delegate ()
        {
            model1.transform.Find("Touch").GetComponent<BoxCollider2D>().enabled = true;
            model2.transform.Find("Touch").GetComponent<BoxCollider2D>().enabled = true;
            m_isSelected = false;
            // Both flags stay set once both models have been chosen. From then on, every return
            // shows the all-over menu, which saves completion and sets map level 4; before that,
            // the select menu is shown.
            if (m_isSelectedModel1 && m_isSelectedModel2)
            {
                MakeupPageManager.Instance.uiController.ShowAllOverMenu();
            }
            else
            {
                MakeupPageManager.Instance.uiController.ShowOnSelectMenu();
            }

            // The success particle plays at Container/pos1 or Container/pos2, matching the model
            // that came back.
            if(model == model1)
            {
                GamePageManager.gamePageInstance.PlaySuccessSmallParticle(transform.Find("Container/pos1").position);
            }
            else
            {
                GamePageManager.gamePageInstance.PlaySuccessSmallParticle(transform.Find("Container/pos2").position);
            }
        });
    }

    public void ChangeSceneShowScale(GameObject go)
    {

    }

    public void ZoomIn()
    {
        // Both zoom methods put the model back at the container origin and kill the container's
        // running tweens first. ZoomIn scales the container to 1.5 and lowers it by 2.4; ZoomOut
        // restores scale 1 and y = 0.
        model.transform.localPosition = Vector3.zero;
        container.DOKill();
        container.DOScale(1.5f, 0.5f);
        container.DOLocalMoveY(-2.4f, 0.5f);
    }

    public void ZoomOut()
    {
        model.transform.localPosition = Vector3.zero;
        container.DOKill();
        container.DOScale(1.0f, 0.5f);
        container.DOLocalMoveY(0.0f, 0.5f);
    }

    /// <summary>
    /// This enlarges the container like ZoomIn but raises it by 2.4 and lifts the model 1 unit.
    /// </summary>
    private void ZoomInShowShoes()
    {
        container.DOKill();
        container.DOScale(1.5f, 0.5f);
        container.DOLocalMoveY(2.4f, 0.5f);
        model.transform.localPosition = new Vector3(0, 1, 0);
    }

    public void ChangeEyebrow(GameObject go)
    {
        // Each Change method sets one step: eyebrow 1, eyes 2, eyeshadow 3, blush 4, lip 5.
        // CheckCompleteAll then shows check mark step − 1; for example, a lip change shows mark 4.
        model.ChangeEyebrow(go);
        GamePageManager.gamePageInstance.PlayGeneralRandomSound();
        GamePageManager.gamePageInstance.STEP_1 = true;
        MakeupPageManager.Instance.CheckCompleteAll();
    }

    public void ChangeEyes(GameObject go)
    {
        model.ChangeEyes(go);
        GamePageManager.gamePageInstance.PlayGeneralRandomSound();
        GamePageManager.gamePageInstance.STEP_2 = true;
        MakeupPageManager.Instance.CheckCompleteAll();
    }

    public void ChangeEyeshadow(GameObject go)
    {
        model.ChangeEyeshadow(go);
        GamePageManager.gamePageInstance.PlayGeneralRandomSound();
        GamePageManager.gamePageInstance.STEP_3 = true;
        MakeupPageManager.Instance.CheckCompleteAll();
    }

    public void ChangeBlush(GameObject go)
    {
        model.ChangeBlush(go);
        GamePageManager.gamePageInstance.PlayGeneralRandomSound();
        GamePageManager.gamePageInstance.STEP_4 = true;
        MakeupPageManager.Instance.CheckCompleteAll();
    }

    public void ChangeLip(GameObject go)
    {
        model.ChangeLip(go);
        GamePageManager.gamePageInstance.PlayGeneralRandomSound();
        GamePageManager.gamePageInstance.STEP_5 = true;
        MakeupPageManager.Instance.CheckCompleteAll();
    }

    

}
