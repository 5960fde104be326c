using UnityEngine;

/// <summary>
/// Leaderboards and achievements through the engine's Social API (Google Play Games on the
/// device).
/// </summary>
public class GPGSWrapper {

	public static void ReportScore (int score, string board) {
		Social.ReportScore (score, board, success => {
			Debug.Log ((success ? "Reported score " : "Failed to report score ") + score + " to " + board);
		});
	}

	public static void RecordAchievement (string id) {
		Social.ReportProgress (id, 100.0, success => {
			Debug.Log ((success ? "Recorded achievement " : "Failed to record achievement ") + id);
		});
	}
}
