/*
 * Two xUnit tests drive the Splash scene through scripted waits and clicks via Play and check that
 * both runs end in the garage. One runs with a SponsorService and one without. With the service,
 * the input form is allowed, sponsor data and four textures arrive, and Flurry events and garage
 * music are recorded. Without it, the form stays off and the log shows a refused connection.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SplashTests
{
	[Fact]
	public void SplashReachesTheGarageWithTheServiceRunning()
	{
		using (SponsorService service = new SponsorService())
		{
			Play play = new Play();
			// Clears recorded events first so the later Contains checks see only this run's
			// events.
			FlurryAndroid.events.Clear();
			string log = play.Start("Splash", "wait 3", "click ContinueLabel", "wait 2");
			Assert.Equal("Splash", Application.loadedLevelName);

			log += play.Run("wait 10");
			Assert.True(GameDataController.instance.AllowInputForm);
			Assert.Contains("\"Ordinal\":3", GameDataController.instance.RawInputText);
			Assert.Equal(4, Play.Get<TextureSplitter>("SponsorTextureSplitter").mTextures.Count);

			log += play.Run("click ContinueLabel", "wait 3");
			Assert.Equal(CONST.GARAGE_SCENE, Application.loadedLevelName);
			Assert.Contains("session YOUR_FLURRY_API_KEY", FlurryAndroid.events);
			Assert.Contains("Entered Garage", FlurryAndroid.events);
			Assert.Contains("Play MSC_LoopGarage loop", log);
			Assert.True(Play.Find("BtnInputForm").activeInHierarchy);
		}
	}

	[Fact]
	public void SplashReachesTheGarageWithTheServiceDown()
	{
		Play play = new Play();
		string log = play.Start("Splash", "wait 12");
		Assert.False(GameDataController.instance.AllowInputForm);
		Assert.Equal("", GameDataController.instance.RawInputText);
		Assert.Contains("Connection refused", log);

		play.Run("click ContinueLabel", "wait 3");
		Assert.Equal(CONST.GARAGE_SCENE, Application.loadedLevelName);
		Assert.Null(Play.Find("BtnInputForm"));
	}
}
