using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Lets the user drag the panel of the form this is on or under while enabled (form switches it
/// with moveable). Sits on or under the form's RectTransform and under a CanvasScaler, if any.
/// </summary>
public class dragPanel : MonoBehaviour, IBeginDragHandler, IDragHandler
{
    RectTransform panel;
    CanvasScaler scaler;

    void Awake()
    {
        panel = GetComponentInParent<form>().GetComponent<RectTransform>();
        scaler = GetComponentInParent<CanvasScaler>();
    }

    // A dragged panel comes to the top.
    public void OnBeginDrag(PointerEventData data)
    {
        panel.SetAsLastSibling();
    }

    // The pointer delta is in screen pixels; the panel moves in canvas units.
    public void OnDrag(PointerEventData data)
    {
        float scale = scaler ? scaler.scaleFactor : 1f;
        panel.anchoredPosition += data.delta * (1f / scale);
    }
}
