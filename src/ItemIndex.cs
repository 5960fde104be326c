/// <summary>
/// Every item of the game. The int value is the index into Database.db.items, so the list stays
/// plain and ordered: NONE (the empty slot) first, then each item in the order of the database.
/// </summary>
public enum ItemIndex
{
	NONE,
	// tools
	HOE,
	WATERING_CAN,
	SICKLE,
	HAMMER,
	PICKAXE,
	FISHING_ROD,
	// seed bags
	TURNIP_SEEDS,
	TOMATO_SEEDS,
	PUMPKIN_SEEDS,
	// crops
	TURNIP,
	TOMATO,
	PUMPKIN,
	// animal products
	SMALL_EGG,
	MEDIUM_EGG,
	LARGE_EGG,
	MILK,
	WOOL,
	// animal food
	CHICKEN_FEED,
	FODDER,
	// ores
	COPPER_ORE,
	BRONZE_ORE,
	SILVER_ORE,
	GOLD_ORE,
	DIAMOND,
	// fish
	SMALL_FISH,
	MEDIUM_FISH,
	LARGE_FISH,
	// forage and food
	MUSHROOM,
	BREAD
}
