/*
 * Builds the pre-menu starfield. It sizes the container to a 1920-wide box with the screen's
 * aspect ratio, starts an optional tween, and spawns 30 twinkling stars at random screen
 * positions.
 */
using UnityEngine;

public class PreMenuSceneStars : MonoBehaviour
{
    [SerializeField] RectTransform rect;
    [SerializeField] StarFade starPrefab;
    [SerializeField] TweenPos tween;

    void Start()
    {
        // Keeps the screen aspect at a fixed width. On a 1080x2340 screen the height is
        // 2340/1080*1920 ≈ 4160. The float cast avoids integer division.
        rect.sizeDelta = new Vector2(1920, (float)Screen.height / Screen.width * 1920);

        if (tween != null)
        {
            tween.Play(null);
        }

        for (int i = 0; i < 30; ++i)
        {
            StarFade newStar = Instantiate(starPrefab);
            newStar.transform.SetParent(rect, false);
            // The int overload of Random.Range excludes its maximum, so positions run from 10 up
            // to one pixel below the screen size.
            float posX = Random.Range(10, Screen.width);
            float posY = Random.Range(10, Screen.height);
            newStar.SetPositionAndScale(new Vector2(posX, posY) / CanvasScalerScript.scaleFactor, Random.Range(0.2f, 1f));
        }
    }

    void Update()
    {
        
    }
}
