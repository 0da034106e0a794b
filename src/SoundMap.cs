/*
 * Defines the catalogue of sound events and lazily builds a table that maps each SoundID to a
 * SoundGroup. Each group holds its resource paths, per-file relative volumes, type, looping, fade
 * times and overlap limits. SoundController.playSoundID asks getSoundObject for a group, picks one
 * of its files at random and routes it by SoundType: SFX and MusicSFX play as one-shots on the
 * effects source, and MusicLoop crossfades between the two music sources. The table is filled on
 * the first lookup and then reused, and an unknown ID is added on demand as an empty effect group.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundMap
{
	private static bool SHOW_TRACES = false;//this turns on and off internal debugging traces
	

	
	//SUPER IMPORTANT
    public enum SoundID
    {
        /// <summary>
        /// Values are explicit and not in declaration order (the voice events are 34 and 35, the
        /// music loops 30 and 31), so a new member needs an unused number, not just the next one
        /// down the list. SoundController treats 0 and NoMusic as "no current track" when deciding
        /// whether to fade old music out.
        /// </summary>
        NoSound = 0,
        /// <summary>
        /// This is registered below as a MusicLoop group with no files. Requesting it while another
        /// track is current fades that track out and records NoMusic as current, so it works as a
        /// stop-music request.
        /// </summary>
        NoMusic = 1,

        SFX_BarrierHit = 2,
        SFX_BigBtn = 3,
        SFX_BlinkStar = 4,
        SFX_CashEarned = 5,
        SFX_Checkpoint = 6,
        SFX_CourseSelectWhoosh = 7,
        SFX_Explosion = 8,
        SFX_GamePlayBtn = 9,

        SFX_GoodJobMessage0 = 10,
        SFX_GoodJobMessage1 = 11,
        SFX_GoodJobMessage2 = 12,
        SFX_GoodJobMessage3 = 13,
        SFX_GoodJobMessage4 = 14,
        SFX_GoodJobMessage5 = 15,
        SFX_GoodJobMessage6 = 16,
        SFX_GoodJobMessage7 = 17,

        SFX_Nitro = 18,
        SFX_ObjectiveAchieved = 19,
        SFX_PaintBtn = 20,
        SFX_PickUp = 21,
        SFX_RaceBtn = 22,
        SFX_SkinPurchased = 23,
        SFX_TrackFinished = 24,
        SFX_TruckBodyCollision = 25,
        SFX_TruckEngineStart = 26,
        SFX_TruckLanding = 27,
        SFX_TruckLandingOnCrate = 28,
        SFX_TruckSelected = 29,

        SFX_VOBadEvent = 34,
        SFX_VOGoodEvent = 35,

        MSC_LoopCTA = 30,
        MSC_LoopGarage = 31,

        SFX_LoopTruckEngineAccel = 32,
        SFX_LoopTruckEngineIdle = 33,

        SFX_LetsDoThis = 36
    }

	
	//SUPER IMPORTANT
    public enum SoundType
    {
        /// <summary>
        /// Member names are also PlayerPrefs keys in SoundController ("sndVol" or "sndMute" plus
        /// the name), so renaming a member drops its saved volume and mute setting.
        /// </summary>
        SFX,
        /// <summary>
        /// The music volume and mute properties write MusicLoop and MusicSFX together but read back
        /// only MusicLoop.
        /// </summary>
        MusicLoop,
        MusicSFX,///< There is only one music sound, but this is if you play a fanfare sound that fades out the music - then when the sfx is over it fades the music back in
    }

	private static bool hasBeenInit = false;//should only init once (this used to be public and be set in the game loader)
	/// <summary>
	/// Groups are shared instances, and SoundController writes LastTimePlayedSound back into them,
	/// so overlap timing lasts as long as this table.
	/// </summary>
	private static Dictionary <SoundID, SoundGroup> soundGroups;//dictionary of associated sound groups for each type of sound file
	
	//_______________________________________public functions
	private static void init()
    {
		// The flag is set before the table is filled; any later call returns at once without
		// rebuilding it.
		if (!hasBeenInit)
        {
			hasBeenInit = true;
			soundGroups = new Dictionary <SoundID, SoundGroup>();
			//___________________________NoSound
			//we want to use 0 as the invalid id
			SoundGroup soundGroup = new SoundGroup(SoundID.NoSound);
			// Each group is stored by indexer under its own SoundID, so registering an ID twice
			// quietly keeps only the later group. NoSound has no files, so requesting it plays
			// nothing.
			soundGroups[soundGroup.SoundID] = soundGroup;
			//_______________________________________you must call addSound/Music to add a special sound

			soundGroup = new SoundGroup(SoundID.SFX_BarrierHit, SoundType.SFX);
			// Paths go to Resources.Load, so they are relative to a Resources folder and have no
			// extension. A path that fails to load is logged on every request and is not cached.
			soundGroup.addSound("Sounds/SFX_BarrierHit", 1.0f);
			soundGroups[soundGroup.SoundID] = soundGroup;
			
			soundGroup = new SoundGroup(SoundID.SFX_BigBtn, SoundType.SFX);
			soundGroup.addSound("Sounds/SFX_BigBtn", 1.0f);
			soundGroups[soundGroup.SoundID] = soundGroup;

			soundGroup = new SoundGroup(SoundID.SFX_BlinkStar, SoundType.SFX);
			// Relative volume multiplies with the type volume and the caller's volume. At SFX
			// volume 0.8 and call volume 1, this plays at 0.8 × 0.1 × 1 = 0.08.
			soundGroup.addSound("Sounds/SFX_BlinkStar", 0.1f);
			soundGroups[soundGroup.SoundID] = soundGroup;

			soundGroup = new SoundGroup(SoundID.SFX_CashEarned, SoundType.SFX);
			soundGroup.addSound("Sounds/SFX_CashEarned", 0.5f);
			soundGroups[soundGroup.SoundID] = soundGroup;

			soundGroup = new SoundGroup(SoundID.SFX_Checkpoint, SoundType.SFX);
			soundGroup.addSound("Sounds/SFX_Checkpoint", 0.5f);
			soundGroups[soundGroup.SoundID] = soundGroup;

			soundGroup = new SoundGroup(SoundID.SFX_CourseSelectWhoosh, SoundType.SFX);
			soundGroup.addSound("Sounds/SFX_CourseSelectWhoosh", 0.8f);
			soundGroups[soundGroup.SoundID] = soundGroup;

			soundGroup = new SoundGroup(SoundID.SFX_Explosion, SoundType.SFX);
			soundGroup.addSound("Sounds/SFX_Explosion", 1.0f);
			soundGroups[soundGroup.SoundID] = soundGroup;

			soundGroup = new SoundGroup(SoundID.SFX_GamePlayBtn, SoundType.SFX);
			soundGroup.addSound("Sounds/SFX_GamePlayBtn", 0.5f);
			soundGroups[soundGroup.SoundID] = soundGroup;

			soundGroup = new SoundGroup(SoundID.SFX_GoodJobMessage0, SoundType.SFX);
			soundGroup.addSound("Sounds/SFX_GoodJobMessage0", 1f);
			soundGroups[soundGroup.SoundID] = soundGroup;

			soundGroup = new SoundGroup(SoundID.SFX_GoodJobMessage1, SoundType.SFX);
			soundGroup.addSound("Sounds/SFX_GoodJobMessage1", 1f);
			soundGroups[soundGroup.SoundID] = soundGroup;

			soundGroup = new SoundGroup(SoundID.SFX_GoodJobMessage2, SoundType.SFX);
			soundGroup.addSound("Sounds/SFX_GoodJobMessage2", 1f);
			soundGroups[soundGroup.SoundID] = soundGroup;

			soundGroup = new SoundGroup(SoundID.SFX_GoodJobMessage3, SoundType.SFX);
			soundGroup.addSound("Sounds/SFX_GoodJobMessage3", 1f);
			soundGroups[soundGroup.SoundID] = soundGroup;

			soundGroup = new SoundGroup(SoundID.SFX_GoodJobMessage4, SoundType.SFX);
			soundGroup.addSound("Sounds/SFX_GoodJobMessage4", 1f);
			soundGroups[soundGroup.SoundID] = soundGroup;

			soundGroup = new SoundGroup(SoundID.SFX_GoodJobMessage5, SoundType.SFX);
			soundGroup.addSound("Sounds/SFX_GoodJobMessage5", 1f);
			soundGroups[soundGroup.SoundID] = soundGroup;

			soundGroup = new SoundGroup(SoundID.SFX_GoodJobMessage6, SoundType.SFX);
			soundGroup.addSound("Sounds/SFX_GoodJobMessage6", 1f);
			soundGroups[soundGroup.SoundID] = soundGroup;

			soundGroup = new SoundGroup(SoundID.SFX_GoodJobMessage7, SoundType.SFX);
			soundGroup.addSound("Sounds/SFX_GoodJobMessage7", 1f);
			soundGroups[soundGroup.SoundID] = soundGroup;

			soundGroup = new SoundGroup(SoundID.SFX_Nitro, SoundType.SFX);
			soundGroup.addSound("Sounds/SFX_Nitro", 1.0f);
			soundGroups[soundGroup.SoundID] = soundGroup;

			soundGroup = new SoundGroup(SoundID.SFX_ObjectiveAchieved, SoundType.SFX);
			soundGroup.addSound("Sounds/SFX_ObjectiveAchieved", 0.7f);
			soundGroups[soundGroup.SoundID] = soundGroup;

			soundGroup = new SoundGroup(SoundID.SFX_PaintBtn, SoundType.SFX);
			soundGroup.addSound("Sounds/SFX_PaintBtn", 0.8f);
			soundGroups[soundGroup.SoundID] = soundGroup;

			soundGroup = new SoundGroup(SoundID.SFX_PickUp, SoundType.SFX);
			soundGroup.addSound("Sounds/SFX_PickUp", 0.6f);
			soundGroups[soundGroup.SoundID] = soundGroup;

			soundGroup = new SoundGroup(SoundID.SFX_RaceBtn, SoundType.SFX);
			soundGroup.addSound("Sounds/SFX_RaceBtn", 1.0f);
			soundGroups[soundGroup.SoundID] = soundGroup;

			soundGroup = new SoundGroup(SoundID.SFX_SkinPurchased, SoundType.SFX);
			soundGroup.addSound("Sounds/SFX_SkinPurchased", 1.0f);
			soundGroups[soundGroup.SoundID] = soundGroup;

			soundGroup = new SoundGroup(SoundID.SFX_TrackFinished, SoundType.SFX);
			soundGroup.addSound("Sounds/SFX_TrackFinished", 0.5f);
			soundGroups[soundGroup.SoundID] = soundGroup;

			soundGroup = new SoundGroup(SoundID.SFX_TruckBodyCollision, SoundType.SFX);
			// With protection on, a request within OverlapProtectionDuration seconds of the last
			// accepted play is skipped, so collisions sound at most once per 0.25 s.
			soundGroup.OverlapProtectionEnabled = true;
			soundGroup.OverlapProtectionDuration = 0.25f;
			// Each play picks one file uniformly at random. SoundFiles and RelativeVolume stay
			// aligned because addSound appends to both.
			soundGroup.addSound("Sounds/SFX_TruckBodyCollision0", 1.0f);
			soundGroup.addSound("Sounds/SFX_TruckBodyCollision1", 1.0f);
			soundGroups[soundGroup.SoundID] = soundGroup;
			
			soundGroup = new SoundGroup(SoundID.SFX_TruckEngineStart, SoundType.SFX);
			soundGroup.addSound("Sounds/SFX_TruckEngineStart", 0.5f);
			soundGroups[soundGroup.SoundID] = soundGroup;

			soundGroup = new SoundGroup(SoundID.SFX_TruckLanding, SoundType.SFX);
			soundGroup.OverlapProtectionEnabled = true;
			// A landing 3 s after the last one that played is silent; the next can sound only 8 s
			// after it.
			soundGroup.OverlapProtectionDuration = 8f;
			soundGroup.addSound("Sounds/SFX_TruckLanding0", 0.25f);
			soundGroup.addSound("Sounds/SFX_TruckLanding1", 0.25f);
			soundGroup.addSound("Sounds/SFX_TruckLanding2", 0.25f);
			soundGroup.addSound("Sounds/SFX_TruckLanding3", 0.25f);
			soundGroups[soundGroup.SoundID] = soundGroup;

			soundGroup = new SoundGroup(SoundID.SFX_TruckLandingOnCrate, SoundType.SFX);
			soundGroup.OverlapProtectionEnabled = true;
			soundGroup.OverlapProtectionDuration = 0.2f;
			soundGroup.addSound("Sounds/SFX_TruckLandingOnCrate", 0.5f);
			soundGroups[soundGroup.SoundID] = soundGroup;

			soundGroup = new SoundGroup(SoundID.SFX_TruckSelected, SoundType.SFX);
			soundGroup.addSound("Sounds/SFX_TruckSelected", 0.5f);
			soundGroups[soundGroup.SoundID] = soundGroup;

			soundGroup = new SoundGroup(SoundID.SFX_VOBadEvent, SoundType.SFX);
			// With five files, Random.Range(0, 5) yields an index from 0 to 4, so each line has a
			// one-in-five chance.
			soundGroup.addSound("Sounds/SFX_BadEvent_DadBlamIt", 1.0f);
			soundGroup.addSound("Sounds/SFX_BadEvent_DagNabit", 1.0f);
			soundGroup.addSound("Sounds/SFX_BadEvent_OhCrud", 1.0f);
			soundGroup.addSound("Sounds/SFX_BadEvent_Ohhh", 1.0f);
			soundGroup.addSound("Sounds/SFX_BadEvent_OhMan", 1.0f);
			soundGroups[soundGroup.SoundID] = soundGroup;
			
			soundGroup = new SoundGroup(SoundID.SFX_VOGoodEvent, SoundType.SFX);
			soundGroup.addSound("Sounds/SFX_GoodEvent_WooHoo", 1.0f);
			soundGroup.addSound("Sounds/SFX_GoodEvent_YeeHaw", 1.0f);
			soundGroups[soundGroup.SoundID] = soundGroup;

			soundGroup = new SoundGroup(SoundID.SFX_LetsDoThis, SoundType.SFX);
			soundGroup.addSound("Sounds/SFX_LetsDoThis", 1.0f);
			soundGroups[soundGroup.SoundID] = soundGroup;

			//_____________________________________________MUSIC
			soundGroup = new SoundGroup(SoundID.NoMusic, SoundType.MusicLoop);
			soundGroup.Loop = false;
			soundGroups[soundGroup.SoundID] = soundGroup;
			
			soundGroup = new SoundGroup(SoundID.MSC_LoopCTA, SoundType.MusicLoop);
			soundGroup.Loop = true;
			soundGroup.OverlapProtectionEnabled = true;
			soundGroup.OverlapProtectionDuration = 5;
			soundGroup.addSound("Sounds/MSC_LoopCTA", 0.8f);
			soundGroups[soundGroup.SoundID] = soundGroup;
			
			soundGroup = new SoundGroup(SoundID.MSC_LoopGarage, SoundType.MusicLoop);
			soundGroup.Loop = true;
			soundGroup.OverlapProtectionEnabled = true;
			soundGroup.OverlapProtectionDuration = 5;
			// Fade times are read from the group being requested: its DurationMusicFadeIn sets its
			// own fade-in, and its DurationMusicFadeOut sets the fade-out of the track it
			// replaces.
			soundGroup.DurationMusicFadeIn = 1.5f;
			soundGroup.addSound("Sounds/MSC_LoopGarage", 0.25f);
			soundGroups[soundGroup.SoundID] = soundGroup;


			
			// Engine loops are registered as MusicLoop, so they run on the music sources and
			// follow music volume and mute. Starting one crossfades away whichever loop was
			// current.
			soundGroup = new SoundGroup(SoundID.SFX_LoopTruckEngineAccel, SoundType.MusicLoop);
			// Requesting the same loop again while it is current does not restart it.
			// SoundController instead tweens its volume to the newly computed level, so a
			// different volume on each call adjusts its loudness.
			soundGroup.Loop = true;
			soundGroup.OverlapProtectionEnabled = true;
			soundGroup.OverlapProtectionDuration = 5;
			soundGroup.addSound("Sounds/SFX_LoopTruckEngineAccel", 1.0f);
			soundGroups[soundGroup.SoundID] = soundGroup;
			
			soundGroup = new SoundGroup(SoundID.SFX_LoopTruckEngineIdle, SoundType.MusicLoop);
			soundGroup.Loop = true;
			soundGroup.OverlapProtectionEnabled = true;
			soundGroup.OverlapProtectionDuration = 5;
			soundGroup.addSound("Sounds/SFX_LoopTruckEngineIdle", 0.5f);
			soundGroups[soundGroup.SoundID] = soundGroup;			

			// This logs a warning for every SoundID member with no registered group, so an enum
			// entry added without registration is reported on the first lookup.
			SoundID[] values = (SoundID[]) System.Enum.GetValues (typeof(SoundID));
			
			foreach (SoundID type in values) {
				if (!soundGroups.ContainsKey(type))
                {
					Debug.LogWarning("Do not have sound defined for sound event " + type.ToString());
				}
			}
		}		
	}
	
	/// <summary>
	/// This never returns null. An ID with no entry, such as an integer cast to SoundID, gets a new
	/// empty SFX group that is cached, so later lookups return the same silent group.
	/// </summary>
	public static SoundGroup getSoundObject(SoundID _soundID)
	{
		init();//make sure we are initialized and that all the id's are loaded
		
		if (soundGroups.ContainsKey(_soundID)) {
			return soundGroups[_soundID];
		}
		SoundGroup soundGroup = new SoundGroup(_soundID);
		soundGroups[soundGroup.SoundID] = soundGroup;
		return soundGroup;
	}
	
	
	
	//_______________________________________quick debugging mechanism to turn sound on an off in build by defined in a switch in the internal class
	private static void devTrace(string _stringToTrace)
    {
		// This logs only when SHOW_TRACES is true, and this class sets it to false.
		if (SHOW_TRACES)
        {
			Debug.Log (_stringToTrace);
		}
	}
}
