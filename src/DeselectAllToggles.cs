/*
 * Turns off every toggle in the assigned ToggleGroup when this object is enabled or disabled,
 * depending on which of the two flags is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class DeselectAllToggles : MonoBehaviour {

	public ToggleGroup toggleGroup;
	public bool onEnable;
	public bool onDisable;
	
	public virtual void OnEnable(){
		if(onEnable)
			DeselectAll();
	}
	
	public virtual void OnDisable(){
		if(onDisable)
			DeselectAll();
	}
	public virtual void DeselectAll(){
		print ("deselecting all toggles");
		toggleGroup.SetAllTogglesOff();

	}
}
