/*
 * Holds one conversation as an array of SpeechText entries, with currentText as the cursor.
 * GetNextText fires the current entry's label and to-do event, formats its text and copies its
 * nextSpeech. SetNextText or SetNextTextByChoices then moves the cursor and updates hasTextsLeft.
 */
using UnityEngine;

[System.Serializable]
public class Speech
{

public	string speechDescription;
public SpeechText[] speechText;
public int currentText = 0;
public		bool hasTextsLeft;
public		int nextSpeech;



	public virtual SpeechText CurrentSpeech ()
	{
		return speechText[currentText];
	}
	
	public virtual string GetNextText ()
	{
	LabelManager.TriggerLabel ( CurrentSpeech().label ); // trigger label that activates dialog event
	LabelManager.ToDoEvent ( CurrentSpeech().todoLabel );
	string text = speechText[currentText].Text();
		if ( CurrentSpeech().doesItTriggerNextSpeech  )
			nextSpeech = CurrentSpeech().nextSpeech;
		return text;
	}


	public virtual void SetNextText ()
	{
		if ( speechText[currentText].sendToNextText )
		 {
			currentText = speechText[currentText].nextText;
		 	 // currentText is already the new index here, so an entry whose nextText points to
		 	 // itself ends the run: index 3 with nextText 3 gives false.
		 	 hasTextsLeft = (speechText[currentText].nextText != currentText );
		 }
		 else
		 {
		 	// Without sendToNextText the run always ends, but the cursor can still move so a later
		 	// read starts at nextText.
		 	if ( speechText[currentText].leaveTheNextTextActive )
				currentText = speechText[currentText].nextText;
			hasTextsLeft = false;
		 }
	}
	
	public virtual void SetNextTextByChoices ( int choice )
	{
		// The choice picks an index into answers; choice 1 jumps to entry answers[1].
		currentText = speechText[currentText].answers[choice];
		hasTextsLeft = true;
		
	}
	
	public virtual bool DoesCurrentTextHasChoices ()
	{
		return speechText[currentText].DoesItHaveChoices();
	}
	public virtual string[] GetChoices()
	{
		return speechText[currentText].choices;
	}


}


[System.Serializable]
public class SpeechText
{


public		bool isAnAnswer;
[Multiline(5)]
public		string text;
public		string[] choices;
public		int[] answers;
public		int label;
public		bool sendToNextText;
public		bool leaveTheNextTextActive;
public		int nextText;
	public	bool doesItTriggerNextSpeech; // allow different dialog branches
	public	int nextSpeech;	
public 		ToDoLabel todoLabel;

public virtual bool DoesItHaveChoices ()
{
	if ( choices.Length > 0 )
		return true;
	else
		return false;
}

public virtual string Text ()
{
	// Any {0} in the text becomes the player's name.
	return string.Format(text,CharacterCustomization.single.playerName);
}


}
