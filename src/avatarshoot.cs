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
			System.DateTime n = System.DateTime.Now;
			// One file a press of Enter, however long it is held; names only resolve to the second.
			Application.CaptureScreenshot ( "Avatars/" + "avatar shoot at d" + n.Day + "_" + n.Month + "_" + n.Year + " at h" + n.Hour + "_" + n.Minute + "_" + n.Second + ".png") ;
			print ( "Screenshot captured as " + "avatar shoot at d" + n.Day + "_" + n.Month + "_" + n.Year + " at h" + n.Hour + "_" + n.Minute + "_" + n.Second + ".png" );
		}
	}
}
