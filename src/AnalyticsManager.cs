using UnityEngine;

/// <summary>
/// Static wrappers over the Android Flurry plugin.
/// </summary>
public class AnalyticsManager : MonoBehaviour {

    public AnalyticsManager()
    {

    }

    /**
	 * Begins analytics session to track app foreground time
	 */
    public static void StartSession()
    {
        // The key passed here is a placeholder, so no real session starts until it is replaced.
        FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY", false, false, false);
    }

    /**
     * Log event to Flurry
     * @param log Logged event, can be a maximum of {@value com.flurry.android.Constants#MAX_EVENT_NAME_LENGTH} characters.
	 * @param timed {@code true} will enable this event to be timed
     */
    public static void logEvent(string log, bool timed)
    {
        FlurryAndroid.logEvent(log, timed);
    }
}
