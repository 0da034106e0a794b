/*
 * Checks the garage settings and info panels and the SoundController. Mute toggles must survive a
 * restart with screen and sound in agreement, and reset must be confirmed before it wipes
 * progress. Web links and closing the panels are checked, as are music crossfades between two
 * sources, duplicate one-shot suppression, volume scaling and SFX mute. Active relies on
 * GameObject.Find, which only finds active objects, so it also tells whether a panel or toggle
 * state is shown.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SettingsTests
{
	static bool Active(string name) { return Play.Find(name) != null; }
	static AudioSource Music { get { return SoundController.musicGameObject1.audio; } }

	[Fact]
	public void MusicAndSoundTogglesSurviveARestart()
	{
		Play play = new Play();
		// The 3-second wait lets the garage music reach its 0.25 volume before it is read.
		play.Start("Garage", "wait 3", "click BtnSettings", "wait 1");
		Assert.True(Active("MusicOnActive") && Active("SFXOnActive"));
		Assert.Equal(0.25f, Music.volume, 3);
		play.Run("click MusicOffBtn", "click SFXOffBtn", "wait 1");
		Assert.True(SoundController.IsMuteMusic && SoundController.IsMuteSfx);
		Assert.Equal(0f, Music.volume, 3);
		Assert.True(Active("MusicOffActive") && Active("SFXOffActive"));

		// a new start: the screen and the sound agree, and ON turns the music back up
		play = play.Restart();
		string log = play.Start("Garage", "wait 1", "click BtnSettings", "wait 1");
		Assert.True(Active("MusicOffActive") && Active("SFXOffActive"));
		Assert.False(Active("MusicOnActive"));
		// With SFX muted from the last run, the start and the settings click must play no
		// one-shot.
		Assert.DoesNotContain("PlayOneShot", log);
		play.Run("click MusicOnBtn", "click SFXOnBtn", "wait 2");
		Assert.False(SoundController.IsMuteMusic || SoundController.IsMuteSfx);
		// After music is turned back on, the second music source plays at 0.25.
		Assert.Equal(0.25f, SoundController.musicGameObject2.audio.volume, 3);
		// Turning SFX back on makes button clicks sound again.
		Assert.Contains("PlayOneShot SFX_BigBtn", play.Run("click MusicOffBtn"));
	}

	[Fact]
	public void ResetProgressAsksFirst()
	{
		Play play = new Play();
		// TempUnlockBtn unlocks everything first, so the reset has progress to undo.
		play.Start("Garage", "wait 1", "click TempUnlockBtn", "wait 1");
		GameDataController.instance.UserCashBalance = 5000;
		play.Run("click BtnSettings", "wait 1", "click ResetBtn", "wait 1");
		Assert.Equal(1f, Play.Get<UIPanel>("ConfirmQuestion").alpha);
		// No hides the question and brings back the Reset button without touching the 5000 cash.
		play.Run("click ConfirmNoBtn", "wait 1");
		Assert.Equal(0f, Play.Get<UIPanel>("ConfirmQuestion").alpha);
		Assert.Equal(1f, Play.Get<UIPanel>("ResetBtn").alpha);
		Assert.Equal(5000, GameDataController.instance.UserCashBalance);

		// Yes brings back the same defaults Init writes for a new player, and writes them to the
		// XML file.
		play.Run("click ResetBtn", "wait 1", "click ConfirmYesBtn", "wait 1");
		Assert.Equal(1f, Play.Get<UIPanel>("ResetSuccessMessage").alpha);
		GameDataController data = GameDataController.instance;
		Assert.Equal(0, data.UserCashBalance);
		Assert.Equal(1, data.GetSavedLevelData(0, 0).unlocked);
		Assert.Equal(0, data.GetSavedLevelData(0, 1).unlocked);
		Assert.Equal(0, data.GetSavedTruckData(1).unlocked);
		string xml = File.ReadAllText(Path.Combine(play.Data, "rigRacinUserProgress.xml"));
		Assert.Contains("<cashBalance>0</cashBalance>", xml);
	}

	[Fact]
	public void CreditsWebLinkAndClose()
	{
		Play play = new Play();
		play.Start("Garage", "wait 1", "click BtnSettings", "wait 1", "click CreditsTab", "wait 1");
		Assert.Equal(1f, Play.Get<UIPanel>("CreditContent").alpha);
		Assert.Equal(0f, Play.Get<UIPanel>("SettingsContent").alpha);
		play.Run("click SettingsTab", "wait 1");
		Assert.Equal(1f, Play.Get<UIPanel>("SettingsContent").alpha);
		// The URL open is printed to the console, and Run captures it; while the settings panel is
		// open the garage ignores input.
		Assert.Contains("[Application.OpenURL] " + CONST.SOAP_WEB_URL, play.Run("click SettingsWebBtn"));
		Assert.False(SceneControllerGarage.instance.mAllowInteractions);
		play.Run("click SettingsCloseBtn", "wait 1");
		Assert.False(Active("PanelSettings"));
		Assert.True(SceneControllerGarage.instance.mAllowInteractions);
		// After closing, one PaintBtn click changes the skin to index 1, so garage input works
		// again.
		play.Run("click PaintBtn");
		Assert.Equal(1, Play.Get<TruckSkinData>(CONST.TRUCK_MIXER).mCurSkinIndex);
	}

	[Fact]
	public void InfoPanel()
	{
		Play play = new Play();
		play.Start("Garage", "wait 1", "click BtnWOC", "wait 1");
		Assert.Equal(1f, Play.Get<UIPanel>("InfoContent").alpha);
		Assert.Contains("[Application.OpenURL] " + CONST.WOC_WEB_URL, play.Run("click InfoWebBtn"));
		play.Run("click InfoCloseBtn", "wait 1");
		Assert.False(Active("PanelWOCInfo"));
		Assert.True(SceneControllerGarage.instance.mAllowInteractions);
	}

	[Fact]
	public void SoundCrossfadesOneShotsOverlapAndMute()
	{
		Play play = new Play();
		play.Start("Garage", "wait 3");
		AudioSource music1 = SoundController.musicGameObject1.audio, music2 = SoundController.musicGameObject2.audio;
		// The history's last entry shows which clip the first source is looping.
		Assert.Equal("Play MSC_LoopGarage loop", music1.history.Last());
		Assert.Equal(0.25f, music1.volume, 3);

		SoundController.playSoundID(SoundMap.SoundID.MSC_LoopCTA);
		play.Run("wait 3");
		// The new track goes to the second source, which rises to 0.8 while the first fades to 0.
		Assert.Equal("Play MSC_LoopCTA loop", music2.history.Last());
		Assert.Equal(0f, music1.volume, 3);
		Assert.Equal(0.8f, music2.volume, 3);

		AudioSource sfx = SoundController.audioGameObject.audio;
		int before = sfx.history.Count;
		SoundController.VolumeSfx = 0.5f;
		SoundController.playSoundID(SoundMap.SoundID.SFX_TruckLandingOnCrate);
		SoundController.playSoundID(SoundMap.SoundID.SFX_TruckLandingOnCrate);
		// With VolumeSfx 0.5 the clip is logged at 0.25, and the identical second call at the same
		// moment adds no entry.
		Assert.Equal(new[] { "PlayOneShot SFX_TruckLandingOnCrate volume 0.25" }, sfx.history.Skip(before));
		play.Run("wait 0.3");
		// After 0.3 seconds the same sound plays again; the 0.5 argument halves its logged volume
		// from 0.25 to 0.125.
		SoundController.playSoundID(SoundMap.SoundID.SFX_TruckLandingOnCrate, 0.5f);
		Assert.Equal("PlayOneShot SFX_TruckLandingOnCrate volume 0.125", sfx.history.Last());

		SoundController.IsMuteSfx = true;
		before = sfx.history.Count;
		SoundController.playSoundID(SoundMap.SoundID.SFX_BigBtn);
		// With SFX muted, a play request adds nothing to the history.
		Assert.Equal(before, sfx.history.Count);
	}
}
