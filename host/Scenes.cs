/*
 * Registers a builder for each scene and a factory for each prefab with Engine, so nothing is
 * built until a scene is loaded or a prefab is asked for. Each scene builder creates objects with
 * the Build helpers, adds the game's components and fills their fields with the objects it just
 * made. Buttons whose target is a scene controller are created first with a null target, and Wire
 * points them at the controller once it exists. The level builders share one flat track, and the
 * truck prefabs are rigs of separate bodies under one root.
 */
using System.Collections.Generic;
using UnityEngine;
using static Build;

/// <summary>
/// The engine's scenes and prefabs, built in code: what each scene holds, the fields the editor
/// would have set and the button wiring, read from the game's code.
/// </summary>
public static class Scenes
{
	public const string SPLASH_SCENE = "Splash";
	/// <summary>
	/// The index into this array matters in three places: the garage places truck i at x = i * 30
	/// with a camera angle of i * 120, and the prefab loop gives index 1 three axles and the others
	/// two.
	/// </summary>
	public static readonly string[] TRUCKS = { CONST.TRUCK_MIXER, CONST.TRUCK_VOLUMETRIC, CONST.TRUCK_FRONT_LOADER };
	/// <summary>
	/// SkinData indexes this array up to CONST.DEFAULT_SKIN_COUNT, which is 4, so the two must stay
	/// in step.
	/// </summary>
	static readonly string[] SKIN_NAMES = { "Factory", "Flames", "Camo", "Chrome" };

	/// <summary>
	/// Registers three named scenes and nine level scenes, plus the prefabs; the builders run only
	/// when Engine loads a scene.
	/// </summary>
	public static void RegisterAll()
	{
		Engine.RegisterScene(SPLASH_SCENE, Splash);
		Engine.RegisterScene(CONST.TRANS_SCENE, Transition);
		Engine.RegisterScene(CONST.GARAGE_SCENE, Garage);
		for (int c = 0; c < 3; c++)
			for (int l = 0; l < 3; l++)
			{
				// The loop variables are shared across iterations, so each lambda needs its own
				// copies; without them every level scene would see the final values, 3 and 3.
				int course = c, level = l;
				// For c = 1 and l = 2 this registers "Level_1_2", which builds Level(1, 2).
				Engine.RegisterScene(CONST.LEVEL_SCENE_PREFIX + "_" + c + "_" + l, () => Level(course, level));
			}
		Prefabs();
	}

	// ------------------------------------------------------------------ splash
	static void Splash()
	{
		Camera();
		Add<TextureSplitter>(Obj("SponsorTextureSplitter"));
		Panel("PanelConcreteGround");
		Panel("PanelLogoSoap");
		Panel("PanelLogoWOF");
		Panel("PanelLogoRR");
		Add<PanelTransition>(Panel("PanelTransition"));
		// The continue button is built before its controller exists, so it starts with a null
		// target that Wire fills in at the end of the builder.
		GameObject cont = Button("ContinueLabel", null, null, "OnContinueClick");
		// The label is added to the button object itself, so the text and the tappable area are
		// the same object.
		Add<UILabel>(cont).text = "TAP TO CONTINUE";
		// Passing true gives the label its own UIPanel, so the host's show command also reports
		// its alpha.
		Label("LoadingLabel", null, "LOADING...", true);
		GameObject controller = Obj("SceneControllerLoader");
		Add<SceneControllerLoader>(controller);
		Wire(cont, controller);
	}

	// ------------------------------------------------------------------ transition
	static void Transition()
	{
		// The transition scene holds only its controller.
		Add<SceneControllerTransition>(Obj("SceneControllerTransition"));
	}

	// ------------------------------------------------------------------ garage
	static void Garage()
	{
		// Collects the buttons that must target the garage controller, which is built last. The
		// order of adds matters, because indices 0, 1 and 2 are read back into the settings, input
		// form and WOC fields.
		List<GameObject> toController = new List<GameObject>();

		GameObject rig = Obj("CameraRig");
		AnimCamera anim = Add<AnimCamera>(rig);
		anim.mIntroTransTime = 2f;
		// The camera is made a child of the rig, so moving or turning the rig carries the camera
		// with it.
		Camera(rig);

		Obj("Environment");

		for (int i = 0; i < 3; i++)
		{
			// For example, i = 2 puts the third truck at x = 60 with mCamRot = 240.
			GameObject truck = Obj(TRUCKS[i], null, i * 30f, 0, 0);
			Box(truck, CONST.TRUCK_COL_LAYER, 10, 5, 5);
			Add<GarageTruckVO>(truck).mCamRot = i * 120f;
			// A new truck object has no "Body" or "Cab" child, so SkinData creates both as
			// children with mesh renderers.
			SkinData(truck, TRUCKS[i], "Body", "Cab");
		}

		// course and level select (its huds hold stars and cash; the back button sits top left)
		GameObject select = Panel("PanelCourseLevelSelect");
		PanelCourseLevelSelect selectScript = Add<PanelCourseLevelSelect>(select);
		GameObject courseBtns = Obj("CourseBtns", select);
		Add<CourseSelectBtns>(courseBtns);
		// The host's drag command moves this UIDraggablePanel and then calls Recenter, because a
		// UICenterOnChild is present here.
		GameObject drag = Obj("CourseBtnsDrag", courseBtns);
		Add<UIDraggablePanel>(drag);
		Add<UICenterOnChild>(drag);
		Add<BoxCollider>(drag);
		Add<LevelSelectBtns>(Obj("LevelBtns", select));
		UserStatusHud hudC = Add<UserStatusHud>(Panel("PanelCourseLevelHudC", select));
		// This hud gets only a header label, set by hand, while the top-left hud below gets no
		// labels at all; only huds made through Hud receive stars and cash labels.
		hudC.mHeaderLabel = Label("HeaderLabel", hudC.gameObject, "SELECT A COURSE");
		GameObject hudTL = Panel("PanelCourseLevelHudTL", select);
		Add<UserStatusHud>(hudTL);
		// The back button targets the select panel object, which carries the
		// PanelCourseLevelSelect component.
		Button("BackBtn", hudTL, select, "OnPrevMenuBtnHit");
		// The prefix "Select" names this hud's labels SelectHeaderLabel, SelectStarsLabel and
		// SelectCashLabel.
		Hud(Panel("PanelCourseLevelHudTR", select), "Select");

		// dock: race, paint, unlock-all, version, two status huds
		GameObject dock = Panel("PanelDock");
		PanelDock dockScript = Add<PanelDock>(dock);
		Label("VersionLabel", dock);
		dockScript.mUserStatusHudSelectMenu = Hud(Panel("UserStatusHudSelectMenu", dock), "Menu").gameObject;
		dockScript.mRaceBtn = Button("RaceBtn", dock, dock, "OnRaceClick");
		Label("RaceBtnLabel", dockScript.mRaceBtn, "RACE");
		dockScript.mPaintBtn = Button("PaintBtn", dock, dock, "OnPaintClick");
		Button("TempUnlockBtn", dock, dock, "OnTempUnlockClick");
		UserStatusHud dockHud = Hud(Panel("UserStatusHudDock", dock), "Dock");
		// Hud must run first, because the MoneyCounter goes onto the cash label object that Hud
		// created.
		Add<MoneyCounter>(dockHud.mCashLabel.gameObject);
		dockScript.mUserStatusHudDock = dockHud.gameObject;

		GameObject locked = Panel("PanelLockedTruck");
		PanelLockedTruck lockedScript = Add<PanelLockedTruck>(locked);
		// The badge panel is the parent of the three cost labels and the locked icon.
		lockedScript.mPanelBadge = Panel("PanelBadge", locked);
		lockedScript.mCostLabel0 = Label("CostLabel0", lockedScript.mPanelBadge);
		lockedScript.mCostLabel1 = Label("CostLabel1", lockedScript.mPanelBadge);
		lockedScript.mCostLabel2 = Label("CostLabel2", lockedScript.mPanelBadge);
		lockedScript.mLockedIcon = Sprite("LockedIcon", lockedScript.mPanelBadge).gameObject;

		GameObject stats = Panel("PanelTruckStats");
		PanelTruckStats statsScript = Add<PanelTruckStats>(stats);
		// The three course icons are appended to the component's own list rather than assigned to
		// a field.
		for (int i = 0; i < 3; i++) statsScript.mCourseIcons.Add(Panel("TruckIcon" + i, stats));
		statsScript.mStatFill0 = Sprite("StatFill0", stats).gameObject;
		statsScript.mStatFill1 = Sprite("StatFill1", stats).gameObject;
		statsScript.mStatFill2 = Sprite("StatFill2", stats).gameObject;
		statsScript.mHeaderLabel = Label("StatsHeaderLabel", stats);

		Settings();
		Info();
		InputForm();
		Add<PanelTransition>(Panel("PanelTransition"));

		// These three start with null targets. Their order here fixes the toController indices
		// read below.
		toController.Add(Button("BtnSettings", null, null, "OnSettingsClick"));
		toController.Add(Button("BtnInputForm", null, null, "OnInputFormClick"));
		toController.Add(Button("BtnWOC", null, null, "OnWOCClick"));
		// The truck arrows target the camera rig directly, so they are kept out of toController
		// and are never rewired.
		GameObject left = Button("BtnSelectTruckLeft", null, rig, "OnLeftClick");
		GameObject right = Button("BtnSelectTruckRight", null, rig, "OnRightClick");
		// GamePlayButton is added after Button, so each of these objects also carries a UIButton
		// and a UIButtonMessage.
		foreach (GameObject b in toController) Add<GamePlayButton>(b);
		Add<GamePlayButton>(left);
		Add<GamePlayButton>(right);

		GameObject controller = Obj("SceneControllerGarage");
		SceneControllerGarage garage = Add<SceneControllerGarage>(controller);
		garage.mBtnSettings = toController[0].GetComponent<GamePlayButton>();
		garage.mBtnInputForm = toController[1].GetComponent<GamePlayButton>();
		garage.mBtnWOC = toController[2].GetComponent<GamePlayButton>();
		garage.mBtnSelectTruckLeft = left.GetComponent<GamePlayButton>();
		garage.mBtnSelectTruckRight = right.GetComponent<GamePlayButton>();
		// Rewiring comes after the controller object exists; before this, a tap on these three
		// would send its message to no target.
		foreach (GameObject b in toController) Wire(b, controller);
	}

	/// <summary>
	/// For the prefix "Dock" this creates DockHeaderLabel, DockStarsLabel and DockCashLabel as
	/// children and stores them in the hud's three label fields.
	/// </summary>
	static UserStatusHud Hud(GameObject go, string prefix)
	{
		UserStatusHud hud = Add<UserStatusHud>(go);
		hud.mHeaderLabel = Label(prefix + "HeaderLabel", go);
		hud.mStarsLabel = Label(prefix + "StarsLabel", go);
		hud.mCashLabel = Label(prefix + "CashLabel", go);
		return hud;
	}

	/// <summary>Skins with blank materials, put on the named parts.</summary>
	static TruckSkinData SkinData(GameObject truck, string truckName, params string[] parts)
	{
		TruckSkinData skins = Add<TruckSkinData>(truck);
		skins.mTruck = truck;
		// Material names join the truck and skin names; for example, s = 1 on the mixer gives
		// "Truck_mixer_Flames".
		for (int s = 0; s < CONST.DEFAULT_SKIN_COUNT; s++)
		{
			skins.mSkins.Add(new Material(truckName + "_" + SKIN_NAMES[s]));
			skins.mSkinNames.Add(SKIN_NAMES[s]);
		}
		foreach (string part in parts)
		{
			// An existing child with the part's name is reused, as with the truck prefab's
			// Chassis; otherwise a child is created.
			Transform t = truck.transform.Find(part);
			GameObject p = t != null ? t.gameObject : Obj(part, truck);
			// Every listed part ends up with a Renderer, and a renderer it already has is kept.
			if (p.GetComponent<Renderer>() == null) Add<MeshRenderer>(p);
			skins.mTruckParts.Add(p);
		}
		return skins;
	}

	static void Settings()
	{
		GameObject settings = Panel("PanelSettings");
		PanelSettings s = Add<PanelSettings>(settings);
		// Backdrop returns its objects in the order gradient, background, close button, and the
		// three assignments below rely on that order.
		GameObject[] backdrop = Backdrop(settings, "Settings");
		s.mGradient = backdrop[0];
		s.mBGround = backdrop[1];
		s.mCloseBtn = backdrop[2];
		Button("SettingsWebBtn", settings, settings, "OnWebClick");

		GameObject mid = Panel("SettingsMidGround", settings);
		s.mMGround = mid;
		PanelSettingsMidGround m = Add<PanelSettingsMidGround>(mid);
		m.mBtnLine = Sprite("TabLine", mid).gameObject;
		m.mSettingsHeader = Label("SettingsHeader", mid, "SETTINGS", true).gameObject;
		m.mCreditsHeader = Label("CreditsHeader", mid, "CREDITS", true).gameObject;
		// Each tab is a full button that also gets a UISprite.
		m.mSettingsTab = Button("SettingsTab", mid, mid, "OnSettingsTabClick");
		Add<UISprite>(m.mSettingsTab);
		m.mCreditsTab = Button("CreditsTab", mid, mid, "OnCreditsTabClick");
		Add<UISprite>(m.mCreditsTab);

		GameObject content = Panel("SettingsContent", settings);
		PanelSettingsSettingsContent c = Add<PanelSettingsSettingsContent>(content);
		// Button makes the music-on button, and Obj then makes a "MusicOnActive" child under it;
		// that child, not the button, is stored in the field. The other three toggles follow the
		// same pattern.
		c.mMusicBtnOnActive = Obj("MusicOnActive", Button("MusicOnBtn", content, content, "OnMusicBtnClickOn"));
		c.mMusicBtnOffActive = Obj("MusicOffActive", Button("MusicOffBtn", content, content, "OnMusicBtnClickOff"));
		c.mSFXBtnOnActive = Obj("SFXOnActive", Button("SFXOnBtn", content, content, "OnSFXBtnClickOn"));
		c.mSFXBtnOffActive = Obj("SFXOffActive", Button("SFXOffBtn", content, content, "OnSFXBtnClickOff"));
		// The reset button, confirm question, yes and no buttons and the success message are all
		// siblings under the content panel, and all of their buttons target it.
		c.mResetBtn = Button("ResetBtn", content, content, "OnResetGameProgressClick");
		c.mConfirmQuestion = Label("ConfirmQuestion", content, "ARE YOU SURE?", true).gameObject;
		c.mConfirmYesBtn = Button("ConfirmYesBtn", content, content, "OnConfirmYesClick");
		c.mConfirmNoBtn = Button("ConfirmNoBtn", content, content, "OnConfirmNoClick");
		c.mResetSuccessMessage = Label("ResetSuccessMessage", content, "PROGRESS RESET", true).gameObject;
		s.mPanelSettingsSettingsContent = c;

		GameObject credits = Panel("CreditContent", settings);
		PanelSettingsCreditContent cc = Add<PanelSettingsCreditContent>(credits);
		cc.mDraggableContent = Scroller("CreditsDrag", credits, "CREDITS: THE TEAM");
		s.mPanelSettingsCreditContent = cc;
	}

	/// <summary>The gradient, background and close button of an overlay panel.</summary>
	static GameObject[] Backdrop(GameObject panel, string prefix)
	{
		// The close button sends OnClosePanelClick to the overlay panel itself.
		return new[] { Panel(prefix + "Gradient", panel), Panel(prefix + "BGround", panel), Button(prefix + "CloseBtn", panel, panel, "OnClosePanelClick") };
	}

	/// <summary>A draggable content panel with a label.</summary>
	static GameObject Scroller(string name, GameObject parent, string text)
	{
		// The label is named after the panel, so "CreditsDrag" gets a child called
		// "CreditsDragLabel".
		GameObject drag = Panel(name, parent);
		Add<UIDraggablePanel>(drag);
		Label(name + "Label", drag, text);
		return drag;
	}

	static void Info()
	{
		// Same shape as the settings overlay: a backdrop, a web button and a scrolling content
		// panel.
		GameObject info = Panel("PanelWOCInfo");
		PanelWOCInfo w = Add<PanelWOCInfo>(info);
		GameObject[] backdrop = Backdrop(info, "Info");
		w.mGradient = backdrop[0];
		w.mBGround = backdrop[1];
		w.mCloseBtn = backdrop[2];
		Button("InfoWebBtn", info, info, "OnWebClick");
		GameObject content = Panel("InfoContent", info);
		PanelWOCInfoContent c = Add<PanelWOCInfoContent>(content);
		c.mDraggableContent = Scroller("InfoDrag", content, "ABOUT");
		w.mPanelWOCInfoContent = c;
	}

	static void InputForm()
	{
		GameObject form = Panel("PanelInputForm");
		PanelInputForm f = Add<PanelInputForm>(form);
		GameObject[] backdrop = Backdrop(form, "Form");
		f.mGradient = backdrop[0];
		f.mBGround = backdrop[1];
		f.mCloseBtn = backdrop[2];
		f.mStopAskingBtn = Button("StopAskingBtn", form, form, "OnStopAskingClick");
		f.mSubmitBtn = Button("SubmitBtn", form, form, "OnSubmitClick");
		f.mSubmitSuccess = Label("SubmitSuccess", form, "THANK YOU!", true).gameObject;

		GameObject content = Panel("FormContent", form);
		PanelInputFormContent c = Add<PanelInputFormContent>(content);
		// The form's scroller label is empty; the question and input fields are added beside it
		// under the same drag panel.
		GameObject drag = Scroller("FormDrag", content, "");
		c.mDraggableContent = drag;
		c.mFeedbackLabel = Label("FeedbackLabel", drag);
		c.mQuestionLabel1 = Label("QuestionLabel1", drag);
		// Each input is a button carrying a UILabel. The host's type command writes that label's
		// text, and a click sends its message to the content panel, not the drag panel.
		c.mQuestionInput1 = Add<UILabel>(Button("QuestionInput1", drag, content, "OnSubmitQuestion1"));
		c.mQuestionCharCount1 = Label("QuestionCharCount1", drag);
		c.mQuestionLabel2 = Label("QuestionLabel2", drag);
		c.mQuestionInput2 = Add<UILabel>(Button("QuestionInput2", drag, content, "OnSubmitQuestion2"));
		c.mQuestionCharCount2 = Label("QuestionCharCount2", drag);
		c.mNameInput = Add<UILabel>(Button("NameInput", drag, content, "OnSubmitName"));
		c.mEmailInput = Add<UILabel>(Button("EmailInput", drag, content, "OnSubmitEmail"));
		f.mPanelInputFormContent = c;
	}

	// ------------------------------------------------------------------ levels
	/// <summary>
	/// A plain track along x: start line at 0, pickups at 40, 60 and 120, a boost at 80, a checkpoint
	/// with a road sign at 100, a barrel, a barricade and a crate, a death pit at 150 and the finish at
	/// 200. The ground's top is y = 0. Level _0_0 also has the two tutorial checkpoints (30, 70).
	/// </summary>
	static void Level(int course, int level)
	{
		Add<CameraFollow>(Camera());

		// Centred at x = 100 with a size of 400, the ground spans x from -100 to 300; at y = -5
		// with a height of 10, its top is y = 0. The death box spans x 140 to 160 and y -25 to
		// -15.
		Box(Obj("Ground", null, 100, -5, 0), CONST.GROUND_COL_LAYER, 400, 10, 10);
		Box(Obj("DeathZone", null, 150, -20, 0), CONST.DEATH_COL_LAYER, 20, 10, 10);

		Gate("StartLine", 0);
		// Only this middle gate is set up as a road sign, with a sign object six units above it
		// and a completion material.
		Checkpoint mid = Gate("Checkpoint1", 100);
		mid.mIsRoadSign = true;
		mid.mRoadSign = Obj("RoadSign", mid.gameObject, 0, 6, 0);
		Add<MeshRenderer>(mid.mRoadSign);
		mid.mCompleteCheckpointMat = new Material("CheckpointComplete");
		Gate("FinishLine", 200);

		// Only Level_0_0 gets the two tutorial triggers, at x = 30 for stopping and x = 70 for
		// rotating.
		if (course == 0 && level == 0)
		{
			GameObject stop = Obj("TutorialCheckpointStop", null, 30, 0, 0);
			Box(stop, 0, 2, 40, 10, true);
			Add<TutorialCheckpoint>(stop).mStopTut = true;
			GameObject rotate = Obj("TutorialCheckpointRotate", null, 70, 0, 0);
			Box(rotate, 0, 2, 40, 10, true);
			Add<TutorialCheckpoint>(rotate).mRotTut = true;
		}

		// The pickups are built as children first and their controller is added afterwards; the
		// boost and reset groups below keep the same order.
		GameObject pickups = Obj("LevelPickUpController");
		float[] pickupX = { 40, 60, 120 };
		for (int i = 0; i < pickupX.Length; i++)
		{
			GameObject p = Obj("PickUp" + i, pickups, pickupX[i], 3, 0);
			Box(p, 0, 2, 4, 10, true);
			Add<LevelPickUp>(p);
		}
		Add<LevelPickUpController>(pickups);

		GameObject boosts = Obj("LevelPowerBoostController");
		GameObject boost = Obj("PowerBoost0", boosts, 80, 3, 0);
		Box(boost, 0, 2, 4, 10, true);
		Add<LevelPowerBoost>(boost);
		Add<LevelPowerBoostController>(boosts);

		GameObject resets = Obj("ResetPhysicsObjController");
		// The barrel is a kinematic body with a sphere of radius 1 at y = 1.5, so its bottom rests
		// on the ground's top at y = 0.
		GameObject barrel = Obj("Barrel", resets, 50, 1.5f, 0);
		barrel.layer = CONST.OBSTACLES_COL_LAYER;
		Add<SphereCollider>(barrel).radius = 1f;
		Add<MeshRenderer>(barrel);
		Add<Rigidbody>(barrel).isKinematic = true;
		Add<ExplodeOnCollision>(barrel);
		// Unlike the barrel, the barricade has a non-kinematic body and a ResetPhysicsObj.
		GameObject barricade = Obj("barricade", resets, 90, 1.5f, 0);
		Box(barricade, CONST.OBSTACLES_COL_LAYER, 1, 3, 4);
		Add<Rigidbody>(barricade);
		Add<ResetPhysicsObj>(barricade);
		Add<ResetPhysicsObjController>(resets);
		// The crate sits outside the reset group and has no body, only a solid box on the
		// obstacles layer.
		Box(Obj("crate_sponsor_open_Obstacle", null, 170, 1, 0), CONST.OBSTACLES_COL_LAYER, 4, 2, 4);

		// Makes five coach panels, named PanelCoachTL, PanelCoachTR, PanelCoachC, PanelCoachBL and
		// PanelCoachBR.
		for (int i = 0; i < 5; i++) Add<PanelCoach>(Panel("PanelCoach" + new[] { "TL", "TR", "C", "BL", "BR" }[i]));
		Cta(course);
		Add<PanelInGameMessage>(Panel("PanelInGameMessage"));
		Hud();
		Pause();
		Add<PanelTransition>(Panel("PanelTransition"));
		Add<PanelTutorial>(Panel("PanelTutorialGo"));
		Add<PanelTutorial>(Panel("PanelTutorialStop"));
		Add<PanelTutorial>(Panel("PanelTutorialRotate"));

		// The game controller is the last object the level builder creates.
		Add<SceneControllerGame>(Obj("SceneControllerGame"));
	}

	/// <summary>
	/// Every gate is a 2 by 40 by 10 trigger on layer 0, standing at the given x.
	/// </summary>
	static Checkpoint Gate(string name, float x)
	{
		GameObject go = Obj(name, null, x, 0, 0);
		Box(go, 0, 2, 40, 10, true);
		return Add<Checkpoint>(go);
	}

	/// <summary>
	/// Go, stop, left and right are panels with a GamePlayButton but no collider or
	/// UIButtonMessage; only pause and reset become full buttons that message the hud.
	/// </summary>
	static void Hud()
	{
		GameObject hud = Panel("PanelGameHUD");
		PanelGameHUD h = Add<PanelGameHUD>(hud);
		h.mRaceTimeLabel = Label("RaceTimeLabel", hud);
		h.mBtnGo = HudButton("BtnGo", hud, null);
		h.mBtnStop = HudButton("BtnStop", hud, null);
		h.mBtnLeft = HudButton("BtnLeft", hud, null);
		h.mBtnRight = HudButton("BtnRight", hud, null);
		h.mBtnPause = HudButton("BtnPause", hud, "OnPauseClick");
		h.mBtnReset = HudButton("BtnReset", hud, "OnResetClick");
		h.mCoachBtn = Button("CoachBtn", hud, hud, "OnCoachBtnClick");
	}

	static GameObject HudButton(string name, GameObject hud, string function)
	{
		// A null function picks the plain panel; any other value builds a full button that targets
		// the hud.
		GameObject b = function != null ? Button(name, hud, hud, function) : Panel(name, hud);
		Add<GamePlayButton>(b);
		return b;
	}

	static void Pause()
	{
		GameObject pause = Panel("PanelPause");
		PanelPause p = Add<PanelPause>(pause);
		p.mGradient = Panel("PauseGradient", pause);
		p.mHeaderGroup = Panel("PauseHeaderGroup", pause);
		p.mLevelTitleLabel = Label("PauseLevelTitleLabel", p.mHeaderGroup);
		p.mObjective0 = Panel("PauseObjective0", pause);
		p.mObjective1 = Panel("PauseObjective1", pause);
		p.mObjective2 = Panel("PauseObjective2", pause);
		p.mObjectiveLabel0 = Label("PauseObjectiveLabel0", p.mObjective0);
		p.mObjectiveLabel1 = Label("PauseObjectiveLabel1", p.mObjective1);
		p.mObjectiveLabel2 = Label("PauseObjectiveLabel2", p.mObjective2);
		// Each objective panel gets its own child named "StarActive" and its own "StarBlink", so
		// these names repeat across the three objectives.
		p.mObjective0StarActive = Sprite("StarActive", p.mObjective0).gameObject;
		p.mObjective1StarActive = Sprite("StarActive", p.mObjective1).gameObject;
		p.mObjective2StarActive = Sprite("StarActive", p.mObjective2).gameObject;
		p.mObjective0StarBlink = Obj("StarBlink", p.mObjective0);
		p.mObjective1StarBlink = Obj("StarBlink", p.mObjective1);
		p.mObjective2StarBlink = Obj("StarBlink", p.mObjective2);
		p.mQuitBtn = Button("PauseQuitBtn", pause, pause, "OnQuitClick");
		p.mResetBtn = Button("PauseResetBtn", pause, pause, "OnResetClick");
		p.mResumeBtn = Button("PauseResumeBtn", pause, pause, "OnResumeClick");
	}

	static void Cta(int course)
	{
		GameObject cta = Panel("PanelCTA");
		PanelCTA p = Add<PanelCTA>(cta);
		p.mGradient = Panel("CTAGradient", cta);
		p.mHeaderGroup = Panel("CTAHeaderGroup", cta);
		p.mLevelTitleLabel = Label("CTALevelTitleLabel", p.mHeaderGroup);
		p.mSponsorGroup = Panel("CTASponsorGroup", cta);
		p.mPrimarySponsorLogo = Obj("PrimarySponsorLogo", p.mSponsorGroup);
		Add<UITexture>(p.mPrimarySponsorLogo);
		// One 2 by 2 texture is appended to mSponsorTextures.
		p.mSponsorTextures.Add(new Texture2D(2, 2));
		p.mRaceTimeGroup = Panel("CTARaceTimeGroup", cta);
		p.mRaceTimeLabel = Label("CTARaceTimeLabel", p.mRaceTimeGroup);
		p.mLoadDeliveredLabel = Label("LoadDeliveredLabel", cta, "LOAD DELIVERED!", true).gameObject;
		p.mGoodJobLabel = Label("GoodJobLabel", cta, "", true).gameObject;
		p.mMoneyEarnedGroup = Panel("MoneyEarnedGroup", cta);
		Add<MoneyCounter>(Label("MoneyEarnedData", p.mMoneyEarnedGroup, "$0").gameObject);
		for (int i = 0; i < 3; i++)
		{
			// With i - 1 in the x term, the three objectives sit at x = -400, 0 and 400, all at y
			// = 20.
			GameObject obj = Panel("CTAObjective" + i, cta, (i - 1) * 400, 20);
			Add<CTAObjectiveVO>(obj);
			Label("Label", obj);
			Sprite("StarActive", obj);
			Obj("StarBlink", obj);
			Add<ExpandStar>(Panel("StarExpand", obj));
			Obj("StarIdle", obj);
			p.mObjList.Add(obj);
		}
		p.mBtnNext = Button("CTANextBtn", cta, cta, "OnNextClick");
		p.mBtnQuit = Button("CTAQuitBtn", cta, cta, "OnQuitClick");
		p.mBtnReplay = Button("CTAReplayBtn", cta, cta, "OnReplayClick");
		p.mBtnContinue = Button("CTAContinueBtn", cta, cta, "OnContinueClick");
	}

	// ------------------------------------------------------------------ prefabs
	static void Prefabs()
	{
		// Each factory builds a fresh object on every call, under a path key.
		Engine.RegisterPrefab("gameData/GameDataController", () => { GameObject go = Obj("GameDataController"); Add<GameDataController>(go); return go; });
		for (int i = 0; i < 3; i++)
		{
			// The copy gives each lambda its own course index; see the note on the level scene
			// loop.
			int c = i;
			Engine.RegisterPrefab("Outside_course" + c, () => Obj("Outside_course" + c));
			Engine.RegisterPrefab("courseLevelSelect/courseSelectBackGrounds/CourseSelectBackGround_" + c, () => Panel("CourseSelectBackGround_" + c));
			Engine.RegisterPrefab("courseLevelSelect/courseSelectThumbs/CourseSelectThumb_" + c, () => Obj("CourseSelectThumb_" + c));
			Engine.RegisterPrefab("courseLevelSelect/courseSelectIcons/CourseIcon_" + c, () => Obj("CourseIcon_" + c));
			for (int l = 0; l < 3; l++)
			{
				// The name is declared inside the inner loop, so each registered lambda captures
				// its own value, such as "LevelSelectBackground_2_1".
				string n = "LevelSelectBackground_" + c + "_" + l;
				Engine.RegisterPrefab("courseLevelSelect/levelSelectThumbs/" + n, () => Obj(n));
			}
			string truckName = TRUCKS[c];
			// For example, c = 1 is Truck_volumetric, which gets three axles; indices 0 and 2 get
			// two.
			int axles = c == 1 ? 3 : 2;
			Engine.RegisterPrefab("trucks/" + truckName, () => Truck(truckName, axles));
			Engine.RegisterPrefab("trucks/" + truckName + "Exploded", () => ExplodedTruck(truckName));
		}
		Engine.RegisterPrefab("courseLevelSelect/courseSelectBackGrounds/CourseSelectBackGroundLowRam", () => Panel("CourseSelectBackGroundLowRam"));
		Engine.RegisterPrefab("courseLevelSelect/CourseBtn", () =>
		{
			GameObject b = Obj("CourseBtn");
			Add<BoxCollider>(b);
			// The course button's UIButtonMessage is added with no target or function.
			Add<CourseSelectBtn>(b).mUnlockedLevelsBadge = Obj("UnlockedLevelsBadge", b);
			Add<UIButtonMessage>(b);
			Label("StarsLabel", b);
			return b;
		});
		Engine.RegisterPrefab("courseLevelSelect/LevelBtnsDrag", () =>
		{
			GameObject d = Obj("LevelBtnsDrag");
			Add<UIDraggablePanel>(d);
			Add<BoxCollider>(d);
			return d;
		});
		Engine.RegisterPrefab("courseLevelSelect/LevelBtn", () =>
		{
			GameObject b = Obj("LevelBtn");
			Add<BoxCollider>(b);
			LevelSelectBtn l = Add<LevelSelectBtn>(b);
			l.mLockedFill = Obj("LockedFill", b);
			l.mLockedTape = Obj("LockedTape", b);
			l.mObj0StarActive = Obj("Obj0StarActive", b);
			l.mObj1StarActive = Obj("Obj1StarActive", b);
			l.mObj2StarActive = Obj("Obj2StarActive", b);
			Add<UIButtonMessage>(b);
			Label("TitleLabel", b);
			Label("EarnableCashData", b);
			return b;
		});
		Engine.RegisterPrefab("ui/TruckSkinDot", () =>
		{
			GameObject d = Panel("TruckSkinDot");
			TruckSkinDot dot = Add<TruckSkinDot>(d);
			dot.mDot = Sprite("Dot", d).gameObject;
			dot.mDotLocked = Sprite("DotLocked", d).gameObject;
			return d;
		});
		Engine.RegisterPrefab("ui/LabelInGameMessage", () =>
		{
			GameObject m = Panel("LabelInGameMessage");
			Add<UILabel>(m);
			Add<LabelInGameMessage>(m);
			return m;
		});
		Engine.RegisterPrefab("ui/LabelMoneyEarned", () =>
		{
			GameObject m = Panel("LabelMoneyEarned");
			Add<UILabel>(m);
			Add<LabelMoneyEarned>(m);
			return m;
		});
		Engine.RegisterPrefab("emitters/WFXM_ExplosiveSmokeGround Big Alt", () =>
		{
			GameObject e = Obj("WFXM_ExplosiveSmokeGround Big Alt");
			// The emitter has a particle system on its root and another on a "Smoke" child, with
			// the controller on the root.
			Add<ParticleSystem>(e);
			Add<ParticleSystem>(Obj("Smoke", e));
			Add<DeathEmitterController>(e);
			return e;
		});
		Engine.RegisterPrefab("emitters/concreteBagPuff", () => { GameObject e = Obj("concreteBagPuff"); Add<ParticleSystem>(e); return e; });
		Engine.RegisterPrefab("devObjs/DroppedWheel", () => Obj("DroppedWheel"));
	}

	/// <summary>
	/// A truck: chassis, shocks and wheels (a middle axle when there are three), all on the truck
	/// layer. The chassis and the wheels carry trigger colliders with ExplodeAfterDelay; the wheels
	/// also touch the ground through solid colliders with ColliderHitTest.
	/// </summary>
	static GameObject Truck(string truckName, int axles)
	{
		GameObject truck = Obj(truckName);
		TruckBehaviour t = Add<TruckBehaviour>(truck);
		// These are the tuning values every truck prefab gets; only the axle count differs between
		// trucks.
		t.mAirFlipSpeed = 150f;
		t.mGroundFlipSpeed = 100f;
		t.mAccelSpeed = 600f;
		t.mSpeedMax = 30f;
		t.mCenterYGravGround = -0.5f;
		t.mCenterYGravAir = -0.2f;
		Add<TruckConfigVO>(truck).mAxelCount = axles;

		// The chassis is the first child created with a Rigidbody, so the host's move command
		// places the whole truck by the chassis and shifts the other bodies by the same offset.
		GameObject chassis = Obj("Chassis", truck, 0, 4, 0);
		Box(chassis, CONST.TRUCK_COL_LAYER, 6, 2, 2, true);
		Add<Rigidbody>(chassis);
		Add<ExplodeAfterDelay>(chassis);
		Add<ParticleSystem>(Obj("PipeRSmokeIdle", chassis));
		Add<ParticleSystem>(Obj("PipeRSmokeActive", chassis));
		GameObject boost = Obj("BoostSmoke", chassis);
		Add<ParticleSystem>(boost);
		Add<TrailRenderer>(boost);
		// The chassis object fills both the chassis and the body fields.
		t.mChassis = chassis;
		t.mBody = chassis;

		// With three axles the names F, M and R pair with x = 3, 0 and -3; with two axles, F and R
		// pair with 3 and -3.
		string[] axleNames = axles > 2 ? new[] { "F", "M", "R" } : new[] { "F", "R" };
		float[] axleX = axles > 2 ? new[] { 3f, 0f, -3f } : new[] { 3f, -3f };
		for (int i = 0; i < axleNames.Length; i++)
		{
			// Relative to the truck root, shocks sit at y = 4, level with the chassis, and wheels
			// at y = -3.
			Layered(Obj("Shocks" + axleNames[i], truck, axleX[i], 4, 0));
			GameObject wheel = Layered(Obj("Wheels" + axleNames[i], truck, axleX[i], -3, 0));
			// Each wheel gets a solid sphere of radius 1 and a trigger sphere of radius 1.05, so
			// the trigger reaches slightly past the solid surface.
			Add<SphereCollider>(wheel).radius = 1f;
			SphereCollider touch = Add<SphereCollider>(wheel);
			touch.radius = 1.05f;
			touch.isTrigger = true;
			Add<ExplodeAfterDelay>(wheel).mIsWheel = true;
			// The middle axle gets no ColliderHitTest and no dust emitter; front wheels set the F
			// flag and emitter fields, rear wheels the R ones.
			if (axleNames[i] != "M")
			{
				ColliderHitTest hit = Add<ColliderHitTest>(wheel);
				GameObject dust = Obj("Wheel" + axleNames[i] + "Dust", wheel);
				Add<ParticleSystem>(dust);
				if (axleNames[i] == "F") { hit.mIsWheelF = true; hit.mWheelFEmitter = dust; }
				else { hit.mIsWheelR = true; hit.mWheelREmitter = dust; }
			}
		}
		// SkinData finds the existing Chassis child and adds a MeshRenderer to it, since the
		// chassis has none yet.
		SkinData(truck, truckName, "Chassis");
		return truck;
	}

	/// <summary>
	/// Every shock and wheel becomes its own body on the truck layer, beside the chassis under the
	/// truck root.
	/// </summary>
	static GameObject Layered(GameObject go)
	{
		go.layer = CONST.TRUCK_COL_LAYER;
		Add<Rigidbody>(go);
		return go;
	}

	static GameObject ExplodedTruck(string truckName)
	{
		GameObject root = Obj(truckName + "Exploded");
		ExplodedTruckBehaviour e = Add<ExplodedTruckBehaviour>(root);
		e.mChassis = Obj("ExplodedChassis", root, 0, 4, 0);
		// The four parts get bodies, but the exploded chassis they hang under gets none.
		foreach (string part in new[] { "ExplodedBody", "ExplodedCab", "ExplodedWheelFront", "ExplodedWheelRear" })
			Add<Rigidbody>(Obj(part, e.mChassis));
		return root;
	}
}
