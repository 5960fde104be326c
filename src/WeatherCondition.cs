/// <summary>
/// Weather of the day; the int value indexes the per-weather arrays.
/// </summary>
public enum WeatherCondition
{
	SUNNY,
	CLOUDY,
	RAINY,
	STORMY,
	SNOWY,
	SNOWING_HARD
}
