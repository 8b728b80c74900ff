/*
 * Runs a spa mini-game on one of two character models: the player picks a model, and the chosen
 * model's child transforms are bound to a shared set of drag tools, which then call back into the
 * public handlers here. Each treatment step keeps its own counters or flags. When a step's
 * condition is met, the code asks SpaPageManager's UI controller for the next tool or page. It
 * often waits for the dragged tool to tween home first, by subscribing to the drager's
 * OnTweenOverAction and unsubscribing inside that handler. OnSelectGirl must run before any tool
 * callback, because LoadModelData binds every tool to the chosen model and resets all step state.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SpaViewController : BaseView
{
	/// <summary>
	/// Replacement textures that OnStartScribble hands to the mask tool whose GameObject is named
	/// Tool1 or Tool2.
	/// </summary>
	public Texture2D mask1;
	public Texture2D mask2;
	/// <summary>
	/// The selected model, set to model1 or model2 in OnSelectGirl; LoadModelData and most
	/// callbacks resolve child paths under it, so it must be assigned before them.
	/// </summary>
	public Transform model;
	public Transform model1;
	public Transform model2;

	/// <summary>
	/// True from a selection until the BackToSelectGirl sequence ends; while true, further
	/// OnSelectGirl calls return at once.
	/// </summary>
	private bool m_isSelected;
	/// <summary>
	/// Set when a model is picked and never cleared here; BackToSelectGirl uses these to keep a
	/// finished model untouchable, and both being true ends the whole game.
	/// </summary>
	private bool m_isSelectedModel1;
	private bool m_isSelectedModel2;
	/// <summary>
	/// 泡泡相关工具
	/// </summary>
	public FoamTool bubbleTool1;
	public FoamTool bubbleTool2;
	/// <summary>
	/// The foam tool used first for the current model; starting the other tool wipes the existing
	/// foam.
	/// </summary>
	private FoamTool m_bubbleTool;
	[Header("面膜")]
	public ScribbleTool maskTool1;
	public ScribbleTool maskTool2;
	public ScribbleCleanTool showerForMask;
	/// <summary>
	/// The mask tool used first for the current model; switching tools clears the shared canvases.
	/// </summary>
	private ScribbleTool m_maskTool;
	[Header("黄瓜片")]
	public CollisionTriggerTool eyeMaskTool1;
	public CollisionTriggerTool eyeMaskTool2;
	/// <summary>
	/// Counts eye covers removed by click; reaching 2 moves on to tool 3.
	/// </summary>
	private int m_redEyeTreatCount;
	private bool m_isLeftEyeCover;
	private bool m_isRightEyeCover;

	[Header("祛痘")]
	public CollisionTriggerTool anceTool;
	public CollisionTriggerTool swabTool;

	/// <summary>
	/// Both counters must reach 5 before CheckAnceOver advances the page.
	/// </summary>
	private int m_clearAnceCount;
	private int m_clearAnceLumpCount;
	[Header("鼻贴")]
	public CollisionTriggerTool nosePasteTool1;
	public CollisionTriggerTool nosePasteTool2;
	public CollisionTriggerTool nosePasteTool3;

	[Header("蒸脸器")]
	public CollisionTriggerTool steamTool;
	/// <summary>
	/// Total steam hovers, read as progress out of 300.
	/// </summary>
	private int m_steamHoverCount;
	/// <summary>
	/// Hover count since the last visual update; it resets every 5 hovers.
	/// </summary>
	private int m_tempHoverCount;
	private bool m_isSteamOver;

	public CollisionTriggerTool cleanBlackEyePenTool;
	/// <summary>
	/// Counts faded dark-circle spots; 2 completes that half of page 5.
	/// </summary>
	private int m_cleanBlackEyeCount;
	
	[Header("粉底")]
	public CollisionTriggerTool foundationTool;
	/// <summary>
	/// Both this and m_isTanOver must be true before CheckPage6ToolsOver finishes the model.
	/// </summary>
	private bool m_isFreckleCleanOver;
	public TanTool scribbleTanTool;
	private bool m_isTanOver;

	public void Init()
	{
		// Gives both models' tan painters their source texture up front, since either may be
		// picked; BasePageManager.loadedTexture2D must already hold both keys, or the dictionary
		// indexer throws KeyNotFoundException.
		var g1RenderPainter = model1.Find("spa/tan/Painter").GetComponent<RenderTexturePainter>();
		g1RenderPainter.sourceTexture = BasePageManager.loadedTexture2D["hairpage/g1/g1body_2.png"];
		g1RenderPainter.Init();

		var g2RenderPainter = model2.Find("spa/tan/Painter").GetComponent<RenderTexturePainter>();
		g2RenderPainter.sourceTexture = BasePageManager.loadedTexture2D["hairpage/g2/g2body_2.png"];
		g2RenderPainter.Init();
	}

	public void ShowModels()
	{
		// Slides both models to the selection positions that BackToSelectGirl later restores.
		AudioManager.Instance.PlaySoundEffect("UI/RopeSwing", 1);
		model1.transform.DOLocalMoveX(-1.97f, 1f).SetEase(Ease.OutBack);
		model2.transform.DOLocalMoveX(0.83f, 1f).SetEase(Ease.OutBack);
	}

	public void OnSelectGirl(int id)
	{
		if (m_isSelected)
		{
			return;
		}
		// Turning off both Touch colliders stops a tap on the other model from starting during the
		// transition.
		model1.transform.Find("Touch").GetComponent<BoxCollider2D>().enabled = false;
		model2.transform.Find("Touch").GetComponent<BoxCollider2D>().enabled = false;
		m_isSelected = true;
		if (id == 1)
		{
			model = model1;
			// Pushes the model that was not chosen off to the side.
			model2.transform.DOLocalMoveX(6.62f, 0.5f).SetEase(Ease.Linear);
			m_isSelectedModel1 = true;
			model.Find("Arrow").gameObject.SetActive(false);
		}
		else if (id == 2)
		{
			model = model2;
			model1.transform.DOLocalMoveX(-7.73f, 0.5f).SetEase(Ease.Linear);
			m_isSelectedModel2 = true;
			model.Find("Arrow").gameObject.SetActive(false);
		}
		//2个都选择完之后播放这个语音
		if (m_isSelectedModel1 && m_isSelectedModel2)
		{
			SpaPageManager.Instance.uiController.PlayToolVoice(16);
		}
		SpaPageManager.Instance.uiController.HideMenu();
		SpaPageManager.Instance.uiController.ResetBench();
		// Join runs the scale alongside the move, so both finish in one second; the benches appear
		// only after that.
		Sequence seq = DOTween.Sequence();
		seq.Append(model.transform.DOLocalMove(new Vector3(-1.5f, -3.84f), 1).SetEase(Ease.Linear));
		seq.Join(model.transform.DOScale(1.4f, 1).SetEase(Ease.Linear));
		seq.AppendCallback(() =>
		{
			SpaPageManager.Instance.uiController.ShowBench();
			SpaPageManager.Instance.uiController.ShowSecondBench();
		});

		// Runs at once rather than after the tween, so the tools are bound before the benches
		// appear.
		LoadModelData();
	}

	private void LoadModelData()
	{
		// Rebinds the shared tool instances to the selected model's children and resets every
		// step's state, so the same tools serve either model. Each path must exist under model,
		// because Find returns null and the chained GetComponent would then throw.
		bubbleTool1.foamAddContainer = model.Find("spa/mask/bubblecontainer");
		bubbleTool2.foamAddContainer = model.Find("spa/mask/bubblecontainer");
		// Clearing the remembered tools lets the first tool picked for this model start without
		// wiping anything.
		m_bubbleTool = null;

		// Both mask tools get the same two painters and the same checker, so they paint onto one
		// shared canvas.
		maskTool1._arrayPainter[0] = model.Find("spa/mask/mainPainter").GetComponent<RenderTexturePainter>();
		maskTool1._arrayPainter[1] = model.Find("spa/mask/tempPainter").GetComponent<RenderTexturePainter>();
		maskTool1.check = model.Find("spa/mask/mainPainter").GetComponent<PaintCompleteChecker>();
		maskTool1.ClearCheckData();

		maskTool2._arrayPainter[0] = model.Find("spa/mask/mainPainter").GetComponent<RenderTexturePainter>();
		maskTool2._arrayPainter[1] = model.Find("spa/mask/tempPainter").GetComponent<RenderTexturePainter>();
		maskTool2.check = model.Find("spa/mask/mainPainter").GetComponent<PaintCompleteChecker>();
		maskTool2.ClearCheckData();

		m_maskTool = null;

		eyeMaskTool1.colliders[0] = model.Find("spa/eyemask/colliderLeft").GetComponent<BoxCollider2D>();
		eyeMaskTool1.colliders[1] = model.Find("spa/eyemask/colliderRight").GetComponent<BoxCollider2D>();
		eyeMaskTool2.colliders[0] = model.Find("spa/eyemask/colliderLeft").GetComponent<BoxCollider2D>();
		eyeMaskTool2.colliders[1] = model.Find("spa/eyemask/colliderRight").GetComponent<BoxCollider2D>();
		eyeMaskTool1.gameObject.SetActive(true);
		eyeMaskTool2.gameObject.SetActive(true);
		eyeMaskTool1.SetTouchEnable(true);
		eyeMaskTool2.SetTouchEnable(true);
		m_redEyeTreatCount = 0;
		m_isLeftEyeCover = false;
		m_isRightEyeCover = false;

		showerForMask.painterCanvas[0] = model.Find("spa/mask/mainPainter").GetComponent<RenderTexturePainter>();
		showerForMask.check = model.Find("spa/mask/mainPainter").GetComponent<PaintCompleteChecker>();
		showerForMask.ResetStatus();

		var ance = model.Find("spa/ance");
		// Child i of spa/ance becomes collider i; the child count must be at least the preset
		// array length.
		for (int i = 0; i < anceTool.colliders.Length; i++)
		{
			anceTool.colliders[i] = ance.GetChild(i).GetComponent<BoxCollider2D>();
		}
		// Lump children are matched by name to acne children in OnHoverAnceTool, so the two groups
		// must use the same names.
		var anceLump = model.Find("spa/ance_lump");
		for (int i = 0; i < swabTool.colliders.Length; i++)
		{
			swabTool.colliders[i] = anceLump.GetChild(i).GetComponent<BoxCollider2D>();
		}
		m_clearAnceCount = 0;
		m_clearAnceLumpCount = 0;


		nosePasteTool1.colliders[0] = model.Find("spa/heitou").GetComponent<BoxCollider2D>();
		nosePasteTool2.colliders[0] = model.Find("spa/heitou").GetComponent<BoxCollider2D>();
		nosePasteTool3.colliders[0] = model.Find("spa/heitou").GetComponent<BoxCollider2D>();
		nosePasteTool1.gameObject.SetActive(true);
		nosePasteTool2.gameObject.SetActive(true);
		nosePasteTool3.gameObject.SetActive(true);

		var wrinkle = model.Find("spa/wrinkle");
		steamTool.colliders[0] = wrinkle.GetComponent<BoxCollider2D>();
		// Tip i is the first child of wrinkle child i, the same pairing OnHoverSteamTool later
		// hides.
		for (int i = 0; i < steamTool.draggingTips.Length; i++)
		{
			steamTool.draggingTips[i] = wrinkle.GetChild(i).GetChild(0);
		}
		m_isSteamOver = false;
		m_steamHoverCount = 0;
		m_tempHoverCount = 0;
		// The steam progress bar starts hidden and at zero for each newly chosen model.
		SpaPageManager.Instance.uiController.ShowProgressBar(false);
		SpaPageManager.Instance.uiController.SetProgress(0);

		var blackeye = model.Find("spa/blackeye");
		for (int i = 0; i < cleanBlackEyePenTool.colliders.Length; i++)
		{
			cleanBlackEyePenTool.colliders[i] = blackeye.GetChild(i).GetComponent<BoxCollider2D>();
		}
		// Each dark-circle tip is its spot's first child, which OnHoverBlackEye relies on to find
		// it.
		for (int i = 0; i < cleanBlackEyePenTool.draggingTips.Length; i++)
		{
			cleanBlackEyePenTool.draggingTips[i] = blackeye.GetChild(i).GetChild(0);
		}

		m_cleanBlackEyeCount = 0;

		foundationTool.colliders[0] = model.Find("spa/freckle").GetComponent<BoxCollider2D>();
		m_isFreckleCleanOver = false;

		// The tan tool draws on three painters under spa/tan.
		scribbleTanTool._arrayPainter[0] = model.Find("spa/tan/Painter").GetComponent<RenderTexturePainter>();
		scribbleTanTool._arrayPainter[1] = model.Find("spa/tan/Painter1").GetComponent<RenderTexturePainter>();
		scribbleTanTool._arrayPainter[2] = model.Find("spa/tan/Painter2").GetComponent<RenderTexturePainter>();
		scribbleTanTool._bottleSqueeze = model.Find("spa/tan/BottleSequeeze").gameObject;
		scribbleTanTool._liquid = model.Find("spa/tan/Liquid").gameObject;
		scribbleTanTool._cream = model.Find("spa/tan/Cream").gameObject;
		m_isTanOver = false;
	}

	/// <summary>
	/// 当编辑背包物品按钮返回时 返回第一个选人场景
	/// </summary>
	public void BackToSelectGirl()
	{
		// Restores the other model's position straight away, while the sequence moves and shrinks
		// the chosen one back to scale 0.8.
		SpaPageManager.Instance.uiController.HideMenu();
		SpaPageManager.Instance.uiController.HideBench();
		SpaPageManager.Instance.uiController.HideSecondBench();
		Sequence seq = DOTween.Sequence();
		if (model == this.model1)
		{
			model2.transform.DOLocalMove(new Vector3(0.83f, -1.1f), 1).SetEase(Ease.Linear);
            seq.Append(model1.transform.DOLocalMove(new Vector3(-1.97f, -1.1f), 1).SetEase(Ease.Linear));
            seq.Join(model1.transform.DOScale(0.8f, 1).SetEase(Ease.Linear));
		}
		else
		{
			model1.transform.DOLocalMove(new Vector3(-1.97f, -1.1f), 1f).SetEase(Ease.Linear);
            seq.Append(model2.transform.DOLocalMove(new Vector3(0.83f, -1.1f), 1f).SetEase(Ease.Linear));
            seq.Join(model2.transform.DOScale(0.8f, 1f).SetEase(Ease.Linear));
		}

        // After the tween, Touch is re-enabled only for models not yet treated, so each model can
        // be picked once. Once both are done, the all-over menu replaces the selection menu.
        seq.AppendCallback(() =>
			{
				GamePageManager.gamePageInstance.PlaySuccessSmallParticle(model.Find("head").position);
				if (!m_isSelectedModel1)
				{
					model1.transform.Find("Touch").GetComponent<BoxCollider2D>().enabled = true;
				}
				if (!m_isSelectedModel2)
				{
					model2.transform.Find("Touch").GetComponent<BoxCollider2D>().enabled = true;
				}
				m_isSelected = false;
				if (m_isSelectedModel1 && m_isSelectedModel2)
				{
					SpaPageManager.Instance.uiController.ShowAllOverMenu();
				}
				else
				{
					SpaPageManager.Instance.uiController.ShowOnSelectMenu();
				}
			});
	}

	void SetToolUseComplete(RectTransform tool)
	{
		// A missing OK child leaves the tool unchanged. An OK scaled below 0.5 on x counts as
		// hidden, so only the first call plays the checkmark sound and particle.
		RectTransform ok = tool.Find("OK") as RectTransform;
		if (ok)
		{
			if (ok.localScale.x < 0.5f)
			{
				ok.DOScale(1, 0.2f);
				AudioManager.Instance.PlaySoundEffect("Effect/checkmark", 1);
				GamePageManager.gamePageInstance.PlaySuccessSmallParticle(tool.position);
			}
		}
	}
	
	void SetToolEnable(RectTransform tool, bool enable)
	{
		tool.GetComponent<Image>().raycastTarget = enable;
		// Includes inactive children. Images with zero alpha are skipped, because setting white or
		// grey would set alpha to 1 and reveal them.
		Image[] img = tool.GetComponentsInChildren<Image>(true);
		Color targetColor = enable ? Color.white : Color.grey;
		
		foreach (var im in img)
		{
			if (im)
			{
				if (im.color.a != 0)
					im.color = targetColor;
			}
		}
	}

	/// <summary>
	/// 使用面膜工具时开始绘制 20180106 写死了
	/// </summary>
	/// <param name="tool">Tool.</param>
	public void OnStartScribble(ScribbleTool tool)
	{
		// The mask tools share painters and checker data, so when a different tool starts, both
		// tools' canvases, painters and check data are cleared. The same tool starting again keeps
		// its paint.
		if (m_maskTool != null)
		{
			if (m_maskTool != tool)
			{
				//清除画布
				maskTool1._arrayPainter[0].ClearCanvas();
				maskTool1._arrayPainter[1].ClearCanvas();
				maskTool2._arrayPainter[0].ClearCanvas();
				maskTool2._arrayPainter[1].ClearCanvas();
				maskTool1.ResetPainter();
				maskTool2.ResetPainter();
				maskTool1.ClearCheckData();
				maskTool2.ClearCheckData();

				m_maskTool = tool;
			}
		}
		else
		{
			m_maskTool = tool;
		}

		// The texture is chosen by GameObject name; any other name keeps the tool's current
		// texture.
		if (string.Equals(tool.name, "Tool1"))
		{
			tool.SetReplaceTexture(mask1);
		}
		else if (string.Equals(tool.name, "Tool2"))
		{
			tool.SetReplaceTexture(mask2);
		}
	}

	/// <summary>
	/// 使用洗发水工具时开始飘泡泡
	/// </summary>
	/// <param name="tool">Tool.</param>
	public void OnStartBubbleTool(FoamTool tool)
	{
		if (m_bubbleTool != null)
		{
			if (m_bubbleTool != tool)
			{
				// Both foam tools share one container. Destroy takes effect at frame end, so
				// childCount stays the same and every child is reached by the loop.
				for (int i = 0; i < tool.foamAddContainer.childCount; i++)
				{
					Destroy(tool.foamAddContainer.GetChild(i).gameObject);
				}
				bubbleTool1.ClearFoamData();
				bubbleTool2.ClearFoamData();
				m_bubbleTool = tool;
			}
		}
		else
		{
			m_bubbleTool = tool;
		}
	}

	/// <summary>
	/// 泡泡相关动画完毕
	/// </summary>
	/// <param name="tool">Tool.</param>
	public void OnAddBubbleOver(FoamTool tool)
	{
        print("OnAddBubbleOver");
		// Removing before adding keeps one subscription even after repeated calls, since removing
		// an absent handler does nothing. The handler then removes itself, so it fires only on the
		// tool's next return tween.
		tool.drager.OnTweenOverAction -= OnFoamToolBackOver;
		tool.drager.OnTweenOverAction += OnFoamToolBackOver;
		GamePageManager.gamePageInstance.PlaySuccessSmallParticle(model.Find("head").position);
	}

	void OnFoamToolBackOver(UGUIDrag drag)
	{
		drag.OnTweenOverAction -= OnFoamToolBackOver;
		// Advances to tool 2 only once the foam tool has tweened back.
		SpaPageManager.Instance.uiController.ChangeNextTool(2);
	}

	/// <summary>
	/// 清理泡泡相关工具
	/// </summary>
	/// <param name="tool">Tool.</param>
	public void OnCleanFoamOver(FoamCleanTool tool)
	{
		// Same single-subscription pattern; the page moves on after the shower returns.
		tool.drager.OnTweenOverAction -= OnFoamShowerBackOver;
		tool.drager.OnTweenOverAction += OnFoamShowerBackOver;
		SpaPageManager.Instance.uiController.PlayToolVoice(2);
	}

	void OnFoamShowerBackOver(UGUIDrag drag)
	{
		drag.OnTweenOverAction -= OnFoamShowerBackOver;
		// Both tools' foam data are cleared, because either may have produced the foam.
		bubbleTool1.ClearFoamData();
        bubbleTool2.ClearFoamData();
		SpaPageManager.Instance.uiController.ChangeNextPage();
	}

	/// <summary>
	/// 面膜工具绘制完毕
	/// </summary>
	/// <param name="tool">Tool.</param>
	public void OnScribbleMaskOver(ScribbleTool tool)
	{
        print("Scribble Over");
		// Single-subscription pattern again; the sunburn sibling of the checker is hidden at once
		// if it exists.
		tool.drager.OnTweenOverAction -= OnScribbleMaskToolBack;
		tool.drager.OnTweenOverAction += OnScribbleMaskToolBack;

		Transform sunburn = tool.check.transform.parent.Find("sunburn");
		if (sunburn != null)
		{
			sunburn.gameObject.SetActive(false);
		}
	}

	void OnScribbleMaskToolBack(UGUIDrag drag)
	{
		drag.OnTweenOverAction -= OnScribbleMaskToolBack;
		SpaPageManager.Instance.uiController.ChangeNextTool(2);
		// The shower's checker is the same mainPainter checker the mask tools used, so this resets
		// the painted progress before cleaning starts.
		showerForMask.check.Reset();
	}

	/// <summary>
	/// 清理面膜的工作已经完成
	/// </summary>
	public void OnEnd(ScribbleCleanTool tool)
	{
		// Only logs the cleaning checker's progress.
		print(tool.check.Progress);
	}

	/// <summary>
	/// 清理面膜已经完成 要先清理画布
	/// </summary>
	/// <param name="tool">Tool.</param>
	public void OnShowerCleanMaskOver(ScribbleCleanTool tool)
	{
		print("OnShowerCleanMaskOver" + tool.check);
		// The canvas is cleared at once, and the page advances when the shower tweens back.
		tool.painterCanvas[0].ClearCanvas();
		tool.drager.OnTweenOverAction += OnMaskShowerBackOver;
	}

	void OnMaskShowerBackOver(UGUIDrag drag)
	{
		drag.OnTweenOverAction -= OnMaskShowerBackOver;
		SpaPageManager.Instance.uiController.ChangeNextPage();
	}

	public void OnEyeMaskToolHoverEye(CollisionTriggerTool tool)
	{
		// The hit collider is disabled and hidden, so the same eye can't be covered twice. Any
		// collider name other than colliderLeft is treated as the right eye.
		tool.currentCollider.enabled = false;
		tool.currentCollider.transform.gameObject.SetActive(false);
		Transform child = null;
		AudioManager.Instance.PlaySoundEffect("Effect/eye_mask", 1);
		if (tool.currentCollider.name == "colliderLeft")
		{
			child = tool.currentCollider.transform.parent.Find("left");
			print("左眼盖住");
			m_isLeftEyeCover = true;
		}
		else
		{
			child = tool.currentCollider.transform.parent.Find("right");
			print("右眼盖住");
			m_isRightEyeCover = true;
		}
		// The placed cover becomes clickable, and clicking it starts its removal in
		// OnClickEyeMaskToolOnFace.
		SpriteTouch t = child.GetComponent<SpriteTouch>();
		t.enabled = true;
		t.onClick.AddListener(() =>
		{
			OnClickEyeMaskToolOnFace(t);
		});
		child.gameObject.SetActive(true);
		// The dragged piece hides and jumps home while the cover on the face takes its place.
		tool.drager.dragTarget.gameObject.SetActive(false);
		tool.drager.BackPosition();
		// Only after both eyes are covered do the covers' colliders and first children turn on,
		// and redeyes hides if present.
		if (m_isLeftEyeCover && m_isRightEyeCover)
		{
			Transform left = tool.currentCollider.transform.parent.Find("left");
			Transform right = tool.currentCollider.transform.parent.Find("right");
			left.GetComponent<BoxCollider2D>().enabled = true;
			right.GetComponent<BoxCollider2D>().enabled = true;
			left.GetChild(0).gameObject.SetActive(true);
			right.GetChild(0).gameObject.SetActive(true);
			Transform eyes = tool.currentCollider.transform.parent.Find("redeyes");
			if (eyes!=null)
			{
				eyes.gameObject.SetActive(false);
			}
		}
	}

	void OnClickEyeMaskToolOnFace(SpriteTouch t)
	{
		AudioManager.Instance.PlaySoundEffect("Effect/eye_mask", 1);
		// Listeners are removed and the collider disabled, so each cover is counted once.
		t.transform.GetChild(0).gameObject.SetActive(false);
		t.onClick.RemoveAllListeners();
		Vector3 pos1 = t.transform.position;
		t.GetComponent<BoxCollider2D>().enabled = false;
		// Drops the cover to world y -5 over 0.5 s, then hides it and puts back its position. The
		// second removal plays voice 4 and moves on to tool 3.
		t.transform.DOMoveY(-5, 0.5f).OnComplete(() =>
		{
			m_redEyeTreatCount++;
			t.gameObject.SetActive(false);
			t.transform.position = pos1;
			if (m_redEyeTreatCount == 2)
			{
				SpaPageManager.Instance.uiController.PlayToolVoice(4);
				SpaPageManager.Instance.uiController.ChangeNextTool(3);
			}
		});
	}

	public void OnHoverAnceTool(CollisionTriggerTool tool)
	{
		// The collider component is destroyed, so the spot can't fire again. The lump of the same
		// name under spa/ance_lump then appears, e.g. acne child a1 shows spa/ance_lump/a1.
		Transform ance = tool.currentCollider.transform;
		tool.currentCollider.enabled = false;
		Destroy(tool.currentCollider);
		ance.gameObject.SetActive(false);
		Transform ancelump = model.Find(string.Format("spa/ance_lump/{0}", ance.name));
		ancelump.gameObject.SetActive(true);
		AudioManager.Instance.PlaySoundEffect("Effect/pimple_squezz", 1);

		m_clearAnceCount++;
		// A voice plays on the 1st, 3rd and 5th spot. Integer Random.Range excludes its max, so
		// the clip is lv1/7, lv1/8 or lv1/9.
		if (m_clearAnceCount%2==1)
		{
			AudioManager.Instance.PlaySoundEffect("lv1/" + UnityEngine.Random.Range(7, 10), 1, 0.5f);
		}
		// On the fifth spot, a tool still being dragged is sent home and the check waits for its
		// return; otherwise the check runs now.
		if (m_clearAnceCount == 5)
		{
			print("anceTool complete");
			if (tool.drager.isDragging)
			{
				tool.drager.BackPosition();
				tool.drager.OnTweenOverAction -= OnAnceToolOrAnceLumpToolBack;
				tool.drager.OnTweenOverAction += OnAnceToolOrAnceLumpToolBack;
			}
			else
			{
				CheckAnceOver();
			}
		}
	}

	void OnAnceToolOrAnceLumpToolBack(UGUIDrag drag)
	{
		drag.OnTweenOverAction -= OnAnceToolOrAnceLumpToolBack;
		// Shared return handler for both acne tools: drag is re-enabled, then both counts are
		// checked.
		drag.GetComponent<CollisionTriggerTool>().SetDragEnable(true);
		CheckAnceOver();
	}

	public void OnHoverAnceLumpTool(CollisionTriggerTool tool)
	{
		Transform ancelump = tool.currentCollider.transform;
		tool.currentCollider.enabled = false;
		Destroy(tool.currentCollider);
		AudioManager.Instance.PlaySoundEffect("Effect/ointment", 1);
		Transform child = ancelump.GetChild(0);
		child.gameObject.SetActive(true);
		// Shrinks the ointment child to 0.5 over 1 s, hides the lump sprite, then fades the child
		// over 2 s. The count rises only at the end, so the fifth lump completes about 3 s after
		// its hover.
		Sequence seq = DOTween.Sequence();
		seq.Append(child.DOScale(0.5f, 1));
		seq.AppendCallback(() =>
			{
				ancelump.GetComponent<SpriteRenderer>().enabled = false;
			});
		seq.Append(child.GetComponent<SpriteRenderer>().DOFade(0, 2));
		seq.AppendCallback(() =>
			{
				m_clearAnceLumpCount++;
				if (m_clearAnceLumpCount == 5)
				{
					print("complete");
					if (tool.drager.isDragging)
					{
						tool.drager.BackPosition();
						tool.drager.OnTweenOverAction -= OnAnceToolOrAnceLumpToolBack;
						tool.drager.OnTweenOverAction += OnAnceToolOrAnceLumpToolBack;
					}
					else
					{
						CheckAnceOver();
					}
				}
			});
	}

	private void CheckAnceOver()
	{
		// Both counts must be exactly 5; whichever step finishes second triggers the page change.
		if (m_clearAnceCount == 5 && m_clearAnceLumpCount == 5)
		{
			SpaPageManager.Instance.uiController.ChangeNextPage();
		}
	}

	public void OnHoverNose(CollisionTriggerTool tool)
	{
		tool.currentCollider.enabled = false;
		Transform heitou = tool.currentCollider.transform; 
		// The strip pieces are looked up under the blackhead object by the tool's own name, e.g. a
		// tool named P uses P/1 and P/2.
		Transform stick1 = heitou.Find(tool.name + "/1");
		Transform stick2 = heitou.Find(tool.name + "/2");
		if (stick1 != null && stick2 != null)
		{
			tool.drager.BackPosition();
			tool.SetDragEnable(true);
			tool.drager.transform.gameObject.SetActive(false);
			stick1.gameObject.SetActive(true);
			tool.currentCollider.GetComponent<SpriteRenderer>().enabled = false;
			// Input is blocked for the whole sequence: 1 s with the first piece shown, a swap with
			// sound, 0.5 s, then a 2 s drop to y -5. Only then are the block removed and the page
			// advanced.
			BlockLayer.Show("BlockLayer2",true);
			Sequence seq = DOTween.Sequence();
			seq.AppendInterval(1);
			seq.AppendCallback(() =>
				{
					AudioManager.Instance.PlaySoundEffect("Effect/wax_off", 1);
					stick1.gameObject.SetActive(false);
					stick2.gameObject.SetActive(true);
				});
			seq.AppendInterval(0.5f);
			seq.Append(stick2.DOMoveY(-5, 2));
			seq.AppendCallback(() =>
			{
				BlockLayer.Remove();
				stick1.gameObject.SetActive(false);
				stick2.gameObject.SetActive(false);
				SpaPageManager.Instance.uiController.ChangeNextPage();
				SpaPageManager.Instance.uiController.PlayToolVoice(10);
			});
		}

	}

	public void OnHoverSteamTool(CollisionTriggerTool tool)
	{
		Transform wrinkle = tool.currentCollider.transform;
		if (m_isSteamOver)
		{
			return;
		}
		// Both counters start at zero together in LoadModelData, so the total stays a multiple of
		// 5 whenever the temporary count resets.
		m_steamHoverCount++;
		m_tempHoverCount++;
		// Steam progress is hover count over 300. At 150 hovers it is 0.5, and at 300 it is 1.
		// Any count above 300 is clamped to 1 and the step is marked done, so later hovers return
		// early at the guard above.
		float progress = m_steamHoverCount / 300.0f;
		if (m_steamHoverCount > 300)
		{
			progress = 1;
			m_isSteamOver = true;

			// The collider slot and all tips are cleared, so the finished wrinkle area no longer
			// responds or shows hints.
			tool.colliders[0] = null;
			tool.currentCollider.enabled = false;
			tool.drager.OnTweenOverAction -= OnSteamToolBack;
			tool.drager.OnTweenOverAction += OnSteamToolBack;
			GamePageManager.gamePageInstance.PlaySuccessSmallParticle(wrinkle.GetChild(0).position);
			for (int i = 0; i < tool.draggingTips.Length; i++)
			{
				if (tool.draggingTips[i] != null)
				{
					tool.draggingTips[i].gameObject.SetActive(false);
					tool.draggingTips[i] = null;
				}
			}
		}
		// Trace: at hover 150 the three wrinkle sprites get alpha 0.5. At 300 they reach alpha 0
		// and the bar shows 1. Hover 301 sets the done flag but gives no visual update, since its
		// temporary count is 1.
		if (m_tempHoverCount == 5)
		{
			//返回重新计数  采用此方法的原因在于 切换死角轻松进度条重新叠加
			m_tempHoverCount = 0;
			for (int i = 0; i < 3; i++)
			{
				wrinkle.GetChild(i).GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1-progress);
			}
			SpaPageManager.Instance.uiController.SetProgress(progress);
		}
	}

	public void OnStartSteamTool()
	{
		// The bar is shown only while steaming is unfinished.
		SpaPageManager.Instance.uiController.ShowProgressBar(!m_isSteamOver);
	}

	void OnSteamToolBack(UGUIDrag drag)
	{
		drag.OnTweenOverAction -= OnSteamToolBack;
		// Page 5 is checked whenever the steamer returns, but it advances only when both steps are
		// done.
		CheckPage5ToolsOver();
		if(m_isSteamOver)
		{
			SpaPageManager.Instance.uiController.ShowProgressBar(false);
		}
	}

	public void OnHoverBlackEye(CollisionTriggerTool tool)
	{
		Transform blackeye = tool.currentCollider.transform;
		tool.currentCollider.enabled = false;
		// The matching collider slot is nulled, so that spot drops out of the tool's targets.
		for (int i = 0; i < tool.colliders.Length; i++)
		{
			if (tool.currentCollider == tool.colliders[i])
			{
				tool.colliders[i] = null;
				break;
			}
		}

		blackeye.GetComponent<SpriteRenderer>().DOFade(0, 1).OnComplete(() =>
			{
				for (int i = 0; i < tool.draggingTips.Length; i++)
				{
					// After the 1 s fade, the tip that is this spot's first child is hidden and
					// nulled, matching the pairing made in LoadModelData.
					if (blackeye.GetChild(0) == tool.draggingTips[i])
					{
						tool.draggingTips[i].gameObject.SetActive(false);
						tool.draggingTips[i] = null;
						break;
					}
				}
				m_cleanBlackEyeCount++;
				// On the second spot, a tool still being dragged defers the check until its return
				// tween ends.
				if (m_cleanBlackEyeCount == 2)
				{
					if (tool.drager.isDragging)
					{
						tool.drager.OnTweenOverAction -= OnBlackEyeToolBack;
						tool.drager.OnTweenOverAction += OnBlackEyeToolBack;
					}
					else
					{
						CheckPage5ToolsOver();
					}
				}
			});
	}

	public void OnStartBlackEyePenTool()
	{
		// The pen has no progress bar, so any bar left from the steamer is hidden.
		SpaPageManager.Instance.uiController.ShowProgressBar(false);
	}

	void OnBlackEyeToolBack(UGUIDrag drag)
	{
		drag.OnTweenOverAction -= OnBlackEyeToolBack;
		CheckPage5ToolsOver();
	}

	private void CheckPage5ToolsOver()
	{
		// Needs both dark spots faded and steaming done; whichever finishes second advances the
		// page.
		if (m_cleanBlackEyeCount == 2 && m_isSteamOver)
		{
			SpaPageManager.Instance.uiController.ChangeNextPage();
		}
	}

	public void OnHoverFreckle(CollisionTriggerTool tool)
	{
		tool.currentCollider.enabled = false;
		// The slot is cleared at once, so the 3 s fade runs only once.
		tool.colliders[0] = null;
		Transform freckle = tool.currentCollider.transform;
		freckle.GetComponent<SpriteRenderer>().DOFade(0, 3).OnComplete(() =>
			{
				tool.draggingTip = null;
				m_isFreckleCleanOver = true;
				if (tool.drager.isDragging)
				{
					tool.drager.OnTweenOverAction -= OnFreckleToolBackOver;
					tool.drager.OnTweenOverAction += OnFreckleToolBackOver;
				}
				else
				{
					CheckPage6ToolsOver();
				}
			});
	}

	void OnFreckleToolBackOver(UGUIDrag drag)
	{
		drag.OnTweenOverAction -= OnFreckleToolBackOver;
		CheckPage6ToolsOver();
	}

	private void CheckPage6ToolsOver()
	{
		// Finishing page 6 also plays the big success particle and shows the menu for one
		// completed model.
		if (m_isFreckleCleanOver && m_isTanOver)
		{
			GamePageManager.gamePageInstance.PlaySucessParticle();
			SpaPageManager.Instance.uiController.ChangeNextPage();
			SpaPageManager.Instance.uiController.ShowCompleteOneModelMenu();
		}
	}

	public void OnEndScribbleTen()
	{
		// Marks the tan step done; if the freckle step already finished, the page advances here.
		m_isTanOver = true;
		CheckPage6ToolsOver();
	}
}
