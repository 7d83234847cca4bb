/*
 * On-screen stick. Pointer down and drag turn the pointer's spot in the panel into input, clamped
 * to a unit circle, and move the knob child to match. Release sets both back to zero.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Joystick : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
{
    RectTransform movable;
    RectTransform rect;

    public Vector2 input;



    void Awake()
    {
        rect = GetComponent<RectTransform>();
        movable = transform.GetChild(0).GetComponent<RectTransform>();
    }

    void Start()
    {
        input = Vector2.zero;
    }


    public void OnPointerDown(PointerEventData ped)
    {
        OnDrag(ped);
    }

    public void OnPointerUp(PointerEventData ped)
    {

        movable.anchoredPosition = Vector2.zero;

        input = Vector2.zero;
    }

    public void OnDrag(PointerEventData ped)
    {
        Vector2 direction;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(rect, ped.position, ped.pressEventCamera, out direction);

        // Maps local x from 0..width onto -1..1, e.g. 150 of a 200-wide panel gives 0.5.
        direction.x = (direction.x / rect.sizeDelta.x) * 2 - 1;
        direction.y = (direction.y / rect.sizeDelta.y) * 2 - 1;


        direction = direction.magnitude > 1 ? direction.normalized : direction;

        input = direction;

        // The knob moves at most 40% of the panel size from its anchor.
        movable.anchoredPosition = new Vector2(direction.x * rect.sizeDelta.x * .4f, direction.y * rect.sizeDelta.y * .4f);
    }
}
