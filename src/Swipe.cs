/*
 * Turns mouse or first-touch drags into dashes: a press records the start point, each frame while
 * dragging measures the offset to the current pointer, and once that offset exceeds 75 pixels it
 * is sent to Dash.DashPlayer and the drag is reset, so one swipe dashes once. Releasing before
 * that point only resets.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Swipe : MonoBehaviour {

    public Dash dash;
    public bool tap;

    public Vector2 startTouch, endTouch, swipeDelta;
    public bool isDragging;

    public float angle;

    void Update()
    {
        #region Swipe
        // Cleared every frame so tap is true only on the frame a press begins.
        tap = false;
        //Inputs
        if (Input.GetMouseButtonDown(0))
        {
            tap = true;
            isDragging = true;
            startTouch = Input.mousePosition;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            isDragging = false;
            endTouch = Input.mousePosition;
            Reset();
        }

        //Mobile Inputs

            
            if (Input.touches.Length != 0)
            {
                if (Input.touches[0].phase == TouchPhase.Began)
                {
                    tap = true;
                    isDragging = true;
                    startTouch = Input.touches[0].position;
                }
                else if (Input.touches[0].phase == TouchPhase.Ended || Input.touches[0].phase == TouchPhase.Canceled)
                {
                    isDragging = false;
                    endTouch = Input.touches[0].position;
                    Reset();
                }
            }


        //Calculate Swipe
        swipeDelta = Vector2.zero;
        if (isDragging)
        {
            if (Input.touches.Length > 0)
            {
                swipeDelta = Input.touches[0].position - startTouch;
            }
            else if (Input.GetMouseButton(0))
            {
                swipeDelta = (Vector2)Input.mousePosition - startTouch;
            }
        }

        //Did we Cross the Deadzone?
        if (swipeDelta.magnitude > 75)
        {
            // Example: start (100, 100) and pointer (160, 150) give a delta of (60, 50), length
            // about 78.1, so the dash fires.
            dash.DashPlayer(swipeDelta);
            Reset();
        }


        #endregion

    }

    void Reset()
    {
        startTouch = swipeDelta = Vector2.zero;
        isDragging = false;
    }

}
