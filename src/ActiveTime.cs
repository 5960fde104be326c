/*
 * Holds a daily time window in minutes since midnight, from 0 to 1440, and tests whether a given
 * clock time falls inside it.
 */
using System;
using UnityEngine;

[Serializable]
public class ActiveTime
{
    [Tooltip ("midnight = 0\n" +
              "3am = 180\n"     +
              "6am = 360\n"     +
              "9am = 540\n"     +
              "noon = 720\n"    +
              "3pm = 900\n"     +
              "6pm = 1080\n"    +
              "9pm = 1260")]
    public float from;
    
    [Tooltip ("midnight = 0\n" +
              "3am = 180\n"     +
              "6am = 360\n"     +
              "9am = 540\n"     +
              "noon = 720\n"    +
              "3pm = 900\n"     +
              "6pm = 1080\n"    +
              "9pm = 1260")]
    public float to;

    /// <summary>
    /// Both ends are excluded. When from is greater than to, the window wraps past midnight: with
    /// from 1260 and to 360, time 60 matches through the time &lt; to test.
    /// </summary>
    public bool IsItActive(float time)
    {
        // 0 ---- 600 ---- 1000 ---- 1440
        if (from <= to)
        {
            if(time > from && time < to)
                return true;
        }

        // 0 -- 200 -------------------- 800 -- 1440
        else
        {
            if(time < to)
                return true;
            
            if(time > from)
                return true;
        }
        
        
        return false;
    }
}
