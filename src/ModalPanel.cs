using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// The room's dialog: a Yes/No confirmation, or a message with one OK button. Any button closes it.
/// </summary>
public class ModalPanel : MonoBehaviour
{
    public GameObject modalPanelObject;
    public Text title;
    public Text message;
    public Button yesButton;
    public Button noButton;
    public Button okButton;

    static ModalPanel modalPanel;

    /// <summary>
    /// Finds the scene's panel once and caches it. With none in the scene it logs an error, returns
    /// null and searches again on the next call.
    /// </summary>
    public static ModalPanel Instance()
    {
        if (!modalPanel)
        {
            modalPanel = FindObjectOfType(typeof(ModalPanel)) as ModalPanel;
            if (!modalPanel)
                Debug.LogError("There needs to be one active ModalPanel script on a GameObject in your scene.");
        }
        return modalPanel;
    }

    public void Choice(string title, string message, UnityAction yes, UnityAction no)
    {
        open(title, message);
        bind(yesButton, yes);
        bind(noButton, no);
        okButton.gameObject.SetActive(false);
    }

    public void Choice(string title, string message, UnityAction ok)
    {
        open(title, message);
        bind(okButton, ok);
        yesButton.gameObject.SetActive(false);
        noButton.gameObject.SetActive(false);
    }

    void open(string title, string message)
    {
        modalPanelObject.SetActive(true);
        this.title.text = title;
        this.message.text = message;
    }

    // a null action only closes the panel
    void bind(Button button, UnityAction action)
    {
        // Clears the listeners of an earlier Choice, so a reused button never runs a stale action.
        button.onClick.RemoveAllListeners();
        if (action != null) button.onClick.AddListener(action);
        // Added after the action, so the action runs before the panel closes.
        button.onClick.AddListener(close);
        button.gameObject.SetActive(true);
    }

    void close()
    {
        modalPanelObject.SetActive(false);
    }
}
