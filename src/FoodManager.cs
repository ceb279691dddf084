/*
 * Measures fullness as the share of an eight-day span still left since the last feeding date;
 * PostFood resets that date to now. With no date saved, the first rate read stores one day ago, so
 * a new game shows 1 − 1/8 = 87.5%, rounded up to 88%.
 */
using UnityEngine;
using UnityEngine.UI;

/**
 * 満腹度：最後に餌をあげた時から8日で0になり、0で死ぬ
 */
public class FoodManager : MonoBehaviour
{
    private const string FOOD_DATE_SAVE_KEY = "FOOD_DATE_SAVE_KEY";

    private const double FOOD_LIFE_SECONDS = 8 * 86400;

    // 初回は少しお腹が空いた状態から始める
    private const double FIRST_HUNGRY_SECONDS = 86400;

    public Text foodText;

    private double getFoodRate()
    {
        return TimeManager.GetRemainingRate(FOOD_DATE_SAVE_KEY, FOOD_LIFE_SECONDS, FIRST_HUNGRY_SECONDS);
    }

    public bool isAlive()
    {
        return this.getFoodRate() > 0;
    }

    public void updateFoodText()
    {
        this.foodText.text = "飽食度：" + System.Math.Ceiling(this.getFoodRate() * 100) + "%";
    }

    public void PostFood()
    {
        TimeManager.SaveDate(FOOD_DATE_SAVE_KEY, System.DateTime.Now);

        this.updateFoodText();
    }

    public double getHungryNoticeSeconds(int percent)
    {
        return TimeManager.GetSecondsUntilRate(FOOD_DATE_SAVE_KEY, FOOD_LIFE_SECONDS, percent / 100.0);
    }
}
