/*
 * Shows a text panel with optional dark backgrounds, one that can be exited and one that cannot.
 * ShowMessageWithCallback also records a method name that ExecuteAfterShowMessage sends later.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class MessageBox : MonoBehaviour
{
    public string messageName;
    public GameObject messageReceiver;
    public GameObject blackBG;
    public GameObject exitableBlackBG;
    public Text messageText;

    public virtual void ShowMessage(string text, bool setMessageBox, bool setExitableBG, bool setBlackBG)
    {
        messageText.text = text;
        // Passing false hides the message panel itself while the background flags still apply.
        gameObject.SetActive(setMessageBox);
        exitableBlackBG.SetActive(setExitableBG);
        blackBG.SetActive(setBlackBG);
    }

    public virtual void ShowMessageWithCallback(string text, bool setMessageBox, bool setExitableBG, bool setBlackBG, string callback, GameObject receiver)
    {
        messageReceiver = receiver;
        messageName = callback;
        messageText.text = text;
        gameObject.SetActive(setMessageBox);
        exitableBlackBG.SetActive(setExitableBG);
        blackBG.SetActive(setBlackBG);
    }

    public virtual void ExecuteAfterShowMessage()
    {
        // SendMessageUpwards calls the named method on this GameObject and its parents. With the
        // default options, Unity logs an error if none of them has it.
        SendMessageUpwards(messageName);
    }
}
