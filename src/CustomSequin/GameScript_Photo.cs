/*
 * Captures the screen. CapturePicture and CaptureDonePicture start coroutines guarded by
 * isProcessing, so only one capture runs at a time. Each coroutine hides switchoffObjects, waits
 * for the end of the frame, reads the screen into a texture and then shows the objects again.
 * TakeScreen also keeps the capture button's collider off for six more frames.
 * TakeScreenDoneCapture encodes the pixels as PNG, writes them under persistentDataPath, moves the
 * file to pathStart and shows a toast naming the destination.
 */
using System;
using System.Collections;
using System.IO;

namespace CustomSequin
{
    using UnityEngine;

    public class GameScript_Photo : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake with no duplicate check, so the last component to wake wins.
        /// </summary>
        public static GameScript_Photo Instance;


        public string productName = string.Empty;
        public bool canCapture = true;
        public AudioClip captureSound;
        public GameObject toastPrefab;

        public GameObject[] switchoffObjects;


        public UIButton btnTakePicture;

        private string pathStart;

        private bool isProcessing;

        void Awake()
        {
            Instance = this;
            Init();
        }
        // Use this for initialization
        void Start()
        {

        }

        void Init()
        {

            // Fixed folder, created during Awake if it does not exist yet.
            pathStart = "/mnt/sdcard/Pictures";

            if (!Directory.Exists(pathStart))
            {
               Directory.CreateDirectory(pathStart);
            }
        }

        public void StopCamera()
        {
        }

        public void StartCamera()
        {
        }

        void SwitchOffObjects(bool active)
        {
            // false hides every listed object and true shows them again.
            foreach ( GameObject go in switchoffObjects)
            {
                go.SetActive(active);
            }
        }

       

        public void CapturePicture()
        {
            if (!isProcessing)
            {
                // The flag is set before the coroutine starts, so repeated taps are ignored until
                // TakeScreen clears it at its end.
                isProcessing = true;
                StartCoroutine(TakeScreen());
            }

        }

        public IEnumerator TakeScreen()
        {
            SwitchOffObjects(false);

            // ReadPixels has to wait for the end of the frame, so that a frame without the hidden
            // objects has been rendered.
            yield return new WaitForEndOfFrame();

            Texture2D screenTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true);
            screenTexture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
            screenTexture.Apply();
            Destroy(screenTexture);

            SwitchOffObjects(true);
            // With the collider off for the next six frames, the button cannot be pressed again
            // during that time.
            btnTakePicture.GetComponent<BoxCollider>().enabled = false;

            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();


            btnTakePicture.GetComponent<BoxCollider>().enabled = true;
            isProcessing = false;
        }
        
        

        public void CaptureDonePicture()
        {
            if (!isProcessing)
            {
                StartCoroutine(TakeScreenDoneCapture());
            }
        }

        public IEnumerator TakeScreenDoneCapture()
        {
            SwitchOffObjects(false);
            // StartCoroutine runs this body up to the first yield at once, so the flag is already
            // set when CaptureDonePicture returns.
            isProcessing = true;
            yield return new WaitForEndOfFrame();

            Texture2D screenTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true);
            screenTexture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
            screenTexture.Apply();

            byte[] dataToSave = screenTexture.EncodeToPNG();
            Destroy(screenTexture);
            // The name is productName, an underscore, a timestamp to the millisecond and .png, so
            // two captures in the same second get two names.
            string fileName = productName + "_" + DateTime.Now.ToString("yyyy-MM-dd-HHmmss-fff") + ".png";
            // The file is first written to persistentDataPath and then moved into pathStart, but
            // only if the write left a file behind.
            string writeDestination = Application.persistentDataPath + "/" + fileName;
            File.WriteAllBytes(writeDestination, dataToSave);


            string moveDestination = pathStart + "/" + fileName;
            if (File.Exists(writeDestination))
            {
                File.Move(writeDestination, moveDestination);
            }
            MakeToast("Capture image at " + moveDestination);
            isProcessing = false;
            SwitchOffObjects(true);
        }


        private void MakeToast(string message)
        {
            // The toast appears at the prefab's own position, and its Toast component receives the
            // message.
            GameObject toast = Instantiate(toastPrefab, toastPrefab.transform.position, Quaternion.identity);
            toast.GetComponent<Toast>().SetText(message);
        }


    }
}
