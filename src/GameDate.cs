/// <summary>
/// Game date.
/// </summary>
[System.Serializable]
public class GameDate
{
    public int day;

    public Season season;

    /// <summary>
    /// Stores the values as given, with no range check on day.
    /// </summary>
    public GameDate(int _day, Season _season) {
        day = _day;
        season = _season;
    }
}
