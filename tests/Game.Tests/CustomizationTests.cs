/*
 * Drives the character creation scene through a Session with typed user commands, then checks both
 * the printed screen and the live state of the CharacterCustomization held in its static field.
 * Most tests start from Created, which loads the scene and waits until the intro has passed and
 * the creation window is up. Each Run returns only the text printed for its own commands, so a
 * trailing "show" gives the screen after that batch of steps. The assertions also read the
 * wardrobe, the renderers and named child objects, because the screen text alone does not show
 * which meshes or material values changed.
 */
using UnityEngine;
using Xunit;

public class CustomizationTests
{
    /// <summary>
    /// The static field is read again on each use rather than cached, so after a scene load it
    /// gives whatever instance the field holds at that moment.
    /// </summary>
    static CharacterCustomization Player
    {
        get { return CharacterCustomization.single; }
    }

    /// <summary>
    /// Three seconds covers the intro: at 0.5 s the greeting is up and Finish is not, and by 3 s
    /// the window is Shown, as IntroEndsOnCreationScreen checks.
    /// </summary>
    static Session Created()
    {
        var s = new Session("02_CharacterCustomization");
        s.Run("wait 3");
        return s;
    }

    [Fact]
    public void IntroEndsOnCreationScreen()
    {
        var s = new Session("02_CharacterCustomization");
        string seen = s.Run("wait 0.5\nshow");
        Assert.Contains("Create your character!", seen);
        Assert.DoesNotContain("Finish", seen);
        // The extra 2.5 seconds brings the total to 3, the same wait that Created uses.
        seen = s.Run("wait 2.5\nshow");
        Assert.DoesNotContain("Create your character!", seen);
        Assert.Contains("Finish", seen);
        Assert.Equal("Shown", CharacterCustomizationController.instance.customizationWindowAnim.currentStateName);
        // This is an exact position, so moving the character's spawn point in the scene breaks
        // this check.
        Assert.Equal(new Vector3(-1.3f, 0.1f, -7.24f), Player.transform.position);
    }

    [Fact]
    public void GenderSwitchesFaceAndPiecesOffered()
    {
        var s = Created();
        // The male default offers the Plaid Shirt among the tops, so the checks below can show
        // that switching to Female removes it.
        Assert.Contains("Plaid Shirt", s.Run("click Clothing\nclick Tops\nshow"));
        string seen = s.Run("click Body\nclick Female\nclick Clothing\nshow");
        Assert.Contains("Item Name: Flower Band", seen);
        // The trailing newline makes this match only an item name of exactly Cap, not a longer
        // name that starts with it.
        Assert.DoesNotContain("Item Name: Cap\n", seen);
        seen = s.Run("click Tops\nshow");
        Assert.Contains("Dress Top", seen);
        Assert.DoesNotContain("Plaid Shirt", seen);
        // Gender changes which face object the renderer points at and switches the male face child
        // off, while Lower_15 must be active for the female body.
        Assert.Equal("Face_Female", Player.faceRenderer.name);
        Assert.False(Player.characterGameObject.transform.Find("Face_Male").gameObject.activeSelf);
        Assert.True(Player.characterGameObject.transform.Find("Lower_15").gameObject.activeSelf);
        Assert.Equal(Gender.FEMALE, Player.wardrobe.playerGender);
    }

    [Fact]
    public void BodyStylesAndColoursChangeWardrobeAndMaterials()
    {
        var s = Created();
        // One Next Skin click moves the skin to SkinColors[2], Next Hair moves from Hair_2 to
        // Hair_3, Next Eyes picks eyesDb[2], and Color Box 4 maps to HairColors[3], as the checks
        // below trace.
        string seen = s.Run("click Body\nclick Next Skin\nclick Next Hair\nclick Next Eyes\nclick Hair Color\nclick Color Box 4\nclick Color OK\nshow");
        Assert.Contains("Hair Name: Buzz Cut", seen);
        Assert.Contains("Eyes Name: Sleepy", seen);
        Assert.Equal(Customization.SkinColors[2], Player.wardrobe.skinColor);
        // The skin colour is kept in two places, the wardrobe data and the face material's
        // _SkinColor, and both must change together.
        Assert.Equal(Customization.SkinColors[2], Player.faceRenderer.material.GetColor("_SkinColor"));
        Assert.Equal(BodyPieceDb.piecesDb.eyesDb[2].baseTexture, Player.faceRenderer.material.GetTexture("_Eyes"));
        Assert.Equal("Hair_3", Player.hairRenderer.name);
        Assert.False(Player.characterGameObject.transform.Find("Hair_2").gameObject.activeSelf);
        Assert.Equal(Customization.HairColors[3], Player.wardrobe.hairColor);
        Assert.Equal(Customization.HairColors[3], Player.hairRenderer.material.GetColor("_MainColor"));
    }

    [Fact]
    public void ClothingTabsSelectEquipAndUnequip()
    {
        var s = Created();
        // Only shoes appear under the Shoes tab, so the Flats must not be listed.
        string seen = s.Run("click Clothing\nclick Shoes\nshow");
        Assert.Contains("Item Name: Sneakers", seen);
        Assert.DoesNotContain("Flats", seen);
        // Clicking a piece only selects it: the Equip button appears, but wardrobe.shoes stays at
        // 1 until Equip is pressed.
        seen = s.Run("click Sneakers\nshow");
        Assert.Contains("Equip", seen);
        Assert.Equal("Sneakers", Player.customizationController.selectedPiece.name);
        Assert.Equal(1, Player.wardrobe.shoes);
        // Equip sets the shoe index to 2 and swaps which Shoes_ child is active.
        s.Run("click Equip");
        Assert.Equal(2, Player.wardrobe.shoes);
        Assert.True(Player.characterGameObject.transform.Find("Shoes_2").gameObject.activeSelf);
        Assert.False(Player.characterGameObject.transform.Find("Shoes_1").gameObject.activeSelf);
        // Unequip falls back to index 0, whose Shoes_0 child then shows, so a shoes object stays
        // active.
        s.Run("click Unequip");
        Assert.Equal(0, Player.wardrobe.shoes);
        Assert.True(Player.characterGameObject.transform.Find("Shoes_0").gameObject.activeSelf);
        Assert.False(Player.characterGameObject.transform.Find("Shoes_2").gameObject.activeSelf);
    }

    [Fact]
    public void PieceColourIsPreviewedKeptOrReverted()
    {
        var s = Created();
        // Picking Color Box 2 previews red on the material at once, before any OK is pressed.
        s.Run("click Clothing\nclick Tops\nclick Hoodie\nclick Equip\nclick Change Color\nclick Color Box 2");
        // The same Material reference is read again below, so later checks see changes made on
        // that instance.
        Material top = Player.upperRenderer.material;
        Assert.Equal(Color.red, top.GetColor("_MainColor"));
        // Cancel reverts both the wardrobe value and the material to white.
        s.Run("click Color Cancel");
        Assert.Equal(Color.white, Player.wardrobe.upperBodyColor);
        Assert.Equal(Color.white, top.GetColor("_MainColor"));

        // Mixing starts from white, so setting Red to 0.2 and Green to 0.4 leaves blue at 1,
        // giving (0.2, 0.4, 1).
        s.Run("click Change Color\nclick Mix Color\nslide Red 0.2\nslide Green 0.4");
        var mixed = new Color(0.2f, 0.4f, 1f);
        Assert.Equal(mixed, top.GetColor("_MainColor"));
        // The wardrobe keeps the mixed colour only after both dialogs are confirmed, Mix OK and
        // then Color OK.
        s.Run("click Mix OK\nclick Color OK");
        Assert.Equal(mixed, Player.wardrobe.upperBodyColor);
        // A colour off the palette comes back as the custom box, selected.
        s.Run("click Change Color");
        Assert.True(Player.customizationController.customColorBoxToggle.isOn);
        Assert.Equal(mixed, Player.wardrobe.upperBodyColor);
    }

    [Fact]
    public void NameAndBirthdayAreKept()
    {
        var s = Created();
        // The birthday text shows the day first and then the season name inside a colour tag.
        string seen = s.Run("type Name Ana\nclick Birthday\nclick Autumn\nclick Day 12\nshow");
        Assert.Contains("Birthday Text: 12 / <color=#f26522>Autumn</color>", seen);
        Assert.Equal("Ana", Player.playerName);
        Assert.Equal(12, Player.playerBirthday.day);
        Assert.Equal(Season.AUTUMN, Player.playerBirthday.season);
    }

    [Fact]
    public void ModelTurnsWhileRotateIsHeld()
    {
        var s = Created();
        // The Rotate Left button is held for two seconds; the expected yaw is written as 156.5
        // minus 90 and is compared to one decimal place.
        s.Run("hold Rotate Left 2");
        float turned = Player.transform.eulerAngles.y;
        Assert.Equal(156.5f - 90f, turned, 1);
        // Once the button is released, a further second must not turn the model, which is checked
        // to three decimal places.
        s.Run("wait 1");
        Assert.Equal(turned, Player.transform.eulerAngles.y, 3);
    }

    [Fact]
    public void FinishAsksThenLoadsHouseWithTheCharacter()
    {
        var s = Created();
        // Every choice is made before Finish, so the checks after the scene load can show that
        // each one carried over.
        s.Run("type Name Ana\nclick Birthday\nclick Summer\nclick Day 12\nclick Body\nclick Female\nclick Clothing\nclick Shoes\nclick Sneakers\nclick Equip");
        // Finish only asks for confirmation, and No returns to the creation window with Finish
        // still shown.
        Assert.Contains("Are you happy with your character?", s.Run("click Finish\nshow"));
        Assert.Contains("Finish", s.Run("click No\nshow"));
        string seen = s.Run("click Finish\nclick Yes\nwait 3\nshow");
        Assert.Contains("Player Name Big: Ana", seen);
        Assert.Contains("Achievement Text: You created your character!", seen);
        // The achievement prompt pauses the game with timeScale 0; Not Now resumes it at 1 and the
        // house scene loads.
        Assert.Equal(0f, Time.timeScale);
        Assert.Contains("scene: 01_PlayerHouse", s.Run("click Not Now\nwait 1\nshow"));
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("Ana", Player.playerName);
        Assert.Equal(12, Player.playerBirthday.day);
        Assert.Equal(Season.SUMMER, Player.playerBirthday.season);
        Assert.Equal(Gender.FEMALE, Player.wardrobe.playerGender);
        Assert.Equal(2, Player.wardrobe.shoes);
        Assert.True(Player.characterGameObject.transform.Find("Shoes_2").gameObject.activeSelf);
        // After creation, the customization component is disabled and the controller, action and
        // inventory components on the same object are enabled.
        Assert.False(Player.enabled);
        Assert.True(Player.GetComponent<PlayerController>().enabled);
        Assert.True(Player.GetComponent<PlayerAction>().enabled);
        Assert.True(Player.GetComponent<PlayerInventory>().enabled);
    }

    [Fact]
    public void FinishingWithoutNameGoesOnNameless()
    {
        var s = Created();
        // Share is the other way past the prompt; with no name typed, the house still loads and
        // the name stays empty.
        string seen = s.Run("click Finish\nclick Yes\nwait 3\nclick Share\nwait 1\nshow");
        Assert.Contains("scene: 01_PlayerHouse", seen);
        Assert.Equal("", Player.playerName);
    }

    [Fact]
    public void HatThatCoversHairLeavesOnlyHairThatFitsUnder()
    {
        var s = Created();
        // Equipping the Straw Hat switches the hair to Bald and hides Hair_2, and Next Hair then
        // moves only to Buzz Cut, a hair allowed under that hat.
        Assert.Contains("Hair Name: Bald", s.Run("click Clothing\nclick Straw Hat\nclick Equip\nclick Body\nshow"));
        Assert.False(Player.characterGameObject.transform.Find("Hair_2").gameObject.activeSelf);
        Assert.Contains("Hair Name: Buzz Cut", s.Run("click Next Hair\nshow"));
    }
}
