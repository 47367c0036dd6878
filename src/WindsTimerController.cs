/*
 * Toggles each wind zone on its own timer: Awake starts one coroutine per windsOnTime entry, so
 * winds and windOffTime need at least as many entries.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WindsTimerController : MonoBehaviour
{
    [SerializeField] private WindDirectional[] winds;
    [SerializeField] private float[] windsOnTime ;
    [SerializeField] private float[] windOffTime ;

    void Awake()
    {
        for(int i = 0; i < windsOnTime.Length; i++)
        {
            StartCoroutine(ControlWind(i,windsOnTime[i]));
        }
    }

    IEnumerator ControlWind(int index , float time)
    {
        // With an on time of 3 and an off time of 2, a wind that starts on switches off at 3, on
        // at 5 and off at 8, each wait running in a fresh coroutine.
        yield return new WaitForSeconds(time);
        float nextTime = 0;
        if(winds[index].Switch())
        {
            nextTime = windsOnTime[index];
        }else
        {
            nextTime = windOffTime[index];
        }
        StartCoroutine(ControlWind(index , nextTime));
    }
}
