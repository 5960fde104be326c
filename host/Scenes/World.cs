// The host's objects that live across scenes: every gameplay scene builds them, as each Unity level holds those
// prefabs, and the game's own code keeps the first of each and drops the copies (singletons, DontDestroyOnLoad).
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds the objects every gameplay scene needs, in one pass driven by Scene. Scene sets the level
/// options, the SafeArea marker and the ambient sound, then builds the player, the camera, the
/// canvas and the game controller, and finally hands off to Buildings and Achievements. Player and
/// Canvas attach components and then call the other scene builders, and some of those builders read
/// fields set earlier, so the call order matters. Two static assets are shared: Mixer is used by
/// both UIController and the settings window, and Grass is handed to SeasonController.
/// </summary>
public static class World
{
    /// <summary>The mixer asset that the menu, the HUD and the settings windows share.</summary>
    public static readonly AudioMixer Mixer = new AudioMixer { name = "Master Mixer" };

    /// <summary>
    /// One call a gameplay scene: its "Level Options", "SafeArea" (where the player starts when the scene is
    /// the first one) and ambient sound, then the objects that live across scenes.
    /// </summary>
    public static void Scene(LevelType levelType, StepType stepType, Vector3 safeArea)
    {
        // The level type and the predominant step type are stored here for the rest of the scene
        // to read.
        LevelOptions options = Build.Add<LevelOptions>("Level Options");
        options.levelType = levelType;
        options.predominantStepType = stepType;
        Build.Obj("SafeArea", null, safeArea.x, safeArea.y, safeArea.z);
        // Both INDOOR and INDOOR_WILD count as indoor. Every other level type gets the full
        // ambient volume.
        Ambient(levelType == LevelType.INDOOR || levelType == LevelType.INDOOR_WILD);
        // The player is placed at the same position as the SafeArea marker built just above.
        Player(safeArea);
        MainCamera();
        Canvas();
        GameController();
        Buildings.FurnishCursor();
        Achievements.Scene();
    }

    /// <summary>The player with the managers that the character's components switch with it (CharacterCustomization).</summary>
    public static GameObject Player(Vector3 at)
    {
        GameObject player = Build.Obj("Player", null, at.x, at.y, at.z);
        player.tag = "Player";
        player.AddComponent<CharacterController>();
        player.AddComponent<AudioSource>();
        // The model is built first so CharacterCustomization can take the model and its Animator
        // further down.
        GameObject model = PlayerModel(player);
        // Placed one unit up and one ahead. Euler(90,0,0) turns the local forward axis from +Z to
        // -Y, so the ray's forward points at the ground in front of the player.
        Build.Obj("Soil Ray", player.transform, 0, 1, 1).transform.rotation = Quaternion.Euler(90, 0, 0);
        Build.Obj("Toss Item Trans", player.transform, 0, 1, 1);
        Build.Obj("Fish Spawn Point", player.transform, 0, 0, 3);
        // The alert sits 2.5 units above the player and starts hidden.
        Build.Inactive(Build.Obj("Fish Alert", player.transform, 0, 2.5f, 0));
        Build.Add<MeshRenderer>("Soil Highlight", player.transform).gameObject.AddComponent<SoilSquareHighlight>();

        PlayerController controller = player.AddComponent<PlayerController>();
        controller.runSprite = new Sprite("Run");
        PlayerAction action = player.AddComponent<PlayerAction>();
        action.playerAimForwardDistance = 1.5f;
        ToolsController tools = player.AddComponent<ToolsController>();
        CharacterCustomization customization = player.AddComponent<CharacterCustomization>();
        // The component is added but left disabled. It only holds the model and animator
        // references that PlayerInventory uses.
        customization.enabled = false;
        customization.characterGameObject = model;
        customization.anim = model.GetComponent<Animator>();
        PlayerInventory inventory = player.AddComponent<PlayerInventory>();
        inventory.characterCustomization = customization;
        inventory.toolsController = tools;
        inventory.handSprite = new Sprite("Hand");
        inventory.saveSwitchEquipItemClip = Build.Clip("Switch Item");
        inventory.buySFX = Build.Clip("Buy");
        // A new game starts with 500 money.
        inventory.money = 500;
        // Bag fills PlayerInventory.items in order, so slot indexes depend on the order of the Add
        // calls in Bag.
        Bag(inventory);
        player.AddComponent<Persistence>();
        player.AddComponent<StorageManager>();
        // Labels go in array order. The mayor's bread line in Villagers sets label 2, and the
        // entry at index 2 here is "Mayor's Gift".
        player.AddComponent<LabelManager>().labels = new[] { new Label { name = "None" }, new Label { name = "Back Door Key" }, new Label { name = "Mayor's Gift" } };
        player.AddComponent<BuildingManager>();
        player.AddComponent<RelationshipManager>();
        AnimalManager animals = player.AddComponent<AnimalManager>();
        // The three animals start with empty strings for both text arguments.
        animals.horse = new Animal(AnimalType.HORSE, "", "");
        animals.dog = new Animal(AnimalType.DOG, "", "");
        animals.cat = new Animal(AnimalType.CAT, "", "");
        Animals.Player(animals);
        // AddModel adds its renderers under the "character" child, so PlayerModel must already
        // have run.
        Character.AddModel(player);
        Character.FillBodyPieces(player.AddComponent<BodyPieceDb>());
        // Villagers.Player reads PlayerAction and PlayerController with GetComponent and inserts
        // Talk at index 0. It therefore has to run after both components are added above, or those
        // lookups return nothing.
        Villagers.Player(player);
        Farming.Player(player);
        Mine.Player(player);
        return player;
    }

    /// <summary>A new player's bag: the hand (slot 0) and five slots.</summary>
    static void Bag(PlayerInventory inventory)
    {
        // Slot 0 is the empty hand (NONE). The last entry is another NONE, leaving the fifth bag
        // slot empty.
        inventory.items.Add(new Item(ItemIndex.NONE, 1));
        inventory.items.Add(new Item(ItemIndex.HOE, 1));
        inventory.items.Add(new Item(ItemIndex.WATERING_CAN, 1, 30));
        inventory.items.Add(new Item(ItemIndex.SICKLE, 1));
        inventory.items.Add(new Item(ItemIndex.TURNIP_SEEDS, 9));
        inventory.items.Add(new Item(ItemIndex.NONE, 1));
    }

    /// <summary>
    /// The "character" child: its animator (Locomotion runs at the player's speed and calls Step at each foot),
    /// CharacterMesh with the footprints, the item pivots. Character.AddModel adds the renderers under it.
    /// </summary>
    public static GameObject PlayerModel(GameObject player)
    {
        GameObject model = Build.Obj("character", player.transform);
        Animator animator = model.AddComponent<Animator>();
        // Locomotion is 4 long, with Step events at 1 (left foot) and 3 (right foot). One stride
        // cycle puts a footstep at each half, and the "Speed" parameter scales its playback.
        animator.AddState("Locomotion", 4f, Step(1f, "Left"), Step(3f, "Right")).speedParameter = "Speed";
        Build.Obj("TOOLS_PIVOT", model.transform, 0.4f, 1, 0.3f);
        Build.Obj("CROPS_PIVOT", model.transform, 0, 1.2f, 0.5f);

        CharacterMesh mesh = model.AddComponent<CharacterMesh>();
        mesh.audioSource = model.AddComponent<AudioSource>();
        mesh.footstepPitchRange = new Range { min = 0.9f, max = 1.1f };
        // One clip is made per StepType name, in enum order. The run particle array gets the same
        // length, so both can be indexed by step type.
        string[] steps = System.Enum.GetNames(typeof(StepType));
        mesh.footstepAudioClips = System.Array.ConvertAll(steps, s => Build.Clip("Step On " + s, 0.3f));
        mesh.runParticleFXs = new ParticleSystem[steps.Length];
        mesh.footLeft = Build.Obj("Foot Left", model.transform, -0.15f, 0, 0).transform;
        mesh.footRight = Build.Obj("Foot Right", model.transform, 0.15f, 0, 0).transform;
        // At most 12 footprints are kept in the pool.
        mesh.maxPoolSize = 12;
        GameObject footprint = new GameObject("Footprint");
        footprint.AddComponent<Footstep>();
        // The fade clip lasts 3, and its DestroyFootstep event fires at 3, at the clip's very end.
        footprint.AddComponent<Animation>().clip = new AnimationClip("Footprint Fade", 3f, Build.Event(3f, "DestroyFootstep"));
        mesh.footstepFx = EngineLoop.Prefab(footprint);
        return model;
    }

    static AnimationEvent Step(float time, string foot)
    {
        // Every step event calls "Step". The foot name is passed in stringParameter so one handler
        // serves both feet.
        AnimationEvent step = Build.Event(time, "Step");
        step.stringParameter = foot;
        return step;
    }

    public static Camera MainCamera()
    {
        GameObject go = Build.Obj("Main Camera");
        go.tag = "MainCamera";
        // The camera is pitched 45 degrees down about X.
        go.transform.rotation = Quaternion.Euler(45, 0, 0);
        Camera camera = go.AddComponent<Camera>();
        go.AddComponent<CameraController>();
        return camera;
    }

    /// <summary>The game controller with the environment (clock, date, weather, seasons); the saved game; the data kept in the inspector.</summary>
    public static GameObject GameController()
    {
        Build.Add<GameData>("Game Data");
        // The Database is filled by Data.Fill before the game controller is created.
        Data.Fill(Build.Add<Database>("Database"));
        GameObject root = Build.Obj("Game Controller");
        root.tag = "GameController";
        root.AddComponent<GameController>();
        Environment(root.transform);
        Weather(root.transform);
        return root;
    }

    public static EnvironmentController Environment(Transform parent)
    {
        GameObject go = Build.Obj("Environment", parent);
        go.AddComponent<AudioSource>();
        EnvironmentController environment = go.AddComponent<EnvironmentController>();
        // Time is counted in minutes, so 360 is 6:00. With the same unit, the mayor's 480 start is
        // 8:00.
        environment.timePassed = 360;
        environment.curSeason = Season.SPRING;
        environment.seasonController = go.AddComponent<SeasonController>();
        // Only the Grass material switches with the seasons.
        environment.seasonController.seasonalMaterials = new[] { Grass };
        environment.envAnimation = go.AddComponent<EnvironmentAnimation>();
        string[] weathers = System.Enum.GetNames(typeof(WeatherCondition));
        Color night = new Color(0.25f, 0.25f, 0.35f), day = new Color(1f, 0.95f, 0.8f);
        // There is one gradient per weather condition, all the same: night at 0 and 1, day at 0.5.
        // That makes midday the brightest and midnight the darkest.
        environment.envAnimation.ambientLightGradients = System.Array.ConvertAll(weathers, w => Colors(night, day, night));
        // Intensity is 0.2 at both ends of the day and peaks at 1 halfway, matching the gradient's
        // shape.
        environment.envAnimation.ambientLightIntensityCurve = System.Array.ConvertAll(weathers, w => new AnimationCurve(new Keyframe(0, 0.2f), new Keyframe(0.5f, 1f), new Keyframe(1, 0.2f)));
        // Five tile meshes are made in this order: normal, plowed, watered, plowed with seed,
        // watered with seed.
        environment.tileSet = System.Array.ConvertAll(new[] { "Normal", "Plowed", "Watered", "Plowed Seed", "Watered Seed" }, t => new Mesh(t + " Tile"));
        // Winds and lightning start inactive.
        environment.winds = Build.Inactive(Build.Obj("Winds", go.transform));
        environment.windsClip = Build.Clip("Winds", 4f);
        environment.lightning = Build.Inactive(Build.Obj("Lightning", go.transform));
        environment.lightningSounds = new[] { Build.Clip("Thunder Double", 3f), Build.Clip("Thunder", 3f) };
        Farming.Field(environment);
        return environment;
    }

    /// <summary>A gradient through the colours, evenly spaced (over a day: 0:00 to 24:00).</summary>
    static Gradient Colors(params Color[] colors)
    {
        var gradient = new Gradient();
        var keys = new GradientColorKey[colors.Length];
        // Key i sits at i/(n-1). For three colours that gives 0, 0.5 and 1. For the stamina bar's
        // two colours it gives 0 and 1.
        for (int i = 0; i < colors.Length; i++) keys[i] = new GradientColorKey(colors[i], i / (colors.Length - 1f));
        // Alpha is 1 at both ends, so the gradient is fully opaque everywhere.
        gradient.SetKeys(keys, new[] { new GradientAlphaKey(1, 0), new GradientAlphaKey(1, 1) });
        return gradient;
    }

    /// <summary>The farm ground's material asset, whose texture SeasonController switches with the season.</summary>
    public static readonly SeasonalMaterial Grass = new SeasonalMaterial
    {
        material = new Material(Shader.Find("4 Seasons/Diffuse")) { name = "Grass" },
        textures = new[] { null, Texture("Grass Spring"), Texture("Grass Summer"), Texture("Grass Autumn"), Texture("Grass Winter") }
    };

    static Texture2D Texture(string name)
    {
        // A 1×1 texture that only carries the given name.
        return new Texture2D(1, 1) { name = name };
    }

    public static WeatherController Weather(Transform parent)
    {
        GameObject go = Build.Obj("Weather", parent);
        go.AddComponent<AudioSource>();
        WeatherController weather = go.AddComponent<WeatherController>();
        // The four particle systems and the four sounds below are listed in the same order: rain,
        // storm, snow, strong snow.
        weather.rain = Particles("Rain", go.transform);
        weather.storm = Particles("Storm", go.transform);
        weather.snow = Particles("Snow", go.transform);
        weather.strongSnow = Particles("Strong Snow", go.transform);
        weather.weatherSounds = new[] { Build.Clip("Rain", 30f), Build.Clip("Storm", 30f), Build.Clip("Snow Wind", 30f), Build.Clip("Blizzard", 30f) };
        return weather;
    }

    static ParticleSystem Particles(string name, Transform parent)
    {
        ParticleSystem particles = Build.Add<ParticleSystem>(name, parent);
        // Weather effects don't start when the scene loads.
        particles.playOnAwake = false;
        return particles;
    }

    /// <summary>The level's ambient sound: a clip a season for day and for night, quieter indoors.</summary>
    public static AmbientSound Ambient(bool indoor)
    {
        GameObject go = Build.Obj("Ambient Sound");
        AmbientSound ambient = go.AddComponent<AmbientSound>();
        ambient.audioSource = go.AddComponent<AudioSource>();
        ambient.audioSource.loop = true;
        string[] seasons = { "Spring", "Summer", "Autumn", "Winter" };
        // Day and night clips are both indexed Spring, Summer, Autumn, Winter, each 60 long.
        ambient.daySounds = System.Array.ConvertAll(seasons, s => Build.Clip(s + " Day", 60f));
        ambient.nightSounds = System.Array.ConvertAll(seasons, s => Build.Clip(s + " Night", 60f));
        ambient.diminishDaySounds = indoor;
        ambient.diminishNightSounds = indoor;
        return ambient;
    }

    /// <summary>The UI canvas: UIController and InputManager with the HUD, the pads, the menus, the boxes and the fades.</summary>
    public static UIController Canvas()
    {
        GameObject canvas = Build.Obj("Canvas");
        canvas.AddComponent<AudioSource>();
        UIController ui = canvas.AddComponent<UIController>();
        // The same Mixer is given to SettingsWindowGameplay, so both act on one asset.
        ui.audioMixer = Mixer;
        Transform t = canvas.transform;
        // Hud must run before PauseMenu, which adds a listener to ui.menuButton created in Hud.
        // Inside Hud, ui.topButtonsGO must be set before Villagers.Hud adds the relationships
        // button to it.
        Hud(ui, t);
        Pads(canvas.AddComponent<InputManager>(), ui, t);
        PauseMenu(ui, t);
        ui.blackBG = Build.Inactive(Build.Obj("Black BG", t));
        ui.messageBox = Build.Inactive(Build.Obj("Message Box", t));
        ui.messageText = Build.Label("Message Text", ui.messageBox.transform);
        ui.dialogBox = Build.Inactive(Build.Obj("Dialog Box", t));
        ui.dialogText = Build.Label("Dialog Text", ui.dialogBox.transform);
        // Two fades are made, one black and one white, from the same helper.
        ui.fadeInOut = Fade("Fade", t, Color.black);
        ui.whiteFadeInOut = Fade("White Fade", t, Color.white);
        ui.animalNamePrompt = Build.Inactive(Build.Obj("Animal Name Prompt", t));
        ui.animalInputField = Build.Add<InputField>("Name", ui.animalNamePrompt.transform);
        ui.animalNameText = Build.Label("Animal Name", t);
        ui.animalNameText.gameObject.SetActive(false);
        ui.animalAdoptionPrompt = Build.Inactive(Build.Obj("Animal Adoption Prompt", t));
        Animals.Ui(ui, t);
        Shops.Hud(ui, t);
        Achievements.Canvas(ui, t);
        ui.flashEffect = Build.Inactive(Build.Obj("Flash Effect", t));
        ui.achievementText = Build.Label("Achievement Text", t);
        return ui;
    }

    static FadeInOut Fade(string name, Transform parent, Color color)
    {
        GameObject go = Build.Obj(name, parent);
        FadeInOut fade = go.AddComponent<FadeInOut>();
        fade.image = go.AddComponent<Image>();
        // The fade keeps its colour but starts with alpha 0, so it is transparent until it runs.
        // Its object also starts inactive.
        fade.image.color = new Color(color.r, color.g, color.b, 0);
        go.SetActive(false);
        return fade;
    }

    /// <summary>The HUD: menu button, weather and date with the clock, stamina bar, the clock slider and the pass-day button.</summary>
    public static GameObject Hud(UIController ui, Transform canvas)
    {
        GameObject hud = Build.Obj("HUD", canvas);
        ui.topButtonsGO = Build.Obj("Top Buttons", hud.transform);
        ui.menuButton = Build.Button("Menu Button", ui.topButtonsGO.transform);
        // Pass Day passes 360, the same value the environment starts its timePassed at.
        Build.Button("Pass Day", ui.topButtonsGO.transform, () => UIController.single.PassDay(360));
        // The slider runs from 0 to 1440, which is 24 × 60, the minutes in a day. Each change is
        // forwarded to SetTimePassed.
        ui.timePassedSlider = Build.Slider("Time Slider", ui.topButtonsGO.transform, 0, 1440, v => UIController.single.SetTimePassed(v));

        ui.weatherAndDateGO = Build.Obj("Weather And Date", hud.transform);
        WeatherAndDateUI weatherAndDate = ui.weatherAndDateGO.AddComponent<WeatherAndDateUI>();
        weatherAndDate.weather = Build.Add<Image>("Weather", ui.weatherAndDateGO.transform);
        weatherAndDate.clock = Build.Label("Clock", ui.weatherAndDateGO.transform);
        weatherAndDate.date = Build.Label("Date", ui.weatherAndDateGO.transform);
        string[] weathers = System.Enum.GetNames(typeof(WeatherCondition));
        weatherAndDate.weatherSpritesDay = System.Array.ConvertAll(weathers, w => new Sprite(w + " Day"));
        weatherAndDate.weatherSpritesNight = System.Array.ConvertAll(weathers, w => new Sprite(w + " Night"));
        ui.weatherAndDate = weatherAndDate;

        ui.staminaBarGO = Build.Obj("Stamina Bar", hud.transform);
        ui.staminaBarScript = ui.staminaBarGO.AddComponent<StaminaBarScript>();
        ui.staminaBarScript.staminaBarImage = Build.Add<Image>("Stamina", ui.staminaBarGO.transform);
        // A Filled image lets the bar shrink by fill amount. Its gradient runs from red at 0 to
        // green at 1.
        ui.staminaBarScript.staminaBarImage.type = Image.Type.Filled;
        ui.staminaBarScript.staminaGradient = Colors(Color.red, Color.green);
        ui.activeItem = Build.Add<Image>("Active Item", hud.transform);
        ui.furnishUI = Buildings.FurnishUI(hud.transform);
        Villagers.Hud(ui, hud.transform);
        return hud;
    }

    /// <summary>Escape or the menu button opens the pause menu (time stops); Return to game closes it.</summary>
    public static GameObject PauseMenu(UIController ui, Transform canvas)
    {
        // The menu starts hidden. The settings window is built alongside it so the buttons below
        // can open and close it.
        GameObject menu = Build.Inactive(Build.Obj("Pause Menu", canvas));
        GameObject settings = Settings(canvas);
        // The listener goes onto the menu button made in Hud, so opening the menu also pauses the
        // game.
        ui.menuButton.onClick.AddListener(() =>
        {
            menu.SetActive(true);
            UIController.single.PauseGame();
        });
        ui.returnToGameButton = Build.Button("Return to game", menu.transform, () =>
        {
            menu.SetActive(false);
            settings.SetActive(false);
            UIController.single.UnpauseGame();
            InputManager.single.RefreshOptions();
            UIController.single.ShouldReactivateVirtualJoystick();
        });
        Build.Button("Settings", menu.transform, () => settings.SetActive(true));
        Build.Button("Quit Game", menu.transform, () => UIController.single.QuitGame());
        return menu;
    }

    /// <summary>The in-game settings window: the same values as the main menu's.</summary>
    static GameObject Settings(Transform canvas)
    {
        GameObject window = Build.Inactive(Build.Obj("Settings Window", canvas));
        SettingsWindowGameplay settings = window.AddComponent<SettingsWindowGameplay>();
        settings.audioMixer = Mixer;
        // Both volume sliders span -80 to 20, the decibel range of an AudioMixer volume.
        settings.sfxSlider = Build.Slider("SFX Slider", window.transform, -80, 20, settings.SetSFX);
        settings.musicSlider = Build.Slider("Music Slider", window.transform, -80, 20, settings.SetMusic);
        settings.joystickToggle = Build.Toggle("Virtual Joystick Toggle", window.transform, settings.SetJoystick);
        settings.digitalToggle = Build.Toggle("Digital Stick Toggle", window.transform, settings.SetDigital);
        settings.shadowToggle = Build.Toggle("Shadows Toggle", window.transform, settings.SetFakeShadows);
        Build.Button("Close Settings", window.transform, () => window.SetActive(false));
        return window;
    }

    /// <summary>
    /// The on-screen pads, shown when the virtual joystick is on: the analog stick (dragged), the digital stick
    /// (its arrows held), the furniture stick, and the buttons Fire1, Fire2, scroll up, scroll down, Fire3.
    /// </summary>
    public static GameObject Pads(InputManager input, UIController ui, Transform canvas)
    {
        GameObject inputs = Build.Inactive(Build.Obj("Inputs", canvas));
        // InputManager and UIController hold the same Inputs object, and it starts hidden.
        input.inputsGameObject = ui.inputsGameObject = inputs;
        input.analogStickGameObject = Build.Obj("Analog Stick", inputs.transform);
        input.joy = Stick(input.analogStickGameObject, "Joystick");
        // The analog stick is active by default. The digital stick and the furniture stick start
        // inactive.
        input.digitalStickGameObject = Build.Inactive(Build.Obj("Digital Stick", inputs.transform));
        input.digitalJoy = input.digitalStickGameObject.AddComponent<VirtualPad>();
        input.digitalJoy.inputType = InputType.DigitalStick;
        input.digitalStickGameObject.AddComponent<Animator>();
        Arrow(input.digitalJoy, "Up", 0, 1);
        Arrow(input.digitalJoy, "Down", 0, -1);
        Arrow(input.digitalJoy, "Left", -1, 0);
        Arrow(input.digitalJoy, "Right", 1, 0);
        input.furnitureJoy = Stick(Build.Inactive(Build.Obj("Furniture Stick", inputs.transform)), "Furniture Joystick");
        // The order of the buttons array is 0 action, 1 run, 2 scroll up, 3 scroll down, 4 switch.
        input.buttons = new[] { Pad("Action Button", inputs), Pad("Run Button", inputs), Pad("Scroll Up", inputs), Pad("Scroll Down", inputs), Pad("Switch Button", inputs) };
        // Only buttons 0, 1 and 4 get action images. The two scroll buttons have none.
        ui.buttonsActionItemImage = new[] { ActionImage(input.buttons[0]), ActionImage(input.buttons[1]), ActionImage(input.buttons[4]) };
        return inputs;
    }

    static VirtualPad Stick(GameObject area, string name)
    {
        // The stick's touch area is 200×200.
        area.AddComponent<RectTransform>().sizeDelta = new Vector2(200, 200);
        VirtualPad stick = Build.Add<VirtualPad>(name, area.transform);
        stick.inputType = InputType.AnalogStick;
        EventTrigger trigger = stick.gameObject.AddComponent<EventTrigger>();
        // While the stick is held, pointers over UI are ignored, and this is turned off again on
        // release.
        On(trigger, EventTriggerType.PointerDown, d => { stick.IgnorePointerOverUI(true); stick.GrabJoystick(d); });
        On(trigger, EventTriggerType.PointerUp, d => { stick.IgnorePointerOverUI(false); stick.ReleaseJoystick(); });
        return stick;
    }

    static void Arrow(VirtualPad stick, string name, int x, int y)
    {
        EventTrigger trigger = Build.Add<EventTrigger>(name, stick.transform);
        trigger.gameObject.AddComponent<Image>();
        // An arrow with a nonzero x sets the horizontal axis, and any other arrow sets the
        // vertical one. For example, Left (-1,0) sets horizontal to -1 and Up (0,1) sets vertical
        // to 1.
        UnityAction<BaseEventData> axis = d => { if (x != 0) stick.SetHorizontalAxis(x); else stick.SetVerticalAxis(y); };
        // Entering an arrow also sets its axis, so a finger sliding onto another arrow changes
        // direction without lifting.
        On(trigger, EventTriggerType.PointerEnter, d => { stick.SetFingerOver(true); axis(d); });
        On(trigger, EventTriggerType.PointerDown, d => { stick.SetFingerPressed(true); axis(d); });
        On(trigger, EventTriggerType.PointerUp, d => stick.SetFingerPressed(false));
        On(trigger, EventTriggerType.PointerExit, d => stick.SetFingerOver(false));
    }

    static VirtualPad Pad(string name, GameObject inputs)
    {
        VirtualPad pad = Build.Add<VirtualPad>(name, inputs.transform);
        pad.inputType = InputType.Button;
        pad.gameObject.AddComponent<Image>();
        EventTrigger trigger = pad.gameObject.AddComponent<EventTrigger>();
        // Each pad forwards pointer down, up and click to the matching VirtualPad call.
        On(trigger, EventTriggerType.PointerDown, d => pad.GetButtonDown());
        On(trigger, EventTriggerType.PointerUp, d => pad.GetButtonUp());
        On(trigger, EventTriggerType.PointerClick, d => pad.GetButtonClick());
        return pad;
    }

    static ButtonActionImage ActionImage(VirtualPad pad)
    {
        ButtonActionImage image = pad.gameObject.AddComponent<ButtonActionImage>();
        image.buttonImage = pad.GetComponent<Image>();
        image.actionItemImage = Build.Add<Image>(pad.name + " Icon", pad.transform);
        image.secondaryActionImage = Build.Add<Image>(pad.name + " Secondary Icon", pad.transform);
        image.itemAmountText = Build.Label(pad.name + " Amount", pad.transform);
        return image;
    }

    static void On(EventTrigger trigger, EventTriggerType id, UnityAction<BaseEventData> action)
    {
        // One entry is made per event type. Calling this twice for the same trigger and event type
        // adds two entries.
        var entry = new EventTrigger.Entry { eventID = id };
        entry.callback.AddListener(action);
        trigger.triggers.Add(entry);
    }
}
