/*
 * Drives an orthographic camera from touch input: pinch to zoom, one-finger drag to pan. Update
 * sends two-finger touches to Resize and moved single touches to MoveCamera, and skips both while
 * PictureImporter.OnHold has set _hold. Zoom stays between _minSize and _maxSize, which
 * SetMinOrthoSize, SetMaxOrthoSize and SetEdges supply. Crossing _edgeSize raises OnSizeEdgePassed
 * and halves or doubles the pan speed. A drag is undone if it would leave the edge rectangle, and
 * it is ignored if the touch lands on a "2D_UI" collider.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace CustomSequin
{
    public class CameraController : MonoBehaviour
    {
        // Camera might be zoomed in too much, we need text to appear and we will be forced to scroll back until the text is gone
        public delegate void ShowText(bool show);
        /// <summary>
        /// Fires with true when the zoom drops to _edgeSize or below, and with false when it rises
        /// back above it. It fires only on the change, which _isShowing tracks, and only while it
        /// has a listener.
        /// </summary>
        public static event ShowText OnSizeEdgePassed;

        //Serialized Fields
        public Camera mainCamera;
        public float PerspectiveZoomSpeed;
        public float OrthoZoomSpeed;
        public float CameraSpeed;

        private float _maxSize;

        private float _minSize;
        /// <summary>
        /// Zoom threshold one tenth of the way from the minimum to the maximum size.
        /// </summary>
        private float _edgeSize;

        private float _leftEdge;
        private float _rightEdge;
        private float _topEdge;
        private float _bottomEdge;


        private bool _isShowing;

        private bool _hold;

        private void Awake()
        {
            _leftEdge = 0;
            _rightEdge = 0;
            _isShowing = false;
            _hold = false;

            // The event is static, so OnDestroy removes this handler again.
            PictureImporter.OnHold += SetHold;
        }

        private void OnDestroy()
        {
            PictureImporter.OnHold -= SetHold;
        }

        
        // Update is called once per frame
        private void Update()
        {
            if (Input.touchCount == 2 && !_hold)
            {
                Resize();
            }
            else if (Input.touchCount == 1)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Moved && !_hold)
                {
                    MoveCamera();
                }
            }
        }

        void SetHold(bool state)
        {
            _hold = state;
        }

        public void SetMinOrthoSize(float size)
        {

            _minSize = 4f;

        }

        /// <summary>
        /// _minSize must already be set, because both the comparison and _edgeSize use it. A size
        /// that is not above the minimum changes nothing.
        /// </summary>
        public void SetMaxOrthoSize(float size)
        {
            if (size > _minSize)
            {
                mainCamera.orthographicSize = size;
                _maxSize = size;

                // With a minimum of 4 and a maximum of 24, the threshold is (24 - 4) / 10 + 4 = 6.
                _edgeSize = (_maxSize - _minSize)/10 + _minSize;
            }

        }

        public void SetEdges(float left, float right, float top, float bottom)
        {
            _leftEdge = left;
            _rightEdge = right;
            _topEdge = top;
            _bottomEdge = bottom;

            // A horizontal extent wider than the current maximum raises the maximum and zooms
            // fully out to it. _edgeSize is not recomputed here.
            if (right - left > _maxSize)
            {
                _maxSize = right - left;

                mainCamera.orthographicSize = _maxSize;
            }
        }

        void Resize()
        {
            Touch touch0Position = Input.GetTouch(0);
            Touch touch1Position = Input.GetTouch(1);

            Vector2 touch0PreviousPosition =
                touch0Position.position - touch0Position.deltaPosition;
            Vector2 touch1PreviousPosition =
                touch1Position.position - touch1Position.deltaPosition;

            float prevMagnitude = (touch0PreviousPosition - touch1PreviousPosition).magnitude;
            float currentMagnitude = (touch0Position.position - touch1Position.position).magnitude;
            // This is positive when the fingers move closer together, which makes the orthographic
            // size grow (zoom out).
            float difference = prevMagnitude - currentMagnitude;

            if (mainCamera.orthographic)
            {
                // The step is applied only if the new size stays within [_minSize, _maxSize).
                // Otherwise this frame's pinch is dropped and not clamped.
                if (mainCamera.orthographicSize + difference*OrthoZoomSpeed*Time.deltaTime < _maxSize &&
                    mainCamera.orthographicSize + difference*OrthoZoomSpeed*Time.deltaTime >= _minSize)
                {
                    
                    mainCamera.orthographicSize = Mathf.Max(mainCamera.orthographicSize, .1f);
                    mainCamera.orthographicSize += difference*OrthoZoomSpeed*Time.deltaTime;

                    if (mainCamera.orthographicSize > _edgeSize)
                    {
                        if (_isShowing && OnSizeEdgePassed != null)
                        {
                            OnSizeEdgePassed(false);
                            _isShowing = false;

                            // Pan speed doubles on leaving the zoomed-in range and halves on
                            // entering it, so the two changes cancel over a round trip.
                            CameraSpeed *= 2;
                        }
                    }
                    else
                    {
                        if (!_isShowing && OnSizeEdgePassed != null)
                        {
                            OnSizeEdgePassed(true);
                            _isShowing = true;

                            CameraSpeed /= 2;
                        }
                    }
                }
            }
        }

        void MoveCamera()
        {
            Ray ray;
            RaycastHit hit;

            ray = UICamera.currentCamera.ScreenPointToRay(Input.GetTouch(0).position);

           

            // A touch that starts on a "2D_UI" collider belongs to the interface and does not pan.
            if (Physics.Raycast(ray, out hit, 1000f) && hit.collider.tag == "2D_UI")
            {
                return;
            }


            Vector2 touchDeltaPosition = Input.GetTouch(0).deltaPosition;
            Vector3 prevPosition = mainCamera.transform.position;
            // The camera moves against the finger's delta, so the picture follows the finger.
            mainCamera.transform.Translate(-touchDeltaPosition.x*CameraSpeed*Time.deltaTime,
                -touchDeltaPosition.y*CameraSpeed*Time.deltaTime, 0);

            // A step that would cross any edge is undone completely rather than clamped, so the
            // camera stays where it was for that frame.
            if (mainCamera.transform.position.x > _rightEdge || mainCamera.transform.position.x < _leftEdge ||
                mainCamera.transform.position.y > _topEdge || mainCamera.transform.position.y < _bottomEdge)
            {
                mainCamera.transform.position = prevPosition;
            }
        }
    }
}
