using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

// This script is used to control season visual changes and
// spawn diseased crop randomly on the field.

[System.Serializable]
public class EnvironmentController : MonoBehaviour {

	[System.NonSerialized]
	public static EnvironmentController single;

	[System.NonSerialized]
	public static bool gameLoaded = false;

	[Header("Season Controller")]
	public SeasonController seasonController;
	public EnvironmentAnimation envAnimation;
	public AudioSource audioSource;

	private List<Soil> soils;

	public Mesh[] tileSet;

	// WEATHER
	public WeatherCondition weatherCondition;
	bool weatherNotUpdated = true;
	public bool isWet;


	// TIME
	private Light sunLight;
	public float timePassed = 0; // Time passed in the day.
	[System.NonSerialized]
	public int hoursOfDay = 0;
	int minutesOfHour = 0;
	int minutesOfDay =0;
	float clockDelay = 0f;
	public string clockText;

	// DATE
	public int totalDays = 0; // Represents total days.

	public Season curSeason;
	int curDay = 1;	// Represents which day of season to play.
	public int curYear = 1;       // Represents which year to play.

	// Names of seasons just for visualization
	string[] season = {"None", "Spring", "Summer", "Autumn", "Winter"};
	string[] seasonWithColors = {"None", "<color=#8dc63f>Spring</color>", "<color=#197b30>Summer</color>", "<color=#f26522>Autumn</color>", "<color=#7accc8>Winter</color>"};

	// Names of week days just for visualization
	string[] weekDay = {"NONE","<color=red>SUN</color>", "MON", "TUE", "WED", "THU", "FRI", "<color=blue>SAT</color>"};
	public DayOfWeek dayOfWeek = DayOfWeek.NONE;


	/// <summary>
	/// Indexed by (int)Season; index 0 is a filler so seasons 1..4 line up.
	/// </summary>
	float[] chancesToRainBySeason = {0, 0.14f, 0.25f, 0.35f, 0.5f};

	// SCRIPTS
	private bool updateClock = true;

	// GUI
	public string dateText;

	// Diseased Plant
	public GameObject diseasedPlant;

	// Wild Grass
	public GameObject wildGrass;
	public int wildGrassAmount;
	private int wildGrassPerDay = 4;
	private int maxWildGrassAmount = 18;

	// Sliders
	public Slider timePassedSlider;

	public float chancesOfWinds = 0.00001f;
	public GameObject winds;
	public AudioClip windsClip;
	public Vector3 windOffset;

	public float chancesOfLightning = 0.001f;
	public GameObject lightning;
	public AudioClip[] lightningSounds;

	public virtual void Awake()
	{
		// The first instance claims the static reference; later ones leave it untouched.
		if (!single)
			single = this;

		audioSource = GetComponent<AudioSource>();

		SetSoils();
	}

	void OnLevelWasLoaded(int level)
	{
		StartCoroutine(SetEnvironment());
	}

	public virtual void Start()
	{
		UpdateDate();

		StartCoroutine(SetEnvironment());

		// A new game rolls fresh weather; a loaded game keeps the stored condition and only
		// refreshes the UI.
		if (GameData.instance && !GameData.instance.loadGame)
			CheckWeather();

		else
			SetWeatherMood();

		timePassedSlider = UIController.single.timePassedSlider;

		gameLoaded = true;
	}


	public IEnumerator SetEnvironment()
	{
		// Waits one frame so other objects finish setting up before the season mood and grass
		// count are read.
		yield return null;

		// On day 1 UpdateDate already started the season mood, so it is not started twice.
		if (curDay != 1)
			StartCoroutine( seasonController.SetSeasonMood(curSeason) );

		SetWildGrassAmount();
	}

	public void SetWildGrassAmount()
	{ 
		wildGrassAmount = GameObject.FindGameObjectsWithTag("Wild Grass").Length;
	}


	public virtual void Update ()
	{		
		if (!GameController.gamePaused)
		{
			if (updateClock)
				SystemClock();

			UpdateTimePassedSlider();
		}
	}

	public void SetSoils()
	{
		soils = FindObjectsOfType<Soil>().ToList();

		foreach(Soil s in soils)
		{
			s.SetSoilNumber();
		}

		// Sorted so save and load index the same soil at the same position.
		soils = soils.OrderBy(s => s.soilNumber).ToList();
	}


	// == SAVE DATA ==
	public List<SaveableSoil> GetSoilsForSave()
	{
		List<SaveableSoil> saveableSoils = new List<SaveableSoil>();

		foreach(Soil soil in soils)
		{
			soil.SetSaveableSoil();
			saveableSoils.Add( soil.saveableSoil );		
		}

		return saveableSoils;
	}

	public void SetSoilsFromSaveData(SaveableSoil[] saveableSoils)
	{
		// Assumes saveableSoils is at least as long as soils and in the same soilNumber order
		// produced by SetSoils.
		for(int i = 0; i < soils.Count; i++)
		{
			soils[i].saveableSoil = saveableSoils[i];
			soils[i].LoadFromSaveableSoil();
		}
	}


	public void SetTimePassed(float minutes)
	{
		timePassed = minutes;
	}

	public void UpdateTimePassedSlider()
	{
		if (timePassedSlider)
			timePassedSlider.value = timePassed;		
	}

	public void SystemClock()
	{
		// Passes the day automatically.
		if (hoursOfDay == 24)
			DayPass(0);

		// Clock
		timePassed += Time.deltaTime;
		// timePassed counts in-game minutes at one per real second; 1440 is a full day, so
		// timePassed 605.3 reads as 10:05.
		minutesOfDay = (int)timePassed; // Minutes passed in the day.
		minutesOfHour = minutesOfDay % 60; // Current minute
		hoursOfDay = minutesOfDay / 60; // Current hour


		UpdateTimeText();


		// True whenever the fractional position inside each 5-second window is past 4, so this
		// fires on many consecutive frames, not once; the per-call chances of wind and lightning
		// are kept tiny for that reason.
		if (Mathf.Ceil(timePassed % 5) == 5) // If it is 5 minutes in the clock
			WeatherBehaviour(); 		// Check different behaviours depending on season and weather.


		// Ambient sound and weather image refresh at 00:00, 06:00 and 18:00; the flag stops
		// repeats across the many frames spent inside the same minute.
		if (minutesOfDay == 0||minutesOfDay == 1080||minutesOfDay == 360)
		{
			if (weatherNotUpdated)
			{
				// Sound mood
				StartCoroutine( AmbientSound.single.SelectAndPlaySound() );

				// Update weather visualization on UI
				UIController.single.UpdateWeatherImage();

				weatherNotUpdated = false;
			}
		}
		else if(minutesOfDay == 1439 || minutesOfDay == 1079 || minutesOfDay == 359)
			weatherNotUpdated = true;

		if (!(timePassed >= 0))
		{
			timePassed = 0;
		}
	}


	// Used for specific behaviours depending on the season and weather
	public virtual void WeatherBehaviour()
	{
		if (weatherCondition == WeatherCondition.STORMY)
		{
			// Add slightly chance Lightning condition.
			if (LevelOptions.single.levelType == LevelType.OUTDOOR || LevelOptions.single.levelType == LevelType.OUTDOOR_WILD) // If outdoor.
			{
				if (Random.value < chancesOfLightning)
				{
					Random.seed = Time.frameCount;
					StartCoroutine( Lightning() );
				}
			}
		}

		else if (weatherCondition == WeatherCondition.CLOUDY)
		{
			if (LevelOptions.single.levelType == LevelType.OUTDOOR || LevelOptions.single.levelType == LevelType.OUTDOOR_WILD) // If outdoor.
			{
				if (Random.value < chancesOfWinds)
				{
					Random.seed = Time.frameCount;
					Winds();
				}
			}
		}
	}

	// Update date of calendary.
	public void UpdateDate()
	{
		// Season is 1-based in 30-day blocks; Mathf.CeilToInt((totalDays+1)/30f) maps days 0-29 to
		// 1 (spring), 30-59 to 2 and 90-119 to 4. totalDays must stay within 0..119 or the value
		// leaves the season arrays.
		curSeason = (Season)Mathf.CeilToInt( (totalDays+1 ) / 30f ); // Finds the current season based on the day played.

		curDay = (totalDays % 30) + 1;	// Current day of season.
		// Cast then +1 gives 1..7, matching weekDay where index 0 is "NONE"; totalDays 0 is SUN
		// and 6 is SAT.
		dayOfWeek = (DayOfWeek)( (totalDays) % 7) + 1; 	// Current day of the week

		dateText = seasonWithColors[(int)curSeason] + " " + curDay + ", " + weekDay[(int)dayOfWeek];


		if (curDay == 1) // If a new season has started.
		{
			StartCoroutine( seasonController.SetSeasonMood(curSeason) );

			// Season Finance
			PlayerInventory.single.NewSeasonFinance(new SeasonFinance(curSeason, curYear));
		}	

		UIController.single.UpdateDateText();
	}

	// Update the time displayed in the clock
	public void UpdateTimeText()
	{
		if (clockDelay < 0)
		{
			// The text is rebuilt only every half second of real time to limit string work.
			clockText = System.Convert.ToDecimal(hoursOfDay).ToString("00") + ":" + System.Convert.ToDecimal(minutesOfHour).ToString("00");
			clockDelay = 0.5f;
		}
		else
			clockDelay -= Time.deltaTime;
	}

	public void UpdateLights()
	{
		foreach(AnimationState state in ((Animation)sunLight.gameObject.GetComponent(typeof(Animation))))
		{
			// Normalises to 0..1 over a 1440-minute day to scrub the sun animation.
			state.time = timePassed / 1440;
		}
	}


	public void DayPass(float setClockTo)    // Passes the day.
	{ 
		// Day 119 is the last day of winter, so the year rolls over and totalDays returns to 0,
		// keeping UpdateDate's season in range 1..4.
		if (totalDays == 119)
		{
			curYear++;// Pass year
			totalDays = 0;
		}
		else
			totalDays++; // Total number of days passed.


		// Update Time:
		timePassed = setClockTo; 
		weatherNotUpdated = true; // The clock's refresh at the new hour shows the day's weather.


		// Update Date
		UpdateDate();


		// Check weather
		CheckWeather();  		// See what weather we got.

		// Update weather visualization on UI
		UIController.single.UpdateWeatherImage();


		// Wild Grass
		SetWildGrassAmount(); // Grass on the level

		MushroomSpawner.ResetLevelsSpawnedToday(); // PASS FORAGE DAY


		// Variables to spawn things
		int wildGrassLeftToday = wildGrassPerDay; // Grass to spawn this day

		// Other dependencies
		foreach(Soil s in soils)
		{
			
			// A soil gets one of three outcomes per day; grass only spawns on unplowed, unplanted
			// soil, at most wildGrassPerDay per day and only while the level total stays under
			// maxWildGrassAmount.
			if (s.isPlowed)
				s.PassDay(1);			
			else if (s.plantObject)
				s.CheckDiseasePlant();
			else if (wildGrassLeftToday > 0 && wildGrassAmount < maxWildGrassAmount && Random.value > 0.8f)
			{
				s.CheckForWildGrass();
				wildGrassLeftToday--;

				wildGrassAmount++;
			}
		}


		// Restart ambient sounds 				
		StartCoroutine( AmbientSound.single.SelectAndPlaySound() );



		// Pass day to animals
		AnimalManager.PassDay();
		GameData.SaveGame(); // The day's end is the checkpoint that Continue loads.


		if (WeatherController.single)
			WeatherController.single.StartWeather();
	}


    public void CheckWeather()
	{
		float weatherRoll = Random.value;

		isWet = false;

		if (weatherRoll < chancesToRainBySeason[(int)curSeason]) // Rainy day
		{
			// The lower third of the rain band becomes the heavy variant; with spring's 0.14,
			// values under about 0.047 are stormy and 0.047 to 0.14 are rainy.
			if (weatherRoll < (chancesToRainBySeason[(int)curSeason])/3)
			{
				if (curSeason == Season.WINTER)
					weatherCondition = WeatherCondition.SNOWING_HARD;
				else
					weatherCondition = WeatherCondition.STORMY;
			}
			else
			{
				if (curSeason == Season.WINTER)
					weatherCondition = WeatherCondition.SNOWY;
				else
					weatherCondition = WeatherCondition.RAINY;
			}

			isWet = true;
		}
		else
		{
			// Dry days are cloudy only above 0.95, so cloudy odds are a flat 5% in every season.
			if (weatherRoll > 0.95f)
				weatherCondition = WeatherCondition.CLOUDY;
			else
				weatherCondition = WeatherCondition.SUNNY;

			isWet = false;
		}
	}

	public void SetWeatherMood()
	{
		UIController.single.UpdateWeatherImage();
	}


	//BEGIN SEASON CHANGER METHODS
	// Static methods to avoid tile instanceating.
	// Returns the normal tile mesh.
	public static Mesh NormalTile() 
	{
		// tileSet order is fixed: 0 normal, 1 plowed, 2 watered, 3 plowed with seed, 4 watered
		// with seed.
		return single.tileSet[0];
	}
	// Returns the plow tile mesh.
	public static Mesh PlowTile() 
	{
		return single.tileSet[1];
	}
	// Returns the water tile mesh.
	public static Mesh WaterTile() 
	{
		return single.tileSet[2];
	}
	// Returns the plowWithSeed tile mesh.
	public static Mesh PlowSeedTile() 
	{	
		return single.tileSet[3];
	}

	// Returns the waterWithSeed tile mesh.
	public static Mesh WaterSeedTile() 
	{
		return single.tileSet[4];
	}



	public virtual void PauseEnvironment()
	{
		if (WeatherController.single)
			WeatherController.single.StopParticles();
	}

	public virtual void UnpauseEnvironment()
	{
		if (WeatherController.single)
			WeatherController.single.StartWeather();
	}


	// Used by other scripts
	public virtual float CurrentSeason // Represents the current season
	{ 
		get
		{
			float currentSeason = 0;

			// Returns 0 when curSeason is outside spring to winter.
			switch(curSeason) // Represents the current season of the day, used to check the quality of the crop grown.
			{
			case Season.SPRING:	// If its spring.
				currentSeason = 1f;
				break;
			case Season.SUMMER:  // Summer.
				currentSeason = 2f;
				break;
			case Season.AUTUMN:  // Autumn.
				currentSeason = 3f;
				break;
			case Season.WINTER:  // Winter.
				currentSeason = 4f;
				break;
			}

			return currentSeason;
		}
	}

	public static float TimePassed()
	{
		return single.timePassed;
	}

	public static float TimePassedNormalized()
	{
		return single.timePassed / 1440;
	}

	public static DayOfWeek GetDayOfWeek()
	{
		return single.dayOfWeek;
	}

	public static int GetDayOfMonth()
	{
		return single.curDay;
	}

	public static WeatherCondition CurrentWeather()
	{
		return single.weatherCondition;
	}

	public static Season GetCurrentSeason()
	{
		return single.curSeason;
	}




// Winds

	public virtual void Winds()
	{
		winds.transform.position = PlayerController.single.transform.position + windOffset;
		winds.SetActive(true);

		audioSource.PlayOneShot (windsClip);
	}


	public virtual IEnumerator Lightning()
	{
		bool doubleLightning = Random.value > 0.6f;

		audioSource.pitch = Random.Range (0.9f, 1.7f);

		if (doubleLightning)
		{
			audioSource.PlayOneShot (lightningSounds[0]);

			lightning.SetActive(true);
			yield return null;
			lightning.SetActive(false);
			yield return null;

			lightning.SetActive(true);
			yield return null;
			lightning.SetActive(false);
		}

		else
		{
			audioSource.PlayOneShot (lightningSounds[1]);
			lightning.SetActive(true);

			// About one frame at 60 fps, so the single flash shows roughly as long as one
			// double-flash step.
			yield return new WaitForSeconds (0.016f);
			lightning.SetActive(false);
		}


		// Pitch is restored only after the clip ends so the sound is not bent mid-play.
		while (audioSource.isPlaying)
			yield return null;

		audioSource.pitch = 1;
	}



}
