using UnityEngine;
using System.Collections;
using UnityEngine.Advertisements;

/// <summary>
/// Shows a video ad. reward turns true only when the ad was watched to the end, so callers pay
/// out after the coroutine has finished.
/// </summary>
public class ShowAdsScript : MonoBehaviour {

	public static bool reward;

	public static IEnumerator ShowAds () {
		reward = false;

		while (!Advertisement.IsReady ())
			yield return null;

		bool done = false;
		ShowOptions options = new ShowOptions ();
		options.resultCallback = result => {
			if (result == ShowResult.Finished)
				reward = true;
			done = true;
		};
		Advertisement.Show (options);

		// The result can come back in a later frame.
		while (!done)
			yield return null;
	}
}
