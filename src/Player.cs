/*
 * Reads and writes the fish's name and type in PlayerPrefs; the name falls back to Define's
 * default and the type to 0, the value for which TypeSelectPanel shows itself.
 */
using UnityEngine;

/**
 * 育てている魚の名前とタイプ
 */
public class Player : MonoBehaviour
{
    private const string PLAYER_NAME_SAVE_KEY = "PLAYER_NAME_SAVE_KEY";

    private const string PLAYER_TYPE_SAVE_KEY = "PLAYER_TYPE_SAVE_KEY";

    public string GetPlayerName()
    {
        return PlayerPrefs.GetString(PLAYER_NAME_SAVE_KEY, Define.DEFAULA_PLAYE_NAME);
    }

    public void SetPlayerName(string playerName)
    {
        PlayerPrefs.SetString(PLAYER_NAME_SAVE_KEY, playerName);
    }

    // 0:未選択
    public int GetPlayerType()
    {
        return PlayerPrefs.GetInt(PLAYER_TYPE_SAVE_KEY, 0);
    }

    public void SetPlayerType(int type)
    {
        PlayerPrefs.SetInt(PLAYER_TYPE_SAVE_KEY, type);
    }
}
