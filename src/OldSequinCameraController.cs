/*
 * Touch camera control. Two fingers pinch-zoom the orthographic main camera and copy its size to
 * the second camera; one moving finger pans it inside the box set by SetEdges. Zoom stays between
 * _minSize and _maxSize, which SetMaxOrthoSize and SetEdges can raise. While _hold is set both
 * gestures are ignored. The edges start at zero, so until SetEdges runs every pan away from the
 * origin is undone.
 */
using UnityEngine;

public class OldSequinCameraController : MonoBehaviour
{
    public Camera mainCamera;
    public Camera secondCamera;
    public float PerspectiveZoomSpeed;
    public float OrthoZoomSpeed;
    public float CameraSpeed;
    public float _maxSize = 7f;
    public float _minSize = 2f;
    private float _edgeSize;

    private float _leftEdge;
    private float _rightEdge;
    private float _topEdge;
    private float _bottomEdge;

    private bool _isShowing;
    private bool _hold;

    private Vector3 mouseDeltaPosition;
    private Vector3 mouseLastPosition = Vector3.zero;

    void Awake()
    {
        _leftEdge = 0;
        _rightEdge = 0;
        _isShowing = false;
        _hold = false;
    }

    void Update()
    {
        if ((Input.touchCount == 2) && !_hold)
        {
            Resize();
        }
        else
        if (Input.touchCount == 1)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Moved && !_hold)
            {
                MoveCamera();
            }
        }
    }

    private void SetHold( bool state)
    {
        _hold = state;
    }

    public void SetMinOrthoSize( float size)
    {
        _minSize = 4f;
    }

    public void SetMaxOrthoSize( float size)
    {
        if (size > _minSize)
        {
            mainCamera.orthographicSize = size;
            _maxSize = size;
            // A point one tenth of the way from the minimum to the maximum: min 2 and max 12 give
            // 3.
            _edgeSize = (_maxSize - _minSize) / 10f + _minSize;
        }
    }

    public void SetEdges(float left, float right, float top, float bottom)
    {
        _leftEdge = left;
        _rightEdge = right;
        _topEdge = top;
        _bottomEdge = bottom;

        // A wide edge box raises the zoom limit: a span of 10 with _maxSize 7 sets both the limit
        // and the current size to 10.
        if ((right - left) > _maxSize)
        {
            _maxSize = right - left;
            mainCamera.orthographicSize = _maxSize;
        }
    }

    private void Resize()
    {
        // Store both touches.
        Touch touchZero = Input.GetTouch(0);
        Touch touchOne = Input.GetTouch(1);

        // Find the position in the previous frame of each touch.
        Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
        Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

        // Find the magnitude of the vector (the distance) between the touches in each frame.
        float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
        float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;

        // Find the difference in the distances between each frame.
        float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;

        if (mainCamera.orthographic)
        {
            // The step is applied only if the resulting size stays in range. A step that would
            // cross a limit is dropped, not clamped, so a fast pinch can stop short of the limit.
            if ((mainCamera.orthographicSize + deltaMagnitudeDiff * OrthoZoomSpeed * Time.deltaTime) <= _maxSize && (mainCamera.orthographicSize + deltaMagnitudeDiff * OrthoZoomSpeed * Time.deltaTime) >= _minSize)
            {
                mainCamera.orthographicSize = Mathf.Max(mainCamera.orthographicSize, 0.1f);
                mainCamera.orthographicSize += deltaMagnitudeDiff * OrthoZoomSpeed * Time.deltaTime;
                secondCamera.orthographicSize = mainCamera.orthographicSize;
            }
        }
    }

    private void MoveCamera()
    {
        Ray ray = UICamera.currentCamera.ScreenPointToRay(Input.GetTouch(0).position);
        RaycastHit hitInfo;

        if (Physics.Raycast(ray, out hitInfo, 1000))
        {
            // When the touch point hits an object tagged 2D_UI, the camera does not pan, so
            // dragging over UI controls leaves it still.
            if (hitInfo.collider.tag == "2D_UI")
                return;
        }

        Vector2 touchDeltaPosition = Input.GetTouch(0).deltaPosition;
        Vector3 prevPos = mainCamera.transform.position;
        // The camera moves opposite to the finger so the content appears to follow it, and the
        // motion is scaled by frame time.
        mainCamera.transform.Translate(-touchDeltaPosition.x * CameraSpeed * Time.deltaTime, -touchDeltaPosition.y * CameraSpeed * Time.deltaTime, 0);
        // A move that leaves the edge box is undone completely, back to the previous position,
        // rather than sliding along the edge.
        if ((mainCamera.transform.position.x > _rightEdge) || (mainCamera.transform.position.x < _leftEdge) ||
            (mainCamera.transform.position.y > _topEdge) || (mainCamera.transform.position.y < _bottomEdge))
        {
            mainCamera.transform.position = prevPos;
        }
    }

    private void MoveCameraMouse()
    {
        Ray ray = UICamera.currentCamera.ScreenPointToRay(Input.mousePosition);
        RaycastHit hitInfo;

        if (Physics.Raycast(ray, out hitInfo, 1000))
        {
            if (hitInfo.collider.gameObject.layer == LayerMask.NameToLayer("2DUI"))
            {
                Debug.Log(hitInfo.collider.name);
                return;
            }
        }

        // mouseLastPosition starts at zero, so the first delta equals the whole mouse position.
        mouseDeltaPosition = Input.mousePosition - mouseLastPosition;
        mouseLastPosition = Input.mousePosition;
        mainCamera.transform.Translate(-mouseDeltaPosition.x * CameraSpeed * Time.deltaTime, -mouseDeltaPosition.y * CameraSpeed * Time.deltaTime, 0);
    }
}
