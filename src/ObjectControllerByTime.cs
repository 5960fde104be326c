/*
 * Drives a renderer, particle emission or light from the game clock read through
 * EnvironmentController, or tints a material along a colour gradient. Start sets the first state,
 * and Update then either applies the gradient, re-checks the active window, or watches for the
 * floored clock to hit a start or end value. Fades run as coroutines that swap in a transparent
 * shader, ramp alpha frame by frame, and then restore the shader and colour. Update skips all work
 * while a fade is running.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class ObjectControllerByTime : MonoBehaviour
{
	public Renderer rendererToControl;

	public ParticleSystem particles;

	public Shader shaderToSwitchTo;

	public Texture2D baseTexture;

	public string nameOfBaseTextureProperty;

	public string nameOfBaseColorProperty;

	public bool useTransitionShaders;

	public bool useUnlitShaders;

	/// <summary>
	/// FadeIn and FadeOut set this for their whole run, and Update returns early while it is true,
	/// so no edge check or gradient step can start a second fade on top of a running one.
	/// </summary>
	private bool isBusy;

	public bool fadeIn;

	public float fadeInTime;

	public bool fadeOut;

	public float fadeOutTime;

	public bool alwaysCheck;

	public Light lightToControl;

	public ActiveTime keepActiveAt;

	public Portal keepActiveAtSameAsPortal;

	public bool controlledByGradient;

	public Gradient colorGradient;

	public bool differentGradientByWeather;

	public Gradient[] colorGradients;

	public ObjectControllerByTime()
	{
		fadeIn = true;
		fadeInTime = 1f;
		fadeOut = true;
		fadeOutTime = 1f;
	}

	public virtual void Awake()
	{
		if (!rendererToControl && GetComponent<Renderer>())
		{
			rendererToControl = GetComponent<Renderer>();
		}
		if (!particles)
		{
			if (GetComponent<ParticleSystem>())
			{
				particles = GetComponent<ParticleSystem>();
			}
		}
	}

	public virtual void Start()
	{
		// In gradient mode the shader is swapped only once, here; Update then drives the colour
		// every frame.
		if (controlledByGradient)
		{
			SwitchShader();
		}
		else
		{
			CheckIfIsActive();
		}
	}

	public virtual void Update()
	{
		if (isBusy)
		{
			return;
		}
		if (controlledByGradient)
		{
			ControlByGradient();
		}
		else if (alwaysCheck)
		{
			CheckIfIsActive();
		}
		else if (keepActiveAtSameAsPortal)
		{
			// Exact match on the floored minute: the fade fires only while the clock sits on that
			// whole value, so a fade-out can fire again on every frame within that minute once the
			// previous fade has finished; a fade-in starts only while the renderer is hidden.
			if (Mathf.Floor(TimePassed()) == keepActiveAtSameAsPortal.openTime.to)
			{
				if (rendererToControl)
				{
					if (fadeOut)
					{
						StartCoroutine_Auto(StartFadeout());
					}
					else
					{
						rendererToControl.enabled = false;
					}
				}
				else if (particles)
				{
					particles.enableEmission = false;
				}
			}
			else if (Mathf.Floor(TimePassed()) == keepActiveAtSameAsPortal.openTime.from)
			{
				if (rendererToControl)
				{
					if (fadeIn && !rendererToControl.enabled)
					{
						StartCoroutine_Auto(StartFadeIn());
					}
					else
					{
						rendererToControl.enabled = true;
					}
				}
				else if (particles)
				{
					particles.enableEmission = true;
				}
			}
		}
		else if (Mathf.Floor(TimePassed()) == keepActiveAt.to)
		{
			if (rendererToControl)
			{
				if (fadeOut)
				{
					StartCoroutine_Auto(StartFadeout());
				}
				else
				{
					rendererToControl.enabled = false;
				}
			}
			else if (particles)
			{
				particles.enableEmission = false;
			}
		}
		else if (Mathf.Floor(TimePassed()) == keepActiveAt.from)
		{
			if (rendererToControl)
			{
				if (fadeIn && !rendererToControl.enabled)
				{
					StartCoroutine_Auto(StartFadeIn());
				}
				else
				{
					rendererToControl.enabled = true;
				}
			}
			else if (particles)
			{
				particles.enableEmission = true;
			}
		}
	}

	public virtual void SwitchShader()
	{
		// Does nothing without a target shader. The base texture is written under
		// nameOfBaseTextureProperty only when one is assigned, and rendererToControl is assumed to
		// be set whenever a shader is given.
		if (shaderToSwitchTo)
		{
			rendererToControl.material.shader = shaderToSwitchTo;
			if (baseTexture)
			{
				rendererToControl.material.SetTexture(nameOfBaseTextureProperty, baseTexture);
			}
		}
	}

	public virtual void CheckIfIsActive()
	{
		if (lightToControl)
		{
			// Lights are driven only outdoors on a gameplay level; in the cases it rejects,
			// IsOutdoor also switches the light off.
			if (!IsOnGameplayLevel() || !IsOutdoor())
			{
				return;
			}
			lightToControl.enabled = keepActiveAt.IsItActive(TimePassed());
		}
		else if (keepActiveAtSameAsPortal && keepActiveAtSameAsPortal.IsOpenByTime())
		{
			if (rendererToControl && !rendererToControl.enabled)
			{
				rendererToControl.enabled = true;
			}
			else if (particles && !particles.enableEmission)
			{
				particles.enableEmission = true;
			}
		}
		else
		{
			if (keepActiveAt.IsItActive(TimePassed()))
			{
				// The renderer takes precedence: particles are touched only when there is no
				// renderer or the renderer is already in the wanted state.
				if (rendererToControl && !rendererToControl.enabled)
				{
					rendererToControl.enabled = true;
				}
				else if (particles && !particles.enableEmission)
				{
					particles.enableEmission = true;
				}
				return;
			}
			if (rendererToControl && rendererToControl.enabled)
			{
				rendererToControl.enabled = false;
			}
			else if (particles && particles.enableEmission)
			{
				particles.enableEmission = false;
			}
		}
	}

	public virtual float TimePassed()
	{
		return EnvironmentController.TimePassed();
	}

	public virtual float TimePassedNormalized()
	{
		return EnvironmentController.TimePassedNormalized();
	}

	public virtual WeatherCondition CurrentWeather()
	{
		return EnvironmentController.CurrentWeather();
	}

	public virtual IEnumerator StartFadeout()
	{
		// StartCoroutine runs FadeOut up to its first yield at once, so isBusy is already true
		// before Update returns this frame.
		yield return StartCoroutine_Auto(FadeOut());
	}

	public virtual IEnumerator StartFadeIn()
	{
		yield return StartCoroutine_Auto(FadeIn());
	}

	public virtual void ControlByGradient()
	{
		Color color = default(Color);
		if (rendererToControl)
		{
			if (differentGradientByWeather)
			{
				// The weather enum is cast to an index, so colorGradients must hold one gradient
				// per weather value, in enum order.
				color = colorGradients[(int)CurrentWeather()].Evaluate(TimePassedNormalized());
			}
			else
			{
				color = colorGradient.Evaluate(TimePassedNormalized());
			}
			if (nameOfBaseColorProperty != string.Empty)
			{
				rendererToControl.material.SetColor(nameOfBaseColorProperty, color);
			}
			else
			{
				rendererToControl.material.SetColor("_MainColor", color);
			}
		}
	}

	/// <summary>
	/// Starts from the material's current colour at alpha 0, optionally under a transparent shader,
	/// enables the renderer and raises alpha linearly to its original value, then restores the
	/// original shader and colour.
	/// </summary>
	public virtual IEnumerator FadeIn()
	{
		bool hasMainColor = default(bool);
		isBusy = true;
		Shader oldShader = rendererToControl.material.shader;
		Color oldColor = default(Color);
		// Prefers _MainColor over _Color. If neither exists, oldColor stays all zero, so the loop
		// below does not run and the colour is restored at once.
		if (rendererToControl.material.HasProperty("_MainColor"))
		{
			oldColor = rendererToControl.material.GetColor("_MainColor");
			hasMainColor = true;
		}
		else if (rendererToControl.material.HasProperty("_Color"))
		{
			oldColor = rendererToControl.material.GetColor("_Color");
		}
		Color fadeInColor = oldColor;
		fadeInColor.a = 0f;
		if (useTransitionShaders)
		{
			if (useUnlitShaders)
			{
				rendererToControl.material.shader = Shader.Find("4 Seasons/Transparent/Alpha Blended Unlit");
			}
			else
			{
				rendererToControl.material.shader = Shader.Find("4 Seasons/Transparent/Alpha Blended Tint");
			}
		}
		if (hasMainColor)
		{
			rendererToControl.material.SetColor("_MainColor", fadeInColor);
		}
		else
		{
			rendererToControl.material.SetColor("_Color", fadeInColor);
		}
		rendererToControl.enabled = true;
		// The rate is full alpha per fadeInTime seconds: alpha 1 with a fadeInTime of 2 gives 0.5
		// per second, about 120 frames at 60 fps. The last step may overshoot, and the final
		// SetColor puts the exact value back.
		float increaseAmountBySec = oldColor.a / fadeInTime;
		while (fadeInColor.a < oldColor.a)
		{
			fadeInColor.a += increaseAmountBySec * Time.deltaTime;
			if (hasMainColor)
			{
				rendererToControl.material.SetColor("_MainColor", fadeInColor);
			}
			else
			{
				rendererToControl.material.SetColor("_Color", fadeInColor);
			}
			yield return null;
		}
		rendererToControl.material.shader = oldShader;
		if (hasMainColor)
		{
			rendererToControl.material.SetColor("_MainColor", oldColor);
		}
		else
		{
			rendererToControl.material.SetColor("_Color", oldColor);
		}
		isBusy = false;
	}

	/// <summary>
	/// Mirrors FadeIn: lowers alpha from its current value to zero, then disables the renderer
	/// before restoring the shader and colour, so the restored opaque colour is never visible.
	/// </summary>
	public virtual IEnumerator FadeOut()
	{
		bool hasMainColor = default(bool);
		isBusy = true;
		Shader oldShader = rendererToControl.material.shader;
		Color oldColor = default(Color);
		Color fadeOutColor = oldColor;
		if (rendererToControl.material.HasProperty("_MainColor"))
		{
			hasMainColor = true;
			oldColor = rendererToControl.material.GetColor("_MainColor");
		}
		else if (rendererToControl.material.HasProperty("_Color"))
		{
			oldColor = rendererToControl.material.GetColor("_Color");
		}
		fadeOutColor = oldColor;
		if (useTransitionShaders)
		{
			if (useUnlitShaders)
			{
				rendererToControl.material.shader = Shader.Find("4 Seasons/Transparent/Alpha Blended Unlit");
			}
			else
			{
				rendererToControl.material.shader = Shader.Find("4 Seasons/Transparent/Alpha Blended");
			}
		}
		if (hasMainColor)
		{
			rendererToControl.material.SetColor("_MainColor", fadeOutColor);
		}
		else
		{
			rendererToControl.material.SetColor("_Color", fadeOutColor);
		}
		// When oldColor.a is 0 the loop is skipped and the renderer is hidden in the same frame.
		float decreaseAmountBySec = oldColor.a / fadeOutTime;
		while (fadeOutColor.a > 0f)
		{
			fadeOutColor.a -= decreaseAmountBySec * Time.deltaTime;
			if (hasMainColor)
			{
				rendererToControl.material.SetColor("_MainColor", fadeOutColor);
			}
			else
			{
				rendererToControl.material.SetColor("_Color", fadeOutColor);
			}
			yield return null;
		}
		rendererToControl.enabled = false;
		rendererToControl.material.shader = oldShader;
		if (hasMainColor)
		{
			rendererToControl.material.SetColor("_MainColor", oldColor);
		}
		else
		{
			rendererToControl.material.SetColor("_Color", oldColor);
		}
		isBusy = false;
	}

	/// <summary>
	/// A gameplay level is detected by the presence of an object named Level Options, through
	/// Unity's object-to-bool conversion.
	/// </summary>
	public virtual bool IsOnGameplayLevel()
	{
		return GameObject.Find("Level Options");
	}

	/// <summary>
	/// Returns false only on an indoor-type gameplay level; outside a gameplay level it returns
	/// true. In both of those cases the light, if any, is switched off first.
	/// </summary>
	public virtual bool IsOutdoor()
	{
		if (IsOnGameplayLevel())
		{
			if (LevelOptions.LevelType() == LevelType.INDOOR || LevelOptions.LevelType() == LevelType.INDOOR_WILD)
			{
				if (lightToControl)
				{
					lightToControl.enabled = false;
				}
				return false;
			}
		}
		else if (lightToControl)
		{
			lightToControl.enabled = false;
		}
		return true;
	}
}
