/*
 * Finishes levels through Play and checks the results screen. It shows the level title, the race
 * time, a star per objective, cash paid only for newly won objectives, saved objective and unlock
 * flags, and the Continue, Replay, Next and Quit buttons. The Finish helper is how each test
 * completes a level, and Data reads the current GameDataController.
 */
using UnityEngine;
using Xunit;

public class ResultsTests
{
	static GameDataController Data { get { return GameDataController.instance; } }
	/// <summary>
	/// StarActive's alpha is 1 for a won objective and 0 otherwise, as the assertions below use it.
	/// </summary>
	static float StarAlpha(int i) { return Play.Find("CTAObjective" + i).transform.Find("StarActive").GetComponent<UISprite>().color.a; }
	static string Objective(int i) { return Play.Find("CTAObjective" + i).transform.Find("Label").GetComponent<UILabel>().text; }

	/// <summary>
	/// The extra commands run after the truck is moving but before it crosses the finish at x 200,
	/// so pickups can be taken on the way; the 7-second wait lets the results play out before the
	/// key is released.
	/// </summary>
	static string Finish(Play play, params string[] before)
	{
		play.Run("key RightArrow", "wait 0.5");
		play.Run(before);
		return play.Run("move Truck 200 4 0", "wait 7", "keyup RightArrow");
	}

	[Fact]
	public void ResultsPayNewObjectivesOnce()
	{
		Play play = new Play();
		play.Start(CONST.LEVEL_SCENE_PREFIX + "_0_1", "wait 1");
		// With no pickups, Finish and Beat Time are won and the cement bags are not, which pays
		// 10000 in all.
		Finish(play);
		Assert.Equal("CROSS COUNTRY HAUL - POURIN' IT ON THICK", Play.Text("CTALevelTitleLabel"));
		Assert.Matches(@"^TIME 00:0\d\.\d0$", Play.Text("CTARaceTimeLabel"));
		Assert.Equal("Finish\nCourse", Objective(0));
		Assert.Equal("Beat Time\n00:48.00", Objective(1));
		Assert.Equal("Collect All 3\nCement Bags", Objective(2));
		Assert.Equal(10000, Data.UserCashBalance);
		Assert.Equal(new[] { 1f, 1f, 0f }, new[] { StarAlpha(0), StarAlpha(1), StarAlpha(2) });
		Assert.Equal(new[] { 1, 1, 0 }, Data.GetSavedLevelData(0, 1).unlockedObjectives.ConvertAll(o => o.unlocked));
		Assert.Equal(1, Data.GetSavedLevelData(0, 2).unlocked);
		// Next appears only after Continue is clicked.
		Assert.Null(Play.Find("CTANextBtn"));
		Assert.True(Play.Get<UIButton>("CTAContinueBtn").isEnabled);

		play.Run("click CTAContinueBtn", "wait 1");
		Assert.NotNull(Play.Find("CTAReplayBtn"));
		Assert.NotNull(Play.Find("CTANextBtn"));
		Assert.NotNull(Play.Find("CTAQuitBtn"));
		play.Run("wait 5");
		Assert.Equal("$10,000", Play.Text("MoneyEarnedData"));

		// replay: all pickups this time; only the new objective pays
		play.Run("click CTAReplayBtn", "wait 3");
		Assert.Equal(CONST.LEVEL_SCENE_PREFIX + "_0_1", Application.loadedLevelName);
		// The three pickups sit at x 40, 60 and 120.
		Finish(play, "move Truck 40 4 0", "wait 0.1", "move Truck 60 4 0", "wait 0.1", "move Truck 120 4 0", "wait 0.1");
		// 16000 - 10000 = 6000 is paid for the newly won collect objective alone; Finish and Beat
		// Time do not pay twice.
		Assert.Equal(16000, Data.UserCashBalance);
		Assert.Equal(new[] { 1, 1, 1 }, Data.GetSavedLevelData(0, 1).unlockedObjectives.ConvertAll(o => o.unlocked));

		// nothing new: the buttons come at once, no cash
		play.Run("click CTAContinueBtn", "wait 1", "click CTAReplayBtn", "wait 3");
		// With nothing new won, cash stays 16000 and Next is there without a Continue click.
		Finish(play);
		Assert.Equal(16000, Data.UserCashBalance);
		Assert.NotNull(Play.Find("CTANextBtn"));
		play.Run("click CTANextBtn", "wait 3");
		Assert.Equal(CONST.LEVEL_SCENE_PREFIX + "_0_2", Application.loadedLevelName);
	}

	[Fact]
	public void LastLevelOfACourseUnlocksTheNextCourseAndTruck()
	{
		using (SponsorService service = new SponsorService())
		{
			Play play = new Play();
			play.Start("Splash", "wait 12", "click ContinueLabel", "wait 3");
			// Saving level 0,2 with no objectives won unlocks it on fresh progress, so its level
			// button can be clicked.
			Data.SaveLevelVO(0, 2, new System.Collections.Generic.List<int> { 0, 0, 0 });
			play.Run("click RaceBtn", "wait 1", "click CourseBtn0", "wait 1", "click LevelBtn2", "wait 3");
			Assert.Equal(CONST.LEVEL_SCENE_PREFIX + "_0_2", Application.loadedLevelName);
			Finish(play);
			// Finishing the last level of course 0 unlocks course 1's first level and truck 1.
			Assert.Equal(1, Data.GetSavedLevelData(1, 0).unlocked);
			Assert.Equal(1, Data.GetSavedTruckData(1).unlocked);
			play.Run("click CTAContinueBtn", "wait 2");
			// The last level of a course shows no Quit button after Continue.
			Assert.Null(Play.Find("CTAQuitBtn"));

			// next returns to the garage: the form opens by itself, then the camera flies to the new truck
			play.Run("click CTANextBtn", "wait 3");
			Assert.Equal(CONST.GARAGE_SCENE, Application.loadedLevelName);
			Assert.NotNull(Play.Find("PanelInputForm"));
			play.Run("click FormCloseBtn", "wait 2.5");
			// Closing the form lets the garage select the new truck and announce it; the saved
			// selection changes only after a further wait.
			Assert.Equal(1, SceneControllerGarage.instance.mSelectedTruckIndex);
			Assert.Equal("YOU JUST UNLOCKED THE", Play.Text("CostLabel0"));
			Assert.Equal(CONST.TRUCK_VOLUMETRIC_DISPLAY, Play.Text("CostLabel1"));
			play.Run("wait 2");
			Assert.Equal(1, Data.SelectTruckIndex);
			Assert.Equal("RACE", Play.Text("RaceBtnLabel"));

			// once only: back in the garage from another level, no form
			play.Run("click RaceBtn", "wait 1", "click CourseBtn1", "wait 1", "click LevelBtn0", "wait 3");
			Assert.Equal(CONST.LEVEL_SCENE_PREFIX + "_1_0", Application.loadedLevelName);
			play.Run("click BtnPause", "wait 1", "click PauseQuitBtn", "wait 3");
			Assert.Equal(CONST.GARAGE_SCENE, Application.loadedLevelName);
			Assert.Null(Play.Find("PanelInputForm"));
		}
	}

	[Fact]
	public void LastLevelOfTheGameLeadsBackToTheGarage()
	{
		Play play = new Play();
		play.Start(CONST.LEVEL_SCENE_PREFIX + "_2_2", "wait 1");
		string log = Finish(play);
		// The last level of the last course has no next level or course; the log must show no
		// ERROR, and no later truck is unlocked.
		Assert.DoesNotContain("ERROR", log);
		Assert.Equal("CONCRETE JUNGLE - TIME TO SAY GUNITE", Play.Text("CTALevelTitleLabel"));
		Assert.Equal(0, Data.GetSavedTruckData(2).unlocked);
		play.Run("click CTAContinueBtn", "wait 2");
		Assert.Null(Play.Find("CTAQuitBtn"));
		play.Run("click CTANextBtn", "wait 3");
		Assert.Equal(CONST.GARAGE_SCENE, Application.loadedLevelName);
	}

	[Fact]
	public void ProgressSurvivesARestart()
	{
		Play play = new Play();
		play.Start(CONST.LEVEL_SCENE_PREFIX + "_0_0", "wait 1.5", "click CoachBtn", "wait 1", "press BtnGo", "release BtnGo", "wait 1");
		Finish(play);
		play.Run("click CTAContinueBtn", "wait 2", "click CTAQuitBtn", "wait 3");
		Assert.Equal(CONST.GARAGE_SCENE, Application.loadedLevelName);
		// Cash is set after the finish, so the skin purchase below leaves 20000 - 7000 = 13000.
		Data.UserCashBalance = 20000;
		// Two PaintBtn clicks select skin 2, the 7000 camo paint, and RaceBtn buys it.
		play.Run("click PaintBtn", "click PaintBtn", "wait 1", "click RaceBtn", "wait 1");

		play = play.Restart();
		play.Start(CONST.GARAGE_SCENE, "wait 1");
		Assert.Equal("$13,000", Play.Text("DockCashLabel"));
		// Two objectives were won on level 0,0, out of 27: three courses of three levels with
		// three objectives each.
		Assert.Equal("2/27", Play.Text("DockStarsLabel"));
		Assert.Equal("Truck_mixer_Camo", Play.Get<TruckSkinData>(CONST.TRUCK_MIXER).mTruckParts[0].renderer.material.name);
		play.Run("click RaceBtn", "wait 1");
		Assert.Equal("2/9", Play.Find("CourseBtn0").transform.Find("StarsLabel").GetComponent<UILabel>().text);
		play.Run("click CourseBtn0", "wait 1");
		// Finishing level 0,0 unlocks level 1 only; level 2 stays locked.
		Assert.True(Play.Get<LevelSelectBtn>("LevelBtn1").mAllowClicks);
		Assert.False(Play.Get<LevelSelectBtn>("LevelBtn2").mAllowClicks);
		Assert.True(Play.Find("LevelBtn0").transform.Find("Obj1StarActive").gameObject.activeSelf);
	}
}
