/*
 * Turns pointer drags over a UI rect into tilts of 3D sequin objects. OnPointerDown registers up
 * to maxFingers Finger records, each holding its event and last point on the main rect. OnDrag
 * finds the matching Finger and sets the direction from vertical motion. It then sphere-casts from
 * the camera toward the drag point and rotates hits to face up or down. CheckActiveSides swaps
 * visible sides and plays flip sounds. needPlaySound is set during drags, cleared on pointer up
 * and read in LateUpdate to start or stop a looping sound.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class SequinsController : MonoBehaviour,
    IDragHandler, IPointerUpHandler, IPointerDownHandler {

    #region Fields
    public static SequinsController I;
    public RectTransform main;
    public Camera cam;
    public List<PointerEventData> dataList = new List<PointerEventData>();
    /// <summary>
    /// Matched to incoming events by PointerEventData reference.
    /// </summary>
    public List<Finger> fingers = new List<Finger>();
    public List<GameObject> objs;
    public List<Vector3> lastPos;
    public float check;
    public UnityEngine.UI.Text text;
    public int fingerCount;
    public float angleX;
    public float angleY;
    public float angleZ;
    public List<GameObject> ignoreObjs;
    public GameObject test;
    public bool drag;
    /// <summary>
    /// Direction of the last nonzero vertical move; a zero move leaves it unchanged.
    /// </summary>
    public bool up;
    public Vector3 mainPos = Vector3.zero;
    /// <summary>
    /// timer counts down by frame time on each drag call and resets to this value once it reaches
    /// zero.
    /// </summary>
    public float time = 0.5f;
    Quaternion q = new Quaternion();
    public bool canRotate = true;
    public bool canDown = true;

    private Finger currFinger;
    public GameObject sequinsParent;
    /// <summary>
    /// Presses beyond this count are not tracked, so their drags do nothing.
    /// </summary>
    public int maxFingers;

    /// <summary>
    /// Base sphere-cast radius; casts use 1.5x, 1x and 0.5x of it.
    /// </summary>
    public float distance;
    public float hitDistance;
    /// <summary>
    /// Depth offsets applied to the look target when building rotations.
    /// </summary>
    public float z;
    public float z1;

    private float timer;

    [Header("Sounds")]
    public bool useLoopSound = true;
    public AudioClip loopSound, startSound;
    private bool needPlaySound;

    private Vector3 origin, direction, buf, point, pos;
    private RaycastHit[] hitInfo;
    public bool mini;
    public bool couple;
    #endregion

    public OnFingerDrag onFingerDrag;
    public delegate void OnFingerDrag();

    public OnFingerDown onFingerDown;
    public delegate void OnFingerDown();

    public OnFingerUp onFingerUp;
    public delegate void OnFingerUp();

    void Awake() {
        I = this;
    }

    void Start() {
        timer = time;
        // The empty handler lets OnDrag and the pointer handlers invoke the delegates without null
        // checks.
        onFingerDrag += Pacifier;
        onFingerDown += Pacifier;
        onFingerUp += Pacifier;
    }

    /// <summary>
    /// Runs after the frame's drag events, so the sound follows this frame's flag.
    /// </summary>
    void LateUpdate()
    {
        if (needPlaySound) { PlaySound(); }
        else { StopSound(); }
    }



    void Pacifier()
    {

    }

    /// <summary>
    /// Ignores pointers without a Finger. Unless mini, a move over 0.3 units is sampled at five
    /// points back toward lastPos, e.g. from y 1 to y 0 at 0.8, 0.6, 0.4, 0.2, 0. Each sample runs
    /// three casts that apply a z-only target (x 0, y 1, w 0) aimed above or below. A hit only
    /// turns further in the drag's direction. Shorter moves use the nearby casts plus 5- and
    /// 3-degree nudges. With mini, one cast aims at points just past the screen's top or bottom
    /// edge. lastPos is updated last.
    /// </summary>
    public virtual void OnDrag(PointerEventData data) { if (timer > 0) { timer -= Time.deltaTime; } else { timer = time; } currFinger = null; foreach (Finger f in fingers) { if (f.data == data) { currFinger = f; break; } } if (currFinger == null) { return; }  RectTransformUtility.ScreenPointToWorldPointInRectangle(main, currFinger.data.position, cam, out mainPos); if (mainPos.y - currFinger.lastPos.y > 0) { up = true; } else { if (mainPos.y - currFinger.lastPos.y != 0) { up = false; } }  if (!mini) { if (canRotate) { if (Vector3.Distance(currFinger.lastPos, mainPos) > 0.3f) { point = mainPos; for (int i = 5; i > 0; i--) { point = point + ((currFinger.lastPos - mainPos) / 5); origin = cam.ScreenToWorldPoint(currFinger.data.position); direction = point - cam.ScreenToWorldPoint(currFinger.data.position); if (up) { hitInfo = Physics.SphereCastAll(origin, distance * 1.5f, direction); foreach (RaycastHit hit in hitInfo) { pos = hit.transform.position; q = Quaternion.LookRotation(new Vector3(pos.x, mainPos.y, pos.z - (z1 * 10)) - pos, Vector3.up); q.x = 0; q.y = 1; q.w= 0; if (hit.transform.rotation.z <= q.z) { hit.transform.rotation = q; needPlaySound = true; }  CheckActiveSides(hit.transform); } hitInfo = Physics.SphereCastAll(origin, distance, direction); foreach (RaycastHit hit in hitInfo) { pos = hit.transform.position; q = Quaternion.LookRotation(new Vector3(pos.x, mainPos.y, pos.z - (z1 * 2)) - pos, Vector3.up); q.x = 0; q.y = 1; q.w= 0; if (hit.transform.rotation.z <= q.z) { hit.transform.rotation = q; needPlaySound = true; }  CheckActiveSides(hit.transform); } hitInfo = Physics.SphereCastAll(origin, distance / 2, direction); foreach (RaycastHit hit in hitInfo) { pos = hit.transform.position; RectTransformUtility.ScreenPointToWorldPointInRectangle(main, new Vector2(cam.pixelWidth / 2, cam.pixelHeight + 10), cam, out buf); q = Quaternion.LookRotation(new Vector3(pos.x, buf.y, pos.z - z) - pos, Vector3.up); q.x = 0; q.y = 1; q.w= 0; if (hit.transform.rotation.z <= q.z) { hit.transform.rotation = q; needPlaySound = true; }  CheckActiveSides(hit.transform); } if (hitInfo.Length == 0) { needPlaySound = false; } } else { if (canDown) { hitInfo = Physics.SphereCastAll(origin, distance * 1.5f, direction); foreach (RaycastHit hit in hitInfo) { pos = hit.transform.position; q = Quaternion.LookRotation(new Vector3(pos.x, mainPos.y, pos.z - (z1 * 10)) - pos, Vector3.up); q.x = 0; q.y = 1; q.w= 0; if (hit.transform.rotation.z >= q.z) { hit.transform.rotation = q; needPlaySound = true; }  CheckActiveSides(hit.transform); } hitInfo = Physics.SphereCastAll(origin, distance, direction); foreach (RaycastHit hit in hitInfo) { pos = hit.transform.position; q = Quaternion.LookRotation(new Vector3(pos.x, mainPos.y, pos.z - (z1 * 2)) - pos, Vector3.up); q.x = 0; q.y = 1; q.w= 0; if (hit.transform.rotation.z >= q.z) { hit.transform.rotation = q; needPlaySound = true; }  CheckActiveSides(hit.transform); } hitInfo = Physics.SphereCastAll(origin, distance / 2, direction); foreach (RaycastHit hit in hitInfo) { pos = hit.transform.position; RectTransformUtility.ScreenPointToWorldPointInRectangle(main, new Vector2(cam.pixelWidth / 2, -10), cam, out buf); q = Quaternion.LookRotation(new Vector3(pos.x, buf.y, pos.z - z) - pos, Vector3.up); q.x = 0; q.y = 1; q.w= 0; if (hit.transform.rotation.z >= q.z) { hit.transform.rotation = q; needPlaySound = true; }  CheckActiveSides(hit.transform); } if (hitInfo.Length == 0) { needPlaySound = false; } } } } } else { origin = cam.ScreenToWorldPoint(currFinger.data.position); direction = mainPos - cam.ScreenToWorldPoint(currFinger.data.position); hitInfo = Physics.SphereCastAll(origin, distance / 2, direction); foreach (RaycastHit hit in hitInfo) { pos = hit.transform.position; q = Quaternion.LookRotation(new Vector3(pos.x, mainPos.y, pos.z - z) - pos, Vector3.up); q.x = 0; q.y = 1; q.w= 0; if (hit.transform.rotation.z <= q.z && up) { hit.transform.rotation = q; needPlaySound = true; } if (hit.transform.rotation.z >= q.z && !up && canDown) { hit.transform.rotation = q; needPlaySound = true; }  CheckActiveSides(hit.transform); } hitInfo = Physics.SphereCastAll(origin, distance, direction); foreach (RaycastHit hit in hitInfo) { pos = hit.transform.position; q = Quaternion.LookRotation(new Vector3(pos.x, mainPos.y, pos.z - z1) - pos, Vector3.up); q.x = 0; q.y = 1; q.w= 0; if (hit.transform.rotation.z <= q.z && up) { hit.transform.rotation = q; needPlaySound = true; } if (hit.transform.rotation.z >= q.z && !up && canDown) { hit.transform.rotation = q; needPlaySound = true; }  CheckActiveSides(hit.transform); } hitInfo = Physics.SphereCastAll(origin, distance * 1.5f, direction); foreach (RaycastHit hit in hitInfo) { if (up) { if (transform.rotation.z - 0.4f > hit.transform.rotation.z) { if (hit.transform.position.x < mainPos.x) { hit.transform.Rotate(-Vector3.forward, 5f); } if (hit.transform.position.x > mainPos.x) { hit.transform.Rotate(Vector3.forward, 5f); } hit.transform.Rotate(-Vector3.right, 3f); needPlaySound = true; } }  if (!up) { if (transform.rotation.z + 0.4f < hit.transform.rotation.z && canDown) { if (hit.transform.position.x < mainPos.x) { hit.transform.Rotate(Vector3.forward, 5f); } if (hit.transform.position.x > mainPos.x) { hit.transform.Rotate(-Vector3.forward, 5f); } hit.transform.Rotate(Vector3.right, 3f); needPlaySound = true; } } } } } }  else { origin = cam.ScreenToWorldPoint(currFinger.data.position); direction = mainPos - cam.ScreenToWorldPoint(currFinger.data.position); if (up) { hitInfo = Physics.SphereCastAll(origin, distance, direction); foreach (RaycastHit hit in hitInfo) { pos = hit.transform.position; RectTransformUtility.ScreenPointToWorldPointInRectangle(main, new Vector2(cam.pixelWidth / 2, cam.pixelHeight + 10), cam, out buf); q = Quaternion.LookRotation(new Vector3(pos.x, buf.y, pos.z - z) - pos, Vector3.up); q.x = 0; q.y = 1; q.w= 0; if (hit.transform.rotation.z <= q.z) { hit.transform.rotation = q; needPlaySound = true; }  CheckActiveSides(hit.transform); } } else { if (canDown) { hitInfo = Physics.SphereCastAll(origin, distance, direction); foreach (RaycastHit hit in hitInfo) { pos = hit.transform.position; RectTransformUtility.ScreenPointToWorldPointInRectangle(main, new Vector2(cam.pixelWidth / 2, -10), cam, out buf); q = Quaternion.LookRotation(new Vector3(pos.x, buf.y, pos.z - z) - pos, Vector3.up); q.x = 0; q.y = 1; q.w= 0; if (hit.transform.rotation.z >= q.z) { hit.transform.rotation = q; needPlaySound = true; }  CheckActiveSides(hit.transform); } } } }  if (hitInfo != null) { if (hitInfo.Length == 0) { needPlaySound = false; } }   onFingerDrag(); currFinger.lastPos = mainPos; }
    private void PlaySound()
    {
        if (useLoopSound)
        {
            SoundPlayer.Instance.PlayLoopSound(loopSound, 0f,string.Empty);
        }
    }

    private void StopSound()
    {
        if (useLoopSound)
        {
            SoundPlayer.Instance.StopLoopSound(string.Empty);
        }
    }

    /// <summary>
    /// Side and shadow 1 show when rotation.z is at most 0, otherwise 0. Local x between 285 and
    /// 320 is the up band and between 42 and 77 the down band. Entering a band opposite to isUp
    /// flips the flag and plays the flip sound at half volume. Staying in the band plays the second
    /// sound at full volume. Objects without a Sequin are skipped.
    /// </summary>
    void CheckActiveSides(Transform t) { if (t != null) { Sequin e = t.GetComponent<Sequin>(); if (e != null) { if (t.rotation.z <= 0) { e.sides[0].SetActive(false); e.sides[1].SetActive(true); e.shadows[0].SetActive(false); e.shadows[1].SetActive(true); } else { e.sides[0].SetActive(true); e.sides[1].SetActive(false); e.shadows[0].SetActive(true); e.shadows[1].SetActive(false); }  if (e.transform.localEulerAngles.x > 285) { if (e.transform.localEulerAngles.x < 320) { if (!e.isUp) { e.isUp = true; SequinsSoundController.Instance.PlaySequinSound(-1, 0.5f); } else SequinsSoundController.Instance.PlaySequin2Sound(-1, 1f); } }  if (e.transform.localEulerAngles.x > 42) { if (e.transform.localEulerAngles.x < 77) { if (e.isUp) { e.isUp = false; SequinsSoundController.Instance.PlaySequinSound(-1, 0.5f); } else SequinsSoundController.Instance.PlaySequin2Sound(-1, 1f); } } } } }

    //============//

    public void OnPointerDown(PointerEventData eventData)
    {
        if (fingers.Count < maxFingers)
        {
            RectTransformUtility.ScreenPointToWorldPointInRectangle(main, eventData.position, cam, out mainPos);

            // Stores the press point so the first drag has a lastPos to compare with.
            fingers.Add(new Finger(eventData, mainPos));
            drag = true;
        }
        onFingerDown();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        onFingerUp();
        foreach (Finger f in fingers)
        {
            if (f.data == eventData)
            {
                // The break right after Remove ends the loop before the changed list is enumerated
                // again.
                fingers.Remove(f);
                break;
            }
        }
        // Any release stops the loop sound, even while other fingers remain.
        needPlaySound = false;
        drag = false;
    }

    public void ClearFingers()
    {
        fingers.Clear();
    }

    public void CheckActive()
    {
        for (int i = 0; i < objs.Count; i++)
        {
            CheckActiveSides(objs[i].transform);
        }
    }

    /// <summary>
    /// Adds a random value between -0.1 and 0.1 to each rotation's raw y component.
    /// </summary>
    public void Randomize()
    {
        foreach(GameObject obj in objs)
        {
            obj.transform.rotation = new Quaternion(obj.transform.rotation.x, 
                obj.transform.rotation.y + Random.Range(-0.1f, 0.1f), obj.transform.rotation.z, obj.transform.rotation.w);
        }
    }

    public void RotateAllDown()
    {
        foreach (GameObject obj in objs)
        {
            // Aims at a point 300 pixels below the screen's bottom edge, 0.2 units nearer in
            // depth.
            RectTransformUtility.ScreenPointToWorldPointInRectangle(main, new Vector2(cam.pixelWidth / 2, -300), cam, out mainPos);
            Quaternion rotation = Quaternion.LookRotation(new Vector3(obj.transform.position.x, mainPos.y, obj.transform.position.z - 0.2f) - obj.transform.position, Vector3.up);
            rotation = new Quaternion(0, 1, rotation.z, 0);
            obj.transform.rotation = rotation;
        }

        // Sides are updated before Randomize changes the y component.
        CheckActive();
        Randomize();
    }
}

/// <summary>
/// Links a pointer event to its last point on the rect; OnDrag updates it at the end of each drag
/// step.
/// </summary>
public class Finger
{
    public PointerEventData data;
    public Vector3 lastPos;

    public Finger(PointerEventData _data, Vector3 _lastPos)
    {
        data = _data;
        lastPos = _lastPos;
    }
}
