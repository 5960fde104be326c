/*
 * Picks one item from a table in which each entry's chance acts as a relative weight.
 */
using System.Collections.Generic;
using UnityEngine;


[System.Serializable]
public class ThingsHere {

	public ItemIndex item;
	public float chance;
   
}

[System.Serializable]
public class Water : MonoBehaviour {

	public static Database db;
	
    public ThingsHere[] thingsHere;

    public virtual ItemIndex GetRandomThing ()
    {
        return thingsHere[Choose()].item;
    }

    /// <summary>
    /// For example, chances 1, 3 and 6 sum to 10. A roll of 5.5 passes the first two entries with
    /// 1.5 left, which is below 6, so index 2 is returned, 60% of the time. The last return covers
    /// a roll equal to the sum.
    /// </summary>
    public virtual int Choose ()
    {
        float sum = 0;
        List<float> chances = new List<float>();

        for(int i = 0; i <thingsHere.Length; i++)
            chances.Add(thingsHere[i].chance);

        foreach(float chance in chances)
            sum += chance;

        float select = Random.value * sum;

        for(int i = 0; i < chances.Count; i++)
        {
            if(select < chances[i])
              return i;  

            select -= chances[i];
        }       

        return chances.Count - 1;

    }

}
