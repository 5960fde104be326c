// Stand-in for the Everyplay video-recording service: supported, ready at once, keeps the recording state; records nothing, its sharing dialog only says that it opens.
public class Everyplay
{
    public delegate void ReadyForRecordingDelegate(bool enabled);

    static ReadyForRecordingDelegate readyForRecording;
    static bool recording;
    static bool paused;

    /// <summary>Raised with true as soon as a handler is added: recording is always ready here.</summary>
    public static event ReadyForRecordingDelegate ReadyForRecording
    {
        add
        {
            readyForRecording += value;
            readyForRecording?.Invoke(true);
        }
        remove
        {
            readyForRecording -= value;
        }
    }

    public static bool IsSupported()
    {
        return true;
    }

    /// <summary>True while recording and not paused.</summary>
    public static bool IsRecording()
    {
        return recording && !paused;
    }

    public static bool IsPaused()
    {
        return paused;
    }

    public static void StartRecording()
    {
        recording = true;
        paused = false;
    }

    public static void StopRecording()
    {
        recording = false;
        paused = false;
    }

    public static void PauseRecording()
    {
        if (recording) paused = true;
    }

    public static void ResumeRecording()
    {
        paused = false;
    }

    /// <summary>The sharing dialog only says that it opens.</summary>
    public static void ShowSharingModal()
    {
        System.Console.WriteLine("Everyplay: sharing dialog");
    }
}
