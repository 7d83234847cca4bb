/*
 * Turns a mouse or touch drag into one swipe event per press. Once the drag, in viewport units,
 * reaches minMove, the larger axis picks right, left, up or down. Then any fires and tracking
 * stops until the next press.
 */
using UnityEngine;
using UnityEngine.Events;

public class SwipeManager : MonoBehaviour
{
    [SerializeField] UnityEvent up, down, right, left;
    [SerializeField] UnityEvent any;
    [SerializeField] float minMove;

    Vector2 startPos;

    bool touch;

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            if (!touch)
            {
                startPos = Input.mousePosition;
                touch = true;
            }
        }


        if (Input.GetMouseButtonUp(0))
        {
            touch = false;
        }



        if (touch)
        {
            // Viewport units make minMove a share of the screen, e.g. 0.1 is about a tenth of its
            // size.
            Vector2 move = Camera.main.ScreenToViewportPoint((Vector2)Input.mousePosition - startPos);

            if (move.magnitude >= minMove)
            {
                if (Mathf.Abs(move.x) > Mathf.Abs(move.y))
                {
                    if (move.x > 0) right.Invoke();
                    else left.Invoke();
                }
                else
                {
                    if (move.y > 0) up.Invoke();
                    else down.Invoke();
                }
                any.Invoke();
                touch = false;
            }
        }
    }
}
