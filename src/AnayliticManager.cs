/*
 * Static helpers that send gameplay events to Unity Analytics, keeping no state between calls.
 * Most build a string-keyed parameter dictionary and pass it with an event name to
 * Analytics.CustomEvent. Level start and screen visits use the standard AnalyticsEvent calls
 * instead. The per-level reports append the level name directly onto the event name, so each level
 * is reported under its own event name and not only as a parameter.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class AnayliticManager
{

    public static void ReportLevelEnd(string levelName, int numberOfStrikes)
    {
        // The name is joined with no separator: level "3" gives the event "level_end3". The strike
        // count travels as a parameter.
        string eventName = "level_end" + levelName;
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("number_of_strikes", numberOfStrikes);
        Analytics.CustomEvent(eventName, parameters);
    }

    public static void ReportLevelStart(string levelName)
    {
        // The standard level-start event carries the level name as data, not inside the event
        // name.
        AnalyticsEvent.LevelStart(levelName);
    }

    public static void ReportLevelReset(string levelName, int numberOfStrikes)
    {
        // Same shape as ReportLevelEnd under the "level_restart" prefix, so level "3" gives
        // "level_restart3".
        string eventName = "level_restart" + levelName;
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("number_of_strikes", numberOfStrikes);
        Analytics.CustomEvent(eventName, parameters);
    }

    public static void ReportScreenVisit(string screenName)
    {
        AnalyticsEvent.ScreenVisit(screenName);
    }

    public static void ReportSocialShare(string levelName)
    {
        // The level name is appended to the event name and also sent again as the levelName
        // parameter.
        string eventName = "social_share" + levelName;
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("levelName", levelName);
        Analytics.CustomEvent(eventName, parameters);
    }
    public static void ReportBuyFullGameClicked(string levelName)
    {
        // Unlike the other per-level prefixes, this one ends in an underscore: level "3" gives
        // "buy_full_game_3".
        string eventName = "buy_full_game_" + levelName;
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("levelName", levelName);
        Analytics.CustomEvent(eventName, parameters);
    }

    public static void ReportAchievementUnlocked(string achievementName)
    {
        // One fixed event name for every achievement; only the parameter tells which achievement
        // was unlocked.
        string eventName = "achievement_unlocked";
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("achievementName", achievementName);
        Analytics.CustomEvent(eventName, parameters);
    }

    public static void ReportGameFinished(int time)
    {
        string eventName = "game_finished";
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("time", time);
        Analytics.CustomEvent(eventName, parameters);
    }

    public static void ReportGameProgresReset(int score, int numberOflevels)
    {
        string eventName = "game_reset";
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("score", score);
        parameters.Add("numberLevels", numberOflevels);
        Analytics.CustomEvent(eventName, parameters);
    }

    public static void ReportGameStart(int score, string language, bool radio)
    {
        string eventName = "game_start";
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("score", score);
        parameters.Add("language", language);
        parameters.Add("radio", radio);
        Analytics.CustomEvent(eventName, parameters);
    }

    public static void ReportGameLeave(bool leave, int time)
    {
        // Its own event, with time and leave parameters.
        string eventName = "game_leave";
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("time", time);
        parameters.Add("leave", leave);
        Analytics.CustomEvent(eventName, parameters);
    }

}
