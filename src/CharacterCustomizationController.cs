/*
 * Runs the character creation screen. It tracks a color being previewed for one wardrobe piece,
 * swaps between the editing layout and the finish prompt, and plays the closing sequence. Each
 * color method first writes selectedColor and then calls CharacterCustomization.single.PickColor,
 * so selectedColor must be set before each of those calls. originalPieceColor holds the color to
 * restore on cancel, and editingColor holds a checkpoint inside a preview. Finishing is a chain of
 * coroutines: the prompt hides, the player poses while the name is typed out, and after 0.7
 * seconds the moment is shared through AchievementSystem. LoadPlayerHouseLevel waits until that
 * sharing stops processing before it ends creation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic; 

public class CharacterCustomizationController : MonoBehaviour
{
	/// <summary>
	/// Set by the first Awake to run; any later copy destroys its own GameObject.
	/// </summary>
	public static CharacterCustomizationController instance;

	public CharacterCustomization characterCustomization;
	 /// <summary>
	 /// Cached in Start from the CharacterCustomization singleton's wardrobe, so it is null before
	 /// Start runs.
	 /// </summary>
	 Wardrobe playerWardrobe;
	public Transform playerTransform;
	
	[Header("	Others:")]
	public Animator customizationWindowAnim;
	public Animator finishCustomizationPromptAnim;
	public GameObject finishCreationButton;
	public UnityEngine.UI.Text playerNameBigText;
	public GameObject rotateCharacterButtons;

	[Header("	Default Colors:")]
	public Color[] skinColors;
	public Color[] hairColors;
	public Color[] eyeColors;
	public Color[] apparelColors;
	
	[Header("	UI Properties:")]
	public int currentCategory;
	public BuyableClothing selectedPiece;
	public int selectedPieceDbIndex;
	public PieceType selectedPieceType;

    [Header("	Color Preview and Selection")]
    public Color originalPieceColor;
    public Color editingColor;
    public Color selectedColor;
    /// <summary>
    /// While true, further calls to SelectAndPreviewColor leave originalPieceColor alone, so a
    /// cancel restores the color from before the first preview.
    /// </summary>
    public bool previewing;

    [Header( "	UI Color Stuff:" )]
    public Transform colorBoxesParent;
    public GameObject colorBoxPrefab;
    public UnityEngine.UI.Toggle customColorBoxToggle;
    public List<GameObject> colorBoxesPool = new List<GameObject>();

    [Header( "	Info:" )]
    public UnityEngine.UI.Text playerNameText;
    public UnityEngine.UI.Text playerBirthdateText;
    public int selectedDay = 1;
    public Season selectedSeason = Season.SPRING;

    [Header( "	Physic:" )]
    public UnityEngine.UI.Image skinColorImage;
    public UnityEngine.UI.Image hairColorImage;
    public UnityEngine.UI.Text hairIdText;
    public UnityEngine.UI.Image eyesColorImage;
    public UnityEngine.UI.Text eyesIdText;

    [Header( "	Clothing:" )]
    public GameObject unequipButton;
    public GameObject equipButton;
    public GameObject changeColorBox;
    public UnityEngine.UI.Image currentColorImage;
    public int currentApparelTab;
    public Transform pieceBoxesParent;
    public GameObject pieceBoxPrefab;
    public List<GameObject> pieceBoxesPool = new List<GameObject>();
	
	public void Awake()
	{
		if( !instance )
			instance = this;
		else
		{
			Destroy( gameObject );
			return;
		}

		// Only the surviving instance gets here, because a duplicate returns above.
		PlaySound.audioSource = GetComponent<AudioSource>();
	}

	public void Start()
	{
		// Read in Start, which Unity calls after every Awake in the scene has run.
		characterCustomization = CharacterCustomization.single;
		playerWardrobe = characterCustomization.wardrobe;
	}

	public void Update()
	{
	}

	public void SelectAndPreviewColor( Color color )
	{
		// Only the first preview of a session records the original color, taken from the UI
		// swatch. For example, if the swatch shows red and the user previews blue and then green,
		// SetOriginalColor brings back red.
		if( !previewing )
		{
			previewing = true;
		
			selectedColor = color;
			originalPieceColor = currentColorImage.color;
		}

		else
			selectedColor = color;

		// PickColor is always called right after selectedColor is written, here and in
		// SetOriginalColor and BackToSelectedColor.
		CharacterCustomization.single.PickColor();
	}

	/// <summary>
	/// Unlike SelectAndPreviewColor, this reads the original color from the wardrobe field that
	/// matches selectedPieceType and overwrites it even if a preview is already running. A type
	/// with no case leaves originalPieceColor as it was.
	/// </summary>
	public void PreviewColorForPieceType()
	{
		previewing = true;

		switch( selectedPieceType ){
			case PieceType.SKIN       : originalPieceColor = characterCustomization.wardrobe.skinColor; break;
			case PieceType.HAIR       : originalPieceColor = characterCustomization.wardrobe.hairColor; break;
			case PieceType.EYES       : originalPieceColor = characterCustomization.wardrobe.eyesColor; break;
			case PieceType.HAT        : originalPieceColor = characterCustomization.wardrobe.hatColor; break;
			case PieceType.UPPER_BODY : originalPieceColor = characterCustomization.wardrobe.upperBodyColor; break;
			case PieceType.LOWER_BODY : originalPieceColor = characterCustomization.wardrobe.lowerBodyColor; break; 
			case PieceType.SHOES      : originalPieceColor = characterCustomization.wardrobe.shoesColor; break;
		}
	}

    public void SetOriginalColor()
    {
        // Ends the preview so the next SelectAndPreviewColor records a fresh original.
        previewing = false;

        selectedColor = originalPieceColor;
        CharacterCustomization.single.PickColor();
    }

	/// <summary>
	/// Saves a checkpoint that BackToSelectedColor returns to without ending the preview.
	/// </summary>
	public void SetEditingColor()
	{
		editingColor = selectedColor;
	}

	public void BackToSelectedColor()
	{
		selectedColor = editingColor;
		CharacterCustomization.single.PickColor();
	}

	public void ShowFinishCustomizationPrompt()
	{
        rotateCharacterButtons.SetActive( false );

        // Uses the same pose as SetPlayerForPhoto. Only the Y angle changes, and X and Z are kept.
        playerTransform.position = new Vector3( -0.04f, -0.18f, -6.8f );
        playerTransform.eulerAngles = new Vector3( playerTransform.eulerAngles.x, 180, playerTransform.eulerAngles.z );

        finishCreationButton.SetActive( false );

		// Both "Show" bools are always set as an opposite pair, here and in
		// DefaultCharacterCreationScreen, so only one panel is shown at a time.
		customizationWindowAnim.SetBool( "Show", false );
		finishCustomizationPromptAnim.SetBool( "Show", true );
	}

	public void DefaultCharacterCreationScreen()
	{
        rotateCharacterButtons.SetActive( true );

        // Puts back the editing position and the 156.5 degree facing that
        // ShowFinishCustomizationPrompt replaced.
        playerTransform.position = new Vector3( -1.3f, 0.1f, -7.24f );
        playerTransform.eulerAngles = new Vector3( playerTransform.eulerAngles.x, 156.5f, playerTransform.eulerAngles.z );

        finishCreationButton.SetActive( true );

        customizationWindowAnim.SetBool( "Show", true );
        finishCustomizationPromptAnim.SetBool( "Show", false );
    }

	public void FinishCharacterCreation()
	{
        StartCoroutine( FinishCharacterCreationCoroutine() );
	}

    public IEnumerator FinishCharacterCreationCoroutine()
    {
        finishCustomizationPromptAnim.SetBool( "Show", false );

        // Yielding on the nested coroutine waits until the whole name is typed before the 0.7
        // second pause begins.
        yield return StartCoroutine( SetPlayerForPhoto() );

        yield return new WaitForSeconds( 0.7f );

        // This is not awaited; LoadPlayerHouseLevelCoroutine polls isProcessing instead.
        StartCoroutine( AchievementSystem.single.AutoShareMoment( "You created your character!" ) );
    }

    public void LoadPlayerHouseLevel()
    {
        StartCoroutine( LoadPlayerHouseLevelCoroutine() );
    }

    public IEnumerator LoadPlayerHouseLevelCoroutine()
    {
        while( AchievementSystem.single.isProcessing )
            yield return null;

        // The photo pose is cleared before FinishPlayerCreation runs.
        CharacterCustomization.single.anim.SetBool( "Pose For Photo", false );
        CharacterCustomization.single.FinishPlayerCreation();
    }

    public IEnumerator SetPlayerForPhoto()
    {
        playerTransform.position = new Vector3( -0.04f, -0.18f, -6.8f );
        playerTransform.eulerAngles = new Vector3( playerTransform.eulerAngles.x, 180, playerTransform.eulerAngles.z );

        playerNameBigText.gameObject.SetActive( true );
        CharacterCustomization.single.anim.SetBool( "Pose For Photo", true );

        // Adds one character every 0.2 seconds onto whatever text is already there, so a
        // five-letter name takes 1.0 second.
        foreach( char c in characterCustomization.playerName )
        {
            playerNameBigText.text += c;
            yield return new WaitForSeconds( 0.2f );
        }
    }
}
