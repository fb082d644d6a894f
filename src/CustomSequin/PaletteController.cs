/*
 * Tracks the selected palette entry. A palette click changes the selection only while GameManager
 * still counts that color as remaining, and the controller reacts to PictureImporter's reset and
 * color-done events.
 */
using UnityEngine;

namespace CustomSequin
{
    public class PaletteController : MonoBehaviour
    {

        PaletteSprite _currentPaletteSprite;


        /// <summary>
        /// Subscribing here and unsubscribing in OnDisable keeps the static events from reaching a
        /// disabled controller.
        /// </summary>
        void OnEnable()
        {
            PaletteSprite.OnPaletteClick += SetCurrentColor;
            PictureImporter.OnReset += ResetPalette;
            PictureImporter.OnColorDone += DisableColor;
        }

        void OnDisable()
        {
            PaletteSprite.OnPaletteClick -= SetCurrentColor;
            PictureImporter.OnReset -= ResetPalette;
            PictureImporter.OnColorDone -= DisableColor;
        }

        public PaletteSprite GetCurrentColor()
        {
            return _currentPaletteSprite;
        }
        public int GetCurrentColorIndex()
        {
            // Needs a selection; before any accepted click, or after a reset, the current sprite
            // is null.
            return _currentPaletteSprite.index;
        }
        public void SetCurrentColor(PaletteSprite color)
        {
            // A color with zero remaining is ignored, and the previous selection stays with its
            // Current marker shown.
            if (GameManager.instance.ColorsLeft[color.index] != 0)
            {
                if (_currentPaletteSprite != null)
                {
                    _currentPaletteSprite.Current.SetActive(false);
                }
                _currentPaletteSprite = color;
                if (_currentPaletteSprite != null)
                {
                    _currentPaletteSprite.Current.SetActive(true);
                }
            }
        }
        void ResetPalette()
        {
            // Only clears the reference; the old entry's Current marker stays as it was.
            _currentPaletteSprite = null;
        }
        void DisableColor()
        {
            // Acts on whichever entry is selected when PictureImporter reports a color done.
            _currentPaletteSprite.done.SetActive(true);
            _currentPaletteSprite.label.SetActive(false);
        }


    }
}
