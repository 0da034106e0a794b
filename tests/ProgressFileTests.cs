/*
 * Builds GameDataController objects directly on a fresh temp folder and checks that Init writes
 * reset progress, that setters save, and that out-of-range saves change nothing. A second
 * controller reads the file back to show the saved values survive a restart. The assembly
 * attribute turns off parallel runs for every test class, since they all share static state such
 * as GameDataController.instance, Console.Out and Time.timeScale.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ProgressFileTests
{
	static GameDataController NewController()
	{
		GameObject go = new GameObject("GameDataController");
		GameDataController gdc = go.AddComponent<GameDataController>();
		gdc.Init();
		return gdc;
	}

	[Fact]
	public void InitWritesResetProgressAndSettersSurviveARestart()
	{
		Engine.Reset();
		// The data path points at a new empty folder, so Init finds no progress file and must
		// write the reset defaults.
		Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
		GameDataController gdc = NewController();

		string file = Path.Combine(Application.persistentDataPath, "rigRacinUserProgress.xml");
		Assert.True(File.Exists(file));
		Assert.Equal(0, gdc.UserCashBalance);
		Assert.Equal(1, gdc.GetSavedLevelData(0, 0).unlocked);
		Assert.Equal(0, gdc.GetSavedLevelData(0, 1).unlocked);
		Assert.Equal(0, gdc.GetSavedLevelData(1, 0).unlocked);
		Assert.Equal(1, gdc.GetSavedTruckData(0).unlocked);
		Assert.Equal(0, gdc.GetSavedTruckData(1).unlocked);
		// Of the first truck's four skins, only the first two start unlocked.
		Assert.Equal(new[] { 1, 1, 0, 0 }, gdc.GetSavedTruckData(0).unlockedSkins.ConvertAll(s => s.unlocked));
		// level and objective ids follow their positions
		Assert.Equal(new[] { 0, 1, 2 }, gdc.GetCourseData(2).mLevelVOList.ConvertAll(l => l.id));
		Assert.Equal(new[] { 0, 1, 2 }, gdc.GetCourseData(2).mLevelVOList[1].mLevelObjectiveVOList.ConvertAll(o => o.id));

		gdc.UserCashBalance = 12345;
		// Arguments are course, level and one flag per objective; saving level 0,1 also unlocks
		// it, as the read-back after restart shows.
		gdc.SaveLevelVO(0, 1, new List<int> { 1, 0, 1 });
		// Saving truck 1 with skin 2 unlocks the truck and only that skin: 0,0,1,0 after reload.
		gdc.SaveTruckVO(1, 2);
		string written = File.ReadAllText(file);

		// the guarded paths save nothing
		gdc.SaveLevelVO(3, 0, new List<int> { 1, 1, 1 });
		gdc.SaveLevelVO(0, 3, new List<int> { 1, 1, 1 });
		gdc.SaveLevelVO(0, 2, new List<int> { 1, 1 });
		gdc.SaveTruckVO(3, 0);
		gdc.SaveTruckVO(0, 4);
		Assert.Equal(written, File.ReadAllText(file));
		Assert.Equal(0, gdc.GetSavedLevelData(0, 2).unlocked);

		// A second controller on the same persistentDataPath can only see these values by loading
		// the file the first one wrote.
		GameDataController again = NewController();
		Assert.Equal(12345, again.UserCashBalance);
		Assert.Equal(1, again.GetSavedLevelData(0, 1).unlocked);
		Assert.Equal(new[] { 1, 0, 1 }, again.GetSavedLevelData(0, 1).unlockedObjectives.ConvertAll(o => o.unlocked));
		Assert.Equal(1, again.GetSavedTruckData(1).unlocked);
		Assert.Equal(new[] { 0, 0, 1, 0 }, again.GetSavedTruckData(1).unlockedSkins.ConvertAll(s => s.unlocked));
	}
}
