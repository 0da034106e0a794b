using UnityEngine;

public class FormatString {

    private static readonly bool SHOW_TRACES = false;
	
	/**
	 * This function equates to the java formatNumber
	 * it simply returns numbers a strings with commas to define thousands
	 */
	public static string formatNumber(object _number, int _numberOfDecimals)
	{
        // For example 1234.5 with 1 decimal gives "1,234.5"; the separator follows the current
        // culture.
        return string.Format("{0:n" + _numberOfDecimals + "}", _number);
	}
	
	/**
	 * This function equates to the java formatMoney
	 * it simply returns numbers a strings with commas to define thousands
	 */
	public static string formatMoney(object _number, bool _showZero = true)
	{
        // Only a ToString of exactly "0" is hidden, so 0.0 still shows.
        if (!_showZero && _number.ToString() == "0")
        {
            return string.Empty;
        }

        return "$" + string.Format("{0:n0}", _number);
	}
	
	/**
	 * format a duration with language differences
	 */
	public static string formatDuration(int _numberOfMinutes)
	{
		// The integer division truncates before rounding, so 119 minutes gives 1 hour and 1439
		// gives 23 hours.
		int hours = Mathf.RoundToInt(_numberOfMinutes / 60);
		int days = Mathf.RoundToInt(_numberOfMinutes / (24 * 60));
		string result;
		
		if(days > 1){
			result = string.Format("{0:n0}", days) + " days ago";
		}
		else if(days == 1){
			result =  "1 day ago.";
		}
		else if(hours > 1){
			result = hours.ToString() + " hours ago";
		}
		else if(hours == 1){
			result =  "1 hour ago.";
		}
		else if(_numberOfMinutes > 1){
			result = _numberOfMinutes.ToString() + " minutes ago";
		}
		else{
			result = "1 minute ago";
		}
		
		return result;
	}
	
	static private void devTrace(string _stringToTrace)
	{
        if (SHOW_TRACES)
		{
			Debug.Log(_stringToTrace);
		}
	}
}
