/*
 * Picks a Unity quality level from system memory on first run, stores it in PlayerPrefs, and
 * reapplies the saved level on later runs. The first instance survives scene loads, and duplicates
 * destroy themselves. SetQuality overrides the level and saves it.
 */
using UnityEngine;

public class GraphicsManager : MonoBehaviour
{
    public static GraphicsManager instance;
    int deviceSpecLevel;
    string key = "quality";

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            AnalyseHardwareSpecs();
        }
        else
        {
            Destroy(gameObject);
        }
    }
    private void AnalyseHardwareSpecs()
    {
        deviceSpecLevel = 0;
        // Memory tiers apply only when nothing is saved yet; for example, 1536 MB falls into the
        // 2048 tier and gives level 2.
        if (!PlayerPrefs.HasKey(key))
        {
            if (SystemInfo.systemMemorySize <= 512)
            {
                deviceSpecLevel = 0;
            }
            else if (SystemInfo.systemMemorySize <= 1024)
            {
                deviceSpecLevel = 1;
            }
            else if (SystemInfo.systemMemorySize <= 2048)
            {
                deviceSpecLevel = 2;
            }
            else
            {
                deviceSpecLevel = 3;
            }
            PlayerPrefs.SetInt(key, deviceSpecLevel);
        }
        deviceSpecLevel = PlayerPrefs.GetInt(key);
        // The saved value may come from an earlier SetQuality call rather than the memory tiers.
        if (deviceSpecLevel != QualitySettings.GetQualityLevel())
            QualitySettings.SetQualityLevel(deviceSpecLevel);
    }
    public void SetQuality(int index)
    {
        deviceSpecLevel = index;
        // Saving happens only when the new index differs from the active level.
        if (deviceSpecLevel != QualitySettings.GetQualityLevel())
        {
            QualitySettings.SetQualityLevel(deviceSpecLevel);
            PlayerPrefs.SetInt(key, index);
        }
    }
}
