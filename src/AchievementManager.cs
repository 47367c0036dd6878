/*
 * Reports achievements through the Unity Social API backed by Google Play Games. One instance
 * survives scene loads, and Start signs the player in, then either starts a CloudSyncManager sync
 * or marks it synced. Triggers go through SendAchievement, which maps the enum to a platform id
 * and records the id as done only after the report succeeds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class AchievementManager : MonoBehaviour {
    public enum AchievementID {
        FirstHole,
        FirstHazard,
        FirstPar,
        Par5,
        Par10,
        Par15,
        Par20,
        Par25,
        Par29,
        CowsBack,
        SecretBasement,
        ButtonHitBarrels,
        BasketBall,
        BreaksSpines,
        COUNT
    }

    public static AchievementManager instance;

    /// <summary>
    /// Achievements confirmed in this run, by a successful report or by ProcessLoadedAchievements;
    /// the list starts empty on each Awake.
    /// </summary>
    private List<AchievementID> completedAchievements;
    // Use this for initialization
    void Awake() {
        completedAchievements = new List<AchievementID>();
        // The first instance becomes the shared one and is kept across scene loads; any later copy
        // destroys its own GameObject.
        if (instance == null) {
            instance = this;
            DontDestroyOnLoad(gameObject);
        } else if (instance != this) {
            Destroy(gameObject);
        }
    }

    void Start() {
        try {
            // Saved games are enabled before the platform is activated, and authentication runs
            // only after activation; any exception here marks CloudSyncManager synced, the same
            // outcome as a failed sign-in.
            GooglePlayGames.BasicApi.PlayGamesClientConfiguration config = new GooglePlayGames.BasicApi.PlayGamesClientConfiguration.Builder().EnableSavedGames().Build();
            GooglePlayGames.PlayGamesPlatform.InitializeInstance(config);
            GooglePlayGames.PlayGamesPlatform.Activate();
            Social.localUser.Authenticate(ProcessAuthentication);
        } catch (System.Exception e) {
            Debug.Log("NO CONNECTION EXCEPTION " + e);
            CloudSyncManager.instance.SetAsSynced();
        }
    }

    public void TryTrigerInHoleAchievements() {
        // FirstHole is sent on every call; SendAchievement drops it once it is confirmed.
        TryToTriggerAchievement(AchievementID.FirstHole);

        // Counts scenes whose saved score is above zero and at most that scene's pair value.
        int par_count = 0;
        for (int i = 0; i < SceneSwitcher.instance.GetSceneListItems().Count; i++) {
            int score = GamePrefManager.GetSceneScore(SceneSwitcher.instance.GetSceneListItems()[i].fileName);
            if (score > 0 && score <= SceneSwitcher.instance.GetSceneListItems()[i].pair) {
                par_count++;
            }
        }
        // Each tier needs strictly more than its number, and the ladder returns at the first tier
        // missed: with 6 counted scenes FirstPar and Par5 are sent but Par10 is not, and Par29
        // needs 30.
        if (par_count > 0) {
            TryToTriggerAchievement(AchievementID.FirstPar);
        } else { return; }

        if (par_count > 5) {
            TryToTriggerAchievement(AchievementID.Par5);
        } else { return; }

        if (par_count > 10) {
            TryToTriggerAchievement(AchievementID.Par10);
        } else { return; }

        if (par_count > 15) {
            TryToTriggerAchievement(AchievementID.Par15);
        } else { return; }

        if (par_count > 20) {
            TryToTriggerAchievement(AchievementID.Par20);
        } else { return; }

        if (par_count > 25) {
            TryToTriggerAchievement(AchievementID.Par25);
        } else { return; }

        if (par_count > 29) {
            TryToTriggerAchievement(AchievementID.Par29);
        }
    }

    public void TryToTriggerAchievement(AchievementID achID) {
        SendAchievement(achID);
    }

    public bool IsTaskCompleted(AchievementID id) {
        return completedAchievements.Contains(id);
    }

    void ProcessAuthentication(bool success) {
        Debug.Log("ProcessAuthentication " + success);


        // A sync starts only when the callback reports success and the local user is also marked
        // authenticated.
        if (success && Social.localUser.authenticated) {
            CloudSyncManager.instance.SyncData();
        } else {
            Debug.Log("Failed to authenticate");
            CloudSyncManager.instance.SetAsSynced();
        }
    }

    IEnumerator LoadAchievementInternal() {
        // Waits 2.2 seconds, opens the achievements UI, then loads the player's achievements into
        // the confirmed list.
        yield return new WaitForSeconds(2.2f);
        OpenAchievements();
        Social.LoadAchievements(ProcessLoadedAchievements);
    }
    void ProcessLoadedAchievements(IAchievement[] achievements) {
        if (achievements.Length == 0) {
            Debug.Log("Error: no achievements found");
        } else {
            Debug.Log("Got " + achievements.Length + " achievements");
            for (int i = 0; i < achievements.Length; i++) {
                Debug.Log("ACHIEVEMNT ID " + achievements[i].id);
                // Each platform id is parsed as an AchievementID member name, so only ids spelled
                // like an enum member map to a value.
                AchievementID enumval = (AchievementID)System.Enum.Parse(typeof(AchievementID), achievements[i].id);
                completedAchievements.Add(enumval);
            }
        }
    }

    public void SendAchievement(AchievementID achiID) {
        Debug.Log("SendAchievement " + achiID);
        if (completedAchievements.Contains(achiID)) {
            return;
        }

        string achiIdString = achiID.ToString();
        achiIdString = AndroidConvertToId(achiID);

        // Reporting 100 percent completes the achievement; the id joins the list only in the
        // success callback, so a failed report is tried again on the next trigger.
        Social.ReportProgress(achiIdString, 100.0f, (bool result) => {
            if (result) {
                Debug.Log("Successfully reported achievement progress");
                completedAchievements.Add(achiID);
            } else {
                Debug.Log("Failed to report achievement");
            }
        });
    }

    /// <summary>
    /// COUNT and any value not listed below fall through to the FirstHole id.
    /// </summary>
    private string AndroidConvertToId(AchievementID achiID) {
        switch (achiID) {
            case AchievementID.FirstHole: { return "YOUR_ACHIEVEMENT_ID_FIRST_HOLE"; }
            case AchievementID.FirstHazard: { return "YOUR_ACHIEVEMENT_ID_FIRST_HAZARD"; }
            case AchievementID.FirstPar: { return "YOUR_ACHIEVEMENT_ID_FIRST_PAR"; }
            case AchievementID.Par5: { return "YOUR_ACHIEVEMENT_ID_PAR5"; }
            case AchievementID.Par10: { return "YOUR_ACHIEVEMENT_ID_PAR10"; }
            case AchievementID.Par15: { return "YOUR_ACHIEVEMENT_ID_PAR15"; }
            case AchievementID.Par20: { return "YOUR_ACHIEVEMENT_ID_PAR20"; }
            case AchievementID.Par25: { return "YOUR_ACHIEVEMENT_ID_PAR25"; }
            case AchievementID.Par29: { return "YOUR_ACHIEVEMENT_ID_PAR29"; }
            case AchievementID.BasketBall: { return "YOUR_ACHIEVEMENT_ID_BASKETBALL"; }
            case AchievementID.BreaksSpines: { return "YOUR_ACHIEVEMENT_ID_BREAKS_SPINES"; }
            case AchievementID.SecretBasement: { return "YOUR_ACHIEVEMENT_ID_SECRET_BASEMENT"; }
            case AchievementID.ButtonHitBarrels: { return "YOUR_ACHIEVEMENT_ID_BUTTON_HIT_BARRELS"; }
            case AchievementID.CowsBack: { return "YOUR_ACHIEVEMENT_ID_COWS_BACK"; }

            default: return "YOUR_ACHIEVEMENT_ID_FIRST_HOLE";
        }
    }

    public void OpenAchievements() {
        Debug.Log("OpenAchievements");
        Social.ShowAchievementsUI();
    }

    /// <summary>
    /// Opens the same UI as OpenAchievements.
    /// </summary>
    public void ShowAchievements() {
        Debug.Log("SHOW ACHIEVEMENTS");
        Social.ShowAchievementsUI();
    }

}
