/*
 * Shows and hides tagged scene objects and switches materials to match a season. Objects tagged
 * OnlySpring, OnlySummer, OnlyAutumn or OnlyWinter are hidden on start and on every level load.
 * SetCurrentSeasonMood hides them again, waits one frame, then enables the season's Only tag,
 * disables its Not tag and passes the season to each SeasonalMaterial in the list. The two
 * renderer arrays remember the sets found last time, so the next update can undo them first.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class SeasonController : MonoBehaviour{

	public static SeasonController main;
	public GameObject[] currentSeasonRenderers;
	public GameObject[] notSeasonRenderers;
	public SeasonalMaterial[] seasonalMaterials;

	public virtual void Awake () {
		if(main == null)	
			main = this;	
	}

	public virtual void  Start () {
		HideAllSeasonalOnlyRenderers();
	}

	public virtual void OnLevelWasLoaded () {
		HideAllSeasonalOnlyRenderers();
	}

	/// <summary>
	/// The update is deferred by one frame; after that, both tagged objects and materials take the
	/// season.
	/// </summary>
	public virtual IEnumerator  SetSeasonMood(Season season){
		yield return null;
		UpdateSeasonalRenderers(season);
		UpdateSeasonalMaterials(season);
	}

	public virtual void  SetCurrentSeasonMood (){
		HideAllSeasonalOnlyRenderers();
		StartCoroutine(SetSeasonMood(EnvironmentController.GetCurrentSeason()));
	}

	/// <summary>
	/// Returns the materials to their spring setting; OnApplicationQuit calls this.
	/// </summary>
	public virtual void  ResetSeasonMood (){
		UpdateSeasonalMaterials(Season.SPRING);
	}

	public virtual void  UpdateSeasonalRenderers ( Season season  ){
		string onSeasonTag		=	null , offSeasonTag	=	null;
		switch(season){
		case Season.SPRING:
			onSeasonTag		=	"OnlySpring"; 	offSeasonTag	=	"NotSpring";
			break;
		case Season.SUMMER:
			onSeasonTag		=	"OnlySummer";	offSeasonTag	=	"NotSummer";
			break;
		case Season.AUTUMN:
			onSeasonTag	  	=	"OnlyAutumn";	offSeasonTag	=	"NotAutumn";
			break;
		case Season.WINTER:
			onSeasonTag	  	=	"OnlyWinter";	offSeasonTag	=	"NotWinter";
			break;
		}
		// The previous sets are undone before the new lookup: earlier in-season objects are hidden
		// and earlier off-season objects are shown again. For example, a switch from summer to
		// autumn hides OnlySummer objects and brings back NotSummer ones before the autumn tags
		// are applied.
		SetRenderers(currentSeasonRenderers , false);
		SetRenderers(notSeasonRenderers , true);
		currentSeasonRenderers		=	GameObject.FindGameObjectsWithTag(onSeasonTag	);
		notSeasonRenderers			=	GameObject.FindGameObjectsWithTag(offSeasonTag	);
		SetRenderers(currentSeasonRenderers , true);
		SetRenderers(notSeasonRenderers	  , false);
	}
	public virtual void  HideAllSeasonalOnlyRenderers (){
		GameObject[] seasonOnlyRenderers	=	GameObject.FindGameObjectsWithTag("OnlySpring");
		SetRenderers(seasonOnlyRenderers , false);
		seasonOnlyRenderers				=	GameObject.FindGameObjectsWithTag("OnlySummer");
		SetRenderers(seasonOnlyRenderers , false);
		seasonOnlyRenderers				=	GameObject.FindGameObjectsWithTag("OnlyAutumn");
		SetRenderers(seasonOnlyRenderers , false);
		seasonOnlyRenderers				=	GameObject.FindGameObjectsWithTag("OnlyWinter");
		SetRenderers(seasonOnlyRenderers , false);
	}
	/// <summary>
	/// Entries that have been destroyed test false and are skipped. Particle systems stop or resume
	/// emitting instead of being disabled, and an object may carry a Renderer, a ParticleSystem or
	/// both.
	/// </summary>
	public virtual void  SetRenderers ( GameObject[] renderers ,   bool enabled  ){
		foreach(GameObject go in renderers)
			if(go){
				if(go.GetComponent<Renderer>())
					go.GetComponent<Renderer>().enabled 				=	enabled;
				if(go.GetComponent<ParticleSystem>())
					go.GetComponent<ParticleSystem>().enableEmission	=	enabled;
			}
	}
	public virtual void  HideSeasonalRenderers ( string  onSeasonTag  ){
		currentSeasonRenderers		=	GameObject.FindGameObjectsWithTag(onSeasonTag	);
		SetRenderers(currentSeasonRenderers , false);
	}
	public virtual void  UpdateSeasonalMaterials ( Season season  ){
		foreach(SeasonalMaterial mat in seasonalMaterials)
			if(mat	!=	null)
				mat.SetSeason(season);
	}

	public virtual void  OnApplicationQuit (){
		ResetSeasonMood();
	}
}
