using UnityEngine;
using System.Text;

public class Utils {
    /// <summary>
    /// Number of demo levels.
    /// </summary>
    public static int NUM_OF_DEMO_LEVELS = 5;
    Utils() { }

    public static Vector3 WorldCordinates(Vector3 inputPos) {
        Vector3 coords;

        // Uses the camera distance as depth, so the result lies on the z=0 plane for a camera
        // placed at negative z.
        coords = Camera.main.ScreenToWorldPoint(
        new Vector3(inputPos.x, inputPos.y,
        -Camera.main.transform.position.z));

        return coords;
    }

    public static Vector3 WorldToCanvas(Vector3 inputPos) {
        Vector3 coords = Camera.main.WorldToScreenPoint(inputPos);

        return coords;
    }

    public static T ParseEnum<T>(string value) {
        return (T)System.Enum.Parse(typeof(T), value);

    }

    public static void TurnOffIntroIfNecesarry() {
        // Turns the intro off when no intro choice was ever stored and the first listed scene has
        // a nonzero score.
        if (!GamePrefManager.IsIntroEverWritten()) {
            if (SceneSwitcher.instance != null && SceneSwitcher.instance.GetSceneListItems().Count > 0
            && GamePrefManager.GetSceneScore(SceneSwitcher.instance.GetSceneListItems()[0].fileName) != 0) {
                GamePrefManager.SetShouldPlayIntro(false);
            }
        }
    }

    public static byte[] ToBytes(string s) {
        byte[] result = Encoding.UTF8.GetBytes(s);
        return result;
    }

    public static string FromBytes(byte[] bytes) {
        string result = Encoding.UTF8.GetString(bytes);
        return result;
    }

    public static bool isDemoBuild() {
        return true;
    }
}
