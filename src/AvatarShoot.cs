using UnityEngine;

[System.Serializable]
public class AvatarShoot : MonoBehaviour
{
	public AvatarShoot ()
	{
	}
	
	public virtual void Update ()
	{
		if ( Input.GetKeyDown ( "return" ) )
		{
			System.DateTime now = System.DateTime.Now;
			// One file a press of Enter, however long it is held; names only resolve to the second.
			Application.CaptureScreenshot ( "Avatars/" + "avatar shoot at d" + now.Day + "_" + now.Month + "_" + now.Year + " at h" + now.Hour + "_" + now.Minute + "_" + now.Second + ".png") ;
			print ( "Screenshot captured as " + "avatar shoot at d" + now.Day + "_" + now.Month + "_" + now.Year + " at h" + now.Hour + "_" + now.Minute + "_" + now.Second + ".png" );
		}
	}
}
