/*
 * Turns presses on a button into calls on two assignable delegates. Pointer down starts with speed
 * times speedMulti, and pointer up stops. Each call is skipped unless currentPart and the matching
 * delegate are set.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class limbButtonEvents : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public delegate void StartFunction(float speed);
    public StartFunction startFunction;

    public delegate void StopFunction();
    public StopFunction stopFunction;

    public bodyPart currentPart = null;

    [HideInInspector]
    public float speed = 1;
    public float speedMulti = 1;

    private Button button;
    // Use this for initialization
    void Start ()
    {
        button = this.GetComponent<Button>();
    }

    public virtual void OnPointerDown(PointerEventData eventData)
    {
        // A press on a non-interactable button starts nothing.
        if (button.interactable)
        {
            if (currentPart != null && startFunction != null)
            {
                // For example, speed 1 and speedMulti 2.5 pass 2.5.
                startFunction(speed * speedMulti);
            }
        }
    }

    public virtual void OnPointerUp(PointerEventData eventData)
    {
        // Stops even if the button turned non-interactable during the hold.
        if (currentPart != null && stopFunction != null)
        {
            stopFunction();
        }
    }
}
