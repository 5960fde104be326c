using System.Collections;

using UnityEngine;

/// <summary>
/// Decoration.
/// </summary>
[System.Serializable]
public class Decoration : MonoBehaviour
{
    public DecoType decoType;

    public ParticleSystem destructionFX;

    public int damage;

    public OreType oreType;

    [System.NonSerialized]
    public static float[] chancesOfOre = new float[] { 0, 1, 0, 0, 0, 0 };

    public int hitsToReleaseOre;

    public bool exhausted;

    public bool randomized;

    public Transform oreSpawnPoint;

    public Renderer oreVein;

    public Renderer vein;

    public Material[] veinsMaterials;

    public GameObject[] oresPrefabs;

    [System.NonSerialized]
    public static MineEnvironment mineEnv;

    // Feeding variables
    public BuildingFamily buildingFamily;

    public int feedSlotIndex;

    public bool full;

    public GameObject foodModel;

    //function that will run once when the level starts
    public virtual void Start()
    {
        // Randomized veins skip this and get their ore only in OnLevelWasLoaded.
        if (!randomized)
            SetOre();
    }

    public virtual void OnLevelWasLoaded()
    {
        SetOre();
    }

    public virtual void UseHammerHere()
    {
        ApplyDamage();
    }

    public virtual void UsePickaxeHere()
    {
        if(!exhausted)
            HitOreVein();
    }

    /// <summary>
    /// Applies the damage.
    /// </summary>
    public virtual void ApplyDamage()
    {
        damage -= 1;
        // Destruction fires once, on the hit that brings damage exactly to zero. A start value of
        // 0 or less never triggers it.
        if (damage == 0)
        {
            StartCoroutine(DestroyThis());
        }
    }

    /// <summary>
    /// Destroies the Ore vein or decoation elemnt.
    /// </summary>
    /// <returns>The <see cref="System.Collections.IEnumerator"/>.</returns>
    public virtual IEnumerator DestroyThis()
    {
        if(destructionFX)
            Instantiate(destructionFX, transform.position, Quaternion.Euler(270, 0, 0));
        // Renderers hide at once and the object goes a second later, leaving time for the effect.
        // The wait is in scaled time.
        oreVein.enabled = false;
        vein.enabled = false;
        yield return new WaitForSeconds(1);
        Destroy(gameObject);
    }

    /// <summary>
    /// Hits the ore vein.
    /// </summary>
    public virtual void HitOreVein()
    {
        if (decoType != DecoType.ORE_VEIN)
        {
            return;
        }

        if (decoType == DecoType.ORE_VEIN)
        {
            // A count of N means N hits count down and hit N+1 releases the ore: with 3, the
            // fourth hit spawns it.
            if (hitsToReleaseOre > 0)
            {
                hitsToReleaseOre -= 1;
            }
            else
            {
                SpawnOre();
            }
        }
    }

    /// <summary>
    /// Spawns the ore.
    /// </summary>
    public virtual void SpawnOre()
    {
        if (decoType != DecoType.ORE_VEIN)
        {
            return;
        }
        // The exhausted count rises even when the prefab slot is empty and no ore appears.
        if (decoType == DecoType.ORE_VEIN)
            mineEnv.VeinsExhausted(1);

        GameObject ore = null;

        if (oresPrefabs[(int)oreType])
        {
            ore =
                Instantiate(oresPrefabs[(int)oreType], oreSpawnPoint.position,
                    oreSpawnPoint.rotation);

            // The push uses the spawn point's forward before the ore's rotation is zeroed.
            ore.GetComponent<Rigidbody>().AddForce(oreSpawnPoint.forward * 300);

            ore.transform.eulerAngles = Vector3.zero;
        }

        // This name must equal a ShareMoment name in AchievementSystem, or nothing is shared.
        if(oreType == OreType.DIAMOND)
            StartCoroutine(AchievementSystem.single.AutoShareMoment("You just found a diamond!"));

        //call DestroyThis instead if you wish to destroy the vein rather than emptying it:
        EhxaustVein();

        // Blocks further pickaxe hits through UsePickaxeHere.
        exhausted = true;
    }

    // select a random ore type for this ore vein
    /// <summary>
    /// Sets the ore.
    /// </summary>
    public virtual void SetOre()
    {
        if (decoType != DecoType.ORE_VEIN)
        {
            return;
        }

        vein.enabled = true;

        // The ore type must be set first, since the material and hit count below depend on it.
        RandomOreType();

        SetVeinMaterial();

        switch (oreType)
        {
            case OreType.NONE:
                hitsToReleaseOre = 2;
                break;
            case OreType.COPPER:
                // Integer Random.Range excludes its max: 3–4 here, then 6–9, 11–14, 16–18 and
                // 40–49.
                hitsToReleaseOre = Random.Range(3, 5);
                break;
            case OreType.BRONZE:
                hitsToReleaseOre = Random.Range(6, 10);
                break;
            case OreType.SILVER:
                hitsToReleaseOre = Random.Range(11, 15);
                break;
            case OreType.GOLD:
                hitsToReleaseOre = Random.Range(16, 19);
                break;
            case OreType.DIAMOND:
                hitsToReleaseOre = Random.Range(40, 50);
                break;
        }

    }

    /// <summary>
    /// Randoms the type of the ore.
    /// </summary>
    public virtual void RandomOreType()
    {
        float chanceSum = 0;

        foreach (float chance in chancesOfOre) {
            chanceSum += chance;
        }

        // Weighted pick: subtracts each weight until roll falls under one. If the weights sum to 0,
        // or Random.value returns exactly 1, no index matches and oreType keeps its previous
        // value.
        float roll = Random.value * chanceSum;

        for (int i = 0; i < chancesOfOre.Length; i++)
        {
            if (roll < chancesOfOre[i])
            {
                oreType = (OreType)i;
                break;
            }
            else
            {
                roll -= chancesOfOre[i];
            }
        }

    }

    /// <summary>
    /// Sets the vein material.
    /// </summary>
    public virtual void SetVeinMaterial()
    {
        if (decoType != DecoType.ORE_VEIN)
        {
            return;
        }

        // An empty material slot leaves the current material in place.
        if (veinsMaterials[(int)oreType])
            vein.material = veinsMaterials[(int)oreType];

    }

    // call DestroyThis instead to destroy the whole vein
    /// <summary>
    /// Ehxausts the vein.
    /// </summary>
    public virtual void EhxaustVein()
    {
        if (decoType != DecoType.ORE_VEIN)
        {
            return;
        }

        vein.enabled = false;
    }

    public virtual void FillFeed()
    {
        if (decoType != DecoType.FEED_SLOT)
        {
            return;
        }

        foodModel.SetActive(true);
        // Only FEED_SLOT decorations reach here; the chicken coop state is keyed by feedSlotIndex.
        AnimalManager.SetChickenCoopFeedSlot(feedSlotIndex, true);
        full = true;
    }

    public virtual void FillFodder()
    {
        if (decoType != DecoType.FODDER_SLOT)
        {
            return;
        }

        foodModel.SetActive(true);

        // A barn uses the slot index; a stable has a single fodder slot. Any other family sets
        // only the local model and flag.
        if (buildingFamily == BuildingFamily.BARN)
        {
            AnimalManager.SetBarnFodderSlot(feedSlotIndex, true);
        }
        else if(buildingFamily == BuildingFamily.STABLE)
        {
            AnimalManager.SetStableFodderSlot(true);
        }
        full = true;
    }

    public virtual void SetFull(bool active)
    {
        // Changes only the model and flag, without telling AnimalManager.
        foodModel.SetActive(active);
        full = active;
    }
}
