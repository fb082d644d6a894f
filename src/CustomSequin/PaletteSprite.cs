/*
 * Holds one palette entry's color, index and marker objects, and on click passes itself through a
 * static event that PaletteController listens to.
 */
using UnityEngine;

namespace CustomSequin
{
    public class PaletteSprite : MonoBehaviour
    {
        public Color Color;
        public GameObject Current;
        public GameObject label;
        public GameObject done;
        public int index;
        public delegate void PaletteAction(PaletteSprite color);

        public static event PaletteAction OnPaletteClick;

        public void OnClick()
        {
            // With no subscribers, a click does nothing.
            if (OnPaletteClick != null)
            {
                OnPaletteClick.Invoke(this);
            }
        }
    }
}
