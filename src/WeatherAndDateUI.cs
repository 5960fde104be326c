/*
 * Shows the clock, date and weather icon from EnvironmentController.single. The clock refreshes
 * every frame once an initial 0.1 second delay runs out, while date and weather change only when
 * UpdateDate and UpdateWeather are called.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class WeatherAndDateUI : MonoBehaviour
{
    public Image weather;
    public Text clock;
    public Text date;

    float updateTextDelay = 0.1f;

    public Sprite[] weatherSpritesDay;
    public Sprite[] weatherSpritesNight;

    public virtual void Update()
    {
        if (EnvironmentController.single)
            if (updateTextDelay <= 0)
                clock.text = EnvironmentController.single.clockText;
            else updateTextDelay -= Time.deltaTime;
    }

    public virtual void UpdateDate()
    {
        date.text = EnvironmentController.single.dateText;
    }

    public virtual void UpdateWeather()
    {
        if (Time.timeScale <= 0) return;

        int hours = EnvironmentController.single.hoursOfDay;

        // Hours 6 to 17 use day sprites and all other hours night sprites; the integer value of
        // weatherCondition indexes the array.
        if (hours >= 6 && hours <= 17)
            weather.sprite = weatherSpritesDay[(int)EnvironmentController.single.weatherCondition];
        else
            weather.sprite = weatherSpritesNight[(int)EnvironmentController.single.weatherCondition];
    }
}
