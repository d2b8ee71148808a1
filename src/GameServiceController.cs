using UnityEngine;

/// <summary>
/// Persistent link to the platform's game service, which receives the achievements.
/// </summary>
public class GameServiceController : MonoBehaviour
{
    private static GameServiceController _instance;

    /// <summary>
    /// Searches the scene until Start sets the instance, and returns null in a scene without one.
    /// </summary>
    public static GameServiceController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(GameServiceController)) as GameServiceController;
            }
            return _instance;
        }
    }

    void Start()
    {
        DontDestroyOnLoad(gameObject);
        _instance = this;
    }

    public void UnlockAchievement(string achievementId, float progress)
    {
        Social.ReportProgress(achievementId, progress, success =>
        {
            if (!success) Debug.Log("Achievement " + achievementId + " was not reported");
        });
    }
}
