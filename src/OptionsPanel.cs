/*
 * Settings page with no members of its own beyond its base class.
 */
using UnityEngine;

public class OptionsPanel : SettingsHorizontalScrollElement
{
}
