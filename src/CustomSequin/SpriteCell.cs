/*
 * Paints a horizontal strip of equal-width cells on a sprite's texture and reports progress
 * through static events. GetCellsPositions caches the sprite's drawn size and must run before Tap,
 * because Tap converts the touch using that cached localWidth. Tap and the two bulk painters pick
 * cells and pass each one to Colorize. Colorize stamps the mask into that cell's column of pixels,
 * decrements GameManager's remaining count for the color and raises the first-paint,
 * color-finished, draw and win events. Cells span the whole texture height, so they are indexed
 * only along x.
 */
using UnityEngine;

namespace CustomSequin
{
    public class SpriteCell : MonoBehaviour
    {
        public delegate void Draw();
        /// <summary>
        /// Raised after each paint that is not a load, before the win check runs.
        /// </summary>
        public static event Draw OnDraw;

        public delegate void FinishedColorAction(int id);
        public static event FinishedColorAction OnColorFinished;

        /// <summary>
        /// Raised when a cell is painted while GameManager's PaintedCounter is still zero.
        /// </summary>
        public static event Draw OnFirstPaint;

        /// <summary>
        /// Raised when PaintedCounter equals CellsToDraw after a paint that is not a load.
        /// </summary>
        public static event Draw OnWin;


        public int SpriteIndex;
        private int width;
        private int height;
        private float localWidth;
        private float localHeight;
        private SpriteRenderer spriteRenderer;
        private Texture2D currentTexture;

        void Awake()
        {
            spriteRenderer = GetComponent<SpriteRenderer>();
        }

        /// <summary>
        /// Shifts the local x so the strip's left edge is zero, then divides by the cell width in
        /// local units. Example: a 400 px texture over 4 units gives ratio 100, and blockWidth 50
        /// makes cells 0.5 wide. Local x 0.3 becomes 2.3, which is cell 4. Returns the index only
        /// when the cell expects paletteIndex and is unpainted; otherwise it returns -1.
        /// </summary>
        public int Tap(Vector3 touchPosition, int blockWidth, Texture2D textureMask, Color color, int paletteIndex, ref BlockInfo[] spriteInfo)
        {
            currentTexture = spriteRenderer.sprite.texture;
            width = spriteRenderer.sprite.texture.width;
            height = spriteRenderer.sprite.texture.height;
            touchPosition = transform.InverseTransformPoint(touchPosition);
            float coordX = touchPosition.x + localWidth / 2;
            float ratio = width / localWidth;

            float cellWidth = blockWidth / ratio;
            int cellIndex = Mathf.FloorToInt(coordX / cellWidth);
            if (spriteInfo[cellIndex].colorID == paletteIndex && !spriteInfo[cellIndex].isPainted)
            {
                Colorize(cellIndex, blockWidth, color, textureMask, ref spriteInfo[cellIndex]);
                return cellIndex;
            }
            return -1;
        }

        /// <summary>
        /// Colors every cell with a non-negative colorID as a player paint, so counters and events
        /// fire for each cell. The pixels are uploaded once by the final Apply rather than once per
        /// cell.
        /// </summary>
        public void PaintSprite(PictureParser parser, int blockWidth, Texture2D mask, ref BlockInfo[] spriteInfo, bool isPaint)
        {
            currentTexture = spriteRenderer.sprite.texture;
            width = currentTexture.width;
            height = currentTexture.height;

            int cells = width / blockWidth;
            for (int i = 0; i < cells; i++)
            {
                int colorId = spriteInfo[i].colorID;
                if (colorId >= 0)
                {
                    Colorize(i, blockWidth, parser.GetColorByPaletteIndex(spriteInfo[i].colorID), mask, ref spriteInfo[i], true);
                }
                else
                    continue;
            }
            currentTexture.Apply();
        }

        /// <summary>
        /// Restores cells already marked painted; the load flag keeps Colorize from touching
        /// counters, events or isPainted.
        /// </summary>
        public void PaintLoadedSprite(PictureParser parser, int blockWidth, Texture2D mask, ref BlockInfo[] spriteInfo, bool isPaint)
        {
            currentTexture = spriteRenderer.sprite.texture;
            width = currentTexture.width;
            height = currentTexture.height;
            
            int cells = width / blockWidth;
            for (int i = 0; i < cells; i++)
            {
                int colorId = spriteInfo[i].colorID;
                if (colorId >= 0 && spriteInfo[i].isPainted)
                {
                    Colorize(i, blockWidth, parser.GetColorByPaletteIndex(spriteInfo[i].colorID), mask, ref spriteInfo[i], true, true);
                }
                else
                    continue;
            }
            currentTexture.Apply();
        }

        /// <summary>
        /// Returns world-space cell centers along the strip. With localWidth 4 and cellWidth 0.5,
        /// cell 0 sits at x -1.75. The y value is an eighth of the strip height below the pivot,
        /// and the z value is -0.35.
        /// </summary>
        public Vector3[] GetCellsPositions(int blockWidth)
        {
            localWidth = spriteRenderer.size.x;
            localHeight = spriteRenderer.size.y;
            width = spriteRenderer.sprite.texture.width;
            height = spriteRenderer.sprite.texture.height;
            float ratio = width / localWidth;
            int cells = width / blockWidth;
            float cellWidth = blockWidth / ratio;
            float cellHeight = height / ratio;
            Vector3[] cellsPositions = new Vector3[cells];
            for (int i = 0; i < cells; i++)
            {
                cellsPositions[i] = transform.TransformPoint(new Vector3(cellWidth * i - localWidth/2 + cellWidth/2, -(cellHeight/8), -0.35f));
            }
            return cellsPositions;
        }

        /// <summary>
        /// Mask coordinates are relative to the cell, so the mask must be at least pixelWidth wide
        /// and as tall as the texture. Only fully opaque mask pixels take the color; all other
        /// pixels become transparent white.
        /// </summary>
        private void Colorize(int cell, int pixelWidth, Color color, Texture2D mask, ref BlockInfo info, bool isPaintSprite = false, bool isLoad = false)
        {
            int xOffset = pixelWidth * cell;
            int yOffset = 0;
            Color backgroundColor = Color.white;
            backgroundColor.a = 0;
            for (int x = 0; x < pixelWidth; x++)
            {
                for (int y = 0; y < height; y++)
                {
                    if (mask.GetPixel(x, y).a == 1)
                    {
                        currentTexture.SetPixel(xOffset + x, yOffset + y, color);
                    }
                    else
                    {
                        currentTexture.SetPixel(xOffset + x, yOffset + y, backgroundColor);
                    }
                }
            }

            if (!isPaintSprite)
                currentTexture.Apply();
            if (!isLoad && GameManager.instance.PaintedCounter == 0 && OnFirstPaint != null)
            {
                OnFirstPaint();
            }

            if (!isLoad)
            {
                // Decrements the shared remaining count for this color; reaching zero means the
                // color is complete.
                int counter = --GameManager.instance.ColorsLeft[info.colorID];
                if (counter == 0 && OnColorFinished != null)
                {
                    OnColorFinished(info.colorID);
                }

                if (OnDraw != null)
                {
                    OnDraw();
                }

                info.isPainted = true;
            }
            if (!isLoad && GameManager.instance.PaintedCounter == GameManager.instance.CellsToDraw && OnWin != null)
            {
                OnWin();
            }
        }

        private void ColorizeBlock()
        {
            
        }
    }
}
