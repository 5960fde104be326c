/*
 * Controls the gameplay recording buttons through the Everyplay plugin and keeps a single instance
 * in the static field single. Each action calls Everyplay and then shows exactly the buttons that
 * fit the new state: record, or stop together with pause or resume.
 */
using UnityEngine;

public class RecButtonScript : MonoBehaviour {

	[System.NonSerializedAttribute]
	public static RecButtonScript single;
	public GameObject recButton;
	public GameObject stopRecButton;
	public GameObject pauseRecButton;
	public GameObject resumeRecButton;

	/// <summary>
	/// A second instance destroys its own object. The object is hidden when recording is not
	/// supported.
	/// </summary>
	public virtual void Awake () {
		if(single == null)
			single = this;
		else if(single != this){
			Destroy(gameObject);
			return;
		}
		if(!EveryplayRecordingManager.isSupported){
			gameObject.SetActive(false);
		}
	}

	public virtual void ToggleRecording(){
		if(Everyplay.IsRecording())
			StopRecording();
		else
			StartRecording();
	}

	/// <summary>
	/// This is static so other code can switch the record button on or off without a reference; it
	/// needs single to be set.
	/// </summary>
	public static void SetRecButton(bool enabled){
		if(Everyplay.IsSupported())
			single.recButton.SetActive(enabled);
	}

	public virtual void StartRecording() {
		Everyplay.StartRecording();
		recButton.SetActive(false);
		stopRecButton.SetActive(true);
		pauseRecButton.SetActive(true);
		resumeRecButton.SetActive(false);
	}
	
	public virtual void StopRecording()
	{
		Everyplay.StopRecording();
		recButton.SetActive(true);
		stopRecButton.SetActive(false);
		pauseRecButton.SetActive(false);
		resumeRecButton.SetActive(false);
		// Opens the sharing modal after each stop.
		Everyplay.ShowSharingModal();
	}

	public virtual void TogglePauseRecording(){
		if(Everyplay.IsRecording()){
			Everyplay.PauseRecording();
			recButton.SetActive(false);
			stopRecButton.SetActive(true);
			pauseRecButton.SetActive(false);
			resumeRecButton.SetActive(true);
		}else{
			Everyplay.ResumeRecording();
			recButton.SetActive(false);
			stopRecButton.SetActive(true);
			pauseRecButton.SetActive(true);
			resumeRecButton.SetActive(false);
		}
	}
}
