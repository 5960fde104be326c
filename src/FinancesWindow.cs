/*
 * Fills a panel with one box per season finance record when the window is enabled and hides them
 * when it is disabled. Boxes come from seasonBoxesPool first and are only instantiated from the
 * seasonBox prefab when the pool is empty. Each box gets its record through
 * SeasonBox.SetSeasonBox.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class FinancesWindow : MonoBehaviour
{
    public GameObject seasonBox;
    public Transform seasonBoxesParent;
    public List<GameObject> activeSeasonBoxes = new List<GameObject>();
    public List<GameObject> seasonBoxesPool = new List<GameObject>();

    public virtual void OnEnable()
    {
        SpawnSeasonBoxes();
    }

    public virtual void OnDisable()
    {
        DestroySeasonBoxes();
    }

    public virtual void SpawnSeasonBoxes()
    {
        // spawn all seasons in the list
        foreach (SeasonFinance season in PlayerInventory.single.seasonFinances)
        {
            SpawnSeasonBox(season);
        }
    }

    public virtual void SpawnSeasonBox(SeasonFinance season)
    {
        GameObject newSeasonBox = null;

        if (seasonBoxesPool.Count > 0)
        {
            // Takes the first pooled box; RemoveAt(0) takes it out of the pool so it cannot be
            // handed out twice.
            newSeasonBox = seasonBoxesPool[0];
            seasonBoxesPool[0].SetActive(true);
            seasonBoxesPool.RemoveAt(0);
        }
        else
        {
            newSeasonBox = Instantiate(seasonBox);
        }

        activeSeasonBoxes.Add(newSeasonBox);
        // Passing false keeps the prefab's local layout values instead of its world position, as
        // UI children need.
        newSeasonBox.transform.SetParent(seasonBoxesParent, false);

        // Putting each box last keeps the on-screen order the same as the finance list, including
        // for reused boxes.
        newSeasonBox.transform.SetAsLastSibling();

        newSeasonBox.GetComponent<SeasonBox>().SetSeasonBox(season);
    }

    public virtual void DestroySeasonBoxes()
    {
        foreach (GameObject box in activeSeasonBoxes)
        {
            box.SetActive(false);
            seasonBoxesPool.Add(box);
        }

        // Cleared after the loop, because changing a list inside its own foreach throws.
        activeSeasonBoxes.Clear();
    }
}
