using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Static sound manager that loads lazily: every public entry point calls init() first. Music is
/// crossfaded between two sources, and effects play as one-shots on a shared source.
/// </summary>
public class SoundController 
{
	
	private static bool SHOW_TRACES = false;//this turns on and off internal debugging traces
	
    /// <summary>
    /// Keyed by resource path. Only clips that loaded successfully are stored, so a failed path is
    /// retried on every request.
    /// </summary>
    private static Dictionary <string, AudioClip> loadedAudioClips = null;//keeps track of sounds that were loaded so that we can reuse them over and over, stopping us from having to load
    public static bool isInit = false;
    private static AudioListener audioListener = null;//we need an audio listner to hear things
    public static GameObject audioGameObject = null;//this is usually where we attach audio sources to
	public static GameObject musicGameObject1 = null;
	public static GameObject musicGameObject2 = null;
	/// <summary>
	/// Effects and MusicSFX sounds play as one-shots here. Music only ever plays on musicSource1 or
	/// musicSource2.
	/// </summary>
	private static AudioSource sfxSource = null;//we have two sources so that I can fade one in while the other one fades out.  The larger the fadeout time, the larger the change of a skip
    private static AudioSource musicSource1 = null;
    private static AudioSource musicSource2 = null;
    /// <summary>
    /// NoMusic and the value 0 both mean no music track is active. Crossfade and mute logic compare
    /// incoming IDs against this.
    /// </summary>
    private static SoundMap.SoundID currentMusicTrackID = SoundMap.SoundID.NoMusic;//this is the last music track played

    /// <summary>
    /// Tells which music source holds the current track. It flips before each new track starts, so
    /// the outgoing track stays on the other source while it fades out.
    /// </summary>
    private static bool musicPlayingOnSource1 = false;//in order to overlap a sound we need to keep track of which source if playing this sound

    private static bool listenerVerified = false;//just so we can initialize once
    private static bool sourcesVerified = false;//just so we can initialize once

    /// <summary>
    /// Any active MonoBehaviour can serve as the host. It is only used to run delayed-play
    /// coroutines.
    /// </summary>
    private static MonoBehaviour mInstance;

    /// <summary>
    /// Volume and mute values are filled from PlayerPrefs by initVolumes. Setters then write both
    /// here and to PlayerPrefs, so this cache always matches what is saved.
    /// </summary>
    private static Dictionary <SoundMap.SoundType, float> volume = null;//volume control    
    private static Dictionary <SoundMap.SoundType, bool> isMute = null;//mute control
    
    public static float VolumeSfx 
    {
        get
        {
            return getVolume(SoundMap.SoundType.SFX);
        }
        set
        {
            setVolume(SoundMap.SoundType.SFX, value);
        }
    }

    /// <summary>
    /// Reading this returns the MusicLoop volume only. Writing it sets both music categories, so
    /// MusicLoop and MusicSFX stay equal when changed through this property.
    /// </summary>
    public static float VolumeMusic 
    {
        get
        {
            return getVolume(SoundMap.SoundType.MusicLoop);
        }
        set
        {
            SoundMap.SoundType[] musicSoundTypes = {SoundMap.SoundType.MusicLoop, SoundMap.SoundType.MusicSFX};
            foreach (SoundMap.SoundType type in musicSoundTypes)
            {
                setVolume(type, value);
            }
        }
    }

    public static bool IsMuteSfx 
    {
        get
        {
            return getIsMute(SoundMap.SoundType.SFX);
        }
        set
        {
            setIsMute(SoundMap.SoundType.SFX, value);
        }
    }
    
    public static bool IsMuteMusic 
    {
        get
        {
            return getIsMute(SoundMap.SoundType.MusicLoop);
        }
        // Replaying the current track ID pushes the new mute state onto the playing music at once:
        // it fades out when muted and fades back in when unmuted.
        set
        {
            SoundMap.SoundType[] musicSoundTypes = {SoundMap.SoundType.MusicLoop, SoundMap.SoundType.MusicSFX};
            foreach (SoundMap.SoundType type in musicSoundTypes)
            {
                setIsMute(type, value);
            }
            playSoundID(currentMusicTrackID);
        }
    }
    #region init and failsafe

    /// <summary>
    /// Must be called before playSoundIDWithDelay can actually delay. Without it the sound plays at
    /// once.
    /// </summary>
    public static void setMonoBehaviorForCoroutines(MonoBehaviour _monoBehavior)
    {
        mInstance = _monoBehavior;
    }
	
	/// <summary>
	/// Safe to call repeatedly, because only the first call after start or after ResetVariables
	/// does the work. Volumes are loaded before the listener and sources are checked.
	/// </summary>
	public static void init()
	{		
		if (!isInit)
		{
			isInit = true;
            loadedAudioClips = new Dictionary<string, AudioClip>();
			
			//list default
			initVolumes();
			
			listenerVerified = verifyAudioListener();//_____________________________________________________________________  init verify
			sourcesVerified = verifyAudioSources();//_____________________________________________________________________  init verify
		}
	}


    /// <summary>
    /// Uses an existing AudioListener if one is in the scene. Otherwise it adds one to the main
    /// camera, or to any camera it finds. It returns false when there is neither a listener nor a
    /// camera, and playSoundID then stays silent.
    /// </summary>
    private static bool verifyAudioListener()
    {
        if (audioListener == null)
        {
            audioListener = Object.FindObjectOfType(typeof(AudioListener)) as AudioListener;
            if (audioListener == null)
            {//no audio listener attached to scene - let's attach our own
                Camera camera = Camera.main;
                if (camera == null)
                {
                    camera = Object.FindObjectOfType(typeof(Camera)) as Camera;
                }
                if (camera == null)
                {
                    Debug.LogError("  Cannot find a camera anywhere in the scene, probably not best to create an audio listener");                
                }
                else 
                {
                    audioListener = camera.gameObject.AddComponent<AudioListener>();
                        
                }
            }

            if (audioListener != null)
            {
                audioListener.enabled = true;
                // The three holder objects sit on the listener at zero offset. This keeps sources
                // on them at the listener's position.
                audioGameObject = new GameObject("audioGameObject");
                audioGameObject.transform.parent = audioListener.transform;
                audioGameObject.transform.localPosition = Vector3.zero;

                musicGameObject1 = new GameObject("musicGameObject1");
                musicGameObject1.transform.parent = audioListener.transform;
                musicGameObject1.transform.localPosition = Vector3.zero;

                musicGameObject2 = new GameObject("musicGameObject2");
                musicGameObject2.transform.parent = audioListener.transform;
                musicGameObject2.transform.localPosition = Vector3.zero;
                
                return true;
            }
            
        }
        else
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Clears the flags so the next init() runs again, for example after a scene change. It does
    /// not clear the cached sources, clips, volumes or holder objects.
    /// </summary>
    public static void ResetVariables()
    {
        isInit = false;
        currentMusicTrackID = SoundMap.SoundID.NoMusic;

        musicPlayingOnSource1 = false;
        listenerVerified = false;
        sourcesVerified = false;
    }
	
	/// <summary>
	/// Returns false if any of the three sources cannot be created. Each one depends on its holder
	/// object, which verifyAudioListener creates.
	/// </summary>
	private static bool verifyAudioSources()
    {
        bool areSourcesVerified = true;
		if (sfxSource == null)//make sure we own an audio source
        {
            if (audioGameObject != null)
            {
                sfxSource = audioGameObject.AddComponent<AudioSource>();
            }

            if (sfxSource == null)
            {
                areSourcesVerified = false;
            }
        }
        if (musicSource1 == null)
        {
            if (musicGameObject1 != null)
            {
                musicSource1 = musicGameObject1.AddComponent<AudioSource>();
            }
            
            if (musicSource1 == null)
            {
                areSourcesVerified = false;
            }
        }
        if (musicSource1 != null && musicSource2 == null)
        {//make sure that we have a musicSource2, but only create it if we have a musicSource1 for the 3d sound
            if (musicGameObject2 != null)
            {
                musicSource2 = musicGameObject2.AddComponent<AudioSource>();
            }

            if (musicSource2 == null)
            {
                areSourcesVerified = false;
            }
        }
        return areSourcesVerified;
    }

    #endregion

    #region new coroutine technique

    public static void playSoundIDWithDelay(float _delayInSeconds, SoundMap.SoundID _id)
    {
        playSoundIDWithDelay(_delayInSeconds, _id, 1f);
    }
    /// <summary>
    /// _volume multiplies the category volume and the group's relative volume. For example, 0.5
    /// category × 0.8 relative × 1 = 0.4.
    /// </summary>
    public static void playSoundIDWithDelay(float _delayInSeconds, SoundMap.SoundID _id, float _volume)
    {
        if (mInstance == null)
        {
            Debug.LogWarning("SoundController.playSoundIDWithDelay() :: in order to play with delay, you must send an instance to an active MonoBehavior via SoundController.setMonoBehaviorForCoroutines()");
            // Without a coroutine host the delay is dropped and the sound plays immediately.
            playSoundID(_id, _volume);
        }
        else
        {
            mInstance.StartCoroutine(delayPlaySoundID(_delayInSeconds, _id, _volume));
        }
    }

    public static IEnumerator delayPlaySoundID(float _delayInSeconds, SoundMap.SoundID _id, float _volume)
    {
        yield return new WaitForSeconds(_delayInSeconds);
        playSoundID(_id, _volume);
    }

    
    #endregion
    
    public static void playSoundID(SoundMap.SoundID _id)
    {
        playSoundID(_id, 1f);
    }

    /// <summary>
    /// Plays one random variant of the group for _id. MusicLoop crossfades against the current
    /// track, MusicSFX fades the music out and plays on the effects source, and SFX plays as a
    /// one-shot. Nothing plays until both the listener and the sources are verified.
    /// </summary>
    public static void playSoundID(SoundMap.SoundID _id, float _volume)
    {
        init();
		
        if (listenerVerified && sourcesVerified) 
        {//we don't want to continue unless we have active audio sources
			
			// IDs missing from the map come back as an empty SFX group, so this is never null. An
			// empty group plays nothing.
			SoundGroup soundObject = SoundMap.getSoundObject(_id);
			bool nowIsMute = getIsMute(soundObject.SoundType);//_______________________________________________________Does this sound need to play
			int randomIndex = -1;
			string soundFile;
			float relativeVolume;
			float finalVolume;

            // Starts on the effects source. The music branches below swap in a music source where
            // needed.
            AudioSource audioSource = sfxSource;
            AudioClip audioClip;
            GameObject audioObject = audioGameObject;

			if (soundObject.SoundType == SoundMap.SoundType.MusicLoop)
            {//____________________________must crossfade music  if not muted            

                if (soundObject.SoundID != currentMusicTrackID)
                {//we are trying to play a new sound
                    // Only a real track is faded out. NoMusic and 0 have nothing playing on the
                    // music sources.
                    if (currentMusicTrackID != SoundMap.SoundID.NoMusic && (int)currentMusicTrackID != 0)
                    {//crossfade old sound out
                        audioSource = (musicPlayingOnSource1) ? musicSource1 : musicSource2;
                        audioObject = (musicPlayingOnSource1) ? musicGameObject1 : musicGameObject2;
						iTween.AudioTo(audioObject, iTween.Hash("audiosource", audioSource, "volume", 0f, "time", soundObject.DurationMusicFadeOut));
                    }
                    
                    // A muted or empty new track is recorded as current here, because the later
                    // block that normally records it is skipped for these cases. Without this, a
                    // later unmute could not resume this track.
                    if (nowIsMute || soundObject.SoundFiles.Length == 0) {
						currentMusicTrackID = soundObject.SoundID;
					}
                }
                else if ( (int)soundObject.SoundID != 0 && soundObject.SoundID != SoundMap.SoundID.NoMusic) 
                {//we are trying to play the same sound as before

                    if (nowIsMute) 
                    {//music is muted, fade out
						audioSource = (musicPlayingOnSource1) ? musicSource1 : musicSource2;	
						audioObject = (musicPlayingOnSource1) ? musicGameObject1 : musicGameObject2;
						iTween.AudioTo(audioObject, iTween.Hash("audiosource", audioSource, "volume", 0f, "time", soundObject.DurationMusicFadeOut));
					}
                    else if (soundObject.SoundFiles.Length > 0)
                    {//crossfade new sound in (and we must update music source properties too as they were not updated above)
						// Same track requested again: the clip is restarted from 0 only if it was
						// swapped or stopped. The fade to the current volume happens in the lower
						// block, because the ID still matches.
						randomIndex = Random.Range(0, soundObject.SoundFiles.Length);
						soundFile = soundObject.SoundFiles[randomIndex];
						relativeVolume = soundObject.RelativeVolume[randomIndex];
						finalVolume = getVolume(soundObject.SoundType) * relativeVolume * _volume;

                        audioClip = getAudioClip(soundFile);
						audioSource = (musicPlayingOnSource1) ? musicSource1 : musicSource2;
                        audioObject = (musicPlayingOnSource1) ? musicGameObject1 : musicGameObject2;
						
						if (audioSource == null || audioObject == null) { return; }
						
						// A track that is already playing the same clip is left running rather
						// than restarted. It is only reset to volume 0 when the clip changes.
						if (audioSource.clip == null || !audioSource.clip.Equals(audioClip) )
                        {
							audioSource.volume = 0f;
							audioSource.clip = audioClip;
							audioSource.loop = soundObject.Loop;
							audioSource.time = 0f;
							audioSource.Play();
						}
						else if (!audioSource.isPlaying)
                        {		
							audioSource.time = 0f;
							audioSource.Play();
						}
					}
                }
			}
			else if (soundObject.SoundType == SoundMap.SoundType.MusicSFX)
            {//_______________________________________________________________________________________if it is a musicsfx, it is a standalone sound that fades the music back in, ex Win Game

				// Fades out whichever music source is active. Clearing currentMusicTrackID means
				// the next music request counts as a new track and fades in, instead of being
				// treated as unchanged.
				audioSource = (musicPlayingOnSource1) ? musicSource1 : musicSource2;
                audioObject = (musicPlayingOnSource1) ? musicGameObject1 : musicGameObject2;
				iTween.AudioTo(audioObject, iTween.Hash("audiosource", audioSource, "volume", 0f, "time", soundObject.DurationMusicFadeOut));
				currentMusicTrackID = SoundMap.SoundID.NoMusic;
                audioSource = sfxSource;//sounds with type "musicsfx" must play on sfxSource
			}
			
            if (soundObject.SoundFiles.Length > 0)
            {//_____________________________________________________________________________________
				// A fresh random variant is picked here, independent of any pick made in the
				// branch above.
				randomIndex = Random.Range(0, soundObject.SoundFiles.Length);
				soundFile = soundObject.SoundFiles[randomIndex];
				// RelativeVolume is indexed in step with SoundFiles. addSound always appends to
				// both, so their lengths match.
				relativeVolume = soundObject.RelativeVolume[randomIndex];
				finalVolume = getVolume(soundObject.SoundType) * relativeVolume * _volume;
                audioClip = getAudioClip(soundFile);
                // A missing resource is logged every time it is requested, because failed loads
                // are not cached.
                if (audioClip == null)
                {
					Debug.LogError("Cannot load file for id " + _id + " :: " + soundFile + " - If this event does not have a sound, do not \"addSound\" to the sound group.");
				}
                else if (!nowIsMute)
                {
                    if (soundObject.SoundType == SoundMap.SoundType.MusicLoop)
                    {
                        if (soundObject.SoundID != currentMusicTrackID )
                        {//crossfade        
							currentMusicTrackID = soundObject.SoundID;
							// The source toggle happens before the new clip is assigned. The old
							// track keeps fading on the other source, and the new one starts
							// silent and fades up over DurationMusicFadeIn.
							musicPlayingOnSource1 = !musicPlayingOnSource1;
							audioSource = (musicPlayingOnSource1) ? musicSource1 : musicSource2;
							
							if (audioSource != null) 
                            {
								audioObject = (musicPlayingOnSource1) ? musicGameObject1 : musicGameObject2;
								audioSource.volume = 0f;
								audioSource.clip = audioClip;
								audioSource.loop = soundObject.Loop;
								audioSource.time = 0f;
								audioSource.Play();
								iTween.AudioTo(audioObject, iTween.Hash("audiosource", audioSource, "volume", finalVolume, "time", soundObject.DurationMusicFadeIn));
							}
						}
						else
                        {//update volume of active music track with changes in game play
							// A repeat request for the current track fades its source to the newly
							// computed volume. This is how volume and unmute changes reach music
							// that is already playing.
							audioSource = (musicPlayingOnSource1) ? musicSource1 : musicSource2;	
							
							if (audioSource != null) {
								iTween.AudioTo(audioObject, iTween.Hash("audiosource", audioSource, "volume", finalVolume, "time", soundObject.DurationMusicFadeIn));
							}
						}
                    }
                    else if (soundObject.OverlapProtectionEnabled && Time.time - soundObject.LastTimePlayedSound < soundObject.OverlapProtectionDuration)
                    {//____________________________for instance, we don't want sfx_beep to play 10 times all on top of each other
						devTrace("  can't play sound... too close to the last time we played the same sound");
					}
                    else 
                    {
						audioSource.PlayOneShot(audioClip, finalVolume);
						if (soundObject.OverlapProtectionEnabled)
                        {
							soundObject.LastTimePlayedSound = Time.time;
						}
					}
				}
			}
		}
	}
	
	#region volume and mute settings
	/// <summary>
	/// Called only from init(), before the dictionaries hold anything. Each getVolume and getIsMute
	/// call here therefore reads PlayerPrefs, with defaults of volume 1 and not muted.
	/// </summary>
	private static void initVolumes()
	{
		volume = new Dictionary <SoundMap.SoundType, float>();
		isMute = new Dictionary <SoundMap.SoundType, bool>();
		System.Array values = System.Enum.GetValues(typeof(SoundMap.SoundType));
		
		foreach (SoundMap.SoundType type in values)
        {
			volume[type] = getVolume(type);
			isMute[type] = getIsMute(type);
        }
	}
	private static void setIsMute(SoundMap.SoundType _type, bool _isMute)
	{
		init();

        isMute[_type] = _isMute;

		// The PlayerPrefs key is the prefix plus the enum name, for example "sndMuteSFX". Renaming
		// a SoundType member loses its saved setting.
		string key = "sndMute" + _type.ToString();		
		PlayerPrefs.SetInt(key, _isMute ? 1 : 0);
		// Every change is saved to disk immediately, so settings survive a crash.
		PlayerPrefs.Save();
	}
	
	private static bool getIsMute(SoundMap.SoundType _type)
	{
		init();
		
		if (isMute.ContainsKey(_type))
        {
			return isMute[_type];
		}
        string key = "sndMute" + _type.ToString();
		// Mute is stored as an int, with 1 meaning muted. Any other stored value reads as not
		// muted.
		return PlayerPrefs.GetInt(key, 0) == 1;
	}
	
	private static void setVolume(SoundMap.SoundType _type, float _volume)
    {
		init();

        volume[_type] = _volume;
		string key = "sndVol" + _type.ToString();
		PlayerPrefs.SetFloat (key, _volume);
		PlayerPrefs.Save();
	}
	
	private static float getVolume(SoundMap.SoundType _type)
    {
		init();

		if (volume.ContainsKey(_type))
        {
			return volume[_type];
		}
		string key = "sndVol" + _type.ToString();
		// A category with no saved value plays at full volume, 1.
		return PlayerPrefs.GetFloat(key, 1f);
	}
	#endregion
	
	
	#region audio clip pooling
    /*
     * Loads an AudioClip resource from the resource folder.
     * 
     * Clips that loaded successfully are kept, so asking for the same resource again returns the stored clip.
     * 
     * */
    private static AudioClip getAudioClip(string _soundFile)
    {
        if (!loadedAudioClips.ContainsKey(_soundFile))
        {//if the sound has not been loaded load it and save it in a dictionary
            AudioClip audioClip = Resources.Load(_soundFile) as AudioClip;
            if (audioClip != null)
            {
                loadedAudioClips[_soundFile] = audioClip;
            }
            return audioClip;
        }
        return loadedAudioClips[_soundFile];        
    }
	#endregion
	
	
	
	private static void devTrace(string _stringToTrace)
    {
		if (SHOW_TRACES)
        {
			Debug.Log (_stringToTrace);
		}
	}
}
