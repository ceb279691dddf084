/*
 * Counts days from TimeManager's first save date and scales the fish from that count and a pool
 * level kept in PlayerPrefs. The dialog method stores each newly reached day and queues one dialog
 * naming the fish and the day, so day 1 and repeat calls on one day show none.
 */
using UnityEngine;
using UnityEngine.UI;

/**
 * 育成日数と魚の大きさ
 */
public class GrowManager : MonoBehaviour
{
    private const string POOL_LV_SAVE_KEY = "POOL_LV_SAVE_KEY";

    private const string DISP_DAY_SAVE_KEY = "DISP_DAY_SAVE_KEY";

    public Text dayText;

    // 初回保存日を1日目とする
    public int getDay()
    {
        // The cast truncates: 30 hours after the first save, TotalDays 1.25 becomes 1, so this is
        // day 2.
        return (int)(System.DateTime.Now - FindObjectOfType<TimeManager>().getFirstSaveDate()).TotalDays + 1;
    }

    public void updateDayText()
    {
        this.dayText.text = "第" + this.getDay() + "天";
    }

    // 毎日少しずつ大きくなり、水槽が大きいほど小さく見える
    public void updatePlayerSizeOnly()
    {
        // Example: day 5 at pool level 1 gives (1 + 0.4) / 1.5 ≈ 0.93.
        float size = (1f + 0.1f * (this.getDay() - 1)) / (1f + 0.5f * PlayerPrefs.GetInt(POOL_LV_SAVE_KEY));

        FindObjectOfType<AppManager>().player.transform.localScale = new Vector3(size, size, 1f);
    }

    public void updatePlayerSizeAndDispDialog()
    {
        this.updatePlayerSizeOnly();

        int day = this.getDay();
        if (day <= PlayerPrefs.GetInt(DISP_DAY_SAVE_KEY, 1))
        {
            return;
        }

        PlayerPrefs.SetInt(DISP_DAY_SAVE_KEY, day);

        Dialog.ShowNormalDialog(FindObjectOfType<Player>().GetPlayerName() + "長大了！", "今天是第" + day + "天。");
    }

    public void incrementPoolLv()
    {
        PlayerPrefs.SetInt(POOL_LV_SAVE_KEY, PlayerPrefs.GetInt(POOL_LV_SAVE_KEY) + 1);

        this.updatePlayerSizeOnly();

        FindObjectOfType<AppManager>().state = AppManager.STATE.NORMAL;
    }
}
