/*
 * Keeps one recording manager alive across scene loads and subscribes it to Everyplay's
 * ReadyForRecording event. When the event reports recording as enabled, it stores
 * Everyplay.IsSupported() in the static isSupported flag. Start, each level load and each setup
 * also switch the record button on whenever RecButtonScript.single exists.
 */
using UnityEngine;

[System.Serializable]
public class EveryplayRecordingManager : MonoBehaviour {
	
	public static EveryplayRecordingManager single;
	public static bool isSupported;
	
	/// <summary>
	/// The object is kept across scene loads first; a later copy then destroys its own object when
	/// single already points to another instance.
	/// </summary>
	public virtual void  Awake (){
		DontDestroyOnLoad(gameObject);
		if(!single)
			single		=	this;
		else
			if(single	!=	this)
				Destroy(gameObject);
	}

	
	/// <summary>
	/// A false argument skips setup and leaves isSupported at whatever value it last had.
	/// </summary>
	public virtual void  OnReadyForRecording ( bool  enabled  ){
		print("Event Called");
		if(enabled){
			SetupRecording();
		}
	}

	public virtual void  Start (){
		Everyplay.ReadyForRecording += OnReadyForRecording;
		if(RecButtonScript.single)
			RecButtonScript.SetRecButton(true);
	}

	public virtual void  OnLevelWasLoaded (){
		// The handler is removed before it is added again, so it stays subscribed once across level
		// loads.
		Everyplay.ReadyForRecording -= OnReadyForRecording;
		Everyplay.ReadyForRecording += OnReadyForRecording;
		if(RecButtonScript.single)
			RecButtonScript.SetRecButton(true);
	}

	public virtual void  SetupRecording (){

		if (Everyplay.IsSupported ()) {
			isSupported = true;
			print ("Recording upported.");
		} else {
			isSupported = false;
			print ("Recording not supported.");
		}

		if(RecButtonScript.single)
			RecButtonScript.SetRecButton(true);
	}
	
}
