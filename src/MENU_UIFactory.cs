using UnityEngine;

/// <summary>
/// The colours that the game's overlays share.
/// </summary>
public static class MENU_UIFactory
{
    public static readonly Color BorderCyan = new Color(0f, 0.9f, 1f, 1f);
    public static readonly Color TextWhite = new Color(1f, 1f, 1f, 1f);
    public static readonly Color SubtitleColor = new Color(0.65f, 0.7f, 0.8f, 1f);
    public static readonly Color AccentCyan = new Color(0.3f, 1f, 1f, 1f);
}
