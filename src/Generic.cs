using Belderix;
using Belderix.Inventory;
using UnityEngine;

/// <summary>
/// Persistent holder of the shared data assets and of the saved cash and XP; a second copy
/// destroys itself.
/// </summary>
public class Generic : MonoBehaviour
{
    public static Generic Instance;

    public GameData gameData;
    public InventoryDetail ivDetail;

    /// <summary>
    /// Setting adds the value to the saved cash, so callers pass earnings or a negative price.
    /// </summary>
    public int Cash
    {
        get { return PlayerPrefs.GetInt("Cash"); }
        set { PlayerPrefs.SetInt("Cash", Cash + value); }
    }

    /// <summary>
    /// Setting adds the value to the saved XP.
    /// </summary>
    public int Xp
    {
        get { return PlayerPrefs.GetInt("Xp"); }
        set { PlayerPrefs.SetInt("Xp", Xp + value); }
    }

    private void Awake()
    {
        if (Instance)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
        DontDestroyOnLoad(gameObject);
        gameData.SetUnlockedMission();
    }
}
