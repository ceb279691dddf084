/*
 * Keeps dates in PlayerPrefs as strings in one invariant-culture format. LoadDate creates a
 * missing date on its first read as now minus the given seconds, so whichever read comes first
 * fixes a key's start.
 */
using UnityEngine;
using System;
using System.Globalization;

/**
 * 日時の保存と読み込み
 * 初回保存日が育成日数の起点になる
 */
public class TimeManager : MonoBehaviour
{
    private const string FIRST_SAVE_DATE_SAVE_KEY = "FIRST_SAVE_DATE_SAVE_KEY";

    // URLにそのまま載せるので空白を含まない形式
    private const string DATE_FORMAT = "yyyy-MM-ddTHH:mm:ss";

    public string getFirstSaveDateString()
    {
        return getFirstSaveDate().ToString(DATE_FORMAT, CultureInfo.InvariantCulture);
    }

    public DateTime getFirstSaveDate()
    {
        return LoadDate(FIRST_SAVE_DATE_SAVE_KEY, 0);
    }

    /// <summary>
    /// The string is stored unchecked; a value not in DATE_FORMAT makes later reads of the first
    /// save date throw in ParseExact.
    /// </summary>
    public void forceSetFirstSaveDate(string dateString)
    {
        PlayerPrefs.SetString(FIRST_SAVE_DATE_SAVE_KEY, dateString);
    }

    // 保存された日時、無ければ今からsecondsBefore秒前を保存して返す
    public static DateTime LoadDate(string key, double secondsBefore)
    {
        if (PlayerPrefs.GetString(key) == string.Empty)
        {
            SaveDate(key, DateTime.Now.AddSeconds(-secondsBefore));
        }

        return DateTime.ParseExact(PlayerPrefs.GetString(key), DATE_FORMAT, CultureInfo.InvariantCulture);
    }

    public static void SaveDate(string key, DateTime date)
    {
        PlayerPrefs.SetString(key, date.ToString(DATE_FORMAT, CultureInfo.InvariantCulture));
    }

    // 保存日時から lifeSeconds 秒で 1→0 に減る割合
    public static double GetRemainingRate(string key, double lifeSeconds, double secondsBefore)
    {
        // Example: a 14-day life with 7 days elapsed gives 1 − 7/14 = 0.5; past 14 days the value
        // clamps to 0.
        return Math.Max(0, 1 - (DateTime.Now - LoadDate(key, secondsBefore)).TotalSeconds / lifeSeconds);
    }

    // 割合が rate になるまでの秒数（過ぎていたら0以下）
    public static double GetSecondsUntilRate(string key, double lifeSeconds, double rate)
    {
        // Example: an 8-day life, rate 0.2 and 2 days elapsed give 8 × 0.8 − 2 = 4.4 days,
        // returned in seconds.
        return lifeSeconds * (1 - rate) - (DateTime.Now - LoadDate(key, 0)).TotalSeconds;
    }
}
