using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// On-screen joystick. Its input is the pointer's offset from the joystick over half its width, no longer than 1.
/// </summary>
public class JoystickControl : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    public Vector2 input;

    public void OnPointerDown(PointerEventData eventData)
    {
        OnDrag(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        RectTransform joystickRect = GetComponent<RectTransform>();
        Vector2 offset = eventData.position - (Vector2)joystickRect.position;
        input = Vector2.ClampMagnitude(offset / (joystickRect.rect.width / 2), 1);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        input = Vector2.zero;
    }
}
