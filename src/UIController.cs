/*
 * Keeps a single persistent UI controller that other code reaches through the static single field.
 * It drives the HUD, the message and dialog boxes, the black and white screen fades, the transfer
 * and store windows, the action-button icons, the stamina bar, the ad offer wall, and the animal
 * adoption and naming prompts. Most methods forward to a referenced component or to another
 * singleton such as EnvironmentController or PlayerInventory. The IEnumerator methods can be
 * yielded on, so callers can wait for fades, typed text and choices. Naming runs
 * SetAnimalNamingPrompt, SetAnimalName, FinishNamingAnimal, then BuyAnimal or FinishAdoptAnimal,
 * and ends in ReturnFromAnimalNamePrompt.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.Audio;
using Boo.Lang.Runtime;
using UnityScript.Lang;

public class UIController : MonoBehaviour {
	/**
	 * single static reference to UIController class instance
	 */
	[System.NonSerialized]
	public static UIController single;

	/**
	 * References
	 */
	[Header("References")] public GameObject blackBG;
	public GameObject inputsGameObject;
	public WeatherAndDateUI weatherAndDate;
	public DoubleInventoryWindow doubleInventory;
	public AudioMixer audioMixer;

	/**
	 * Misc UIs
	 */
	[Header("Misc UIs")] public FadeInOut fadeInOut;
	public FadeInOut whiteFadeInOut;
	public Image activeItem;
	
	/**
	 * Message system
	 */
	[Header("Message System")] public GameObject messageBox;
	public Text messageText;
	
	/**
	 * Dialog system
	 */
	[Header("Dialog System")] public GameObject dialogBox;
	public Text dialogText;
	public bool showDialogBox;
	
	/// <summary>
	/// Choice labels, assigned only after the dialog text is fully typed by the three-argument
	/// SetDialogBoxActive.
	/// </summary>
	public string[] choices;
	
	public int choice;
	
	/// <summary>
	/// While true, the choice overload of SetDialogBoxActive yields every frame, so something else
	/// must set this false to let the dialog finish.
	/// </summary>
	public bool waitChoice;
	
	float updateTextDelay = 0.022f;
	
	/**
	 * Others
	 */
	[Header("Others")] public GameObject topButtonsGO;
	public GameObject staminaBarGO;
	public GameObject weatherAndDateGO;
	public GameObject furnishUI;
	public ButtonActionImage[] buttonsActionItemImage;
	public StaminaBarScript staminaBarScript;
	public GameObject adOfferWall;
	public OfferTimeLeft offerTimeLeft;
	public AddMoneyScript addMoney;
	public AddMoneyScript changeMoney;

	public GameObject flashEffect;
	public Text achievementText;

	public Slider timePassedSlider;

	public BuyableAnimal buyableAnimal;
	public bool isBuyingAnimal;
	public GameObject animalNamePrompt;
	public string animalName;
	public Text animalNameText;
	public InputField animalInputField;
	
	public GameObject animalAdoptionPrompt;
	public Animal animalToAdopt;
	public bool waitingAdoptionChoice;
	public bool waitingAnimalName;

	public Button menuButton;
	public Button returnToGameButton;
	public bool menuOpen;

	/// <summary>
	/// The first instance becomes single and survives scene loads. Each later copy destroys itself
	/// and returns before it can replace PlaySound.audioSource.
	/// </summary>
	public virtual void Awake()
	{
		DontDestroyOnLoad(gameObject);
		if (!single)
		{
			single = this;
		}
		else if (single != this)
		{
			UnityEngine.Object.Destroy(gameObject);
			return;
		}
		PlaySound.audioSource = GetComponent<AudioSource>();
	}

	public virtual void Start()
	{
		// Pushes the saved menu volumes into the mixer's exposed parameters on every Start,
		// passing the values unchanged.
		audioMixer.SetFloat("sfxVol", MainMenu.sfx);
		audioMixer.SetFloat("musicVol", MainMenu.music);
	}
	
	public virtual void Update()
	{
		// Counts down only after the player, inventory and environment singletons exist, and stops
		// once the value is zero or below.
		if (PlayerAction.single && PlayerInventory.single && EnvironmentController.single && updateTextDelay > 0)
		{
			updateTextDelay -= Time.deltaTime;
		}
		
		// Escape toggles menuOpen and clicks the matching button from code, so that button's
		// listeners do the actual opening or closing. This is the only place in this class where
		// menuOpen changes.
		if (Input.GetKeyDown("escape"))
		{
			if (menuOpen)
			{
				menuOpen = false;
				returnToGameButton.onClick.Invoke();
			}
			else
			{
				menuOpen = true;
				menuButton.onClick.Invoke();
			}
		}
	}
	
	public virtual void ShowMessage(string message)
	{
		messageText.text = message;
		messageBox.SetActive(true);
	}
	
	public virtual void HideMessage()
	{
		messageBox.SetActive(false);
		messageText.text = string.Empty;
	}
	
	public virtual void UpdateDateText()
	{
		weatherAndDate.UpdateDate();
	}

	public virtual void UpdateWeatherImage()
	{
		weatherAndDate.UpdateWeather();
	}

	public virtual IEnumerator PerformFadeIn(float fadeSpeed)
	{
		// Any running black fade is stopped, and the new handle is stored so the next fade can
		// stop this one. The half fade and the white fades skip this step.
		fadeInOut.StopCurrentCoroutine();
		fadeInOut.currentCoroutine = StartCoroutine_Auto(fadeInOut.Fade(FadeType.IN, fadeSpeed, Color.black, 0));
		yield return fadeInOut.currentCoroutine;
	}

	public virtual IEnumerator PerformFadeOut(float fadeSpeed)
	{
		fadeInOut.StopCurrentCoroutine();
		fadeInOut.currentCoroutine = StartCoroutine_Auto(fadeInOut.Fade(FadeType.OUT, fadeSpeed, Color.black, 1));
		yield return fadeInOut.currentCoroutine;
	}
	
	public virtual IEnumerator PerformHalfFade(float fadeSpeed, Color color, float until)
	{
		yield return StartCoroutine_Auto(fadeInOut.Fade(FadeType.UNTIL, fadeSpeed, color, until));
	}

	public virtual IEnumerator PerformWhiteFadeIn(float fadeSpeed)
	{
		yield return StartCoroutine_Auto(whiteFadeInOut.Fade(FadeType.IN, fadeSpeed, Color.white, 0));
	}

	public virtual IEnumerator PerformWhiteFadeOut(float fadeSpeed)
	{
		yield return StartCoroutine_Auto(whiteFadeInOut.Fade(FadeType.OUT, fadeSpeed, Color.white, 1));
	}

	public virtual void DeactivateFade()
	{
		SetFadeImageColor(Color.black, false);
	}
	
	public virtual void SetFadeImageColor(Color color, bool active)
	{
		fadeInOut.SetColor(color, active);
	}
	
	/// <summary>
	/// Changes visibility only when it differs from the requested state, but always clears the
	/// text.
	/// </summary>
	public virtual void SetDialogBoxActive(bool active)
	{
		if (active && !dialogBox.activeInHierarchy)
		{
			dialogBox.SetActive(true);
		}
		else if (!active && dialogBox.activeInHierarchy)
		{
			dialogBox.SetActive(false);
		}
		dialogText.text = string.Empty;
	}
	
	/// <summary>
	/// With active false, an open box stays open and the text is still typed.
	/// </summary>
	public virtual IEnumerator SetDialogBoxActive(bool active, string dialogString)
	{
		dialogText.text = string.Empty;
		if (active && !dialogBox.activeInHierarchy)
		{
			dialogBox.SetActive(true);
		}

		yield return StartCoroutine_Auto(WriteText(dialogString));
	}
	
	/// <summary>
	/// Passing the choices in only after WriteText finishes keeps them from appearing before the
	/// question is fully shown.
	/// </summary>
	public virtual IEnumerator SetDialogBoxActive(bool active, string dialogString, string[] withChoices)
	{
		if (active && !dialogBox.activeInHierarchy)
		{
			dialogBox.SetActive(true);
		}

		yield return StartCoroutine_Auto(WriteText(dialogString));
		waitChoice = true;
		choices = withChoices;
		while (waitChoice) yield return null;
	}

	/// <summary>
	/// Types the string one character at a time, waiting 0.05 s per character, or 0.01 s while
	/// Fire1 is held. For "Hi" the text goes "H", then "Hi", then one frame passes, the strings
	/// match and the loop ends. An empty string exits at once. WaitForSeconds uses scaled time, so
	/// typing stalls while Time.timeScale is 0.
	/// </summary>
	public virtual IEnumerator WriteText(string dialogString)
	{
		dialogText.text = string.Empty;

		while (dialogText.text != dialogString)
		{
			int i = 0;
			while (i < UnityScript.Lang.Extensions.get_length(dialogString))
			{
				float waitTime = 0.05f;
				if (InputManager.single.GetButton("Fire1"))
					waitTime = 0.01f;
					
				dialogText.text = RuntimeServices.op_Addition(dialogText.text, dialogString[i]);
				yield return new WaitForSeconds(waitTime);
				i++;
			}
			yield return null;
		}
	}
	
	public virtual bool IsPlayerBusy
	{
		get
		{
			// Any one of the three player flags counts as busy.
			return PlayerAction.single.isBusy || PlayerAction.single.usingAction || PlayerAction.single.holdingTool;
		}
	}
	
	public virtual void SwitchToPlayingMode()
	{
		// Furniture is deselected before the mode switch, and the player is placed on a safe area
		// only after the mode is set.
		FurnishSystem.single.DeselectAllFurnitures();
		GameController.single.SetGameMode(GameMode.PLAY);
		GameController.single.PlacePlayerOnSafeArea();
	}

	public static void SetUIForPlayMode() 
	{
		single.furnishUI.SetActive(false);
	}

	public static void SetUIForFurnishMode() 
	{
		single.furnishUI.SetActive(true);
	}

	public virtual void PauseGame()
	{
		// A timeScale of 0 freezes scaled-time waits and animations while the ambient sound fades
		// to 0.2.
		Time.timeScale = 0;
		StartCoroutine_Auto(AmbientSound.FadeTo(0.2f, 2));
	}

	public virtual void UnpauseGame()
	{
		Time.timeScale = 1;
		StartCoroutine_Auto(AmbientSound.FadeTo(1, 2));
	}


	public virtual void StartTransfer()
	{
		// The fade image is reset to black and hidden first so it cannot cover the black
		// background and the inventory windows.
		DeactivateFade();
		blackBG.SetActive(true);
		doubleInventory.SetWindows();
		doubleInventory.gameObject.SetActive(true);
	}

	public virtual void EndTransfer()
	{
		blackBG.SetActive(false);
		doubleInventory.gameObject.SetActive(false);
	}

	public virtual void StartShopping(Store store)
	{
		DeactivateFade();
		blackBG.SetActive(true);
		doubleInventory.SetWindowsForStore(store);
		doubleInventory.gameObject.SetActive(true);
	}

	public virtual void EndShopping()
	{
		blackBG.SetActive(false);
		doubleInventory.gameObject.SetActive(false);
	}

	public virtual void HideVirtualJoystick()
	{
		inputsGameObject.SetActive(false);
	}
	
	public virtual void ShouldReactivateVirtualJoystick()
	{
		// The joystick comes back only when InputManager's useVirtualJoystick setting is on.
		inputsGameObject.SetActive(InputManager.single.useVirtualJoystick);
	}

	public virtual void SetHUDActive(bool enabled)
	{
		topButtonsGO.SetActive(enabled);
		staminaBarGO.SetActive(enabled);
		weatherAndDateGO.SetActive(enabled);
	}

	/// <summary>
	/// buttonIndex indexes buttonsActionItemImage directly, so an out-of-range index throws
	/// IndexOutOfRangeException. The same holds for the overloads below.
	/// </summary>
	public virtual void SetButtonActionItemImage(int buttonIndex, Sprite sprite)
	{
		buttonsActionItemImage[buttonIndex].SetImage(sprite);
	}

	public virtual void SetButtonActionItemImage(int buttonIndex, Sprite sprite, Color color)
	{
		buttonsActionItemImage[buttonIndex].SetImage(sprite, color);
	}
	
	public virtual void SetButtonActionItemPrimaryImage(int buttonIndex, Sprite sprite, Color color)
	{
		buttonsActionItemImage[buttonIndex].SetPrimaryImage(sprite, color);
	}
	
	public virtual void SetButtonActionItemSecondaryImage(int buttonIndex, Sprite sprite, Color color)
	{
		buttonsActionItemImage[buttonIndex].SetSecondaryImage(sprite, color);
	}
	
	public virtual void SetButtonItemAmountText(int buttonIndex, bool active, int amount)
	{
		buttonsActionItemImage[buttonIndex].SetAmountText(active, amount);
	}

	public virtual void SetTimePassed(float time)
	{
		EnvironmentController.single.SetTimePassed(time);
	}

	public virtual void PassDay(float setClockTo)
	{
		EnvironmentController.single.DayPass(setClockTo);
	}

	public virtual void SetStaminaValue(float targetValue)
	{
		StartCoroutine_Auto(staminaBarScript.SetStaminaValue(targetValue));
	}

	public virtual void SetStaminaValue(float targetValue, float timeToSet)
	{
		StartCoroutine_Auto(staminaBarScript.SetStaminaValue(targetValue, timeToSet));
	}

	/// <summary>
	/// Every call stops the stored countdown and starts a new one, including calls that hide the
	/// wall.
	/// </summary>
	public virtual void SetAdWallActive(bool value)
	{
		adOfferWall.SetActive(value);
		
		if (OfferTimeLeft.offerCountdownRoutine != null)
			StopCoroutine(OfferTimeLeft.offerCountdownRoutine);
		OfferTimeLeft.offerCountdownRoutine = StartCoroutine_Auto(offerTimeLeft.OfferCountdown());
	}

	public virtual void ShowAdsFromEarnCoinsButton()
	{
		StartCoroutine_Auto(ShowAdsFromCoinsCoroutine());
	}

	public virtual IEnumerator ShowAdsFromCoinsCoroutine()
	{
		// Waits for the ad to finish, then grants 100 money only if ShowAdsScript.reward is set.
		yield return StartCoroutine_Auto(ShowAdsScript.ShowAds());
		if (ShowAdsScript.reward)
			PlayerInventory.single.AddMoney(100);
	}

	public virtual void ShowAds()
	{
		StopCoroutine(OfferTimeLeft.offerCountdownRoutine);
		SetAdWallActive(false);
		OfferTimeLeft.isBusy = false;
		StartCoroutine_Auto(ShowAdsScript.ShowAds());
	}

	/// <summary>
	/// Clearing reward keeps a later reward check from paying out for a skipped video.
	/// </summary>
	public virtual void SkipAds()
	{
		// +1 on skipped videos
		PlayerAction.skippedVideos++;
		
		ShowAdsScript.reward = false;
		
		StopCoroutine(OfferTimeLeft.offerCountdownRoutine);
		SetAdWallActive(false);
		OfferTimeLeft.isBusy = false;
	}

	public virtual void PlayChangeMoney(bool add, int amount)
	{
		addMoney.PlayChangeMoney(add, amount);
	}

	public virtual void PlayChangeMoneyAtBottomLeft(bool add, int amount)
	{
		changeMoney.PlayChangeMoney(add, amount);
	}

	/// <summary>
	/// waitingAnimalName becomes true even when the prompt is hidden. BuyAnimal and
	/// FinishAdoptAnimal hide it this way and reset the flag only at their end, so it stays true
	/// through the name animation.
	/// </summary>
	public virtual void SetAnimalNamingPrompt(bool enable)
	{
		animalNamePrompt.SetActive(enable);
		waitingAnimalName = true;
	}

	public virtual void SetAnimalName(string name)
	{
		animalName = name;
	}

	public virtual void FinishNamingAnimal()
	{
		// An empty name returns without closing the prompt, so the player must type one first.
		if (animalName == string.Empty)
			return;
		
		// isBuyingAnimal chooses between buying buyableAnimal and adopting animalToAdopt, using
		// the same typed name in both cases.
		if (isBuyingAnimal)
			StartCoroutine_Auto(BuyAnimal(buyableAnimal, animalName));
		else
			StartCoroutine_Auto(FinishAdoptAnimal());
	}

	public virtual void SetAdoptAnimalPrompt(bool enabled, Animal _animalToAdopt)
	{
		animalAdoptionPrompt.SetActive(enabled);
		animalToAdopt = _animalToAdopt;
		// The waiting flag mirrors the prompt's visibility.
		waitingAdoptionChoice = enabled;
	}

	public virtual void AdoptAnimal(bool choice)
	{
		// Records the yes or no answer on the animal and closes the prompt. It does not open the
		// naming prompt.
		animalToAdopt.alreadyAdopted = choice;
		animalAdoptionPrompt.SetActive(false);
        waitingAdoptionChoice = false;
	}

	public virtual IEnumerator FinishAdoptAnimal()
	{
		// The adopted animal is given the typed name and is homed at the player farm scene.
		animalToAdopt.animalName = animalName;
		animalToAdopt.location = "01_PlayerFarm";
		animalToAdopt.house = "01_PlayerFarm";
		SetAnimalNamingPrompt(false);
		
		animalNameText.gameObject.SetActive(true);
		// Reveals the name one letter every 0.2 s. For a 4-letter name that takes 0.8 s of scaled
		// time.
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(animalName);
		while (enumerator.MoveNext())
		{
			object letter = RuntimeServices.UnboxChar(enumerator.Current);
			animalNameText.text = RuntimeServices.op_Addition(animalNameText.text, letter);
			UnityRuntimeServices.Update(enumerator, letter);
			yield return new WaitForSeconds(0.2f);
		}
		// Time is frozen only after the reveal, because the reveal's scaled waits would never
		// finish with timeScale at 0.
		Time.timeScale = 0;
		
		AnimalType animalType = animalToAdopt.animalType;
		// Only horses, dogs and cats start a share moment. Other types go straight to the wait
		// loop.
		if (animalType == AnimalType.HORSE)
		{
			StartCoroutine_Auto(AchievementSystem.single.AutoShareMoment("You Adopted A Horse!"));
		}
		else if (animalType == AnimalType.DOG)
		{
			StartCoroutine_Auto(AchievementSystem.single.AutoShareMoment("You Adopted A Dog!"));
		}
		else if (animalType == AnimalType.CAT)
		{
			StartCoroutine_Auto(AchievementSystem.single.AutoShareMoment("Purr! Can we keep it?"));
		}
		
		// Uses yield return null, which still advances while timeScale is 0, to wait for the share
		// process to end.
		while (AchievementSystem.single.inShareProcess)
		{
			yield return null;
		}
		ReturnFromAnimalNamePrompt();
		waitingAnimalName = false;
	}

	public virtual IEnumerator BuyAnimal(BuyableAnimal buyableAnimal, string newAnimalName)
	{
		SetAnimalNamingPrompt(false);
		// The purchase is made before any animation, so it is already recorded while the prompt
		// winds down.
		PlayerInventory.single.BuyAnimal(buyableAnimal, newAnimalName);
		
		animalNameText.gameObject.SetActive(true);
		// The reveal reads the animalName field rather than newAnimalName. When called from
		// FinishNamingAnimal the two are the same.
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(animalName);
		while (enumerator.MoveNext())
		{
			object letter = RuntimeServices.UnboxChar(enumerator.Current);
			animalNameText.text = RuntimeServices.op_Addition(animalNameText.text, letter);
			UnityRuntimeServices.Update(enumerator, letter);
			yield return new WaitForSeconds(0.1f);
		}
		Time.timeScale = 0;
		
		StartCoroutine_Auto(AchievementSystem.single.AutoShareMoment("You just bought an animal!"));
		
		while (AchievementSystem.single.inShareProcess)
		{
			yield return null;
		}
		ReturnFromAnimalNamePrompt();
		// isBuyingAnimal is reset only here, after the share has finished.
		isBuyingAnimal = false;
		waitingAnimalName = false;
	}

	public virtual void ReturnFromAnimalNamePrompt()
	{
		// Clears both the input field and the revealed name so the next naming starts empty.
		animalInputField.text = string.Empty;
		animalNameText.text = string.Empty;
		animalNameText.gameObject.SetActive(false);

		// Closes any transfer or shopping state in the inventory, then calls the camera's Start
		// again and clears the game-paused flag.
		PlayerInventory.single.EndTransfer();
		PlayerInventory.single.EndShopping();
		CameraController.single.Start();
		GameController.gamePaused = false;
	}

	public virtual void QuitGame()
	{
		Application.Quit();
	}
}
