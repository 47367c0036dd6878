/*
 * A starfield on a FadePanel. It always marks the panel visible. Only when the intro should play
 * does it size the container to the screen aspect at width 1920, start the optional tween and
 * spawn 30 stars at random positions.
 */
using UnityEngine;

public class StarsScript : FadePanel
{
    [SerializeField] RectTransform rect;
    [SerializeField] StarFade starPrefab;
    [SerializeField] TweenPos tween;

    void Start()
    {
        // Runs before GetShouldPlayIntro is read, so any change it makes to that setting affects
        // the check below.
        Utils.TurnOffIntroIfNecesarry();
        isVisible = true;
        if (!GamePrefManager.GetShouldPlayIntro())
        {
            // When the intro is skipped, no stars are created, yet the panel still counts as
            // visible.
            return;
        }
        rect.sizeDelta = new Vector2(1920, (float)Screen.height / Screen.width * 1920);

        if (tween != null)
        {
            tween.Play(null);
        }

        for(int i = 0; i < 30; ++i)
        {
            StarFade newStar = Instantiate(starPrefab);
            newStar.transform.SetParent(rect,false);
            // The int overload of Random.Range excludes the maximum, so positions run from 10 to
            // one below the screen size in pixels, before scaling.
            float posX = Random.Range(10, Screen.width);
            float posY = Random.Range(10, Screen.height);
            newStar.SetPositionAndScale(new Vector2(posX,posY) / CanvasScalerScript.scaleFactor, Random.Range(0.2f,1f));
        }
    }

    
}
