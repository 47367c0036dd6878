/*
 * Shared opaque colors, all with alpha 1, and a dark-or-light menu choice; the readonly fields are
 * set once and cannot be reassigned.
 */
using UnityEngine;

public static class ColorConsts
{
    public enum MenuColor { dark, light }

    public static readonly Color darkOrange = new Color(0.85f, 0.45f, 0.1f, 1);
    public static readonly Color lightGray = new Color(0.75f, 0.75f, 0.75f, 1);
    public static readonly Color lightBlue = new Color(0.55f, 0.8f, 1, 1);
    public static readonly Color darkWhite = new Color(0.9f, 0.9f, 0.9f, 1);
}
