using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Both methods are empty, so the component does nothing at runtime.
/// </summary>
public class SetText : MonoBehaviour {

	// Use this for initialization
	public virtual void Start () {
	}
	
	// Update is called once per frame
	public virtual void Update () {
	
	}
}
