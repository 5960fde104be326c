/// <summary>
/// Which group of fields an ActivationCriteria checks.
/// </summary>
public enum ActivationCriteriaOption
{
	TIME,
	DATE,
	DATE_SPAN,
	SEASON,
	WEATHER,
	BELONGINGS,
	RELATIONSHIP,
	LABEL
}
