/*
 * At normal time scale, waits 0.1 s and shows the rounded 1/deltaTime of the latest frame;
 * otherwise it shows "Pause".
 */
using UnityEngine;
using System.Collections;

public class FPSCounter : MonoBehaviour {
    
    public int avgFrameRate;
    public UILabel display_Text;
    private string label;
    private float count;
 
    IEnumerator Start()
    {
        while (true) 
        {
          
            if (Time.timeScale == 1)
            {
                yield return new WaitForSeconds(0.1f);
                // A single-frame estimate: a deltaTime of 0.02 shows 50.
                count = 1 / Time.deltaTime;
                display_Text.text = "FPS :" + Mathf.Round(count);
            }
            else
            {
                display_Text.text = "Pause";
            }
            yield return new WaitForSeconds(0.5f);
        }
    }
}
