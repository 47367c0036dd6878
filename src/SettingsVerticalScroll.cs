/*
 * VerticalScroll variant that adds empty Start and Update methods.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsVerticalScroll : VerticalScroll
{
    void Start()
    {

    }

    void Update()
    {

    }
}
