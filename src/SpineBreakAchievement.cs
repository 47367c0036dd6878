/*
 * Grants an achievement once every listed glass object is broken. It subscribes to each object's
 * break event on Start, recounts the broken objects on every break, and unsubscribes on destroy.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpineBreakAchievement : MonoBehaviour
{
    [SerializeField]
    private List<GlassController> spineList;

    private void Start()
    {
        spineList.ForEach(s => s.glassBroken += OnSpineBreak);
    }

    private void OnDestroy()
    {
        spineList.ForEach(s => s.glassBroken -= OnSpineBreak);
    }

    private void OnSpineBreak()
    {
        int count = 0;
        for (int i = 0; i < spineList.Count; i++)
        {
            if (spineList[i].broken)
            {
                count++;
            }
        }
        // If the achievement manager is absent, nothing is granted.
        if(count == spineList.Count && AchievementManager.instance != null)
        {
            AchievementManager.instance.TryToTriggerAchievement(AchievementManager.AchievementID.BreaksSpines);
        }
    }
}
