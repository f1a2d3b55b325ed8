/*
 * Pans the object it is attached to by dragging with the mouse or a touch, clamped to a rectangle
 * around the origin. The first frame of a press records the pointer's world position and the
 * current position; each later frame moves the object opposite to the pointer's movement so
 * content follows the finger. Releasing the button returns to NONE.
 */
using UnityEngine;

public class DragCameraBehaviour : MonoBehaviour {
    private Vector3 _last0 = Vector3.zero;
    private Vector3 _offset = Vector3.zero;
    
    /// <summary>
    /// Static, so every instance and ShowProgressBehaviour share the same bounds through
    /// RestrictBorders.
    /// </summary>
    public static int restrictBorderX = 12;
    public static int restrictBorderY = 25;

    private Vector3 _startPos;

    private State _state = State.NONE;

    public Camera rayCamera;

    public enum State : int
    {
        NONE,
        MOVE
    }

    // Use this for initialization
    public void Awake() {
        _startPos = transform.position;
    }

    public void Start() {
    }

    Vector3 GetInput() {
        Vector3 input = Input.mousePosition;
        // Takes the ray's origin as the pointer's world point and ignores its direction.
        return rayCamera.ScreenPointToRay(input).origin;
    }

    // Update is called once per frame
    void Update() {

        if (Input.GetMouseButton(0))
        {
            if (_state != State.MOVE)
            {
                _last0 = GetInput();
                _state = State.MOVE;
                _startPos = transform.position;

            }
            else
            {
                Vector3 cur = GetInput();
                // The z difference is dropped, so dragging never changes depth.
                Vector3 diff = new Vector3(cur.x - _last0.x, cur.y - _last0.y, 0);
                _last0 = cur;

                // _startPos accumulates the unclamped target, so after dragging past a border the
                // overshoot must be dragged back before the view moves again.
                _startPos -= diff;

                transform.position = RestrictBorders(_startPos);
            }
        }
        else
            _state = State.NONE;
    }

    public static Vector3 RestrictBorders(Vector3 pos)
    {
        // Example: x 15 becomes 12, x -20 becomes -12, y 30 becomes 25; values inside the bounds
        // pass unchanged.
        pos.x = Mathf.Max(-restrictBorderX, Mathf.Min(restrictBorderX, pos.x));
        pos.y = Mathf.Max(-restrictBorderY, Mathf.Min(restrictBorderY, pos.y));

        return pos;
    }
}
