/*
 * Holds per-level settings on a static singleton that is set in Awake and records the loaded
 * scene's name. Other code should read the level type through the static accessor only after Awake
 * has run.
 */
using UnityEngine;
using System;
using System.Collections;

[Serializable]
public class LevelOptions : MonoBehaviour {

	[NonSerialized] public static LevelOptions single;

	public string levelName;
	public LevelType levelType;
	public StepType predominantStepType;

	public bool useCustomGradient;
	public Gradient customAmbientLightGradient;
	public bool useCustomIntensity;
	public AnimationCurve customAmbientIntensity;

	public virtual void Awake () {
		single = this;
		this.levelName = Application.loadedLevelName;
	}

	public virtual IEnumerator Start () {
		if (Application.loadedLevelName == "07_Waterfall") {
		// Only in the waterfall scene, this waits two seconds after Start before sharing the
		// moment.
		yield return new WaitForSeconds(2);
		StartCoroutine(AchievementSystem.single.AutoShareMoment("You found the waterfall!"));
		};
	}

	public static LevelType LevelType () {
		return LevelOptions.single.levelType;
	}

	public virtual void Main () {
	}
}
