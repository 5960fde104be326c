using System;
using UnityEngine;

[Serializable()]
public class PlantData {
	public string name;            //crop name
	public SeedType type;        //type of crop
	public Season season;        //the season when this grows
	public ItemIndex cropItem;        //what item this is going to become after final stage
	public GameObject[] stagePlants;    //game object of each stage
	public int[] stageDays;        //what days the object changes
	public bool regrows;
}
