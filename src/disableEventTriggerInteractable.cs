using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class disableEventTriggerInteractable : MonoBehaviour
{
    //makes sure a button can't keep firing the scroll sim event change if it's disallowed (to prevent easy ways to cheat high scores)
    private EventTrigger eventTrigger;
    private Button button;
    // Start is called before the first frame update
    void Start()
    {
        eventTrigger = this.GetComponent<EventTrigger>();
        button = this.GetComponent<Button>();
    }

    // Update is called once per frame
    void Update()
    {
        if (eventTrigger != null)
        {
            // Synced every frame so the trigger stops firing while the button is non-interactable.
            // A Button must be present whenever there is an EventTrigger.
            eventTrigger.enabled = button.interactable;
        }
    }
}
