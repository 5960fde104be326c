using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// Achievement system.
///
/// Achievement system management of summing shares to be made and handling the sharing process.
/// It pauses the game and displays an animation for the player while a screenshot is saved and
/// the sharing menu is displayed.
/// </summary>
[System.Serializable]
public class AchievementSystem : MonoBehaviour
{
    [System.NonSerialized]
    public static AchievementSystem single;

    //if some moment is already shared (ex: diamond!)
    public bool[] achievementsDone;

    //moments in the game that should be shared with friends. For example capable of diggin diamond.
    public ShareMoment[] achievements;

    // if any of the moments are "to be shared" right now
    public bool[] momentsToShareQueue;

    public bool inShareProcess;
    public bool isProcessing;
    public Texture2D shareImage;

    // moment that is currently being shared
    public ShareMoment momentInUse;

    /// <summary>
    /// Singleton that survives scene loads; the first instance wins and any later copy destroys its
    /// own GameObject.
    /// </summary>
    public virtual void Awake()
    {
        //Do not destroy in an level transition
        DontDestroyOnLoad(gameObject);

        if(!single)
            single = this;
        else if(single != this)
            Destroy(gameObject);
    }

    public virtual void OnLevelWasLoaded()
    {
        foreach (var item in momentsToShareQueue) {
        }
    }

    /// <summary>
    /// Runs the share synchronously and returns an empty enumerator, so a StartCoroutine on this
    /// ends at once; the pause has already begun inside the call.
    /// </summary>
    public virtual IEnumerator AutoShareMoment(string momentName) {
        if (Moment(momentName) != null) {
            AutoShareMoment(Moment(momentName));
        }
        return new object[0].GetEnumerator();
    }

    /// <summary>
    /// momentIndex must lie within achievements, or the array access throws before the null check.
    /// </summary>
    public virtual IEnumerator AutoShareMoment(int momentIndex) {
        if (achievements[momentIndex] != null) {
            AutoShareMoment(achievements[momentIndex]);
        }
        return new object[0].GetEnumerator();
    }

    /// <summary>
    /// Autos the share moment.
    ///
    /// Mechanics to activate an share of moment
    /// </summary>
    /// <param name="moment">Moment.</param>
    public virtual void AutoShareMoment(ShareMoment moment) {
        // Shares a moment the first time, or again on every call when keepAutoSharing is set.
        if (WillShareMoment(moment)) {
            inShareProcess = true;

            // Marks the moment done before the effect starts, so a non-repeatable moment cannot
            // start a second share.
            AddMomentShare(moment);
            momentInUse = moment;

            AmbientSound.SetVolume(0);

            if (UIController.single)
                UIController.single.HideVirtualJoystick();

            if (UIController.single)
                UIController.single.SetHUDActive(false);

            // Pausing comes after the HUD is hidden; FinishAutoShare or CancelAutoShare must run
            // to set timeScale back to 1, or the game stays frozen.
            Time.timeScale = 0;

            AchievementEffect.PlayAchievementEffect(moment.name);
            GPGSWrapper.RecordAchievement(momentInUse.gpgsId);
        }
    }

    /// <summary>
    /// Will share this moment.
    ///
    /// This method allows to send to queue one share. If the share is repeatable, it will check if the
    /// automattic share can happened (keepAutoSharing)
    /// </summary>
    /// <returns><c>true</c>, if share moment was possible, <c>false</c> otherwise.</returns>
    /// <param name="moment">Moment.</param>
    public virtual bool WillShareMoment(ShareMoment moment) {
        // IndexOf gives -1 when moment is not an element of achievements, and the lookup then
        // throws. achievementsDone must be at least as long as achievements.
        var index = Array.IndexOf(achievements, moment);
        if (!achievementsDone[index]) {
            return true;
        } else if (moment.keepAutoSharing) {
            return true;
        } else {
            return false;
        }
    }

    /// <summary>
    /// Adds the moment share.
    ///
    /// Method to store the Auto share moment on array named achievements
    /// </summary>
    /// <returns><c>true</c>, if moment share was added, <c>false</c> otherwise.</returns>
    /// <param name="moment">Moment.</param>
    public virtual bool AddMomentShare(ShareMoment moment) {
        var index = Array.IndexOf(achievements, moment);
        if (!(achievementsDone[index])) {
            achievementsDone[index] = true;
            return true;
        } else {
            return false;
        }
    }

    /// <summary>
    /// Finishs the auto share.
    ///
    /// Method to return game to run
    /// </summary>
    /// <returns>The auto share.</returns>
    public virtual IEnumerator FinishAutoShare() {
        // shareImage must already hold a capture from CaptureShareImage. The game is restored only
        // after the share coroutine ends.
        yield return StartCoroutine(ShareScreenshot());
        momentInUse = null;
        AchievementEffect.HideAchievementEffect();
        if (UIController.single)
            UIController.single.ShouldReactivateVirtualJoystick();

        if (UIController.single)
            UIController.single.SetHUDActive(true);

        // Resumes at scale 1 whatever the scale was before the pause.
        Time.timeScale = 1;

        print("finish");

        AmbientSound.ResetVolume();
        inShareProcess = false;
    }

    /// <summary>
    /// Cancels the auto share.
    ///
    /// If the player clicked on cancel button to close the share system
    /// </summary>
    public virtual void CancelAutoShare() {
        // Restores the same state as FinishAutoShare but skips the share.
        AchievementEffect.HideAchievementEffect();

        if (UIController.single)
            UIController.single.ShouldReactivateVirtualJoystick();

        if (UIController.single)
            UIController.single.SetHUDActive(true);

        Time.timeScale = 1;

        print("cancel");

        AmbientSound.ResetVolume();

        inShareProcess = false;
    }

    /// <summary>
    /// Moment the specified momentName.
    ///
    /// Search for achievements with the moment.
    /// </summary>
    /// <returns>The moment.</returns>
    /// <param name="momentName">Moment name.</param>
    public virtual ShareMoment Moment(string momentName) {
        // The first moment with a matching name wins, so duplicate names shadow later entries.
        foreach (var moment in achievements) {
            if (moment.name == momentName) {
                return moment;
            }
        }
        print("Auto share moment not found.");
        return null;
    }

    /// <summary>
    /// Capture the share image.
    ///
    /// Captures screenshot.
    /// </summary>
    public virtual IEnumerator CaptureShareImage() {
        Application.CaptureScreenshot("Screenshots/achievement.png");
        // ReadPixels needs the finished frame, so the read waits for end of frame.
        yield return new WaitForEndOfFrame();
        // RGB24 drops alpha; the texture matches the screen size at the moment of capture. The
        // previous capture's texture is freed first.
        if (shareImage) Destroy(shareImage);
        shareImage = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true);
        shareImage.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        shareImage.Apply();
    }

    /// <summary>
    /// Shares the screenshot.
    ///
    /// Shares screenshot via Android Intent "Sharing menu"
    /// </summary>
    public virtual IEnumerator ShareScreenshot() {
        isProcessing = true;

        // Waits one frame before the PNG encoding work.
        yield return null;

        byte[] dataToSave = shareImage.EncodeToPNG();

        // The name has one-second resolution, so two shares in the same second write the same file
        // and the later one replaces it.
        string destination =
            System.IO.Path.Combine(Application.persistentDataPath, DateTime.Now.ToString("yyyy-MM-dd-HHmmss")
                + ".png");

        System.IO.File.WriteAllBytes(destination, dataToSave);

        // Android intents exist only on an Android device; elsewhere the PNG is just written to disk.
        if (Application.platform == RuntimePlatform.Android) {
            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
            intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

            AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
            AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" +
            destination);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"),
                uriObject);
            intentObject.Call<AndroidJavaObject>("setType", "image/png");

            AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

            currentActivity.Call("startActivity", intentObject);
        }
        isProcessing = false;
    }
}
