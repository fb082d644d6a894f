/*
 * Per-sequin state used by SequinsController: two sides and two shadows swapped by tilt, and isUp
 * recording the last flip.
 */
using UnityEngine;

public class Sequin : MonoBehaviour {
    
    public bool isUp;
    public bool isBackground;
    public bool success;
    public Vector2[] uv;
    public GameObject[] sides;
    public GameObject[] shadows;
    public Material[] materials;
    public int side;
    public Color color;
    public Color currentColor;

    public GameObject number;
    public int index;
}
