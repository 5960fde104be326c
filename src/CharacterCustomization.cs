using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class CharacterCustomization : MonoBehaviour
{
    /// <summary>
    /// Holds the first instance that runs Awake; later instances leave it pointing at the first.
    /// </summary>
    [System.NonSerialized]
    public static CharacterCustomization single;

    /// <summary>
    /// Start overwrites any inspector value with CharacterCustomizationController.instance, so UI
    /// methods work only after Start.
    /// </summary>
    public CharacterCustomizationController customizationController;
    public Animator anim;
    /// <summary>
    /// Cached in Start and used only by LoadPlayerHouse after the scene change.
    /// </summary>
    private PlayerController playerController;

    /// <summary>
    /// Start reads this to choose between restoring the saved wardrobe (SetPlayerOutfit) and
    /// building a default male character (NewCharacter).
    /// </summary>
    public bool loadCharacter;
    public GameObject characterGameObject;
    public string playerName;
    /// <summary>
    /// True means male, following SetPlayerGender(Gender). It selects face mesh and detail index 1
    /// (true) or 0 (false), the default outfit, and which pieces IsPieceGenderCompatible lets
    /// through.
    /// </summary>
    public bool playerGender;
    public GameDate playerBirthday;
    public Wardrobe wardrobe;

    /// <summary>
    /// Renderers of the pieces now shown. SetSkinColor and SetEyesColor write into these, so each
    /// must point at the active model before those calls. A null hairRenderer means the current
    /// hair has no model.
    /// </summary>
    [Header("\tActive Renderers:")]
    public Renderer faceRenderer;
    public Renderer hairRenderer;
    public Renderer hatRenderer;
    public Renderer upperRenderer;
    public Renderer lowerRenderer;
    public Renderer shoesRenderer;

    public virtual void Awake()
    {
        // Uses Unity's object bool test, so a destroyed former instance also counts as empty and
        // is replaced.
        if(!single) single = this;
    }

    public virtual void Start()
    {
        // Fetched before the outfit is built, because the outfit setters update controller UI and
        // CreateHatItems uses the controller without a null check.
        customizationController = CharacterCustomizationController.instance;
        playerController = GetComponent<PlayerController>();
        
        if (loadCharacter)
            SetPlayerOutfit();
        else
            NewCharacter();

        // Outside the customization scene only the outfit is built. Inside it, category 2 also
        // builds the hat item list, while categories 0 and 1 add nothing here.
        if(Application.loadedLevelName != "02_CharacterCustomization")
            return;
        switch(customizationController.currentCategory)
        {
            case 0:
                break;
            case 1:
                break;
            case 2:
                SetUIForApparel();
                break;
        }
    }
    
    /// <summary>
    /// Always starts as male with the male defaults and opens the hat item list, which needs
    /// customizationController to be set.
    /// </summary>
    public virtual void NewCharacter()
    {
        SetPlayerGender(true);
        SetDefaultOutfit();
        CreateHatItems(true);
    }
    
    public virtual void LoadAndSetOutfit()
    {
        SetPlayerOutfit();
    }


    /// <summary>
    /// Rebuilds the saved look in a fixed order. Gender comes first because SetRenderers and
    /// SetFace choose meshes by playerGender. SetRenderers must run before SetFace, which
    /// deactivates faceRenderer and so needs it assigned.
    /// </summary>
    public virtual void SetPlayerOutfit() 
    {
        SetPlayerGender(wardrobe.playerGender);
        // Clears every piece so that only the saved pieces, switched on below, stay visible.
        HideAllPieces();
        SetRenderers();
        
        SetFace();
        SetHair(CurrentHair());
        SetEyes(CurrentEyes());
        EquipHat(CurrentHat());
        EquipUpper(CurrentUpper());
        EquipLower(CurrentLower());
        EquipShoes(CurrentShoes());

        // The setters above already recolor their own piece. This block applies all saved colors
        // again, ending with skin after every renderer has been reassigned.
        SetHairColor(wardrobe.hairColor);
        SetEyesColor(wardrobe.eyesColor);
        SetHatColor(wardrobe.hatColor);
        SetUpperBodyColor(wardrobe.upperBodyColor);
        SetLowerBodyColor(wardrobe.lowerBodyColor);
        SetShoesColor(wardrobe.shoesColor);
        SetSkinColor(wardrobe.skinColor);
        
        SetHairUIText();
        SetEyesUIText();
    }

    /// <summary>
    /// Looks only at direct children of characterGameObject and hides those whose names contain one
    /// of the prefixes. Deeper children and other names are left alone.
    /// </summary>
    public virtual void HideAllPieces()
    {
        foreach(Transform child in characterGameObject.transform)
        {
            if  (child.name.Contains("Face_")      || 
                 child.name.Contains("Hair_")      ||
                 child.name.Contains("Hat_")       ||
                 child.name.Contains("Upper_")     ||
                 child.name.Contains("Lower_")     ||
                 child.name.Contains("Shoes_")     ||
                 child.name.Contains("Acessory_"))
                child.gameObject.SetActive(false);
        }
    }
    
    /// <summary>
    /// Entries without a model are skipped, so a list may mix modeled and texture-only pieces.
    /// </summary>
    public virtual void HideAllPiecesFromList(BuyableClothing[] list)
    {
        int i = 0;
        for (int len = list.Length; i < len; ++i)
        {
            if(list[i].model)
                list[i].model.SetActive(false);
        }
    }

    /// <summary>
    /// Like each Current* getter, this indexes a database list by the wardrobe index at call time.
    /// An index outside the list throws instead of returning a fallback.
    /// </summary>
    public virtual BuyableClothing CurrentHair()
    {
        return BodyPieceDb.piecesDb.hairsDb[wardrobe.hair];
    }

    public virtual BuyableClothing CurrentEyes()
    {
        return BodyPieceDb.piecesDb.eyesDb[wardrobe.eyes];
    }

    public virtual BuyableClothing CurrentHat()
    {
        return BodyPieceDb.piecesDb.hatsDb[wardrobe.hat];
    }

    public virtual BuyableClothing CurrentUpper()
    {
        return BodyPieceDb.piecesDb.upperBodyDb[wardrobe.upperBody];
    }

    public virtual BuyableClothing CurrentLower()
    {
        return BodyPieceDb.piecesDb.lowerBodyDb[wardrobe.lowerBody];
    }

    public virtual BuyableClothing CurrentShoes()
    {
        return BodyPieceDb.piecesDb.shoesDb[wardrobe.shoes];
    }

    /// <summary>
    /// Only stores the number; Start reads currentCategory the next time this component starts in
    /// the customization scene.
    /// </summary>
    public virtual void SetCustomizationCategory(int targetCategory)
    {
        customizationController.currentCategory = targetCategory;
    }

    /// <summary>
    /// Applies fixed database entries per gender, with hat entry 0 for both. Wardrobe colors are
    /// reused as they stand, because each setter recolors with the stored color.
    /// </summary>
    public virtual void SetDefaultOutfit()
    {
        HideAllPieces();
        SetRenderers();
        
        SetFace();
        if (playerGender == true)
        {
            SetHair(BodyPieceDb.piecesDb.hairsDb[2]);
            SetEyes(BodyPieceDb.piecesDb.eyesDb[6]);
            EquipHat(BodyPieceDb.piecesDb.hatsDb[0]);
            EquipUpper(BodyPieceDb.piecesDb.upperBodyDb[0]);
            EquipLower(BodyPieceDb.piecesDb.lowerBodyDb[0]);
            EquipShoes(BodyPieceDb.piecesDb.shoesDb[1]);
        }
        else
        {
            SetHair(BodyPieceDb.piecesDb.hairsDb[7]);
            SetEyes(BodyPieceDb.piecesDb.eyesDb[0]);
            EquipHat(BodyPieceDb.piecesDb.hatsDb[0]);
            EquipUpper(BodyPieceDb.piecesDb.upperBodyDb[7]);
            EquipLower(BodyPieceDb.piecesDb.lowerBodyDb[15]);
            EquipShoes(BodyPieceDb.piecesDb.shoesDb[7]);
        }
    }

    /// <summary>
    /// The face follows gender: mesh 1 when playerGender is true, 0 when false. Hair, hat, upper
    /// and lower renderers are reassigned only when their wardrobe index is not 0; otherwise the
    /// previous reference stays. shoesRenderer is set only by EquipShoes.
    /// </summary>
    public virtual void SetRenderers()
    {
        if (playerGender == true)
            faceRenderer = BodyPieceDb.piecesDb.faceMeshesDb[1].model.GetComponent<Renderer>();
        else
            faceRenderer = BodyPieceDb.piecesDb.faceMeshesDb[0].model.GetComponent<Renderer>();
        
        if (wardrobe.hair != 0)
            hairRenderer = CurrentHair().model.GetComponent<Renderer>();

        if (wardrobe.hat != 0)
            hatRenderer = CurrentHat().model.GetComponent<Renderer>(); 

        if (wardrobe.upperBody != 0)
            upperRenderer = CurrentUpper().model.GetComponent<Renderer>();
        
        if (wardrobe.lowerBody != 0)
            lowerRenderer = CurrentLower().model.GetComponent<Renderer>();
    }

    /// <summary>
    /// Steps through skinColors with wraparound. Example with 5 colors: current index 4 and
    /// browseTo +1 gives Mathf.Repeat(5, 5) = 0, the first color; index 0 and browseTo -1 gives
    /// Repeat(-1, 5) = 4. A color not in the palette jumps to entry 0 whatever the direction.
    /// </summary>
    public virtual void ChangeSkin(int browseTo)
    {
        if (customizationController.skinColors.Contains(wardrobe.skinColor))
        {
            int index = customizationController.skinColors.IndexOf(wardrobe.skinColor);

            wardrobe.skinColor = customizationController.skinColors[
                (int)Mathf.Repeat(index + browseTo, customizationController.skinColors.Length)];
        }
        else wardrobe.skinColor = customizationController.skinColors[0];
            
        SetSkinColor(wardrobe.skinColor);
    }

    public virtual void ChangeHair(int browseTo)
    {
        // If the current hat allows any hair, the whole hair list is browsed; otherwise the
        // wardrobe's hat-restricted browse picks the index.
        if (CurrentHat().compatibleWithHair)
        {
            print("browse hair");
            wardrobe.hair = wardrobe.BrowseHair(BodyPieceDb.piecesDb.hairsDb, browseTo);
        }
        else
        {
            print("browse hair for hat");
            wardrobe.hair = wardrobe.BrowseHairForHat(BodyPieceDb.piecesDb.hairsDb, browseTo);
        }

        // SetHair redoes the model swap, color and UI text for the index just chosen.
        SetHair(BodyPieceDb.piecesDb.hairsDb[wardrobe.hair]);
    }

    /// <summary>
    /// Hides the old hair through hairRenderer, not CurrentHair, because the wardrobe index changes
    /// next. Stores hair.index directly, unlike the IndexOf lookups in the other setters, so a
    /// piece's index field must equal its position in hairsDb.
    /// </summary>
    public virtual void SetHair(BuyableClothing hair)
    {
        if (hairRenderer) 
            hairRenderer.gameObject.SetActive(false);

        wardrobe.hair = hair.index;

        // Hair without a model clears hairRenderer, so the next SetHair has nothing to hide.
        if (CurrentHair().model)
        {
            CurrentHair().model.SetActive(true);   
            hairRenderer = CurrentHair().model.GetComponent<Renderer>();
            if (CurrentHair().baseTexture)
                hairRenderer.material.SetTexture("_MainTexture", CurrentHair().baseTexture);
        }
        else
            hairRenderer = null;

        // Reapplies the stored hair color to the newly shown model and refreshes the hair label.
        SetHairColor(wardrobe.hairColor);
        
        SetHairUIText();
    }

    /// <summary>
    /// Needs faceRenderer already assigned, since the current face is hidden before the swap.
    /// Female (false) uses face mesh and detail entry 0, male (true) uses entry 1. The face is
    /// shown again at the end.
    /// </summary>
    public virtual void SetFace()
    {
        faceRenderer.gameObject.SetActive(false);

        switch (playerGender)
        {
            case false:
                faceRenderer = BodyPieceDb.piecesDb.faceMeshesDb[0].model.GetComponent<Renderer>();
                faceRenderer.material.SetTexture("_Detail", BodyPieceDb.piecesDb.faceDetailsDb[0].baseTexture);
                break;
            
            case true:
                faceRenderer = BodyPieceDb.piecesDb.faceMeshesDb[1].model.GetComponent<Renderer>();
                faceRenderer.material.SetTexture("_Detail", BodyPieceDb.piecesDb.faceDetailsDb[1].baseTexture);
                break;
        }

        faceRenderer.gameObject.SetActive(true);
    }

    /// <summary>
    /// Eyes have no model; they are two textures on the face material. The textures come from
    /// CurrentEyes, which reads wardrobe.eyes, so BrowseEyes must have moved that index for the
    /// change to show.
    /// </summary>
    public virtual void ChangeEyes(int browseTo)
    {
        wardrobe.BrowseEyes(BodyPieceDb.piecesDb.eyesDb, browseTo);
        faceRenderer.material.SetTexture("_Eyes", CurrentEyes().baseTexture);
        faceRenderer.material.SetTexture("_PupilMask", CurrentEyes().alphaTexture);
        
        SetEyesColor(wardrobe.eyesColor);
        SetEyesUIText();
    }

    /// <summary>
    /// The wardrobe index is the piece's position in eyesDb, so the argument must be an entry of
    /// that list. The textures then go to faceRenderer, which SetFace must have assigned.
    /// </summary>
    public virtual void SetEyes(BuyableClothing eyes)
    {
        wardrobe.eyes = BodyPieceDb.piecesDb.eyesDb.IndexOf(eyes);
        faceRenderer.material.SetTexture("_Eyes", CurrentEyes().baseTexture);
        faceRenderer.material.SetTexture("_PupilMask", CurrentEyes().alphaTexture);

        SetEyesColor(wardrobe.eyesColor);
        SetEyesUIText();
    }

    /// <summary>
    /// Hides the old hat while wardrobe.hat still points at it, then writes the new index, so the
    /// Current* getters switch over. A hat without a model just leaves the previous hatRenderer
    /// reference in place.
    /// </summary>
    public virtual void EquipHat(BuyableClothing piece)
    {
        if (CurrentHat().model)
            CurrentHat().model.SetActive(false);

        wardrobe.hat = BodyPieceDb.piecesDb.hatsDb.IndexOf(piece);

        if (CurrentHat().model)
        {
            CurrentHat().model.SetActive(true);
            hatRenderer = CurrentHat().model.GetComponent<Renderer>();
            print("hat");
            hatRenderer.material.SetTexture("_MainTexture", CurrentHat().baseTexture);
        }

        //Use default hair if none of them are compatible
        if (!CurrentHair().compatibleWithHat && !CurrentHat().compatibleWithHair)
            SetHair(BodyPieceDb.piecesDb.hairsDb[0]);

        // Skin is reapplied after the swap, then the stored hat color is applied to the new model.
        SetSkinColor(wardrobe.skinColor);
        SetHatColor(wardrobe.hatColor);
    }

    /// <summary>
    /// Same hide, reindex, show pattern as EquipHat. The texture goes into the first material if it
    /// has _MainTexture, otherwise into the second material; SetUpperBodyColor keeps writing color
    /// to the first material.
    /// </summary>
    public virtual void EquipUpper(BuyableClothing piece)
    {
        if (CurrentUpper().model)
            CurrentUpper().model.SetActive(false);

        wardrobe.upperBody = BodyPieceDb.piecesDb.upperBodyDb.IndexOf(piece);

        if (CurrentUpper().model)
        {
            CurrentUpper().model.SetActive(true);
            upperRenderer = CurrentUpper().model.GetComponent<Renderer>();
            if (CurrentUpper().baseTexture)
            {
                if (upperRenderer.material.HasProperty("_MainTexture"))
                    upperRenderer.material.SetTexture("_MainTexture", CurrentUpper().baseTexture);
                else
                    upperRenderer.materials[1].SetTexture("_MainTexture", CurrentUpper().baseTexture);
            }
        }

        // Skin is applied after upperRenderer is reassigned, so the new model's second material
        // picks up the skin color.
        SetSkinColor(wardrobe.skinColor);
        SetUpperBodyColor(wardrobe.upperBodyColor);
    }

    /// <summary>
    /// Mirrors EquipUpper, including the fallback to the second material for the texture.
    /// SetLowerBodyColor uses the same fallback for color.
    /// </summary>
    public virtual void EquipLower(BuyableClothing piece)
    {
        if (CurrentLower().model)
            CurrentLower().model.SetActive(false);

        wardrobe.lowerBody = BodyPieceDb.piecesDb.lowerBodyDb.IndexOf(piece);

        if (CurrentLower().model)
        {
            CurrentLower().model.SetActive(true);
            lowerRenderer = CurrentLower().model.GetComponent<Renderer>();
            if (CurrentLower().baseTexture)
            {
                if (lowerRenderer.material.HasProperty("_MainTexture"))
                    lowerRenderer.material.SetTexture("_MainTexture", CurrentLower().baseTexture);
                else
                    lowerRenderer.materials[1].SetTexture("_MainTexture", CurrentLower().baseTexture);
            }
        }

        SetSkinColor(wardrobe.skinColor);
        SetLowerBodyColor(wardrobe.lowerBodyColor);
    }

    /// <summary>
    /// Same pattern. Setting shoesRenderer here is what lets SetSkinColor find a skin material on
    /// the shoe model.
    /// </summary>
    public virtual void EquipShoes(BuyableClothing piece)
    {
        if (CurrentShoes().model)
            CurrentShoes().model.SetActive(false);

        wardrobe.shoes = BodyPieceDb.piecesDb.shoesDb.IndexOf(piece);
        if (CurrentShoes().model)
        {
            CurrentShoes().model.SetActive(true);

            shoesRenderer = CurrentShoes().model.GetComponent<Renderer>();
            if (CurrentShoes().baseTexture)
                CurrentShoes().model.GetComponent<Renderer>().material.SetTexture("_MainTexture", CurrentShoes().baseTexture);
        }

        SetSkinColor(wardrobe.skinColor);
        SetShoesColor(wardrobe.shoesColor);
    }

    /// <summary>
    /// Each case steps through its palette with the same Mathf.Repeat wraparound as ChangeSkin;
    /// hat, upper, lower and shoes share apparelColors. Skin has no case here and goes through
    /// ChangeSkin; other types do nothing.
    /// </summary>
    public virtual void ChangePieceColor(int browseTo, PieceType piece)
    {
        switch(piece)
        {
            case PieceType.EYES:
                if (customizationController.eyeColors.Contains(wardrobe.eyesColor))
                {
                    int index = customizationController.eyeColors.IndexOf(wardrobe.eyesColor);

                    wardrobe.eyesColor = customizationController.eyeColors[
                        (int)Mathf.Repeat(index + browseTo, customizationController.eyeColors.Length)];
                }
                else wardrobe.eyesColor = customizationController.eyeColors[0];

                SetEyesColor(wardrobe.eyesColor);
                break;
            
            case PieceType.HAIR:
                if (customizationController.hairColors.Contains(wardrobe.hairColor))
                {
                    int index = customizationController.hairColors.IndexOf(wardrobe.hairColor);

                    wardrobe.hairColor = customizationController.hairColors[
                        (int)Mathf.Repeat(index + browseTo, customizationController.hairColors.Length)];
                }
                else wardrobe.hairColor = customizationController.hairColors[0];

                SetHairColor(wardrobe.hairColor);
                break;
            
            case PieceType.HAT:
                if (customizationController.apparelColors.Contains(wardrobe.hatColor))
                {
                    int index = customizationController.apparelColors.IndexOf(wardrobe.hatColor);

                    wardrobe.hatColor = customizationController.apparelColors[
                        (int)Mathf.Repeat(index + browseTo, customizationController.apparelColors.Length)];
                }
                else wardrobe.hatColor = customizationController.apparelColors[0];

                SetHatColor(wardrobe.hatColor);
                break;

            case PieceType.UPPER_BODY:
                if (customizationController.apparelColors.Contains(wardrobe.upperBodyColor))
                {
                    int index = customizationController.apparelColors.IndexOf(wardrobe.upperBodyColor);

                    wardrobe.upperBodyColor = customizationController.apparelColors[
                        (int)Mathf.Repeat(index + browseTo, customizationController.apparelColors.Length)];
                }
                else wardrobe.upperBodyColor = customizationController.apparelColors[0];

                SetUpperBodyColor(wardrobe.upperBodyColor);
                break;

            case PieceType.LOWER_BODY:
                if (customizationController.apparelColors.Contains(wardrobe.lowerBodyColor))
                {
                    int index = customizationController.apparelColors.IndexOf(wardrobe.lowerBodyColor);

                    wardrobe.lowerBodyColor = customizationController.apparelColors[
                        (int)Mathf.Repeat(index + browseTo, customizationController.apparelColors.Length)];
                }
                else wardrobe.lowerBodyColor = customizationController.apparelColors[0];

                SetLowerBodyColor(wardrobe.lowerBodyColor);
                break;
            
            case PieceType.SHOES:
                if (customizationController.apparelColors.Contains(wardrobe.shoesColor))
                {
                    int index = customizationController.apparelColors.IndexOf(wardrobe.shoesColor);

                    wardrobe.shoesColor = customizationController.apparelColors[
                        (int)Mathf.Repeat(index + browseTo, customizationController.apparelColors.Length)];
                }
                else wardrobe.shoesColor = customizationController.apparelColors[0];

                SetShoesColor(wardrobe.shoesColor);
                break;
        }
    }

    /// <summary>
    /// The face always gets the skin color. Upper and lower renderers get it only in a second
    /// material. For shoes, the first of the first two materials whose name contains
    /// "character_face_skin_mat" receives it.
    /// </summary>
    public virtual void SetSkinColor(Color skinColor)
    {
        faceRenderer.material.SetColor("_SkinColor", skinColor);
        
        //Upperbody doesn't always have a second material
        if (upperRenderer && upperRenderer.materials.Length > 1)
            upperRenderer.materials[1].SetColor("_SkinColor", skinColor);

        //Same happens for Lowerbody
        if (lowerRenderer && lowerRenderer.materials.Length > 1)
            lowerRenderer.materials[1].SetColor("_SkinColor", skinColor);

        if(shoesRenderer)
        {
            if (shoesRenderer.materials[0].name.Contains("character_face_skin_mat"))
                shoesRenderer.materials[0].SetColor("_SkinColor", skinColor);
            
            else if (shoesRenderer.materials.Length > 1 && //Same here
                     shoesRenderer.materials[1].name.Contains("character_face_skin_mat"))
                    shoesRenderer.materials[1].SetColor("_SkinColor", skinColor);
        }

        // The controller and swatch are checked with Unity's bool test, so skin can be applied
        // with no UI present.
        if (customizationController && customizationController.skinColorImage)
            customizationController.skinColorImage.color = skinColor;

        // Writing to the wardrobe last means RefreshSkinColor and later Equip* calls reuse this
        // color.
        wardrobe.skinColor = skinColor;
    }
    
    public virtual void RefreshSkinColor()
    {
        SetSkinColor(wardrobe.skinColor);
    }

    // Changes the hair color of the current hair and updates wardrobe
    public virtual void SetHairColor(Color color)
    {
        // Takes the renderer from the current hair model rather than hairRenderer. Hair without a
        // model only updates the swatch and wardrobe.
        if (CurrentHair().model)
            CurrentHair().model.GetComponent<Renderer>().material.SetColor("_MainColor", color);

        if (customizationController && customizationController.hairColorImage)
            customizationController.hairColorImage.color = color;

        wardrobe.hairColor = color;
    }

    // Changes the hat color of the current hat and updates wardrobe
    public virtual void SetHatColor(Color color)
    {
        // Unlike hair, eyes and skin, no swatch is updated here; PickColor and the Create*Items
        // methods set currentColorImage for apparel.
        if (CurrentHat().model)
            CurrentHat().model.GetComponent<Renderer>().material.SetColor("_MainColor", color);

        wardrobe.hatColor = color;
    }

    //Changes the eye color of the face and updates wardrobe
    public virtual void SetEyesColor(Color color)
    {
        // Depends on faceRenderer being assigned, because unlike the other color setters it has no
        // null test.
        faceRenderer.material.SetColor("_EyeColor", color);

        if (customizationController && customizationController.eyesColorImage)
            customizationController.eyesColorImage.color = color;

        wardrobe.eyesColor = color;
    }

    //Changes the upperbody color of the model and updates wardrobe
    public virtual void SetUpperBodyColor(Color color)
    {
        if (CurrentUpper().model)
            CurrentUpper().model.GetComponent<Renderer>().material.SetColor("_MainColor", color);

        wardrobe.upperBodyColor = color;
    }

    //Changes the lowerbody model color and updates wardrobe
    public virtual void SetLowerBodyColor(Color color)
    {
        // Writes color to the first material if it has _MainColor, otherwise to the second,
        // matching the texture rule in EquipLower.
        if (CurrentLower().model)
        {
            if (CurrentLower().model.GetComponent<Renderer>().material.HasProperty("_MainColor"))
                 CurrentLower().model.GetComponent<Renderer>().material.SetColor("_MainColor", color);
            else CurrentLower().model.GetComponent<Renderer>().materials[1].SetColor("_MainColor", color);
        }
            
        wardrobe.lowerBodyColor = color;
    }

    //Changes the current shoes color and updates wardrobe
    public virtual void SetShoesColor(Color color)
    {
        // When neither material slot applies, the model keeps its color, but the wardrobe still
        // stores the new value.
        if(CurrentShoes().model)
        {
            if (CurrentShoes().model.GetComponent<Renderer>().material.HasProperty("_MainColor"))
                CurrentShoes().model.GetComponent<Renderer>().material.SetColor("_MainColor", color);
            else if (CurrentShoes().model.GetComponent<Renderer>().materials.Length > 1)
                CurrentShoes().model.GetComponent<Renderer>().materials[1].SetColor("_MainColor", color);
        }
        
        wardrobe.shoesColor = color;
        // Reapplies skin through SetSkinColor, which also recolors a skin material on the shoes,
        // after the shoe color is set.
        RefreshSkinColor();
    }

    /// <summary>
    /// Keys must match these strings exactly; any other string changes nothing. The selected color
    /// and type are set before the boxes, because CreateColorBoxes compares the palette with
    /// selectedColor and PickColor branches on selectedPieceType.
    /// </summary>
    public virtual void InstantiateColorBoxes(string colorsOf)
    {
        switch (colorsOf)
        {
            case "Skin":
                customizationController.selectedColor = wardrobe.skinColor;
                customizationController.selectedPieceType = PieceType.SKIN;
                CreateColorBoxes(customizationController.skinColors);
                break;

            case "Eyes":
                customizationController.selectedColor = wardrobe.eyesColor;
                customizationController.selectedPieceType = PieceType.EYES;
                CreateColorBoxes(customizationController.eyeColors);
                break;

            case "Hair":
                customizationController.selectedColor = wardrobe.hairColor;
                customizationController.selectedPieceType = PieceType.HAIR;
                CreateColorBoxes(customizationController.hairColors);
                break;
            
            case "Hat":
                customizationController.selectedColor = wardrobe.hatColor;
                customizationController.selectedPieceType = PieceType.HAT;
                CreateColorBoxes(customizationController.apparelColors);
                break;

            case "Upper Body":
                customizationController.selectedColor = wardrobe.upperBodyColor;
                customizationController.selectedPieceType = PieceType.UPPER_BODY;
                CreateColorBoxes(customizationController.apparelColors);
                break;
            
            case "Lower Body":
                customizationController.selectedColor = wardrobe.lowerBodyColor;
                customizationController.selectedPieceType = PieceType.LOWER_BODY;
                CreateColorBoxes(customizationController.apparelColors);
                break;
            
            case "Shoes":
                customizationController.selectedColor = wardrobe.shoesColor;
                customizationController.selectedPieceType = PieceType.SHOES;
                CreateColorBoxes(customizationController.apparelColors);
                break;
        }
    }

    /// <summary>
    /// Only adds boxes, one per palette entry, taken from the pool or newly made. Boxes already
    /// shown stay unless DestroyColorBoxes ran first. Parenting with worldPositionStays false keeps
    /// layout-relative placement under colorBoxesParent.
    /// </summary>
    public virtual void CreateColorBoxes(Color[] colors)
    {
        int i = 0;
        for (int len = colors.Length; i < len; ++i)
        {
            GameObject newBox = CreateColorBox();
            newBox.transform.SetParent(customizationController.colorBoxesParent, false);
            var group = customizationController.colorBoxesParent.GetComponent<ToggleGroup>();
            newBox.GetComponent<ColorBox>().SetColorBox(colors[i], group);
        }
        
        // A selected color outside the palette, such as a saved custom color, is shown in the
        // separate custom toggle and switched on. Otherwise that toggle is hidden, reset to white
        // and switched off.
        if (!colors.Contains(customizationController.selectedColor))
        {
            customizationController.customColorBoxToggle.gameObject.SetActive(true);
            customizationController.customColorBoxToggle.gameObject.GetComponent<Image>().color = customizationController.selectedColor;
            customizationController.customColorBoxToggle.isOn = true;
        }
        else
        {
            customizationController.customColorBoxToggle.gameObject.SetActive(false);
            customizationController.customColorBoxToggle.gameObject.GetComponent<Image>().color = new Color(1, 1, 1, 1);
            customizationController.customColorBoxToggle.isOn = false;
        }
    }

    /// <summary>
    /// Reuses the first pooled box (reactivated and removed from the pool) before making a new one
    /// from colorBoxPrefab. Parenting is left to the caller.
    /// </summary>
    public virtual GameObject CreateColorBox()
    {
        GameObject currentBox = null;
        if (customizationController.colorBoxesPool != null && customizationController.colorBoxesPool.Count > 0)
        {
            customizationController.colorBoxesPool[0].SetActive(true);
            currentBox = customizationController.colorBoxesPool[0];
            customizationController.colorBoxesPool.RemoveAt(0);
        }
        else
        {
            currentBox = Instantiate(customizationController.colorBoxPrefab);
        }
        return currentBox;
    }
    
    /// <summary>
    /// Rebuilds the pool from scratch out of every child except "Custom Color Box", deactivating
    /// each. Pooled boxes stay parented, so the next call collects them again and nothing is pooled
    /// twice.
    /// </summary>
    public virtual void DestroyColorBoxes()
    {
        customizationController.colorBoxesPool = new List<GameObject>();

        foreach(Transform child in customizationController.colorBoxesParent)
        {
            if (child.gameObject.name != "Custom Color Box")
            {
                child.gameObject.SetActive(false);
                customizationController.colorBoxesPool.Add(child.gameObject);
            }
        }
    }

    /// <summary>
    /// Applies the selected color to the slot chosen by InstantiateColorBoxes. Skin, eyes and hair
    /// update their swatches inside their setters; apparel slots update currentColorImage here.
    /// </summary>
    public virtual void PickColor()
    {
        switch(customizationController.selectedPieceType)
        {
            case PieceType.SKIN:
                SetSkinColor(customizationController.selectedColor);
                break;

            case PieceType.EYES:
                SetEyesColor(customizationController.selectedColor);
                break;

            case PieceType.HAIR:
                SetHairColor(customizationController.selectedColor);
                break;

            case PieceType.HAT:
                SetHatColor(customizationController.selectedColor);
                customizationController.currentColorImage.color = wardrobe.hatColor;
                break;

            case PieceType.UPPER_BODY:
                SetUpperBodyColor(customizationController.selectedColor);
                customizationController.currentColorImage.color = wardrobe.upperBodyColor;
                break;
            
            case PieceType.LOWER_BODY:
                SetLowerBodyColor(customizationController.selectedColor);
                customizationController.currentColorImage.color = wardrobe.lowerBodyColor;
                break;
            
            case PieceType.SHOES:
                SetShoesColor(customizationController.selectedColor);
                customizationController.currentColorImage.color = wardrobe.shoesColor;
                break;
        }
    }
    
    /// <summary>
    /// Copies the name field's current text; nothing else reads it in this class.
    /// </summary>
    public virtual void SetPlayerName()
    {
        playerName = customizationController.playerNameText.text;
    }

    /// <summary>
    /// The bool form stores the value directly; true is male.
    /// </summary>
    public virtual void SetPlayerGender(bool gender)
    {
        playerGender = gender;
        wardrobe.SetPlayerGender(gender);
    }

    /// <summary>
    /// Maps FEMALE to false and MALE to true. Any other value, such as UNISEX, falls through to
    /// false.
    /// </summary>
    public virtual void SetPlayerGender(Gender gender)
    {
        bool tempGender = false;
        switch(gender)
        {
            case Gender.FEMALE:
                tempGender = false;
                break;
            case Gender.MALE:
                tempGender = true;
                break;
        }
        playerGender = tempGender;
        wardrobe.SetPlayerGender(tempGender);
    }

    /// <summary>
    /// Switching gender resets the whole outfit to that gender's defaults, dropping earlier piece
    /// choices but keeping stored colors.
    /// </summary>
    public virtual void ChangeGender(bool gender)
    {
        SetPlayerGender(gender);
        SetDefaultOutfit();
    }
    
    public virtual void SelectSeason(int season)
    {
        // The slider or button value is cast straight to Season with no range check.
        customizationController.selectedSeason = (Season)season;

    }

    public virtual void SelectDay(int day)
    {
        customizationController.selectedDay = day;
    }

    /// <summary>
    /// seasonNames is indexed by the Season value, with slot 0 as "None". For example, day 12 with
    /// season 1 shows "12 / " followed by the Spring entry. Values outside 0–4 throw.
    /// </summary>
    public virtual void CommitBirthdateSelection()
    {
        playerBirthday = new GameDate(customizationController.selectedDay, customizationController.selectedSeason);
        string[] seasonNames = new string[]{"None", "<color=#8dc63f>Spring</color>", "<color=#197b30>Summer</color>",
                                        "<color=#f26522>Autumn</color>", "<color=#7accc8>Winter</color>"};

        customizationController.playerBirthdateText.text = 
        
        string.Format("{0} / {1}", customizationController.selectedDay.ToString(), seasonNames[(int)customizationController.selectedSeason]);
    }

    /// <summary>
    /// Shows the current hair piece's name when the controller and its label exist.
    /// </summary>
    public virtual void SetHairUIText()
    {
        if(customizationController && customizationController.hairIdText)
            customizationController.hairIdText.text = CurrentHair().name;
    }

    public virtual void SetEyesUIText()
    {
        if(customizationController && customizationController.eyesIdText)
            customizationController.eyesIdText.text = CurrentEyes().name;
    }

    /// <summary>
    /// The apparel screen always opens on the hat tab.
    /// </summary>
    public virtual void SetUIForApparel()
    {
        CreateHatItems(true);
    }

    /// <summary>
    /// Acts only when enabled is true, so switching the toggle off does nothing. Tab 3 marks the
    /// hat tab for EquipPiece, UnequipPiece and the unequip button rules.
    /// </summary>
    public virtual void CreateHatItems(bool enabled)
    {
        if(enabled)
        {
            customizationController.currentColorImage.color = wardrobe.hatColor;
            customizationController.selectedPieceType = PieceType.HAT;
            CreateItemBoxes(wardrobe.hats, PieceType.HAT);
            customizationController.currentApparelTab = 3;
        }
    }

    /// <summary>
    /// Same as CreateHatItems for upper body, tab 0.
    /// </summary>
    public virtual void CreateUpperBodyItems(bool enabled)
    {
        if(enabled)
        {
            customizationController.currentColorImage.color = wardrobe.upperBodyColor;
            customizationController.selectedPieceType = PieceType.UPPER_BODY;
            CreateItemBoxes(wardrobe.upperBodies, PieceType.UPPER_BODY);
            customizationController.currentApparelTab = 0;
        }
    }
    
    /// <summary>
    /// Same for lower body, tab 1.
    /// </summary>
    public virtual void CreateLowerBodyItems(bool enabled)
    {
        if(enabled)
        {
            customizationController.currentColorImage.color = wardrobe.lowerBodyColor;
            customizationController.selectedPieceType = PieceType.LOWER_BODY;
            CreateItemBoxes(wardrobe.lowerBodies, PieceType.LOWER_BODY);
            customizationController.currentApparelTab = 1;
        }
    }
    
    /// <summary>
    /// Same for shoes, tab 2.
    /// </summary>
    public virtual void CreateShoesItems(bool enabled)
    {
        if(enabled)
        {
            customizationController.currentColorImage.color = wardrobe.shoesColor;
            customizationController.selectedPieceType = PieceType.SHOES;
            CreateItemBoxes(wardrobe.shoesList, PieceType.SHOES);
            customizationController.currentApparelTab = 2;
        }
    }

    /// <summary>
    /// Recycles all current boxes first, then adds one box per owned index in the wardrobe list,
    /// flagged if it matches the equipped index. Pieces whose gender does not match are skipped.
    /// Selection and both buttons are cleared afterwards, so the player must pick a box again.
    /// </summary>
    public virtual void CreateItemBoxes(List<int> items, PieceType type)
    {
        DestroyItemBoxes();

        bool equiped = false;
        foreach (int item in items)
        {
            switch(type)
            {
                case PieceType.HAT:
                    equiped = item == wardrobe.hat;
                    if (IsPieceGenderCompatible(BodyPieceDb.piecesDb.hatsDb[item]))
                    {
                        CreateItemBox(BodyPieceDb.piecesDb.hatsDb[item], equiped);
                    }
                    break;

                case PieceType.UPPER_BODY:
                    equiped = item == wardrobe.upperBody;
                    if (IsPieceGenderCompatible(BodyPieceDb.piecesDb.upperBodyDb[item]))
                    {
                        CreateItemBox(BodyPieceDb.piecesDb.upperBodyDb[item], equiped);
                    }
                    break;
                
                case PieceType.LOWER_BODY:
                    equiped = item == wardrobe.lowerBody;
                    if (IsPieceGenderCompatible(BodyPieceDb.piecesDb.lowerBodyDb[item]))
                    {
                        CreateItemBox(BodyPieceDb.piecesDb.lowerBodyDb[item], equiped);
                    }
                    break;
                
                case PieceType.SHOES:
                    equiped = item == wardrobe.shoes;
                    if (IsPieceGenderCompatible(BodyPieceDb.piecesDb.shoesDb[item]))
                    {
                        CreateItemBox(BodyPieceDb.piecesDb.shoesDb[item], equiped);
                    }
                    break;
            }
        }
        customizationController.selectedPiece = null;
        customizationController.equipButton.SetActive(false);
        customizationController.unequipButton.SetActive(false);
    }

    /// <summary>
    /// A pooled box is configured before it is activated and removed from the pool. A new box from
    /// pieceBoxPrefab is configured only if it carries an ItemBox.
    /// </summary>
    public virtual void CreateItemBox(BuyableClothing piece, bool isEquiped)
    {
        if(customizationController.pieceBoxesPool != null && customizationController.pieceBoxesPool.Count > 0)
        {
            //Set Pool items
            GameObject recycledBox = customizationController.pieceBoxesPool[0];
            ItemBox itemBox = recycledBox.GetComponent<ItemBox>();
            itemBox.SetPieceBox(piece, isEquiped, customizationController.pieceBoxesParent);
            recycledBox.SetActive(true);
            customizationController.pieceBoxesPool.RemoveAt(0);
        }
        else
        {
            //Instantiate and set items 
            GameObject currentBox = Instantiate(customizationController.pieceBoxPrefab);
            ItemBox itemBox = currentBox.GetComponent<ItemBox>();
            if (itemBox)
                itemBox.SetPieceBox(piece, isEquiped, customizationController.pieceBoxesParent);
        }
    }

    /// <summary>
    /// Every child goes into a fresh pool, deactivated, with its toggle taken out of its group and
    /// switched off. Recycled boxes therefore start unselected and outside any group. Each child
    /// must have a Toggle.
    /// </summary>
    public virtual void DestroyItemBoxes()
    {
        customizationController.pieceBoxesPool = new List<GameObject>();
        foreach (Transform child in customizationController.pieceBoxesParent)
        {
            customizationController.pieceBoxesPool.Add(child.gameObject);
            child.gameObject.SetActive(false);

            child.gameObject.GetComponent<Toggle>().group = null;
            child.gameObject.GetComponent<Toggle>().isOn = false;
        }
    }

    /// <summary>
    /// Maps the tab number to the InstantiateColorBoxes key: 0 upper, 1 lower, 2 shoes, 3 hat.
    /// Other values do nothing.
    /// </summary>
    public virtual void InstantiateColorBoxesForApparel()
    {
        switch(customizationController.currentApparelTab)
        {
            case 0:
                InstantiateColorBoxes("Upper Body");
                break;
            case 1:
                InstantiateColorBoxes("Lower Body");
                break;
            case 2:
                InstantiateColorBoxes("Shoes");
                break;
            case 3:
                InstantiateColorBoxes("Hat");
                break;
        }
    }

    /// <summary>
    /// Records the piece as the selection for EquipPiece and PickColor. Unequip is offered only on
    /// the shoes and hat tabs, the only ones UnequipPiece handles. Equip is offered when the piece
    /// is not worn.
    /// </summary>
    public virtual void SelectPiece(BuyableClothing piece)
    {
        bool isEquiped = IsPieceEquiped(piece);

        customizationController.selectedPiece = piece;
        customizationController.selectedPieceType = piece.type;
        customizationController.selectedPieceDbIndex = piece.index; 

        customizationController.unequipButton.SetActive(isEquiped && (customizationController.currentApparelTab == 3 ||customizationController.currentApparelTab == 2)); 
        customizationController.equipButton.SetActive(!isEquiped);
        customizationController.changeColorBox.SetActive(true);
    }

    /// <summary>
    /// Visits every child, including deactivated pooled boxes, so each child must carry an ItemBox
    /// with a piece set.
    /// </summary>
    public virtual void CheckWhichIsEquiped()
    {
        foreach (Transform child in (customizationController.pieceBoxesParent))
        {
            ItemBox itemBox = child.GetComponent<ItemBox>();
            itemBox.SetEquipedIcon(IsPieceEquiped(itemBox.clothingPiece));
        }
    }

    /// <summary>
    /// The piece's gender is matched against playerGender, where true means male (see
    /// SetPlayerGender(Gender)). FEMALE pieces pass only when
    /// playerGender is false and MALE pieces only when it is true. UNISEX pieces always pass.
    /// </summary>
    public virtual bool IsPieceGenderCompatible(BuyableClothing piece)
    {
        bool male = true;
        return (piece.gender == Gender.UNISEX || 
                (piece.gender == Gender.FEMALE && playerGender == !male) ||
                (piece.gender == Gender.MALE && playerGender == male) );
    }

    /// <summary>
    /// Looks for the first switched-on box whose piece is not worn. If there is one, only Equip
    /// shows. Otherwise Unequip shows on the shoes and hat tabs, including when no box is switched
    /// on.
    /// </summary>
    public virtual void IsEquipedPieceSelected()
    {
        bool isLookingAtUnequipedPiece = false;
        foreach (Transform child in (customizationController.pieceBoxesParent))
        {
            var toggle = child.GetComponent<Toggle>();
            var itemBox = child.GetComponent<ItemBox>();
            if(toggle.isOn && !IsPieceEquiped(itemBox.clothingPiece))
            {
                isLookingAtUnequipedPiece = true;
                break;
            }
        }
        
        customizationController.unequipButton.SetActive(!isLookingAtUnequipedPiece && 
            (customizationController.currentApparelTab == 3 || customizationController.currentApparelTab == 2));   //0 is upper, 1 lower, 2 shoes, 3 hat;
        customizationController.equipButton.SetActive(isLookingAtUnequipedPiece);
    }

    /// <summary>
    /// Compares the piece's position in its list with the wardrobe index. Skin, eyes and hair types
    /// stay false.
    /// </summary>
    public virtual bool IsPieceEquiped(BuyableClothing piece)
    {
        bool status = false;
        switch(piece.type)
        {
            case PieceType.HAT:
                status = BodyPieceDb.piecesDb.hatsDb.IndexOf(piece) == wardrobe.hat;
                break;

            case PieceType.UPPER_BODY:
                status = BodyPieceDb.piecesDb.upperBodyDb.IndexOf(piece) == wardrobe.upperBody;
                break;
            
            case PieceType.LOWER_BODY:
                status = BodyPieceDb.piecesDb.lowerBodyDb.IndexOf(piece) == wardrobe.lowerBody;
                break;

            case PieceType.SHOES:
                status = BodyPieceDb.piecesDb.shoesDb.IndexOf(piece) == wardrobe.shoes;
                break;
        }
        return status;
    }

    /// <summary>
    /// Equips the selection for the current tab, then refreshes icons and buttons. That refresh has
    /// to follow the equip, because it reads the updated wardrobe indices.
    /// </summary>
    public virtual void EquipPiece()
    {
        switch(customizationController.currentApparelTab)
        {
            case 0:
                EquipUpper(customizationController.selectedPiece);
                break;
            case 1:
                EquipLower(customizationController.selectedPiece);
                break;
            case 2:
                EquipShoes(customizationController.selectedPiece);
                break;
            case 3:
                EquipHat(customizationController.selectedPiece);
                break;
        }
        CheckWhichIsEquiped();
        IsEquipedPieceSelected();
    }
    
    /// <summary>
    /// Unequipping means equipping entry 0 of the shoes or hat list. On other tabs only the icons
    /// and buttons refresh.
    /// </summary>
    public virtual void UnequipPiece()
    {
        switch(customizationController.currentApparelTab)
        {
            case 2:
                EquipShoes(BodyPieceDb.piecesDb.shoesDb[0]);
                break;
            case 3:
                EquipHat(BodyPieceDb.piecesDb.hatsDb[0]);
                break;
        }
        CheckWhichIsEquiped();
        IsEquipedPieceSelected();
    }

    public virtual void FinishPlayerCreation()
    {
        // Starts the scene change as a coroutine so it can wait for the load to finish.
        StartCoroutine_Auto(LoadPlayerHouse());
    }


    /// <summary>
    /// Polls each frame until the house scene reports as loaded. Then it blacks out the screen,
    /// switches components to gameplay and moves the player to the drop point with locomotion off.
    /// SetPlayerForGameplay disables this component, but Unity keeps coroutines running on a
    /// disabled MonoBehaviour, so the remaining steps still run.
    /// </summary>
    public virtual IEnumerator LoadPlayerHouse()
    {
        Application.LoadLevel("01_PlayerHouse");
        while (Application.loadedLevelName != "01_PlayerHouse")
            yield return null;

        UIController.single.fadeInOut.BlackScreen();
        SetPlayerForGameplay();
        playerController.TogglePlayerLocomotion(false);
        playerController.MoveToDropPoint();
        // StartCoroutine returns at the fade's first yield, so locomotion is turned back on in
        // this same frame while the fade-in continues on its own.
        StartCoroutine_Auto(UIController.single.fadeInOut.FadeIn(0.5f));
        playerController.TogglePlayerLocomotion(true);
    }

    /// <summary>
    /// Enables this component and Persistence and disables the gameplay components, so input and
    /// game systems stay off while customizing. Each listed component must exist on this
    /// GameObject.
    /// </summary>
    public virtual void SetPlayerForCustomization()
    {
        GetComponent<CharacterCustomization>().enabled = true;
        GetComponent<Persistence>().enabled = true;
        GetComponent<PlayerController>().enabled = false;
        GetComponent<PlayerAction>().enabled = false;
        GetComponent<PlayerInventory>().enabled = false;
        GetComponent<ToolsController>().enabled = false;
        GetComponent<StorageManager>().enabled = false;
        GetComponent<LabelManager>().enabled = false;
        GetComponent<BuildingManager>().enabled = false;
        GetComponent<RelationshipManager>().enabled = false;
        GetComponent<AnimalManager>().enabled = false;
    }

    /// <summary>
    /// The reverse of SetPlayerForCustomization: Persistence stays on in both modes, and this
    /// component is the one turned off, last.
    /// </summary>
    public virtual void SetPlayerForGameplay()
    {
        GetComponent<PlayerController>().enabled = true;
        GetComponent<PlayerAction>().enabled = true;
        GetComponent<Persistence>().enabled = true;
        GetComponent<PlayerInventory>().enabled = true;
        GetComponent<ToolsController>().enabled = true;
        GetComponent<StorageManager>().enabled = true;
        GetComponent<LabelManager>().enabled = true;
        GetComponent<BuildingManager>().enabled = true;
        GetComponent<RelationshipManager>().enabled = true;
        GetComponent<AnimalManager>().enabled = true;
        GetComponent<CharacterCustomization>().enabled = false;
    }
}
