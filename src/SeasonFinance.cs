/*
 * Holds one season's income and outcome totals for a given year, serializable by Unity.
 */
using UnityEngine;

[System.Serializable]
public class SeasonFinance 
{
	public Season season;
	public int year;

	public float income;
	public float outcome;

	public SeasonFinance(Season newSeason, int newYear)
	{
		season = newSeason;
		year = newYear;
	}
}
