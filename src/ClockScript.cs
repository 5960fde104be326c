/*
 * Turns the hour and minute hands about z in LateUpdate, from the game minutes that have passed,
 * cut to a whole number.
 */
using UnityEngine;

/// <summary>
/// Clock script.
/// </summary>
[System.Serializable]
public class ClockScript : MonoBehaviour
{
    public Transform hourHand;
    public Transform minuteHand;

    private int totalMinutes;

    public virtual void LateUpdate()
    {
        totalMinutes = (int)EnvironmentController.TimePassed();

        //Rotate clock hour hand
        var angle = totalMinutes % 720 / 2;
        // The hour hand turns 360 degrees in 720 minutes, with integer division: 90 minutes gives
        // 45 degrees.
        var angles = hourHand.eulerAngles;
        angles.z = angle; hourHand.eulerAngles = angles;

        //Rotate clock minute hand
        angle = totalMinutes % 60 * 6;
        // The minute hand turns 6 degrees a minute, so 75 minutes gives 15 * 6 = 90.
        angles = minuteHand.eulerAngles; angles.z = angle; minuteHand.eulerAngles = angles;
    }
}
