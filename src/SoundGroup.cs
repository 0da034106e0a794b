using UnityEngine;

/// <summary>
/// One sound event's catalogue entry: its type, its file variants with their relative volumes, its
/// fade times and its repeat protection.
/// </summary>
public class SoundGroup
{
	
	private static readonly bool SHOW_TRACES = false;//this turns on and off internal debugging traces
	
	private static readonly float DURATION_AUDIO_FADE_OUT = 0.5f;
	private static readonly float DURATION_AUDIO_FADE_IN = 2f;

	
	//_______________________________________Variables
	public float OverlapProtectionDuration = 0.1f;
	
	
	public SoundMap.SoundID SoundID;//the type of sound ID that this group of sounds have, there is only one of these enums per critter type
	public SoundMap.SoundType SoundType;
	public bool Loop;//looping sound (background music, music, alarms)
	
	/// <summary>
	/// May be empty. In that case the event plays nothing and logs nothing.
	/// </summary>
	public string[] SoundFiles;//the actual sound files in this sound group - we get a random sound from this list
	public float[] RelativeVolume;//the volume for the sound in the sound file with the specified index

	//_______________________________________public functions
	public SoundGroup(SoundMap.SoundID _id)
	{
		init (_id, SoundMap.SoundType.SFX);
	}
	
	public SoundGroup(SoundMap.SoundID _id, SoundMap.SoundType _type)
	{
		init (_id, _type);
	}
	
	//_______________________________________private functions
	private void init(SoundMap.SoundID _id, SoundMap.SoundType _type)
	{		
		SoundID = _id;
		SoundType = _type;
		// Start empty rather than null, so playSoundID can always check Length. The two arrays
		// grow together through addSound.
		SoundFiles = new string[0];//initialize sound files string
		RelativeVolume = new float[0];//initalize relative voluem array
		// Only MusicLoop groups loop by default. SoundMap may still set Loop explicitly
		// afterwards.
		Loop = SoundType == SoundMap.SoundType.MusicLoop;
		// Defaults are a 2 s fade-in and a 0.5 s fade-out. Individual groups can override them
		// after construction.
		DurationMusicFadeIn = DURATION_AUDIO_FADE_IN;
		DurationMusicFadeOut = DURATION_AUDIO_FADE_OUT;
	}
	
	//_______________________________________accessors + helpers
	/*
	 *Adds a new sound file to this soundGroup
	 * 
	 * @param  _soundFile    the sound file name that is associated with this group, this will be used when calling a random sound file from this group
	 * @param  _relativeVolume      volume for the sound file, this is a number between 0 and 1, it is multiplicative on top of the volume for the soundType
	*/
	public void addSound(string _soundFile)
	{

		addSound(_soundFile, 1f);
	}
	
	/// <summary>
	/// Appends the file and its volume as a pair at the same index. The per-variant volume lookup
	/// in playSoundID depends on this.
	/// </summary>
	public void addSound(string _soundFile, float _relativeVolume)
	{
		SoundFiles = ArrayTools.addToBuiltinArray(SoundFiles, _soundFile);
		RelativeVolume = ArrayTools.addToBuiltinArray(RelativeVolume, _relativeVolume);
	}
	
	#region fade durations 
	/// <summary>
	/// Used as the iTween time for fading a track in, and also for fading to a new volume when the
	/// same track is requested again.
	/// </summary>
	public float DurationMusicFadeIn;//the amount of time in seconds it takes for this song to fade in after we finish playing the last one
	/// <summary>
	/// The fade time used when this group's request fades the current music out. This is the
	/// incoming group's value, not the outgoing track's.
	/// </summary>
	public float DurationMusicFadeOut;//the amount of time it takes for this song to fade out if we are bringing in a new sound
	#endregion

	#region overlap protection

	
	public bool OverlapProtectionEnabled = false;//after a sound is played we don't allow it to be played again until a set amount of time.  when another player allows a sfx sound to play that sound can't be player again until set time
	/// <summary>
	/// Holds the Time.time of the last protected play. It starts at 0, so within the first
	/// OverlapProtectionDuration seconds after startup even the first play is blocked.
	/// </summary>
	public float LastTimePlayedSound;//the amount of seconds since "Time.time" when the last we called (or the overlapProtectedPlaySoundOrigin was called) for this sound was played
	#endregion
	
	
	//_______________________________________quick debugging mechanism to turn sound on an off in build by defined in a switch in the internal class
	private static void devTrace(string _stringToTrace)
    {
		if (SHOW_TRACES)
        {
			Debug.Log (_stringToTrace);
		}
	}
}
