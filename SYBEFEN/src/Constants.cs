/*
 * Holds four shared opaque colours as static fields, so any script can use the same palette
 * values.
 */
using UnityEngine;

public static class Constants
{
    public static Color darkPurple = new Color(0.22f, 0.04f, 0.27f, 1f);
    public static Color pink = new Color(0.95f, 0.08f, 0.39f, 1f);
    public static Color green = new Color(0f, 0.58f, 0.25f, 1f);
    public static Color yellow = new Color(1f, 0.93f, 0f, 1f);
}
