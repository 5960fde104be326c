using UnityEngine;
using System.Collections;
using System.IO;

public class ShareButtonScript : MonoBehaviour {

	Texture2D shareImage;

	bool isProcessing = false;

	public bool pressAndHoldToShare;
	bool isPressing =false;
	public float timePressingToShare;
	float timePressing;

	public virtual void Awake(){

	}

	public virtual void Update(){
		if(pressAndHoldToShare && isPressing){
			timePressing += Time.deltaTime;
			// The timer resets on each share, so holding keeps sharing once per
			// timePressingToShare seconds; releasing does not reset it.
			if(timePressing >= timePressingToShare){
				timePressing = 0;
				StartShare();
			}
		}
	}

	public virtual void BeginHold(){
		isPressing = true;
	}

	public virtual void EndHold(){
		isPressing = false;
	}

	public virtual void StartShare(){
		StartCoroutine(InstantShare());
	}

	public virtual IEnumerator InstantShare(){
		yield return StartCoroutine( CaptureShareImage());
		yield return StartCoroutine(ShareScreenshot());
	}

	public virtual IEnumerator CaptureShareImage(){
		Application.CaptureScreenshot("Screenshots/achievement.png");
		// ReadPixels must run after the frame renders, so the read waits for end of frame.
		yield return new WaitForEndOfFrame();
		// The texture always has the full screen size; the previous share's texture is freed first.
		if(shareImage) Destroy(shareImage);
		shareImage = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true);
		shareImage.ReadPixels(new Rect(0,0,Screen.width,Screen.height),0,0);
		shareImage.Apply();
	}

	public virtual IEnumerator ShareScreenshot(){
		isProcessing = true;
		yield return null;

		byte[] dataToSave = shareImage.EncodeToPNG();
		// The file name has one-second resolution, so two shares in the same second write to the
		// same file.
		string destination = System.IO.Path.Combine(Application.persistentDataPath,System.DateTime.Now.ToString("yyyy-MM-dd-HHmmss")+".png");

		File.WriteAllBytes(destination,dataToSave);

		// Only Android takes the intent path; elsewhere the PNG is just written to disk.
		if(Application.platform == RuntimePlatform.Android){

			// Because the sharing is native in iOS and Android, we need to call native functions and as such the below access the native Activity to do this.

			AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
			AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
			intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
			AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
			AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse","file://"+destination);
			intentObject.Call<AndroidJavaObject>("putExtra",intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
			intentObject.Call<AndroidJavaObject>("setType", "image/png");
			AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

			// Launch the share.
			currentActivity.Call("startActivity",intentObject);

		}

		isProcessing = false;

		print ("Screenshot shared.");
	}


}
