using UnityEngine;

/// <summary>
/// Data of one ship prefab. The stats are fractions 0..1 for the menu's bars; the purchase and the
/// energy regeneration level are saved per ship id.
/// </summary>
public class SpaceshipController : MonoBehaviour
{
    #region PUBLIC VARIABLE
    public int id;
    public string shipName;
    public int price;

    //STATS
    public float sensitivity;
    public float handling;
    public float energy;

    //ABILITY
    public string bonusLabel;

    [HideInInspector]
    public int regenEnergyLevel;
    #endregion

    /// <summary>
    /// Kept under "IsPurchased" + id, the key that MenuSceneController.CheckUnlockAllSpaceships reads.
    /// </summary>
    public bool IsPurchased
    {
        get { return PlayerPrefsX.GetBool("IsPurchased" + id, false); }
        set { PlayerPrefsX.SetBool("IsPurchased" + id, value); }
    }

    void Awake()
    {
        InitShipData();
    }

    //LOAD SAVED SHIP DATA
    public void InitShipData()
    {
        regenEnergyLevel = PlayerPrefs.GetInt("RegenEnergyLevel" + id, 0);
    }

    public void SaveEnergyLevel(int level)
    {
        PlayerPrefs.SetInt("RegenEnergyLevel" + id, level);
        regenEnergyLevel = level;
    }

    public string GetBonusLabel()
    {
        return bonusLabel;
    }
}
