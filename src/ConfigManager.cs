/*
 * Keeps on/off settings in PlayerPrefs, one int per TYPE under CONFIG_SAVE_KEY plus the enum name,
 * and applies each one to AudioManager at start and on every toggle.
 */
using UnityEngine;

public class ConfigManager : MonoBehaviour {

    private const string CONFIG_SAVE_KEY = "CONFIG_SAVE_KEY";

    public enum TYPE
    {
        SOUND
    }
    
    void Start()
    {
        // Applies every saved flag once at startup, so the mute state matches storage before any
        // toggle.
        foreach (ConfigManager.TYPE type in System.Enum.GetValues(typeof(ConfigManager.TYPE)))
        {
            this.OnConfigFlagChange(type);
        }
    }

    public bool GetConfigFlag(ConfigManager.TYPE type)
    {
        var _value = PlayerPrefs.GetInt(this.GetConfigSaveKey(type), 0);
        return _value == 1;
    }

    public void ToggleConfigFlag(ConfigManager.TYPE type)
    {
        // Stored as 1 for true and 0 otherwise; a missing key reads as 0, which is false.
        var _value = this.GetConfigFlag(type) ? 0 : 1;

        PlayerPrefs.SetInt(this.GetConfigSaveKey(type), _value);
        PlayerPrefs.Save();

        this.OnConfigFlagChange(type);
    }

    private string GetConfigSaveKey(ConfigManager.TYPE type)
    {
        return ConfigManager.CONFIG_SAVE_KEY + type.ToString();
    }

    private void OnConfigFlagChange(ConfigManager.TYPE type)
    {
        switch (type)
        {
            case ConfigManager.TYPE.SOUND:
                // A true SOUND flag means muted: mute is set and the current music is stopped at
                // once.
                if (this.GetConfigFlag(type) == true)
                {
                    AudioManager.Instance.MuteMode = true;
                    AudioManager.Instance.StopBgmImmediately();
                }
                else
                {
                    AudioManager.Instance.MuteMode = false;
                }
                break;
        }
    }
}
