using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Quavoro.Language;

/// <summary>
/// Needs a RectTransform on this object, and needs header, dragScript and closeButton assigned,
/// since they are used in Awake.
/// </summary>
public class form : MonoBehaviour, IPointerDownHandler
{
    public string title;
    public bool resizeable = false;
    public bool moveable = true;
    public bool closeable = true;
    public Text header;
    public dragPanel dragScript;
    public GameObject closeButton;

    private RectTransform panel;

    void Awake()
    {
        panel = GetComponent<RectTransform>();

        refreshForm();
    }

    /// <summary>
    /// Refreshes the form to match the set settings.
    /// </summary>
    public void refreshForm()
    {
        // title is a translation key, not display text.
        header.text = LanguageManager.Instance.GetTranslation(title);

        if (moveable)
        {
            dragScript.enabled = true;
        }
        else
        {
            dragScript.enabled = false;
        }

        if (closeable)
        {
            closeButton.SetActive(true);
        }
        else
        {
            closeButton.SetActive(false);
        }
    }

    /// <summary>
    /// Opens the form and raises it to the top.
    /// </summary>
    public void openForm()
    {
        this.gameObject.SetActive(true);
        // Makes the form the last sibling so it draws above its siblings.
        panel.SetAsLastSibling();
    }

    /// <summary>
    /// Closes (hides) the form.
    /// </summary>
    public void closeForm()
    {
        this.gameObject.SetActive(false);
    }
    
    // Raises the form to the top.
    public void OnPointerDown(PointerEventData data)
    {
        panel.SetAsLastSibling();
    }


    private void OnEnable()
    {
        // Subscribed only while active, so a hidden form is not refreshed when the language
        // changes.
        LanguageManager.Instance.OnLanguageChange += refreshForm;
    }

    private void OnDisable()
    {
        // Paired with OnEnable so a disabled or destroyed form is no longer called back.
        LanguageManager.Instance.OnLanguageChange -= refreshForm;
    }

}
