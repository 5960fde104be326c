// The host's character data: the player's model parts and the clothing lists that the creation scene's inspector holds.
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;

/// <summary>
/// Builds the character's model parts and the clothing lists that go with them. Each piece is
/// stored as "Name:Gender", and its index in its array is its id. AddModel gives the model's
/// renderers names made of a prefix and that index. FillBodyPieces then finds those renderers by
/// the same names through Pieces and links each piece to its model. A piece that has no renderer of
/// that name keeps a null model, which happens for Hair_0 and Hat_0 because Parts starts those
/// lists at 1.
/// </summary>
public static class Character
{
    // Each list's pieces as "Name:Gender" (F, M, U); a piece's index is its place. The defaults that
    // CharacterCustomization.SetDefaultOutfit names are hair 2 / 7, eyes 6 / 0, upper 0 / 7, lower 0 / 15, shoes 1 / 7.
    static readonly string[] Hairs = { "Bald:U", "Short:M", "Spiky:M", "Buzz Cut:M", "Bob:F", "Ponytail:F", "Braids:F", "Long:F" };
    static readonly string[] Eyes = { "Round:F", "Almond:F", "Sleepy:U", "Bright:U", "Narrow:M", "Wide:M", "Calm:M" };
    static readonly string[] Hats = { "No Hat:U", "Straw Hat:U", "Cap:M", "Flower Band:F" };
    static readonly string[] Uppers = { "Plaid Shirt:M", "Tank Top:M", "Hoodie:U", "Vest:M", "Sweater:U", "Blouse:F", "Tunic:F", "Dress Top:F" };
    /// <summary>
    /// Sixteen lower pieces: index 0 is "Jeans:M", 1 is "Shorts:U", 15 is "Skirt:F", and every
    /// index between is generated, so index 7 becomes "Trousers 7:U".
    /// </summary>
    static readonly string[] Lowers = Enumerable.Range(0, 16).Select(i => i == 0 ? "Jeans:M" : i == 1 ? "Shorts:U" : i == 15 ? "Skirt:F" : "Trousers " + i + ":U").ToArray();
    static readonly string[] Shoes = { "Barefoot:U", "Boots:M", "Sneakers:U", "Sandals:U", "Clogs:U", "Loafers:M", "Slippers:U", "Flats:F" };

    /// <summary>
    /// Adds the character's model under the player's "character" child (World.PlayerModel): the renderers that the
    /// clothing goes on, the photo pose, and the clothes that the player prefab's CharacterCustomization owns at start.
    /// </summary>
    public static void AddModel(GameObject player)
    {
        // The cloth shader is shared, but each Part or Parts call below gets its own new Material
        // of it. The skin and face materials are single instances that several parts share.
        var cloth = new Shader("Character/Cloth", "_MainTexture", "_MainColor");
        var skin = new Material(new Shader("Character/Skin", "_SkinColor")) { name = "character_face_skin_mat" };
        var face = new Material(new Shader("Character/Face", "_Detail", "_Eyes", "_PupilMask", "_EyeColor", "_SkinColor")) { name = "character_face_mat" };

        GameObject model = player.transform.Find("character").gameObject;
        Animator anim = model.GetComponent<Animator>();
        // The photo pose can be entered from any state through the "Pose For Photo" parameter. Its
        // second transition, with the IfNot condition on that parameter, leads back to Locomotion.
        anim.AddState("Pose For Photo", 2f);
        anim.AddTransition("Any", "Pose For Photo", "Pose For Photo");
        anim.AddTransition("Pose For Photo", "Locomotion", "Pose For Photo", AnimatorConditionMode.IfNot);
        Part(model, "Body", new Material(cloth)).gameObject.AddComponent<ChangeMeshColor>().color = new Color(0.95f, 0.8f, 0.7f);
        Part(model, "Face_Female", face);
        Part(model, "Face_Male", face);
        // Hair and hat renderers start at index 1, so Bald and No Hat get no renderer of their
        // own.
        Parts(model, "Hair_", Hairs, 1, new Material(cloth));
        Parts(model, "Hat_", Hats, 1, new Material(cloth));
        // Upper and lower renderers carry both a cloth material and the shared skin material.
        Parts(model, "Upper_", Uppers, 0, new Material(cloth), skin);
        Parts(model, "Lower_", Lowers, 0, new Material(cloth), skin);
        // Barefoot (Shoes_0) is made here with the skin material alone, and Parts then adds
        // Shoes_1 onward with cloth.
        Part(model, "Shoes_0", skin);
        Parts(model, "Shoes_", Shoes, 1, new Material(cloth));

        // The wardrobe's lists are indices into the arrays above. For example, upper 5 and 7 are
        // Blouse and Dress Top, and lower 15 is the Skirt.
        Wardrobe wardrobe = player.GetComponent<CharacterCustomization>().wardrobe;
        wardrobe.hats = new List<int> { 0, 1, 2, 3 };
        wardrobe.upperBodies = new List<int> { 0, 1, 2, 5, 7 };
        wardrobe.lowerBodies = new List<int> { 0, 1, 15 };
        wardrobe.shoesList = new List<int> { 0, 1, 2, 7 };
        wardrobe.skinColor = Customization.SkinColors[1];
        wardrobe.hairColor = Customization.HairColors[0];
        wardrobe.eyesColor = Customization.EyeColors[0];
        wardrobe.hatColor = wardrobe.upperBodyColor = wardrobe.lowerBodyColor = wardrobe.shoesColor = Customization.ApparelColors[0];
    }

    static MeshRenderer Part(GameObject model, string name, params Material[] materials)
    {
        MeshRenderer part = Build.Obj(name, model.transform).AddComponent<MeshRenderer>();
        part.sharedMaterials = materials;
        return part;
    }

    static void Parts(GameObject model, string prefix, string[] pieces, int from, params Material[] materials)
    {
        // Part names run from `from` up to the array's last index, so Parts(model, "Hair_", Hairs,
        // 1, …) makes Hair_1 through Hair_7.
        for (int i = from; i < pieces.Length; i++) Part(model, prefix + i, materials);
    }

    /// <summary>Fills the clothing lists as the scene's inspector would.</summary>
    public static void FillBodyPieces(BodyPieceDb db)
    {
        db.hairsDb = Pieces(db, Hairs, PieceType.HAIR, "Hair_");
        db.eyesDb = Pieces(db, Eyes, PieceType.EYES, null);
        db.hatsDb = Pieces(db, Hats, PieceType.HAT, "Hat_");
        db.upperBodyDb = Pieces(db, Uppers, PieceType.UPPER_BODY, "Upper_");
        db.lowerBodyDb = Pieces(db, Lowers, PieceType.LOWER_BODY, "Lower_");
        db.shoesDb = Pieces(db, Shoes, PieceType.SHOES, "Shoes_");
        // The faces and face details are passed a null prefix, so their models start out null. The
        // two lines below then set the face meshes' models by name.
        db.faceMeshesDb = Pieces(db, new[] { "Female Face:F", "Male Face:M" }, PieceType.SKIN, null);
        db.faceDetailsDb = Pieces(db, new[] { "Female Details:F", "Male Details:M" }, PieceType.SKIN, null);
        db.faceMeshesDb[0].model = db.transform.Search("Face_Female").gameObject;
        db.faceMeshesDb[1].model = db.transform.Search("Face_Male").gameObject;
        // Each eye piece gets its own small pupil mask texture, named after the piece.
        foreach (BuyableClothing eyes in db.eyesDb) eyes.alphaTexture = new Texture2D(4, 4) { name = eyes.name + " Pupil Mask" };
        // No hat lets any hair show; a bald head and the buzz cut and ponytail fit under every hat.
        db.hatsDb[0].compatibleWithHair = db.hatsDb[2].compatibleWithHair = db.hatsDb[3].compatibleWithHair = true;
        db.hairsDb[0].compatibleWithHat = db.hairsDb[3].compatibleWithHat = db.hairsDb[5].compatibleWithHat = true;
    }

    static BuyableClothing[] Pieces(BodyPieceDb db, string[] entries, PieceType type, string modelPrefix)
    {
        var pieces = new BuyableClothing[entries.Length];
        for (int i = 0; i < entries.Length; i++)
        {
            // An entry is split on its colon: parts[0] is the name and parts[1] the gender letter.
            // Any letter other than F or M counts as unisex.
            string[] parts = entries[i].Split(':');
            // As the inspector's serializer makes them: without running the constructor.
            var piece = (BuyableClothing)RuntimeHelpers.GetUninitializedObject(typeof(BuyableClothing));
            piece.name = piece.description = parts[0];
            piece.index = i;
            piece.type = type;
            piece.gender = parts[1] == "F" ? Gender.FEMALE : parts[1] == "M" ? Gender.MALE : Gender.UNISEX;
            // With a null prefix nothing is searched. If a named child is not found, the piece's
            // model stays null.
            Transform model = modelPrefix != null ? db.transform.Search(modelPrefix + i) : null;
            piece.model = model != null ? model.gameObject : null;
            piece.icon = new Sprite(parts[0]);
            piece.baseTexture = new Texture2D(4, 4) { name = parts[0] };
            pieces[i] = piece;
        }
        return pieces;
    }
}
