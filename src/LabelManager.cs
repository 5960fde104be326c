/*
 * Keeps the scene's labels for static lookup by index and turns to-do events into Storage calls.
 * Start copies the array into the static field and registers this object with Portal, so
 * TriggerLabel only finds labels after Start has run.
 */
using UnityEngine;

[System.Serializable]
public class ToDoLabel
{
	public ToDo todo;
	public Item item;
	public string description;
}

[System.Serializable]
public class LabelManager : MonoBehaviour
{
	public static LabelManager main;
	public Label[] labels;

	public static Label[] _labels;

	public void Awake()
	{
        if( main == null )
            main = this;
	}
					
	public void Start () 
	{
		_labels = labels;
		Portal.labelManager = this;
	}
	
	public static void TriggerLabel( int labelId )
	{	
		// An id out of range, or a static array that is still null, is caught and printed instead
		// of thrown.
		try{
			_labels[ labelId ].trigger = true;
		}catch( System.Exception )
		{
			print( "The label " + labelId + " doesn't exist" );
		}
	}

    public static void ToDoEvent( ToDoLabel whatToDo )
    {
        if( whatToDo.todo == ToDo.ADD_ITEM_ON_STORAGE )
        {
            Storage.AddToItemsToBeAdded( whatToDo.item );
        }

        // Runs for every to-do type, not only ADD_ITEM_ON_STORAGE.
        Storage.AddRemainingItemsOnMainStorage();
    }
}
