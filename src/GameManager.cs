using UnityEngine;

/// <summary>
/// Holds the player's progress that outlives a scene. Credits are kept in PlayerPrefs, so a new
/// player starts with 0.
/// </summary>
public static class GameManager
{
    public static int TotalCredits
    {
        get { return PlayerPrefs.GetInt("TotalCredits", 0); }
        set { PlayerPrefs.SetInt("TotalCredits", value); }
    }
}
