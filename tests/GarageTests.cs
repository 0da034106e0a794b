using System.IO;
using UnityEngine;
using Xunit;

public class GarageTests
{
	static string Progress(Play play) { return File.ReadAllText(Path.Combine(play.Data, "rigRacinUserProgress.xml")); }

	[Fact]
	public void ChooseATruck()
	{
		Play play = new Play();
		// a truck with one paint style more than the first one
		play.Start("Garage", "wait 1");
		Play.Get<TruckSkinData>(CONST.TRUCK_VOLUMETRIC).mSkins.Add(new Material("Truck_volumetric_Gold"));
		play.Run("click BtnSelectTruckRight", "wait 3");
		SceneControllerGarage garage = SceneControllerGarage.instance;
		Assert.Equal(5, GameDataController.instance.GetSavedTruckData(1).unlockedSkins.Count);
		Assert.Equal(1, garage.mSelectedTruckIndex);
		Assert.Equal(Play.Find(CONST.TRUCK_VOLUMETRIC).transform.localPosition, Play.Find("CameraRig").transform.localPosition);
		// locked: the badge tells how to unlock it, the race button is off, the choice is not saved
		Assert.Equal(1f, Play.Get<UIPanel>("PanelBadge").alpha);
		Assert.Equal("CROSS COUNTRY HAUL COURSE", Play.Text("CostLabel1"));
		Assert.False(Play.Get<UIButton>("RaceBtn").isEnabled);
		Assert.Equal(0, GameDataController.instance.SelectTruckIndex);

		// two to the left wraps to the last truck; unlock it, then back to the first
		GameDataController.instance.SaveTruckVO(2, 0);
		play.Run("click BtnSelectTruckLeft", "wait 3", "click BtnSelectTruckLeft", "wait 3");
		Assert.Equal(2, garage.mSelectedTruckIndex);
		Assert.Equal("RACE", Play.Text("RaceBtnLabel"));
		Assert.True(Play.Get<UIButton>("RaceBtn").isEnabled);
		Assert.Equal(CONST.TRUCK_FRONT_LOADER_DISPLAY, Play.Text("StatsHeaderLabel"));
		Assert.Equal(140f, Play.Find("StatFill0").transform.localScale.y, 3);
		Assert.Contains("<selectedTruckIndex>2</selectedTruckIndex>", Progress(play));
	}

	[Fact]
	public void PaintAndBuySkins()
	{
		Play play = new Play();
		play.Start("Garage", "wait 1", "click PaintBtn", "wait 1");
		TruckSkinData skins = Play.Get<TruckSkinData>(CONST.TRUCK_MIXER);
		Assert.Equal(1, skins.mCurSkinIndex);
		Assert.Equal("Truck_mixer_Flames", skins.mTruckParts[0].renderer.material.name);
		Assert.Equal("RACE", Play.Text("RaceBtnLabel"));

		// skin 2 is locked and costs 7000: too little cash keeps the button off and spends nothing
		play.Run("click PaintBtn", "wait 1");
		Assert.Equal("UNLOCK THIS PAINT STYLE\nFOR $7,000", Play.Text("CostLabel0"));
		Assert.Equal("BUY IT!", Play.Text("RaceBtnLabel"));
		Assert.False(Play.Get<UIButton>("RaceBtn").isEnabled);
		play.Run("click RaceBtn", "wait 1");
		Assert.Equal(0, GameDataController.instance.UserCashBalance);

		// with cash the purchase spends the price, saves the skin and selects it
		GameDataController.instance.UserCashBalance = 10000;
		play.Run("click PaintBtn", "click PaintBtn", "click PaintBtn", "click PaintBtn", "wait 1");
		Assert.Equal(2, skins.mCurSkinIndex);
		Assert.True(Play.Get<UIButton>("RaceBtn").isEnabled);
		play.Run("click RaceBtn", "wait 2");
		Assert.Equal(3000, GameDataController.instance.UserCashBalance);
		Assert.Equal(1, GameDataController.instance.GetSavedTruckData(0).unlockedSkins[2].unlocked);
		Assert.Equal(2, GameDataController.instance.SelectSkinIndex);
		Assert.Equal("RACE", Play.Text("RaceBtnLabel"));
		Assert.Equal("$3,000", Play.Text("DockCashLabel"));

		// a new start shows the truck and skin chosen last
		play.Restart().Start("Garage", "wait 1");
		Assert.Equal("Truck_mixer_Camo", Play.Get<TruckSkinData>(CONST.TRUCK_MIXER).mTruckParts[0].renderer.material.name);
		Assert.Equal("$3,000", Play.Text("DockCashLabel"));
	}

	[Fact]
	public void UnlockAll()
	{
		Play play = new Play();
		play.Start("Garage", "wait 1", "click TempUnlockBtn", "wait 1");
		for (int c = 0; c < 3; c++)
			for (int l = 0; l < 3; l++)
				Assert.Equal(1, GameDataController.instance.GetSavedLevelData(c, l).unlocked);
		string xml = Progress(play);
		Assert.DoesNotContain("<unlocked>0</unlocked>", xml);
		play.Run("click BtnSelectTruckRight", "wait 3");
		Assert.Equal("RACE", Play.Text("RaceBtnLabel"));
		Assert.True(Play.Get<UIButton>("RaceBtn").isEnabled);
	}
}
