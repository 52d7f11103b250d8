/*
 * Shows the time left until the player's Money_in_safe_expire_time as a compact countdown
 * refreshed every frame, and offers static formatters for the same kind of timestamp.
 * CalculateTimeSpanToNow turns every timestamp into seconds remaining by removing the socket's
 * server offset and subtracting the local clock. Negative values mean the time has passed and give
 * an empty string or hidden objects. Values over 99 days keep the background but hide the label.
 */
using System;
using UnityEngine;
    
public class SafeBoxController : MonoBehaviour
{
    private const int HOURS_PER_DAY = 24;
    public const int MINS_PER_HOUR = 60;
    public const int SECS_PER_MIN = 60;
    public const int SECS_PER_HOUR = SECS_PER_MIN * MINS_PER_HOUR;
    public const int SECS_PER_DAY = SECS_PER_HOUR * HOURS_PER_DAY;
    /// <summary>
    /// 99 days in seconds: 99 × 86,400 = 8,553,600. Countdowns longer than this are not displayed.
    /// </summary>
    public const double TIMER_LABEL_HIDE_THRESHOLD = 99.0 * SECS_PER_DAY;
    
    public GameObject backgroundObj;
    public GameObject timerLabelObj;
    public UILabel label;
    public HNPlayer playerInfo;

    public static string GetStoreTimerString(double safeStatusTimeLeft)
    {
        string timeFormat = "{0:00}:{1:00}:{2:00}";
        string dayFormat = "{0} {1}";
 
        // The argument is converted here from a timestamp to seconds remaining, which the rest of
        // the method formats.
        safeStatusTimeLeft = CalculateTimeSpanToNow(safeStatusTimeLeft);
        if (safeStatusTimeLeft < 0)
            return string.Empty;
        // One day or more shows whole days only: 90,000 s gives 1 with the DAY label, and 200,000
        // s gives 2 with DAYS. The cast applies before the division, so the fraction is dropped.
        if (safeStatusTimeLeft >= SECS_PER_DAY)
        {
            int day = (int)safeStatusTimeLeft / SECS_PER_DAY;
            string dayDesc = day > 1 ? HNStrings.Get(HNString.DAYS) : HNStrings.Get(HNString.DAY);
            return string.Format(dayFormat, day, dayDesc);
        }
        // Under a day the format is hh:mm:ss; for example, 3725 s gives 01:02:05.
        int h = (int)(safeStatusTimeLeft / SECS_PER_HOUR);
        int m = (int)(safeStatusTimeLeft % SECS_PER_HOUR / SECS_PER_MIN);
        int s = (int)(safeStatusTimeLeft % SECS_PER_MIN);
        return string.Format(timeFormat, h, m, s);
    }

    /// <summary>
    /// Returns only the largest whole unit with a one-letter suffix: 7300 s gives 2h and 45 s gives
    /// 45s. A time that has passed, or one beyond 99 days, gives an empty string. The comparisons
    /// are strict, so exactly 86,400 s reads as 24h.
    /// </summary>
    public static string GetTimerString(double expireTime)
    {
        double timeInterval = CalculateTimeSpanToNow(expireTime);
        string desc = string.Empty;
        if (timeInterval < 0)
        {
        }
        else if (timeInterval <= TIMER_LABEL_HIDE_THRESHOLD)
        {
            string unitDesc = null;
            int num = 0;
            if (timeInterval > SECS_PER_DAY)
            {
                unitDesc = "d";
                num = (int)(timeInterval / SECS_PER_DAY);
            }
            else if (timeInterval > SECS_PER_HOUR)
            {
                unitDesc = "h";
                num = (int)(timeInterval / SECS_PER_HOUR);
            }
            else if (timeInterval > SECS_PER_MIN)
            {
                unitDesc = "m";
                num = (int)(timeInterval / SECS_PER_MIN);
            }
            else
            {
                unitDesc = "s";
                num = (int)(timeInterval) % SECS_PER_MIN;
            }
            desc = num + unitDesc;
        }
        return desc;
    }

     /// <summary>
     /// Uses the same unit selection as GetTimerString but applies it to the objects: a passed time
     /// hides both, and over 99 days hides only the label. Without a player or socket it returns
     /// early, and the objects keep their last state.
     /// </summary>
     public void Update()
    {
        if (playerInfo == null) return;
        if (SocketsManager.instance == null || SocketsManager.instance.curSocket==null) return;

        double timeSpanToNow = CalculateTimeSpanToNow(playerInfo.Money_in_safe_expire_time);
        if (timeSpanToNow < 0)
        {
            backgroundObj.SetActive(false);
            timerLabelObj.SetActive(false);
        }
        else
        {
            backgroundObj.SetActive(true);
            if (timeSpanToNow > TIMER_LABEL_HIDE_THRESHOLD)
            {
                timerLabelObj.SetActive(false);
            }
            else
            {
                timerLabelObj.SetActive(true);
                string unitDesc = null;
                int num = 0;
                if (timeSpanToNow > SECS_PER_DAY)
                {
                    unitDesc = "d";
                    num = (int)(timeSpanToNow / SECS_PER_DAY);
                }
                else if (timeSpanToNow > SECS_PER_HOUR)
                {
                    unitDesc = "h";
                    num = (int)(timeSpanToNow / SECS_PER_HOUR);
                }
                else if (timeSpanToNow > SECS_PER_MIN)
                {
                    unitDesc = "m";
                    num = (int)(timeSpanToNow / SECS_PER_MIN);
                }
                else
                {
                    unitDesc = "s";
                    num = (int)(timeSpanToNow) % SECS_PER_MIN;
                }

                HNLocalizationUtils.SetUILabelText(label, num + unitDesc);
            }
        }
    }
     
	/// <summary>
	/// Returns the seconds until the given epoch time on the local clock: the server offset is
	/// removed from the timestamp, then local now is subtracted. Example: timestamp 5000, offset
	/// 200 and now 4500 give 300. It reads SocketsManager.instance directly, so that instance must
	/// exist.
	/// </summary>
	public static double CalculateTimeSpanToNow(double timeIntervalSince1970)
	{
		double serverTimeOffset = 0.0;
		if (SocketsManager.instance.curSocket != null) {
			serverTimeOffset = SocketsManager.instance.curSocket.serverTimeOffset;
		}
			
		double safeExpireTimeInterval = timeIntervalSince1970 - serverTimeOffset;
		double now = Misc.UnixEpoch(DateTime.Now);
		
		return safeExpireTimeInterval - now;
	}
}
