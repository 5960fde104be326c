// The host's 02_CharacterCustomization scene: the player on show, the creation canvas and its windows, the intro.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds the character creation scene entirely in code. Scene places the player, builds the canvas
/// with its CharacterCustomizationController and wires every button, toggle and slider to that
/// controller or to the player's CharacterCustomization. It then adds the intro; the static methods
/// below are helpers that Scene calls.
/// </summary>
public static class Customization
{
    /// <summary>
    /// The controller receives these same array references in Scene. Writing into an element
    /// changes the palette everywhere, because readonly only stops the field itself from being
    /// reassigned.
    /// </summary>
    public static readonly Color[] SkinColors = { new Color(1f, 0.87f, 0.77f), new Color(0.94f, 0.76f, 0.6f), new Color(0.8f, 0.6f, 0.45f), new Color(0.6f, 0.42f, 0.3f), new Color(0.38f, 0.25f, 0.18f) };
    public static readonly Color[] HairColors = { new Color(0.1f, 0.07f, 0.05f), new Color(0.4f, 0.25f, 0.1f), new Color(0.9f, 0.75f, 0.4f), new Color(0.7f, 0.2f, 0.1f), new Color(0.6f, 0.6f, 0.6f) };
    public static readonly Color[] EyeColors = { new Color(0.35f, 0.2f, 0.1f), new Color(0.2f, 0.4f, 0.8f), new Color(0.2f, 0.6f, 0.3f), new Color(0.5f, 0.5f, 0.5f) };
    public static readonly Color[] ApparelColors = { Color.white, Color.red, new Color(1f, 0.5f, 0f), Color.yellow, Color.green, Color.blue, new Color(0.5f, 0f, 0.5f), Color.black };

    public static void Scene()
    {
        // The player must exist after this call: the next line looks it up by the Player tag, and
        // if none is found, reading transform from the null result throws.
        World.Scene(LevelType.INDOOR, StepType.WOOD, new Vector3(-1.3f, 0.1f, -7.24f));
        GameObject player = GameObject.FindWithTag("Player");
        player.transform.eulerAngles = new Vector3(0, 156.5f, 0);
        // Most listeners below capture custom, so all of them act on the CharacterCustomization of
        // this one player.
        CharacterCustomization custom = player.GetComponent<CharacterCustomization>();

        GameObject canvas = Build.Obj("Customization Canvas");
        canvas.AddComponent<AudioSource>();
        // The controller's fields are all filled in below, while the scene is being built.
        var c = canvas.AddComponent<CharacterCustomizationController>();
        c.playerTransform = player.transform;
        c.skinColors = SkinColors;
        c.hairColors = HairColors;
        c.eyeColors = EyeColors;
        c.apparelColors = ApparelColors;

        GameObject window = Build.Obj("Customization Window", canvas.transform);
        // ShowAnimator gives the window a Show parameter that moves it between Hidden and Shown.
        c.customizationWindowAnim = ShowAnimator(window);
        GameObject tabs = Build.Obj("Category Tabs", window.transform);
        tabs.AddComponent<ToggleGroup>();
        // The category indices 0, 1 and 2 go to SetCustomizationCategory. Only index 0, Info,
        // starts with its panel active and its tab on.
        GameObject info = Tab("Info", tabs, window, 0, custom);
        GameObject body = Tab("Body", tabs, window, 1, custom);
        GameObject clothing = Tab("Clothing", tabs, window, 2, custom);

        // Info: the name field, the season and day of birth.
        InputField name = Build.Add<InputField>("Name", info.transform);
        // The chained assignment makes one label serve as both the input field's text and the
        // controller's playerNameText.
        name.textComponent = c.playerNameText = Build.Label("Name Text", name.transform);
        // The typed string is dropped; SetPlayerName is called without an argument.
        name.onEndEdit.AddListener(_ => custom.SetPlayerName());
        // The calendar stays hidden until the Birthday button opens it. A day button closes it
        // again.
        GameObject calendar = Build.Inactive(Build.Obj("Calendar", info.transform));
        Button birthday = Build.Button("Birthday", info.transform, () => calendar.SetActive(true));
        c.playerBirthdateText = Build.Label("Birthday Text", birthday.transform);
        calendar.AddComponent<ToggleGroup>();
        string[] seasonNames = { "Spring", "Summer", "Autumn", "Winter" };
        // Seasons are numbered 1 to 4, and s - 1 indexes the names. For example, s = 3 makes the
        // Autumn toggle, which calls SelectSeason(3).
        for (int s = 1; s <= 4; s++)
        {
            // The loop variable is copied so each closure keeps its own season. Capturing s itself
            // would leave every listener with the value 5 after the loop ends.
            int season = s;
            Toggle toggle = Build.Add<Toggle>(seasonNames[s - 1], calendar.transform);
            toggle.group = calendar.GetComponent<ToggleGroup>();
            // Spring starts on. Because isOn is set before the listener is added, no season is
            // committed here.
            toggle.isOn = s == 1;
            // The bool is ignored, so this listener also runs when the group switches a toggle
            // off. It can therefore select the season being left as well as the new one.
            toggle.onValueChanged.AddListener(_ => { custom.SelectSeason(season); custom.CommitBirthdateSelection(); });
        }
        for (int d = 1; d <= 30; d++)
        {
            int day = d;
            // Clicking day 7, for example, selects day 7, commits the birthdate and closes the
            // calendar.
            Build.Button("Day " + d, calendar.transform, () => { custom.SelectDay(day); custom.CommitBirthdateSelection(); calendar.SetActive(false); });
        }

        // Body: gender, skin, hair and eyes, each colour through the palette window.
        GameObject colorWindow = Build.Inactive(Build.Obj("Color Window", canvas.transform));
        Build.Button("Male", body.transform, () => custom.ChangeGender(true));
        Build.Button("Female", body.transform, () => custom.ChangeGender(false));
        // The buttons pass steps of -1 and 1 to the Change methods.
        Build.Button("Previous Skin", body.transform, () => custom.ChangeSkin(-1));
        Build.Button("Next Skin", body.transform, () => custom.ChangeSkin(1));
        Build.Button("Previous Hair", body.transform, () => custom.ChangeHair(-1));
        Build.Button("Next Hair", body.transform, () => custom.ChangeHair(1));
        Build.Button("Previous Eyes", body.transform, () => custom.ChangeEyes(-1));
        Build.Button("Next Eyes", body.transform, () => custom.ChangeEyes(1));
        c.hairIdText = Build.Label("Hair Name", body.transform);
        c.eyesIdText = Build.Label("Eyes Name", body.transform);
        // Each PaletteButton returns the Image on its button, and the controller keeps that Image
        // as the swatch for the piece.
        c.skinColorImage = PaletteButton("Skin Color", body, () => custom.InstantiateColorBoxes("Skin"), custom, c, colorWindow);
        c.hairColorImage = PaletteButton("Hair Color", body, () => custom.InstantiateColorBoxes("Hair"), custom, c, colorWindow);
        c.eyesColorImage = PaletteButton("Eyes Color", body, () => custom.InstantiateColorBoxes("Eyes"), custom, c, colorWindow);

        // Clothing: a tab for each list, the owned pieces as boxes, equip, unequip and the piece's colour.
        GameObject apparelTabs = Build.Obj("Clothing Tabs", clothing.transform);
        apparelTabs.AddComponent<ToggleGroup>();
        // The Hats toggle is kept so the Clothing tab listener below can switch back to it.
        Toggle hats = ApparelTab("Hats", apparelTabs, custom.CreateHatItems);
        ApparelTab("Tops", apparelTabs, custom.CreateUpperBodyItems);
        ApparelTab("Bottoms", apparelTabs, custom.CreateLowerBodyItems);
        ApparelTab("Shoes", apparelTabs, custom.CreateShoesItems);
        c.pieceBoxesParent = Build.Obj("Pieces", clothing.transform).transform;
        c.pieceBoxesParent.gameObject.AddComponent<ToggleGroup>();
        // The object built by PieceBox becomes the controller's pieceBoxPrefab.
        c.pieceBoxPrefab = EngineLoop.Prefab(PieceBox());
        c.equipButton = Build.Button("Equip", clothing.transform, custom.EquipPiece).gameObject;
        c.unequipButton = Build.Button("Unequip", clothing.transform, custom.UnequipPiece).gameObject;
        c.currentColorImage = PaletteButton("Change Color", clothing, custom.InstantiateColorBoxesForApparel, custom, c, colorWindow);
        // The apparel colour button starts hidden, and the controller holds its object as
        // changeColorBox.
        c.changeColorBox = Build.Inactive(c.currentColorImage.gameObject);
        // Opening the tab lists the hats of the gender chosen, as SetUIForApparel does at start.
        tabs.transform.Find("Clothing").GetComponent<Toggle>().onValueChanged.AddListener(on => { if (on) { hats.isOn = true; custom.SetUIForApparel(); } });

        // The palette window: swatches placed in the scene (more come from the prefab), the custom colour, the RGB mixer.
        c.colorBoxesParent = Build.Obj("Color Boxes", colorWindow.transform).transform;
        c.colorBoxesParent.gameObject.AddComponent<ToggleGroup>();
        // The custom colour box is the first swatch under colorBoxesParent.
        c.customColorBoxToggle = ColorBox("Custom Color Box", c.colorBoxesParent);
        c.customColorBoxToggle.GetComponent<ColorBox>().customColorBox = true;
        // Eight more swatches are made in advance and start hidden.
        for (int i = 1; i <= 8; i++) Build.Inactive(ColorBox("Color Box " + i, c.colorBoxesParent).gameObject);
        // With a null parent, the template is a root object before it becomes the prefab.
        c.colorBoxPrefab = EngineLoop.Prefab(ColorBox("Color Box", null).gameObject);
        Build.Button("Color OK", colorWindow.transform, () => colorWindow.SetActive(false));
        // Cancel restores the colour with SetOriginalColor before closing. OK only closes, keeping
        // what was picked.
        Build.Button("Color Cancel", colorWindow.transform, () => { c.SetOriginalColor(); colorWindow.SetActive(false); });
        GameObject mixer = Build.Obj("Color Mixer", colorWindow.transform);
        mixer.SetActive(false);
        ColorCreator creator = mixer.AddComponent<ColorCreator>();
        creator.currentColorImage = Build.Add<Image>("Mixed Color", mixer.transform);
        // The three sliders run from 0 to 1, the range of a Color channel.
        creator.redSlider = Build.Slider("Red", mixer.transform, 0, 1, creator.SetRed);
        creator.greenSlider = Build.Slider("Green", mixer.transform, 0, 1, creator.SetGreen);
        creator.blueSlider = Build.Slider("Blue", mixer.transform, 0, 1, creator.SetBlue);
        // SetEditingColor runs before the mixer is shown, and Mix Cancel calls BackToSelectedColor
        // before hiding it.
        Build.Button("Mix Color", colorWindow.transform, () => { c.SetEditingColor(); mixer.SetActive(true); });
        Build.Button("Mix OK", mixer.transform, () => mixer.SetActive(false));
        Build.Button("Mix Cancel", mixer.transform, () => { c.BackToSelectedColor(); mixer.SetActive(false); });

        // Turning the model, finishing, the name typed out for the photo.
        c.rotateCharacterButtons = Build.Inactive(Build.Obj("Rotate Buttons", canvas.transform));
        // Left passes -1 and right passes 1 as thisButtonRotation.
        RotateButton("Rotate Left", c.rotateCharacterButtons, -1);
        RotateButton("Rotate Right", c.rotateCharacterButtons, 1);
        GameObject prompt = Build.Inactive(Build.Obj("Finish Prompt", canvas.transform));
        c.finishCustomizationPromptAnim = ShowAnimator(prompt);
        Build.Label("Finish Question", prompt.transform, "Are you happy with your character?");
        Build.Button("Yes", prompt.transform, () => { c.FinishCharacterCreation(); prompt.SetActive(false); });
        Build.Button("No", prompt.transform, () => { c.DefaultCharacterCreationScreen(); prompt.SetActive(false); });
        // The Finish button starts hidden. Pressing it calls the controller and shows the prompt;
        // Yes or No hides the prompt again.
        c.finishCreationButton = Build.Inactive(Build.Button("Finish", canvas.transform, () => { c.ShowFinishCustomizationPrompt(); prompt.SetActive(true); }).gameObject);
        c.playerNameBigText = Build.Label("Player Name Big", canvas.transform);
        c.playerNameBigText.gameObject.SetActive(false);
        // Achievements.Creation receives the controller only after all its fields above are set.
        Achievements.Creation(c);

        // The intro: the message shrinks, the backdrop fades, then the creation screen.
        GameObject intro = Build.Obj("Intro", canvas.transform);
        CustomizationStart start = intro.AddComponent<CustomizationStart>();
        start.timeToStart = 1.5f;
        start.timeToFadeOutAfterShrinkStarts = 0.5f;
        start.fadeOutSpeed = 2f;
        start.soundToPlayWhenShrink = Build.Clip("Shrink Whoosh", 0.5f);
        start.bgImage = Build.Add<Image>("Intro Backdrop", intro.transform);
        GameObject message = Build.Label("Create Your Character", intro.transform, "Create your character!").gameObject;
        // The message starts in the Big state and moves to Shrink through the Shrink parameter.
        start.createYourCharacterMessageAnim = Build.Animator(message, "Big", "Shrink");
        start.createYourCharacterMessageAnim.AddTransition("Big", "Shrink", "Shrink");
    }

    /// <summary>
    /// The Show parameter drives both directions: true goes from Hidden to Shown, and false (IfNot)
    /// goes back.
    /// </summary>
    static Animator ShowAnimator(GameObject go)
    {
        Animator anim = Build.Animator(go, "Hidden", "Shown");
        anim.AddTransition("Hidden", "Shown", "Show");
        anim.AddTransition("Shown", "Hidden", "Show", AnimatorConditionMode.IfNot);
        return anim;
    }

    /// <summary>
    /// Makes one category toggle in the tab group and the panel it shows. It returns the panel so
    /// Scene can fill it.
    /// </summary>
    static GameObject Tab(string name, GameObject tabs, GameObject window, int category, CharacterCustomization custom)
    {
        // The first tab is the one open at start.
        GameObject panel = Build.Obj(name + " Panel", window.transform);
        panel.SetActive(category == 0);
        Toggle tab = Build.Add<Toggle>(name, tabs.transform);
        tab.group = tabs.GetComponent<ToggleGroup>();
        tab.isOn = category == 0;
        // When the group turns one tab on, it turns the previous one off. That hides the old
        // panel, but SetCustomizationCategory is also called for the tab going off.
        tab.onValueChanged.AddListener(on => { panel.SetActive(on); custom.SetCustomizationCategory(category); });
        return panel;
    }

    /// <summary>
    /// The toggle's bool goes straight to the Create method, so that method is called both when the
    /// tab opens and when it closes.
    /// </summary>
    static Toggle ApparelTab(string name, GameObject tabs, UnityAction<bool> create)
    {
        // Hats is open at start, as CharacterCustomization.NewCharacter lists them.
        Toggle tab = Build.Add<Toggle>(name, tabs.transform);
        tab.group = tabs.GetComponent<ToggleGroup>();
        tab.isOn = name == "Hats";
        tab.onValueChanged.AddListener(create);
        return tab;
    }

    /// <summary>A colour swatch button that opens the palette for its piece, keeping the piece's colour to revert to.</summary>
    static Image PaletteButton(string name, GameObject parent, UnityAction fill, CharacterCustomization custom, CharacterCustomizationController c, GameObject colorWindow)
    {
        // The click clears the old swatches, fills the palette for this piece, previews the
        // piece's colour and then shows the window, in that order.
        Button button = Build.Button(name, parent.transform, () =>
        {
            custom.DestroyColorBoxes();
            fill();
            c.PreviewColorForPieceType();
            colorWindow.SetActive(true);
        });
        return button.gameObject.AddComponent<Image>();
    }

    /// <summary>
    /// A palette swatch: its Toggle, Image and ColorBox sit on one object, and the Toggle is
    /// returned for grouping.
    /// </summary>
    static Toggle ColorBox(string name, Transform parent)
    {
        GameObject go = Build.Obj(name, parent);
        ColorBox box = go.AddComponent<ColorBox>();
        box.toggleImage = go.AddComponent<Image>();
        box.toggle = go.AddComponent<Toggle>();
        // SelectThisColor runs on every change of the toggle, whether it turns on or off.
        box.toggle.onValueChanged.AddListener(_ => box.SelectThisColor());
        return box.toggle;
    }

    static GameObject PieceBox()
    {
        GameObject go = Build.Obj("Piece Box");
        ItemBox box = go.AddComponent<ItemBox>();
        box.toggle = go.AddComponent<Toggle>();
        // SelectPiece receives the toggle's bool directly.
        box.toggle.onValueChanged.AddListener(box.SelectPiece);
        box.equipedIcon = Build.Obj("Equipped", go.transform);
        box.icon = Build.Add<Image>("Icon", go.transform);
        box.itemName = Build.Label("Item Name", go.transform);
        box.price = Build.Label("Price", go.transform);
        box.count = Build.Label("Count", go.transform);
        return go;
    }

    /// <summary>
    /// Rotation lasts while the pointer is held down. PointerDown passes its event data to
    /// BeginRotate, and PointerUp calls EndRotate with no arguments.
    /// </summary>
    static void RotateButton(string name, GameObject parent, float direction)
    {
        GameObject go = Build.Obj(name, parent.transform);
        RotateButton rotate = go.AddComponent<RotateButton>();
        rotate.thisButtonRotation = direction;
        EventTrigger trigger = go.AddComponent<EventTrigger>();
        var down = new EventTrigger.Entry { eventID = EventTriggerType.PointerDown };
        down.callback.AddListener(rotate.BeginRotate);
        var up = new EventTrigger.Entry { eventID = EventTriggerType.PointerUp };
        up.callback.AddListener(_ => rotate.EndRotate());
        trigger.triggers.Add(down);
        trigger.triggers.Add(up);
    }
}
