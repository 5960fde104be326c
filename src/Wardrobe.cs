/*
 * Holds a character's appearance: the chosen index and colour for each slot, the lists of clothing
 * indices the player owns, and the player's gender. AddClothing re-sorts a list after every
 * addition, so FetchNextPiece browses owned pieces in ascending index order and wraps at both
 * ends. Hair and eyes are not tracked in owned lists. Their browse methods step through a whole
 * database array instead, skipping pieces that do not match the player's gender and, for hair
 * under a hat, pieces marked as not hat-compatible. Each browse method writes the new choice back
 * into its field and also returns it.
 */
using UnityEngine;
using System.Collections.Generic;
[System.Serializable]
public class Wardrobe
{
    public Color skinColor;
    public int hair;
    public Color hairColor;
    public int eyes;
    public Color eyesColor;
    public int hat;
    public Color hatColor;
    public int upperBody;
    public Color upperBodyColor;
    public int lowerBody;
    public Color lowerBodyColor;
    public int shoes;
    public Color shoesColor;
    public List<int> hats;
    public List<int> upperBodies;
    public List<int> lowerBodies;
    public List<int> shoesList;
    public Gender playerGender;
    public Wardrobe()
    {
    }

    public virtual bool HasClothing(BuyableClothing clothing)
    {
        // Types other than the four clothing slots are never owned and return false.
        PieceType clothingType = clothing.type;
        int clothingIndex = clothing.index;
        switch (clothingType)
        {
            case PieceType.HAT:
                return hats.Contains(clothing.index);
            case PieceType.UPPER_BODY:
            {
                foreach (int index in upperBodies)
                {
                    if (clothingIndex == index)
                        return true;
                }

                break;
            }

            case PieceType.LOWER_BODY:
            {
                foreach (int index in lowerBodies)
                {
                    if (clothingIndex == index)
                        return true;
                }

                break;
            }

            case PieceType.SHOES:
            {
                foreach (int index in shoesList)
                {
                    if (clothingIndex == index)
                        return true;
                }

                break;
            }

            default:
                return false;
        }

        return false;
    }

    /// <summary>
    /// Steps the selection by browseToPiece through the owned list and wraps around with
    /// Mathf.Repeat, so stepping past either end returns to the other.
    /// </summary>
    public virtual int FetchNextPiece(PieceType type, int browseToPiece)
    {
        int piece;
        piece = default(int);
        switch (type)
        {
            case PieceType.HAT:
                // If the current hat is not in the list, IndexOf gives -1, so a step of 1 lands on
                // index 0. Example: with hats [2,5,9] and hat 2, a step of -1 gives
                // Repeat(-1,3)=2, which selects hat 9.
                hat = hats[(int) Mathf.Repeat((float) (hats.IndexOf(hat) + browseToPiece), (float) hats.Count)];
                piece = hat;
                break;
            case PieceType.UPPER_BODY:
                upperBody = upperBodies[(int) Mathf.Repeat((float) (upperBodies.IndexOf(upperBody) + browseToPiece),
                    (float) upperBodies.Count)];
                piece = upperBody;
                break;
            case PieceType.LOWER_BODY:
                lowerBody = lowerBodies[(int) Mathf.Repeat((float) (lowerBodies.IndexOf(lowerBody) + browseToPiece),
                    (float) lowerBodies.Count)];
                piece = lowerBody;
                break;
            case PieceType.SHOES:
                shoes = shoesList[(int) Mathf.Repeat((float) (shoesList.IndexOf(shoes) + browseToPiece), (float) shoesList.Count)];
                piece = shoes;
                break;
        }

        // For a type with no case here, no field changes and 0 is returned.
        return piece;
    }

    public virtual void SortLists()
    {
        hats.Sort();
        upperBodies.Sort();
        lowerBodies.Sort();
        shoesList.Sort();
    }

    public virtual void AddClothing(BuyableClothing clothing)
    {
        PieceType clothingType = clothing.type;
        switch (clothingType)
        {
            case PieceType.HAT:
                hats.Add(clothing.index);
                // Sorting after each add keeps the order that FetchNextPiece browses in.
                hats.Sort();
                break;
            case PieceType.UPPER_BODY:
                upperBodies.Add(clothing.index);
                upperBodies.Sort();
                break;
            case PieceType.LOWER_BODY:
                lowerBodies.Add(clothing.index);
                lowerBodies.Sort();
                break;
            case PieceType.SHOES:
                shoesList.Add(clothing.index);
                shoesList.Sort();
                break;
        }
    }

    public virtual int BrowseHair(BuyableClothing[] hairsDb, int browseTo)
    {
        // The loop takes at most one step per database entry. If none of those steps lands on a
        // compatible piece, it stops wherever the last step leaves it.
        int stepsLeft = hairsDb.Length;
        while (true)
        {
            hair = (int) Mathf.Repeat((float) (hair + browseTo), (float) hairsDb.Length);
            stepsLeft--;
            // The compatibility check is skipped on the final step, so that step's position is
            // returned whether or not the piece matches.
            if (stepsLeft == 0)
                break;
            // Example: with 4 entries, hair 1 and browseTo 1, if entry 2 does not match the gender
            // but entry 3 does, hair becomes 2 and then 3, and 3 is returned.
            if (IsPieceCompatibleWithGender(hairsDb[hair]))
                break;
        }

        return hair;
    }

    public virtual int BrowseHairForHat(BuyableClothing[] hairsDb, int browseTo)
    {
        int stepsLeft = hairsDb.Length;
        while (true)
        {
            hair = (int) Mathf.Repeat((float) (hair + browseTo), (float) hairsDb.Length);
            stepsLeft--;
            if (stepsLeft == 0)
                break;
            // The piece must both allow a hat and match the gender. Otherwise the search behaves
            // like BrowseHair.
            if (hairsDb[hair].compatibleWithHat && IsPieceCompatibleWithGender(hairsDb[hair]))
                break;
        }

        return hair;
    }

    public virtual int BrowseEyes(BuyableClothing[] eyesDb, int browseTo)
    {
        int stepsLeft = eyesDb.Length;
        while (true)
        {
            eyes = (int) Mathf.Repeat((float) (eyes + browseTo), (float) eyesDb.Length);
            stepsLeft--;
            if (stepsLeft == 0)
            {
                break;
            }

            if (IsPieceCompatibleWithGender(eyesDb[eyes]))
                break;
        }

        return eyes;
    }

    /// <summary>
    /// True selects MALE and false selects FEMALE.
    /// </summary>
    public virtual void SetPlayerGender(bool gender)
    {
        if (gender)
            playerGender = Gender.MALE;
        else
            playerGender = Gender.FEMALE;
    }

    /// <summary>
    /// Unisex pieces match either gender. Any other piece must equal the player's gender exactly.
    /// </summary>
    public virtual bool IsPieceCompatibleWithGender(BuyableClothing piece) =>
        piece.gender == Gender.UNISEX || playerGender == piece.gender;
}
