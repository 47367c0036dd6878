/*
 * Static helpers for converting between screen and world through the main camera, parsing enums,
 * converting UTF-8 strings to bytes and back, and turning off the intro.
 */
using UnityEngine;
using System.Text;

public class Utils {
    public static int NUM_OF_DEMO_LEVELS = 5;
    Utils() { }

    public static Vector3 WorldCordinates(Vector3 inputPos) {
        // Depth is minus the camera's z, which lands on world plane z = 0 when the camera sits at
        // negative z: a camera at z -10 gives depth 10.
        return Camera.main.ScreenToWorldPoint(
        new Vector3(inputPos.x, inputPos.y,
        -Camera.main.transform.position.z));
    }

    public static Vector3 WorldToCanvas(Vector3 inputPos) {
        return Camera.main.WorldToScreenPoint(inputPos);
    }

    public static T ParseEnum<T>(string value) {
        return (T)System.Enum.Parse(typeof(T), value);

    }

    public static void TurnOffIntroIfNecesarry() {
        // The intro is turned off only while no intro setting has been written and the first
        // listed scene has a nonzero saved score.
        if (!GamePrefManager.IsIntroEverWritten()) {
            if (SceneSwitcher.instance != null && SceneSwitcher.instance.GetSceneListItems().Count > 0
            && GamePrefManager.GetSceneScore(SceneSwitcher.instance.GetSceneListItems()[0].fileName) != 0) {
                GamePrefManager.SetShouldPlayIntro(false);
            }
        }
    }

    public static byte[] ToBytes(string s) {
        return Encoding.UTF8.GetBytes(s);
    }

    public static string FromBytes(byte[] bytes) {
        return Encoding.UTF8.GetString(bytes);
    }

    public static bool isDemoBuild() {
        return true;
    }
}
