/*
 * Fills one season's finance row: a colored season name with the year, then income, outcome and
 * their difference, and finally a zero-to-three star rating shown through the seasonRating
 * toggles.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityScript.Lang;

[System.Serializable]
public class SeasonBox : MonoBehaviour
{
	/// <summary>
	/// Indexed by the season cast to int; entry 0 is None.
	/// </summary>
	private string[] seasonWithColors = new string[]{"None", "<color=#8dc63f>Spring</color>", "<color=#197b30>Summer</color>", "<color=#f26522>Autumn</color>", "<color=#7accc8>Winter</color>"};
	public Text date;
	public float seasonRatingCount = 0;
	public Toggle[] seasonRating;
	public Text income;
	public Text outcome;
	public Text profit;

	public virtual void SetSeasonBox (SeasonFinance seasonFinance)
	{
		date.text = seasonWithColors [(int)seasonFinance.season] + ", Year " + seasonFinance.year;
		income.text = seasonFinance.income.ToString ();
		outcome.text = seasonFinance.outcome.ToString ();
		float totalProfit = seasonFinance.income - seasonFinance.outcome;
		// Zero profit counts as a loss and is shown in red.
		profit.color = totalProfit > 0 ? Color.green : Color.red;
		profit.text = totalProfit.ToString ();
		// The rating is profit over eleven times outcome plus one, rounded up. For example, income
		// 2000 and outcome 100 give 1900 / 1101, about 1.73, so 2 stars; any profit under 500
		// gives 0.
		seasonRatingCount = Mathf.Ceil (totalProfit / ((seasonFinance.outcome * 11) + 1));
		if (!(totalProfit >= 500)) {
			seasonRatingCount = 0;
		}
		SetSeasonRating ();
	}

	public virtual void SetSeasonRating ()
	{
		foreach (var toggle in seasonRating) {
			toggle.isOn = false;
		}
		// Caps the rating at 3 and turns anything below 1 into 0, so the loop never reads past the
		// third toggle.
		if (!(seasonRatingCount <= 3)) {
			seasonRatingCount = 3;
		} else if (!(seasonRatingCount >= 1)) {
			seasonRatingCount = 0;
		}
		for (var i = 0; i < seasonRatingCount; i++) {
			seasonRating [i].isOn = true;
		}
	}
}
