/*
 * Measures water quality as the share of a 14-day span left since the last change, with no head
 * start for a new game, and tints the water Image between the two colours by it. changeWater
 * resets the date to now, recolours and sets the app state to WATER_CHANGE_END.
 */
using UnityEngine;
using UnityEngine.UI;

/**
 * 水質：最後に水を換えた時から2週間で0になり、0で死ぬ
 */
public class WaterManager : MonoBehaviour
{
    private const string WATER_CHANGE_DATE_SAVE_KEY = "WATER_CHANGE_DATE_SAVE_KEY";

    private const double WATER_LIFE_SECONDS = 14 * 86400;

    private static readonly Color CLEAN_COLOR = new Color(0.6f, 0.85f, 1f);

    private static readonly Color DIRTY_COLOR = new Color(0.4f, 0.35f, 0.1f);

    public Image water;

    private double getWaterQuality()
    {
        return TimeManager.GetRemainingRate(WATER_CHANGE_DATE_SAVE_KEY, WATER_LIFE_SECONDS, 0);
    }

    public bool isAlive()
    {
        return this.getWaterQuality() > 0;
    }

    public void updateWaterColor()
    {
        // Example: quality 0.5 puts red at 0.4 + (0.6 − 0.4) × 0.5 = 0.5.
        this.water.color = Color.Lerp(DIRTY_COLOR, CLEAN_COLOR, (float)this.getWaterQuality());
    }

    public void changeWater()
    {
        this.SetWaterCleen();
        this.updateWaterColor();

        FindObjectOfType<AppManager>().state = AppManager.STATE.WATER_CHANGE_END;
    }

    public void SetWaterCleen()
    {
        TimeManager.SaveDate(WATER_CHANGE_DATE_SAVE_KEY, System.DateTime.Now);
    }

    public double getHalfWaterQualitySeconds()
    {
        // Quality reaches 0.5 seven days after a change and 0.1 after 12.6 days; results are
        // seconds from now, at or below 0 once passed.
        return TimeManager.GetSecondsUntilRate(WATER_CHANGE_DATE_SAVE_KEY, WATER_LIFE_SECONDS, 0.5);
    }

    public double getNearDeathWaterQualitySeconds()
    {
        return TimeManager.GetSecondsUntilRate(WATER_CHANGE_DATE_SAVE_KEY, WATER_LIFE_SECONDS, 0.1);
    }
}
