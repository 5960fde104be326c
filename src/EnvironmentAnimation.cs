/*
 * Sets the scene's ambient light colour and intensity every frame from the normalized time passed.
 * CheckMapOptions runs at start and after each level load. It reads LevelOptions.single to pick an
 * optional custom gradient and intensity curve, and to set the indoor flag. UpdateAmbientLight
 * uses a custom curve where one is set. Otherwise it samples the inspector arrays: outdoors at the
 * current weather's index, indoors at the last entry.
 */
using UnityEngine;

/// <summary>
/// Environment animation.
/// </summary>
[System.Serializable]
public class EnvironmentAnimation : MonoBehaviour
{
    private float updateDelay;

    public bool indoorLevel;

    private Gradient customAmbientLightGradient;
    private AnimationCurve customAmbientIntensity;

    public Gradient[] ambientLightGradients;
    public AnimationCurve[] ambientLightIntensityCurve;

    public virtual void Start()
    {
        CheckMapOptions();
    }

    public virtual void Update()
    {
        UpdateAmbientLight();
    }

    public virtual void UpdateAmbientLight()
    {
        // One value samples both the gradient and the curve, so colour and intensity follow the
        // same point in time.
        float lerp = EnvironmentController.TimePassedNormalized();
        Color newAmbientColor = new Color();
        float newAmbientIntensity = 0;

        // Update dinamic maps
        if (customAmbientLightGradient != null || customAmbientIntensity != null)
        {
            if (customAmbientLightGradient != null)
                newAmbientColor = customAmbientLightGradient.Evaluate(lerp);

            if (customAmbientIntensity != null)
                newAmbientIntensity = customAmbientIntensity.Evaluate(lerp);
        }

        if (indoorLevel)
        {
            if (customAmbientLightGradient == null)
                newAmbientColor = ambientLightGradients[ambientLightGradients.Length - 1].Evaluate(lerp);

            // The indoor curve is picked with the gradient array's length, so both arrays need the
            // same number of entries, with the indoor one last.
            if (customAmbientIntensity == null)
                newAmbientIntensity = ambientLightIntensityCurve[ambientLightGradients.Length - 1].Evaluate(lerp);

            RenderSettings.ambientLight = newAmbientColor;
            RenderSettings.ambientIntensity = newAmbientIntensity;
        }
        else
        {
            WeatherCondition currentWeather = EnvironmentController.CurrentWeather();

            // The weather value is cast to an index into both arrays, so each array needs an entry
            // at every index the weather can take.
            if (customAmbientLightGradient == null)
                newAmbientColor = ambientLightGradients[(int)currentWeather].Evaluate(lerp);

            if(customAmbientIntensity == null)
                newAmbientIntensity = ambientLightIntensityCurve[(int)currentWeather].Evaluate(lerp);

            RenderSettings.ambientLight = newAmbientColor;
            RenderSettings.ambientIntensity = newAmbientIntensity;
        }
    }

    public virtual void OnLevelWasLoaded()
    {
        CheckMapOptions();
    }

    public virtual void CheckMapOptions()
    {
        if (LevelOptions.single.useCustomGradient)
            customAmbientLightGradient = LevelOptions.single.customAmbientLightGradient;
        else
            customAmbientLightGradient = null;

        if (LevelOptions.single.useCustomIntensity)
            customAmbientIntensity = LevelOptions.single.customAmbientIntensity;
        else
            customAmbientIntensity = null;

        // With a custom gradient set, indoorLevel is not updated and keeps its last value.
        if (customAmbientLightGradient != null)
            return;

        if (LevelOptions.single.levelType == LevelType.OUTDOOR ||
            LevelOptions.single.levelType == LevelType.OUTDOOR_WILD)
            indoorLevel = false;
        else
            indoorLevel = true;
    }
}
