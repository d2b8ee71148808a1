using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The store row's level bar: shows the displayed ship's energy level out of 5.
/// </summary>
public class UpgradeBarController : MonoBehaviour
{
    public Image levelImage;

    [HideInInspector]
    public int level;

    public void SetupLevel()
    {
        level = MenuSceneController.Instance.currentSpaceship.regenEnergyLevel;

        levelImage.fillAmount = level / 5f;
    }
}
