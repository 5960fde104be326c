/*
 * Plays weather sounds and particles near the player for the condition held by
 * EnvironmentController. On each level load in play mode, StartWeather stops all particles and
 * finds the player. It then sets the volume and whether particles play from the level type, and
 * starts the clip and particle system for the condition. Update keeps the object above the player
 * while isRaining is true.
 */
using UnityEngine;

[System.Serializable]
public class WeatherController : MonoBehaviour {

	public static 	WeatherController 	single;
	
	AudioSource 						audioSource;
	public 	ParticleSystem 				rain;
	public 	ParticleSystem 				storm;
	public 	ParticleSystem				snow;
	public	ParticleSystem				strongSnow;
	public 	AudioClip[]  				weatherSounds;
	public 	bool 						isRaining;
	public	bool						playParticles;
	
	Transform							playerTransform;
	
	public Vector3 rainTransformPosition;

	public virtual void  Awake (){
	
		// The first instance becomes single; later instances stay active but nothing here points
		// to them.
		if(!single)
			single						=   this;
		
		// StartWeather and the sound methods rely on this AudioSource on the same object.
		audioSource						=	GetComponent<AudioSource>();
	}

	public virtual void OnLevelWasLoaded () {
		if(GameController.single.gameMode == GameMode.PLAY)
			StartWeather();
	}

	/// <summary>
	/// The lookup repeats only until a player is found. A missing player makes transform access
	/// throw, which is caught and logged, so the weather object keeps its old position.
	/// </summary>
	public virtual void  FindPlayer (){
		if(!playerTransform){
		try{
			playerTransform						=	GameObject.FindWithTag(Tags.player).transform;
			transform.position					=	playerTransform.position;
		}catch(System.Exception) {
			print("player gameObject not found...");
		}
		}
	}

	public virtual void Update () {
		if(isRaining && playerTransform)	{
			// Follows the player six units overhead so the weather particles stay on screen, once
			// FindPlayer has succeeded.
			rainTransformPosition				=	playerTransform.position;
			rainTransformPosition.y 			=	playerTransform.position.y + 6;
			transform.position					=	rainTransformPosition;
		}
	}

	/// <summary>
	/// Indoor levels play sound at a tenth of full volume and skip particles, so indoor rain is
	/// heard faintly but not seen. Snow conditions leave isRaining true, so snow also follows the
	/// player.
	/// </summary>
	public virtual void  StartWeather (){
		StopParticles();
		FindPlayer();
		isRaining							=	true;
		//If inside, play particles for just a moment...				
		if(LevelOptions.single.levelType == LevelType.INDOOR || LevelOptions.single.levelType == LevelType.INDOOR_WILD){
			playParticles					=	false;
			audioSource.volume				=	0.1f;
		}else{
			playParticles					=	true;			
			audioSource.volume				=	1;
		}
		switch (EnvironmentController.single.weatherCondition){
		 case (WeatherCondition.SUNNY):
			StopSounds();
			isRaining						=	false;
			break;
		 case (WeatherCondition.CLOUDY):
			StopSounds();
			isRaining						=	false;
			break;
		 case (WeatherCondition.RAINY):
			PlaySound(0);
			PlayParticles(rain);
			break;
		 case (WeatherCondition.STORMY):
			 PlaySound(1);
			 PlayParticles(storm);
			break;
		 case(WeatherCondition.SNOWY):
			PlaySound(2);
			PlayParticles(snow);
			break;
		 case(WeatherCondition.SNOWING_HARD):
			PlaySound(3);
			PlayParticles(strongSnow);
			break;
		}
	}

	/// <summary>
	/// Indices 0 to 3 serve rain, storm, snow and hard snow, so weatherSounds needs four slots. An
	/// empty slot leaves the previous clip playing.
	/// </summary>
	public virtual void  PlaySound ( int soundIndex  ){
		if(weatherSounds[soundIndex])	{
			audioSource.clip 				=	weatherSounds[soundIndex];
			audioSource.Play();
		}
	}
	public virtual void  PlayParticles ( ParticleSystem vfx  ){
		if(playParticles)
			vfx.Play();
	}
	
	public virtual void  StopSounds (){
	audioSource.Stop();
	}
	/// <summary>
	/// All four systems must be assigned, because each one is stopped unconditionally.
	/// </summary>
	public virtual void  StopParticles (){
		storm.Stop();
		rain.Stop();
		snow.Stop();
		strongSnow.Stop();
	}
}
