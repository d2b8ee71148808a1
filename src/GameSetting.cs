using UnityEngine;

/// <summary>
/// The player's settings. The sound preference is saved and on by default; the selected ship is the
/// one the menu shows last.
/// </summary>
public static class GameSetting
{
    public static int selectedShipID;

    public static bool SoundSetting
    {
        get { return PlayerPrefsX.GetBool("SoundSetting", true); }
    }
}
