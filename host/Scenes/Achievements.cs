// The host's achievements and sharing: the moments worth sharing and their banner in every gameplay scene; on the canvas the
// ad offer wall, the earn-coins button, the record buttons, the share button and the log; the avatar shots.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Achievements
{
    /// <summary>The moments that the game raises (each by its name) and their ids on the games service.</summary>
    static readonly string[,] Moments =
    {
        { "You created your character!", "achievement_character_created" },
        { "You just bought a building!", "achievement_building_bought" },
        { "You just bought an animal!", "achievement_animal_bought" },
        { "You Adopted A Horse!", "achievement_horse_adopted" },
        { "You Adopted A Dog!", "achievement_dog_adopted" },
        { "Purr! Can we keep it?", "achievement_cat_adopted" },
        { "You earned more than 10000 in one sell!", "achievement_big_sale" },
        { "You spent more than 10000 at once!", "achievement_big_spending" },
        { "You just found a diamond!", "achievement_diamond_found" },
        { "You found the waterfall!", "achievement_waterfall_found" },
    };

    static Button share, notNow;

    /// <summary>
    /// One call a gameplay scene: the achievement system with the moments (a big sale or spending is shared each
    /// time, the others once), the recording service's manager, and the scene's banner.
    /// </summary>
    public static void Scene()
    {
        AchievementSystem system = Build.Add<AchievementSystem>("Achievement System");
        int count = Moments.GetLength(0);
        system.achievements = new ShareMoment[count];
        for (int i = 0; i < count; i++)
        {
            system.achievements[i] = new ShareMoment { name = Moments[i, 0], gpgsId = Moments[i, 1], keepAutoSharing = Moments[i, 1].StartsWith("achievement_big") };
        }
        system.achievementsDone = new bool[count];
        system.momentsToShareQueue = new bool[count];
        Build.Add<EveryplayRecordingManager>("Everyplay Recording Manager");
        Banner();
    }

    /// <summary>
    /// The shared moment over the paused game: a flash, the moment's name (its clip plays the sound, takes the
    /// picture and opens the share dialog), and the dialog: Share hands the picture on, Not Now closes it.
    /// </summary>
    static void Banner()
    {
        AchievementEffect effect = Build.Add<AchievementEffect>("Achievement Effect");
        effect.cameraShutterClip = Build.Clip("Camera Shutter", 0.5f);
        effect.flashEffect = Build.Inactive(Build.Obj("Flash", effect.transform));
        effect.flashEffect.AddComponent<Image>().sprite = new Sprite("White Flash");
        effect.flashEffect.AddComponent<DeactivateGameObject>();
        Animator flash = effect.flashEffect.AddComponent<Animator>();
        flash.updateMode = AnimatorUpdateMode.UnscaledTime;
        flash.AddState("Flash", 0.5f, Build.Event(0.5f, "DisableGameObject")).loop = false;
        effect.achievementText = Build.Label("Achievement Text", effect.transform);
        GameObject text = Build.Inactive(effect.achievementText.gameObject);
        AchievementTextScript script = text.AddComponent<AchievementTextScript>();
        script.achievementAudioClip = Build.Clip("Achievement", 1f);
        Animator anim = text.AddComponent<Animator>();
        anim.updateMode = AnimatorUpdateMode.UnscaledTime;
        anim.AddState("Show", 2f, Build.Event(0.2f, "PlayAudioClip"), Build.Event(1f, "CaptureScreenshot"), Build.Event(1.5f, "ShowShareDialog")).loop = false;
        script.shareDialog = Build.Inactive(Build.Obj("Share Dialog", effect.transform));
        share = Build.Button("Share", script.shareDialog.transform, () => { effect.ConfirmShare(); script.shareDialog.SetActive(false); });
        notNow = Build.Button("Not Now", script.shareDialog.transform, () => { effect.CancelShare(); script.shareDialog.SetActive(false); });
    }

    /// <summary>The creation scene: either answer to the share dialog goes on to the player's house; Return held shoots the avatar.</summary>
    public static void Creation(CharacterCustomizationController c)
    {
        share.onClick.AddListener(c.LoadPlayerHouseLevel);
        notNow.onClick.AddListener(c.LoadPlayerHouseLevel);
        Build.Add<AvatarShoot>("Avatar Shoot");
    }

    /// <summary>
    /// On the canvas: the ad offer wall (watch or skip; it skips itself when its time runs out) and the button that
    /// offers it, the earn-coins button (shown with the top buttons when an ad is ready), the record buttons, the
    /// share button (held) and the on-screen log.
    /// </summary>
    public static void Canvas(UIController ui, Transform canvas)
    {
        ui.adOfferWall = Build.Inactive(Build.Obj("Ad Offer Wall", canvas));
        ui.offerTimeLeft = ui.adOfferWall.AddComponent<OfferTimeLeft>();
        ui.offerTimeLeft.adOfferWall = ui.adOfferWall;
        ui.offerTimeLeft.timeLeftText = Build.Label("Offer Time Left", ui.adOfferWall.transform);
        Build.Button("Watch Video", ui.adOfferWall.transform, ui.ShowAds);
        Build.Button("Skip Video", ui.adOfferWall.transform, ui.SkipAds);
        Build.Button("Video Offer", ui.topButtonsGO.transform, () => ui.SetAdWallActive(true));
        ui.topButtonsGO.AddComponent<EarnCoinsButton>().earnCoinsButton = Build.Button("Earn Coins", ui.topButtonsGO.transform, ui.ShowAdsFromEarnCoinsButton).gameObject;

        // The record button (hidden while recording is not supported) and the buttons a recording shows.
        Transform hud = canvas.Find("HUD");
        Button rec = Build.Button("Rec", hud);
        RecButtonScript recording = rec.gameObject.AddComponent<RecButtonScript>();
        rec.onClick.AddListener(recording.ToggleRecording);
        recording.recButton = rec.gameObject;
        recording.stopRecButton = Build.Inactive(Build.Button("Stop Rec", hud, recording.StopRecording).gameObject);
        recording.pauseRecButton = Build.Inactive(Build.Button("Pause Rec", hud, recording.TogglePauseRecording).gameObject);
        recording.resumeRecButton = Build.Inactive(Build.Button("Resume Rec", hud, recording.TogglePauseRecording).gameObject);

        ShareButtonScript shareButton = Build.Add<ShareButtonScript>("Share Button", hud);
        shareButton.pressAndHoldToShare = true;
        shareButton.timePressingToShare = 1f;
        EventTrigger trigger = shareButton.gameObject.AddComponent<EventTrigger>();
        On(trigger, EventTriggerType.PointerDown, shareButton.BeginHold);
        On(trigger, EventTriggerType.PointerUp, shareButton.EndHold);

        Console log = Build.Add<Console>("Console", canvas);
        log.myText = log.gameObject.AddComponent<Text>();
    }

    static void On(EventTrigger trigger, EventTriggerType id, UnityAction action)
    {
        var entry = new EventTrigger.Entry { eventID = id };
        entry.callback.AddListener(_ => action());
        trigger.triggers.Add(entry);
    }
}
