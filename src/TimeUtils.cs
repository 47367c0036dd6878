/// <summary>
/// Formats a count of seconds as m:ss, or as h:mm:ss from one hour on; 59 gives "0:59".
/// </summary>
public static class TimeUtils
{
    /// <summary>
    /// 165 gives "2:45", 3723 gives "1:02:03".
    /// </summary>
    public static string ConvertToHourMinSec(int seconds)
    {
        int hours = seconds / 3600;
        string minSec = (seconds / 60 % 60).ToString(hours > 0 ? "D2" : "D") + ":" + (seconds % 60).ToString("D2");
        return hours > 0 ? hours + ":" + minSec : minSec;
    }
}
