/*
 * Drives level scenes and the garage's course and level pickers through Play, checking the
 * first-level coach and tutorial, pickups, boost, checkpoints and death, obstacle reset, and
 * pause, restart and quit. Positions are set with "move Truck x y 0"; from the asserts, x 40 gives
 * a pickup, 80 a boost, 100 a checkpoint, 200 the finish, and y -20 the death pit. The Game
 * property is read anew on each access, so it follows the current SceneControllerGame after every
 * scene load or reset.
 */
using UnityEngine;
using Xunit;

public class RaceTests
{
	static SceneControllerGame Game { get { return SceneControllerGame.instance; } }

	[Fact]
	public void CourseAndLevelSelect()
	{
		Play play = new Play();
		play.Start("Garage", "wait 1", "click RaceBtn", "wait 1");
		Assert.NotNull(Play.Find("PanelCourseLevelSelect"));
		// On fresh progress no objective has been won, so the first course shows 0 of its 9 stars.
		Assert.Equal("0/9", Play.Find("CourseBtn0").transform.Find("StarsLabel").GetComponent<UILabel>().text);

		// drag to the second course: only the centred course takes the click; its levels are locked
		play.Run("drag CourseBtnsDrag -1400", "wait 1", "click CourseBtn0", "wait 1");
		Assert.Equal("CourseBtn1", Play.Get<UICenterOnChild>("CourseBtnsDrag").centeredObject.name);
		Assert.Null(Play.Find("LevelBtn0"));
		play.Run("click CourseBtn1", "wait 1");
		Assert.Equal("BUSTIN'\nROCKS", Play.Find("LevelBtn0").transform.Find("TitleLabel").GetComponent<UILabel>().text);
		// Course 1 is still locked on fresh progress, so its level buttons are shown but refuse
		// clicks.
		Assert.False(Play.Get<LevelSelectBtn>("LevelBtn0").mAllowClicks);
		Assert.Equal("SELECT A LEVEL", Play.Text("HeaderLabel"));

		// back to the courses, to the first course, its levels
		play.Run("click BackBtn", "wait 1", "drag CourseBtnsDrag 1400", "wait 1", "click CourseBtn0", "wait 1");
		LevelSelectBtn first = Play.Get<LevelSelectBtn>("LevelBtn0");
		Assert.Equal(0, first.mCourseId);
		Assert.True(first.mAllowClicks);
		Assert.False(first.transform.Find("LockedFill").gameObject.activeSelf);
		Assert.Equal("$15,000", first.transform.Find("EarnableCashData").GetComponent<UILabel>().text);
		// Only level 0,0 starts unlocked, so the second level shows the locked tape.
		Assert.True(Play.Find("LevelBtn1").transform.Find("LockedTape").gameObject.activeSelf);

		// Clicking a locked level loads nothing; the scene is still the garage.
		play.Run("click LevelBtn1", "wait 2");
		Assert.Equal(CONST.GARAGE_SCENE, Application.loadedLevelName);
		// The first Back returns to the course list and the second to the dock, which hands input
		// back to the garage.
		play.Run("click BackBtn", "wait 1", "click BackBtn", "wait 1");
		Assert.True(SceneControllerGarage.instance.mAllowInteractions);
		Assert.NotNull(Play.Find("PanelDock"));

		play.Run("click RaceBtn", "wait 1", "click CourseBtn0", "wait 1", "click LevelBtn0", "wait 3");
		Assert.Equal(CONST.LEVEL_SCENE_PREFIX + "_0_0", Application.loadedLevelName);
	}

	[Fact]
	public void FirstLevelCoachAndTutorial()
	{
		Play play = new Play();
		// RightArrow is pressed while the coach panel is up; on the first level it must not start
		// the race.
		play.Start(CONST.LEVEL_SCENE_PREFIX + "_0_0", "wait 1", "key RightArrow", "wait 1", "keyup RightArrow");
		Assert.Equal(1f, Play.Get<UIPanel>("PanelCoachC").alpha);
		Assert.False(Game.mAllowLevelStart);

		play.Run("click CoachBtn", "wait 1");
		Assert.Null(Play.Find("PanelCoachC"));
		Assert.NotNull(Play.Find("PanelTutorialGo"));
		// The Go tutorial panel pauses time; press and release of BtnGo resumes it and allows the
		// start.
		Assert.Equal(0f, Time.timeScale);
		play.Run("press BtnGo", "wait 1", "release BtnGo");
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Game.mAllowLevelStart);

		// x 30 brings up the Stop tutorial and x 70 the Rotate one; pressing BtnRight clears the
		// last and records the tutorial as done.
		play.Run("move Truck 30 4 0", "wait 1");
		Assert.NotNull(Play.Find("PanelTutorialStop"));
		play.Run("press BtnStop", "release BtnStop", "wait 1", "move Truck 70 4 0", "wait 1");
		Assert.NotNull(Play.Find("PanelTutorialRotate"));
		play.Run("press BtnRight", "release BtnRight", "wait 1");
		Assert.Null(Play.Find("PanelTutorialRotate"));
		Assert.Equal(1, GameDataController.instance.TutorialCompleted);
	}

	[Fact]
	public void RaceALevel()
	{
		Play play = new Play();
		// One PaintBtn click in the garage picks the mixer's Flames skin; the events are cleared
		// so only those raised by loading the level are checked.
		play.Start(CONST.GARAGE_SCENE, "wait 1", "click PaintBtn", "wait 1");
		FlurryAndroid.events.Clear();
		play.Start(CONST.LEVEL_SCENE_PREFIX + "_0_1", "wait 1");
		Assert.Contains("Race Started with Truck_mixer", FlurryAndroid.events);
		Assert.Contains("User is playing Level_0_1", FlurryAndroid.events);
		Assert.Null(Play.Find("PanelCoachC"));
		Assert.Equal("Truck_mixer_Flames", Play.Get<TruckSkinData>("Truck").mTruckParts[0].renderer.material.name);

		play.Run("key RightArrow", "wait 1");
		Assert.True(Game.mAllowLevelStart);
		Assert.True(Play.Get<Rigidbody>("WheelsF").angularVelocity.z > 0);
		// The timer counts only from the key press, not from the scene's first second, so 1 second
		// in reads 00:01.00.
		Assert.Equal("00:01.00", Play.Text("RaceTimeLabel"));

		play.Run("move Truck 40 4 0", "wait 0.1");
		Assert.Equal(1, Game.mObjectivesPickedUp);
		Assert.Equal("1/3", Play.Text("LabelInGameMessage"));
		// The captured log is kept because the nitro one-shot shows up only in printed output.
		string boostLog = play.Run("move Truck 80 4 0", "wait 1");
		Assert.Null(Play.Find("PowerBoost0"));
		Assert.True(Play.Get<ParticleSystem>("BoostSmoke").isPlaying);
		Assert.Contains("PlayOneShot SFX_Nitro", boostLog);
		// 25 steps of boost force on the chassis, then no more
		Rigidbody chassis = Play.Get<Rigidbody>("Chassis");
		// Equal values before and after another half second show that the force stopped after
		// those 25 steps.
		Assert.Equal(-2490f / 30f * 25f, chassis.velocity.x, 1);
		play.Run("wait 0.5");
		Assert.Equal(-2490f / 30f * 25f, chassis.velocity.x, 1);
		play.Run("move Truck 100 4 0", "wait 0.5");
		// The respawn at (105, 4, 0) checked below comes from this checkpoint.
		Assert.Equal("Checkpoint1", Game.mActiveCheckpoint.name);

		// the death pit: the truck explodes and comes back at the checkpoint
		play.Run("move Truck 150 -20 0", "wait 0.5");
		Assert.True(Game.mIsExploded);
		Assert.NotNull(Play.Find("ExplodedTruck"));
		// The truck comes back only after CONST.RESET_TRUCK_DELAY, at the last checkpoint.
		play.Run("wait " + CONST.RESET_TRUCK_DELAY);
		Assert.False(Game.mIsExploded);
		Assert.Equal(new Vector3(105, 4, 0), Play.Find("Chassis").transform.position);
		play.Run("key Space", "wait 0.1", "keyup Space");
		Assert.Equal(2, Play.Find("DroppedWheelContainer").transform.childCount);

		// lying on the ground with both wheels up
		play.Run("key RightArrow", "wait 0.2", "move WheelsF 120 20 0", "move WheelsR 120 20 0", "move Chassis 120 0 0", "wait 2.5");
		Assert.True(Game.mIsExploded);
		// BtnReset returns to the checkpoint even though the truck was moved back to x 20.
		play.Run("wait 2", "move Truck 20 4 0", "click BtnReset", "wait 0.5");
		Assert.Equal(new Vector3(105, 4, 0), Play.Find("Chassis").transform.position);

		// the finish stops the HUD timer and opens the results
		UILabel time = Play.Get<UILabel>("RaceTimeLabel");
		play.Run("key RightArrow", "wait 0.5", "move Truck 200 4 0", "wait 0.5");
		Assert.True(Game.mFinishedTrack);
		Assert.NotNull(Play.Find("PanelCTA"));
		Assert.Null(Play.Find("PanelGameHUD"));
		Assert.Contains("Finished Course Level_0_1", FlurryAndroid.events);
		// The text read at the finish must not change a second later.
		string frozen = time.text;
		play.Run("wait 1");
		Assert.Equal(frozen, time.text);
	}

	[Fact]
	public void ObstaclesResetWithTheTruck()
	{
		Play play = new Play();
		play.Start(CONST.LEVEL_SCENE_PREFIX + "_0_2", "wait 1", "key RightArrow", "wait 0.5");
		// The truck reaches the barrel only on the move to x 93; the captured log must hold the
		// hit sound.
		string log = play.Run("move Truck 53 4 0", "wait 0.2", "move Truck 93 4 0", "wait 0.2");
		Assert.False(Play.Get<MeshRenderer>("Barrel").enabled);
		Assert.NotNull(Play.Find("BarrelExplosion"));
		Assert.Contains("PlayOneShot SFX_BarrierHit", log);
		// A second pass over the broken barrel plays no hit sound.
		Assert.DoesNotContain("SFX_BarrierHit", play.Run("move Truck 20 4 0", "wait 0.2", "move Truck 93 4 0", "wait 0.2"));

		// Reset restores the barrel and removes its explosion, so the next pass hits again.
		play.Run("click BtnReset", "wait 0.2");
		Assert.True(Play.Get<MeshRenderer>("Barrel").enabled);
		Assert.Null(Play.Find("BarrelExplosion"));
		Assert.Contains("PlayOneShot SFX_BarrierHit", play.Run("move Truck 93 4 0", "wait 0.2"));

		// a reset in the middle of a boost ends it
		play.Run("keyup RightArrow", "move Truck 80 4 0", "wait 0.1", "click BtnReset", "wait 8");
		Assert.False(Play.Get<ParticleSystem>("BoostSmoke").isPlaying);
		Assert.True(Play.Get<ParticleSystem>("PipeRSmokeIdle").isPlaying);
		Assert.Equal(Play.Get<TruckBehaviour>("Truck").mSpeedMax, Play.Get<Rigidbody>("WheelsF").maxAngularVelocity);
	}

	[Fact]
	public void PauseResumeRestartQuit()
	{
		Play play = new Play();
		play.Start(CONST.LEVEL_SCENE_PREFIX + "_1_0", "wait 1", "key RightArrow", "wait 1", "click BtnPause", "wait 1");
		Assert.Equal(0f, Time.timeScale);
		Assert.Null(Play.Find("PanelGameHUD"));
		Assert.Equal("INTERSTATE HWY PROJECT - BUSTIN' ROCKS", Play.Text("PauseLevelTitleLabel"));
		Assert.Equal("Beat Time\n00:34.00", Play.Text("PauseObjectiveLabel1"));
		Assert.Equal("Collect All 3\nCement Bags", Play.Text("PauseObjectiveLabel2"));
		// With timeScale 0 the game timer must hold its value through a one-second wait.
		float paused = Game.mGameTimer;
		play.Run("wait 1");
		Assert.Equal(paused, Game.mGameTimer);

		play.Run("click PauseResumeBtn", "wait 1");
		Assert.Equal(1f, Time.timeScale);
		Assert.Null(Play.Find("PanelPause"));
		Assert.True(Game.mGameTimer > paused);

		// PauseResetBtn reloads the same level with the timer back at 0.
		play.Run("keyup RightArrow", "click BtnPause", "wait 1", "click PauseResetBtn", "wait 2");
		Assert.Equal(CONST.LEVEL_SCENE_PREFIX + "_1_0", Application.loadedLevelName);
		Assert.Equal(0f, Game.mGameTimer);

		play.Run("click BtnPause", "wait 1", "click PauseQuitBtn", "wait 3");
		Assert.Equal(CONST.GARAGE_SCENE, Application.loadedLevelName);
	}
}
