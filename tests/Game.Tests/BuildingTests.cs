/*
 * Checks buying buildings and furniture in the town and arranging furniture in the house: money,
 * the player's building list, which building objects the farm spawns, the furniture inventory,
 * placement, rotation, obstruction and keeping the layout across scenes. AtCarpenter opens the
 * carpenter's window after a setup step. TableSelected enters furnish mode and steers the cursor
 * onto the house's table, asserting it is selected, so furnish tests start holding the table at
 * (-3, -3).
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BuildingTests
{
    static FurnishSystem Furnish
    {
        get { return FurnishSystem.single; }
    }

    static Vector3 At(string name)
    {
        return GameObject.Find(name).transform.position;
    }

    /// <summary>In the town at the carpenter's counter with its window open.</summary>
    static Session AtCarpenter(System.Action before)
    {
        var s = new Session("03_Town");
        s.Run("wait 0.5");
        // The setup runs before the window opens, so its changes are in place when the offers are
        // listed.
        before();
        // Walking right 1.8 s then Fire1 reaches the carpenter's counter.
        s.Run("axis Horizontal 1 1.8\nkey Fire1\nwait 0.2");
        return s;
    }

    /// <summary>In the house in furnish mode: the cursor went from the safe area onto the table at (-3, -3), which it selected.</summary>
    static Session TableSelected(System.Action<Session> before = null)
    {
        var s = new Session("01_PlayerHouse");
        s.Run("wait 0.5");
        // before gets the session so it can run commands, as the first furnish test walks the
        // player off the safe area first.
        if (before != null) before(s);
        s.Run("click Furnish\naxis Furniture Horizontal -1 0.3\naxis Furniture Vertical -1 0.25\nwait 0.2");
        // Fails early if the cursor did not land on the table.
        Assert.Equal(FurnitureIndex.TABLE, (FurnitureIndex)Furnish.selectedFurniture.index);
        return s;
    }

    [Fact]
    public void BuyingACoopTakesItsPriceAndBuildsItOnTheFarm()
    {
        var s = AtCarpenter(() => { });
        Assert.DoesNotContain("Big Chicken Coop", s.Run("show"));
        string seen = s.Run("click Chicken Coop\nclick Buy\nwait 0.2\nshow");
        // The coop costs 150: 500 becomes 350.
        Assert.Equal(350, PlayerInventory.single.money);
        Assert.Contains("text Money: $350", seen);
        // Once the coop is owned, the window offers the Big Chicken Coop in its place.
        Assert.Contains("text Item Name: Big Chicken Coop", seen);
        Assert.DoesNotContain("Item Name: Chicken Coop\n", seen);
        s.Run("click Close\naxis Horizontal -1 1.8\naxis Vertical -1 1\nwait 3");
        Assert.Equal("01_PlayerFarm", Application.loadedLevelName);
        // On the farm the scene's Chicken Coop 1 is gone and a spawned coop stands at (-12, 0,
        // -14), while the unbought barn's Barn 1 remains.
        Assert.Null(GameObject.Find("Chicken Coop 1"));
        Assert.Equal(new Vector3(-12, 0, -14), At("Chicken Coop(Clone)"));
        Assert.NotNull(GameObject.Find("Barn 1"));
    }

    [Fact]
    public void BuyingTheUpgradeReplacesTheCoopAndMovesItsChickens()
    {
        var hen = new Animal(AnimalType.CHICKEN, "Hen", "05_ChickenCoop");
        var s = AtCarpenter(() =>
        {
            BuildingManager.single.playerBuildings.Add(new BuildingObject(Database.db.editableBuildings[7]));
            AnimalManager.single.chickens.Add(hen);
        });
        s.Run("click Big Chicken Coop\nclick Buy\nwait 0.2\nclick Close");
        // The upgrade costs 250 and replaces building 7 with 8; the hen's house and location move
        // to the bigger coop's scene.
        Assert.Equal(250, PlayerInventory.single.money);
        Assert.Equal(8, BuildingManager.single.playerBuildings.Single().index);
        Assert.Equal("06_ChickenCoop2", hen.house);
        Assert.Equal("06_ChickenCoop2", hen.location);
        s.Run("axis Horizontal -1 1.8\naxis Vertical -1 1\nwait 3");
        // The big coop is spawned on the old coop's spot.
        Assert.Null(GameObject.Find("Chicken Coop(Clone)"));
        Assert.Equal(new Vector3(-12, 0, -14), At("Big Chicken Coop(Clone)"));
        s.Run("axis Vertical 1 1.6\naxis Horizontal -1 3\nwait 3");
        // Walking into it loads 06_ChickenCoop2, where the moved hen appears.
        Assert.Equal("06_ChickenCoop2", Application.loadedLevelName);
        Assert.Equal("Hen", Object.FindObjectOfType<AnimalController>().animal.animalName);
    }

    [Fact]
    public void BoughtFurnitureGoesToTheFurnitureInventory()
    {
        var s = new Session("03_Town");
        s.Run("wait 0.5\naxis Vertical 1 1\naxis Horizontal -1 1.8\nkey Fire1\nwait 0.2");
        string seen = s.Run("click Chair\nclick Buy\nwait 0.2\nshow");
        // Up 1 s and left 1.8 s reach the furniture shop; the chair costs 80 (500 to 420) and goes
        // to the furniture inventory, not the bag.
        Assert.Equal(420, PlayerInventory.single.money);
        Assert.Contains("text Bag Title: My Furnitures: 1", seen);
        Assert.Equal(FurnitureIndex.CHAIR, Furnish.furnitureInventory.Single().index);
    }

    [Fact]
    public void FurnishModeMovesRotatesAndPlacesAPieceThenPlayResumesOnTheSafeArea()
    {
        var s = TableSelected(s0 => s0.Run("axis Horizontal 1 0.5"));
        // One 0.05 s push moves the table one unit, x -3 to -2; Rotate Left turns it to 270.
        string seen = s.Run("axis Furniture Horizontal 1 0.05\nwait 0.3\ngui Rotate Furniture Left\nwait 1\nshow");
        Assert.Contains("gui buttons: Remove Selected Furniture, Place/Deselect Highlighted Furniture, Rotate Furniture Left, Rotate Furniture Right", seen);
        Assert.Contains("furniture Table(Clone): (-2.0, 0.0, -3.0) 270", seen);
        // Two Rotate Rights from 270 give 90 (270 + 90 + 90 = 450, that is 90), and placing sets
        // the height to 0.01.
        s.Run("gui Rotate Furniture Right\nwait 0.6\ngui Rotate Furniture Right\nwait 1\ngui Place/Deselect Highlighted Furniture");
        Assert.Null(Furnish.selectedFurniture);
        FurniturePlaced table = Furnish.furnituresOnScene.Single();
        Assert.Equal(new Vector3(-2, 0.01f, -3), table.pos);
        Assert.Equal(90, table.euler.y, 1);
        // The player is still where the earlier walk left them; Done Furnishing returns to play
        // mode and moves them onto the safe area.
        Assert.NotEqual(At("SafeArea"), PlayerController.single.transform.position);
        s.Run("click Done Furnishing");
        Assert.Equal(GameMode.PLAY, GameController.single.gameMode);
        Assert.Equal(At("SafeArea"), PlayerController.single.transform.position);
        Assert.DoesNotContain("gui buttons", s.Run("axis Horizontal 1 0.5\nshow"));
        // Play input works again: half a second right takes the player past x 1, and the furnish
        // buttons are gone.
        Assert.True(PlayerController.single.transform.position.x > 1);
    }

    [Fact]
    public void ARemovedPieceGoesToTheInventoryAndIsPlacedFromIt()
    {
        var s = TableSelected();
        // Removing destroys the table object and puts a table in the furniture inventory.
        s.Run("gui Remove Selected Furniture\nwait 0.1");
        Assert.Empty(Object.FindObjectsOfType<Furniture>());
        Assert.Equal(FurnitureIndex.TABLE, Furnish.furnitureInventory.Single().index);
        string seen = s.Run("gui Open Furniture Inventory\nwait 0.1\nshow");
        Assert.Contains("gui: Furnitures", seen);
        Assert.Contains("gui buttons: Close Furniture Inventory, Table x1", seen);
        // Choosing it from the inventory and placing it empties the inventory and puts it back at
        // (-3, -3).
        s.Run("gui Table x1\ngui Place Table\nwait 0.1\ngui Place/Deselect Highlighted Furniture");
        Assert.Empty(Furnish.furnitureInventory);
        Assert.Equal(new Vector3(-3, 0.01f, -3), Furnish.furnituresOnScene.Single().pos);
    }

    [Fact]
    public void AnObstructedPieceOrOneOutsideTheRoomGoesBack()
    {
        var s = TableSelected(s0 => Furnish.furnitureInventory.Add(new FurnitureObject((int)FurnitureIndex.CHAIR, 1)));
        // Two left pushes take the table to (-4, -3).
        s.Run("axis Furniture Horizontal -1 0.05\nwait 0.3\naxis Furniture Horizontal -1 0.05\nwait 0.3");
        Assert.Equal(new Vector3(-4, 0.01f, -3), Furnish.selectedFurnitureObject.transform.position);
        // The chair from the inventory comes in on the table and is obstructed; placing it then
        // sends it back to the inventory, leaving the table as the only piece.
        s.Run("gui Place/Deselect Highlighted Furniture\ngui Open Furniture Inventory\ngui Chair x1\ngui Place Chair\nwait 0.1");
        Assert.True(Furnish.selectedFurniture.isObstructed);
        s.Run("gui Place/Deselect Highlighted Furniture\nwait 0.1");
        Assert.Equal(FurnitureIndex.CHAIR, Furnish.furnitureInventory.Single().index);
        Assert.Single(Object.FindObjectsOfType<Furniture>());

        // This time the chair is placed one step right, at (-3, -3).
        s.Run("gui Open Furniture Inventory\ngui Chair x1\ngui Place Chair\naxis Furniture Horizontal 1 0.05\nwait 0.3\ngui Place/Deselect Highlighted Furniture");
        s.Run("axis Furniture Horizontal -1 0.05\nwait 0.2\naxis Furniture Horizontal 1 0.05\nwait 0.3");
        // The table is selected again and obstructed.
        Assert.Equal(FurnitureIndex.TABLE, (FurnitureIndex)Furnish.selectedFurniture.index);
        Assert.True(Furnish.selectedFurniture.isObstructed);
        // Placing the obstructed table, already in the room, does not send it to the inventory: it
        // returns to (-4, -3) beside the chair at (-3, -3).
        s.Run("gui Place/Deselect Highlighted Furniture\nwait 0.1");
        Assert.Empty(Furnish.furnitureInventory);
        Assert.Equal(new[] { new Vector3(-4, 0.01f, -3), new Vector3(-3, 0.01f, -3) }, Furnish.furnituresOnScene.Select(f => f.pos));

        // Placing from the inventory while the selected table still moves leaves the table in the room.
        s.Run("axis Furniture Horizontal 1 0.05\nwait 0.2\ngui Remove Selected Furniture\nwait 0.1\ngui Open Furniture Inventory\ngui Chair x1");
        s.Run("axis Furniture Horizontal -1 0.05\nwait 0.2\naxis Furniture Horizontal 1 0.05\ngui Place Chair\nwait 1");
        // The chair ends in the inventory and the table is the only piece left in the room.
        Assert.Equal(FurnitureIndex.CHAIR, Furnish.furnitureInventory.Single().index);
        Assert.Equal(FurnitureIndex.TABLE, (FurnitureIndex)Object.FindObjectsOfType<Furniture>().Single().index);
    }

    [Fact]
    public void APieceOnTheSafeAreaIsObstructed()
    {
        var s = new Session("01_PlayerHouse");
        Furnish.furnitureInventory.Add(new FurnitureObject((int)FurnitureIndex.CHAIR, 1));
        s.Run("wait 0.5\nclick Furnish\ngui Open Furniture Inventory\ngui Chair x1\ngui Place Chair\nwait 0.1");
        // Placed at the cursor's start on the safe area the chair is obstructed; one step right it
        // still is, two steps right it is not.
        Assert.True(Furnish.selectedFurniture.isObstructed);
        s.Run("axis Furniture Horizontal 1 0.05\nwait 0.3");
        Assert.True(Furnish.selectedFurniture.isObstructed);
        s.Run("axis Furniture Horizontal 1 0.05\nwait 0.3");
        Assert.False(Furnish.selectedFurniture.isObstructed);
    }

    [Fact]
    public void TheLayoutStaysAfterLeavingTheHouseAndADayEndingOnTheFarm()
    {
        var s = new Session("01_PlayerFarm");
        // Walking up 1 s from the farm enters the house, and the cursor selects the table as in
        // TableSelected.
        s.Run("wait 0.5\naxis Vertical 1 1\nwait 3\nclick Furnish\naxis Furniture Horizontal -1 0.3\naxis Furniture Vertical -1 0.25\nwait 0.2");
        // One push up moves the table to (-3, -2) before it is placed; the player then leaves and
        // ends the day on the farm.
        s.Run("axis Furniture Vertical 1 0.05\nwait 0.3\ngui Place/Deselect Highlighted Furniture\nclick Done Furnishing\naxis Vertical 1 1.5\nwait 3\nclick Pass Day\nwait 1");
        Assert.Equal("01_PlayerFarm", Application.loadedLevelName);
        string seen = s.Run("axis Vertical 1 1\nwait 3\nshow");
        Assert.Contains("scene: 01_PlayerHouse", seen);
        Assert.Contains("furniture Table(Clone): (-3.0, 0.0, -2.0) 0", seen);
        // Back in the house the table is still at (-3, -2), unrotated, and there only once.
        Assert.Single(Object.FindObjectsOfType<Furniture>());
    }
}
