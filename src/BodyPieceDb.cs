using UnityEngine;

/// <summary>
/// Lists of every body piece and piece of clothing the character can wear. The wardrobe keeps
/// indices into these arrays.
/// </summary>
[System.Serializable]
public class BodyPieceDb : MonoBehaviour
{
    public static BodyPieceDb piecesDb;

    public BuyableClothing[] hairsDb;
    public BuyableClothing[] eyesDb;
    public BuyableClothing[] hatsDb;
    public BuyableClothing[] upperBodyDb;
    public BuyableClothing[] lowerBodyDb;
    public BuyableClothing[] shoesDb;
    /// <summary>
    /// Face for playerGender false first, for true second; their models hold the face renderers.
    /// </summary>
    public BuyableClothing[] faceMeshesDb;
    /// <summary>
    /// Detail textures of the faces, in the same order as faceMeshesDb.
    /// </summary>
    public BuyableClothing[] faceDetailsDb;

    public void Awake()
    {
        // The first one stays in use; a destroyed one counts as null, so the next one replaces it.
        if (piecesDb == null)
            piecesDb = this;
    }
}
