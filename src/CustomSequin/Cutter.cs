/*
 * Builds a stack of blank, transparent row sprites for a picture, one per row of blocks, and
 * stores their size in world units. CutIEnumerator and Cut do the same work. The first runs as a
 * coroutine and reports progress through OnCutPart every ten rows; the second runs in one call,
 * returns the rows and passes the changed column count back by reference. In sequin mode rows
 * overlap by half their height, odd rows shift right by half a block, one column is dropped, and a
 * grid sprite is sized and placed at the top-left corner; otherwise the grid is hidden. The
 * getters read the measurements stored by the last cut.
 */
using System.Collections;
using UnityEngine;
namespace CustomSequin
{
    public class Cutter
    {
        /// <summary>
        /// Receives the share of loading progress added by one step.
        /// </summary>
        public delegate void LoadPictureCut(float val);
        /// <summary>
        /// World-unit height of one row step: the sprite height, halved in sequin mode because rows
        /// overlap by half.
        /// </summary>
        private float _coordSpriteHeight;
        private float _coordSpriteWidth;
        /// <summary>
        /// World-unit width of one block: the row width divided by the column count left after any
        /// sequin reduction.
        /// </summary>
        private float _coordBlockWidth;
        /// <summary>
        /// Corner where the grid is placed in sequin mode; it is left unchanged otherwise.
        /// </summary>
        private Vector3 _topLeftPoint;
        public int fixedWidth;
        public int fixedHeight;
        public SpriteRenderer[] HorizontalSprites;
        /// <summary>
        /// Fully transparent template that is copied into each row texture, sized fixedWidth by
        /// fixedBlockHeight from the last cut.
        /// </summary>
        public Texture2D emptyTexture;

        public static event LoadPictureCut OnCutPart;

        /// <summary>
        /// Expects sprites to hold at least BlockCountY objects, each with a SpriteRenderer,
        /// SpriteCell and BoxCollider. BlockCountY must be at least one, since row 0 is read after
        /// the loop. BlockCountX is a copy here, so its sequin decrement stays inside the
        /// coroutine.
        /// </summary>
        public IEnumerator CutIEnumerator(GameObject[] sprites, bool isShift, Transform _sortingObject, bool sequin, GameObject grid, int fixedBlockWidth, int fixedBlockHeight, int BlockCountX, int BlockCountY)
        {
            if (isShift)
            {
                fixedWidth += fixedBlockWidth;
            }

            fixedHeight = fixedBlockHeight * BlockCountY;
            fixedWidth = fixedBlockWidth * BlockCountX;

            if (sequin)
            {
                // Sequin mode uses one column fewer: 10 blocks of 20 px give a 180 px row, and the
                // block width below is divided by 9.
                fixedWidth -= fixedBlockWidth;
                BlockCountX--;
            }

            HorizontalSprites = new SpriteRenderer[BlockCountY];
            emptyTexture = new Texture2D(fixedWidth, fixedBlockHeight);

            var emptyPixels = emptyTexture.GetPixels();
            // Every pixel becomes white with zero alpha, which gives a transparent texture.
            for (var p = 0; p < emptyPixels.Length; p++)
            {
                emptyPixels[p] = Color.white;
                emptyPixels[p].a = 0f;
            }
            emptyTexture.SetPixels(emptyPixels);
            emptyTexture.Apply();

            // Progress fires once for each started ten rows, so each call adds 0.6 divided by that
            // count; 30 rows give 0.2 three times and 16 rows 0.3 twice, 0.6 in all.
            var amount = 0.6f / Mathf.Ceil(BlockCountY / 10f);

            for (var i = 0; i < BlockCountY; i++)
            {
                HorizontalSprites[i] = sprites[i].GetComponent<SpriteRenderer>();
                // Indexes run opposite to the rows: with 5 rows, row 0 gets 4 and row 4 gets 0.
                sprites[i].GetComponent<SpriteCell>().SpriteIndex = BlockCountY - i - 1;
                HorizontalSprites[i].sprite = null;
                var newTex = new Texture2D(fixedWidth, fixedBlockHeight);
                // Graphics.CopyTexture needs matching size and format, and both textures are built
                // with the same width, height and default format.
                Graphics.CopyTexture(emptyTexture, newTex);
                // At 100 pixels per unit with a centered pivot, a 180 by 20 px texture gives a
                // sprite 1.8 by 0.2 units around the object's origin.
                HorizontalSprites[i].sprite =
                    Sprite.Create(newTex, new Rect(0f, 0f, fixedWidth, fixedBlockHeight), new Vector2(0.5f, 0.5f), 100);
                HorizontalSprites[i].sprite.texture.Apply();
                HorizontalSprites[i].gameObject.transform.parent = _sortingObject;
                var col = sprites[i].GetComponent<BoxCollider>();
                if (sequin)
                {
                    // A 0.2-unit sequin row gets a collider 0.1 units tall, centered 0.04 units
                    // below the row's middle.
                    col.size = new Vector3(HorizontalSprites[i].size.x, HorizontalSprites[i].size.y / 2);
                    col.center = new Vector3(0f, -HorizontalSprites[i].size.y / 5f);
                }
                else
                {
                    col.size = new Vector3(HorizontalSprites[i].size.x, HorizontalSprites[i].size.y);
                }

                // Rows 0, 10, 20 and so on report progress and wait 0.01 s, so 25 rows make three
                // pauses.
                if (i % 10 == 0)
                {
                    if (OnCutPart != null)
                    {
                        OnCutPart.Invoke(amount);
                    }

                    yield return new WaitForSeconds(0.01f);
                }
            }

            emptyPixels = null;

            // Row 0 stands for every row, since all row sprites are created with the same size.
            _coordSpriteHeight = HorizontalSprites[0].size.y;

            if (sequin)
            {
                _coordSpriteHeight /= 2;
            }

            _coordSpriteWidth = HorizontalSprites[0].size.x;
            _coordBlockWidth = _coordSpriteWidth / BlockCountX;

            // Pixels per world unit, which is 100 given the sprite creation above: 20 px over 0.2
            // units.
            var scale = fixedBlockHeight / HorizontalSprites[0].size.y;

            if (sequin)
            {
                for (var i = 0; i < BlockCountY; i++)
                {
                    // Sequin rows step down half a row height each. Odd rows shift right by half a
                    // block, and fixedBlockWidth / 2 is integer division, so 21 px gives 10 px, or
                    // 0.1 units.
                    if (i % 2 == 0)
                    {
                        HorizontalSprites[i].transform.localPosition =
                            new Vector3(0, -fixedBlockHeight * i / scale / 2, 1);
                    }
                    else
                    {
                        HorizontalSprites[i].transform.localPosition =
                            new Vector3(fixedBlockWidth / 2 / scale, -fixedBlockHeight * i / scale / 2, 1);
                    }
                }
            }
            else
            {
                for (var i = 0; i < BlockCountY; i++)
                {
                    // Plain rows sit edge to edge: row i is i row heights below the parent's
                    // origin.
                    HorizontalSprites[i].transform.localPosition =
                        new Vector3(0, -fixedBlockHeight * i / scale, 1);
                }
            }

            // Raises the parent by BlockCountY / 2 row steps (integer division), so the middle row
            // lands near y = 0; 7 rows of 0.2 units give a height of 0.6.
            _sortingObject.position = new Vector3(0, _coordSpriteHeight * (BlockCountY / 2));

            if (sequin)
            {
                // Subtracting this vector moves half a row width left, one row step up and 0.5
                // along +z.
                _topLeftPoint = _sortingObject.transform.position -
                                new Vector3(_coordSpriteWidth / 2, -_coordSpriteHeight, -0.5f);
                // Grid width adds half a block to cover the shifted odd rows, and grid height adds
                // two row steps to the height of the whole stack.
                grid.GetComponent<SpriteRenderer>().size = new Vector3(_coordSpriteWidth + _coordSpriteWidth / BlockCountX / 2,
                    _coordSpriteHeight * BlockCountY + _coordSpriteHeight * 2);
                grid.transform.position = _topLeftPoint;
            }
            else
            {
                grid.SetActive(false);
            }

            yield return null;
        }

        /// <summary>
        /// Lays out rows the same way as CutIEnumerator in one call, without progress events. In
        /// sequin mode the decremented BlockCountX reaches the caller through ref, and the returned
        /// array is the one kept in HorizontalSprites.
        /// </summary>
        public SpriteRenderer[] Cut(GameObject[] sprites, bool isShift, ref Transform _sortingObject, bool sequin,
            GameObject grid, int fixedBlockWidth, int fixedBlockHeight, ref int BlockCountX, ref int BlockCountY)
        {
            if (isShift)
            {
                fixedWidth += fixedBlockWidth;
            }

            fixedHeight = fixedBlockHeight * BlockCountY;
            fixedWidth = fixedBlockWidth * BlockCountX;

            if (sequin)
            {
                fixedWidth -= fixedBlockWidth;
                BlockCountX -= 1;
            }

            HorizontalSprites = new SpriteRenderer[BlockCountY];
            emptyTexture = new Texture2D(fixedWidth, fixedBlockHeight);
            
            var emptyPixels = emptyTexture.GetPixels();
            for (var p = 0; p < emptyPixels.Length; p++)
            {
                emptyPixels[p] = Color.white;
                emptyPixels[p].a = 0f;
            }
            
            emptyTexture.SetPixels(emptyPixels);
            emptyTexture.Apply();
            
            for (var i = 0; i < BlockCountY; i++)
            {
                HorizontalSprites[i] = sprites[i].GetComponent<SpriteRenderer>();
                sprites[i].GetComponent<SpriteCell>().SpriteIndex = BlockCountY - i - 1;
                HorizontalSprites[i].sprite = null;
                var newTex = new Texture2D(fixedWidth, fixedBlockHeight);
                Graphics.CopyTexture(emptyTexture, newTex);
                HorizontalSprites[i].sprite =
                    Sprite.Create(newTex, new Rect(0f, 0f, fixedWidth, fixedBlockHeight), new Vector2(0.5f, 0.5f), 100);
                HorizontalSprites[i].sprite.texture.Apply();
                HorizontalSprites[i].gameObject.transform.parent = _sortingObject;
                var col = sprites[i].GetComponent<BoxCollider>();
                if (sequin)
                {
                    col.size = new Vector3(HorizontalSprites[i].size.x, HorizontalSprites[i].size.y / 2);
                    col.center = new Vector3(0f, -HorizontalSprites[i].size.y / 5f);
                }
                else
                {
                    col.size = new Vector3(HorizontalSprites[i].size.x, HorizontalSprites[i].size.y);
                }
            }

            _coordSpriteHeight = HorizontalSprites[0].size.y;

            if (sequin)
            {
                _coordSpriteHeight /= 2;
            }

            _coordSpriteWidth = HorizontalSprites[0].size.x;
            _coordBlockWidth = _coordSpriteWidth / BlockCountX;

            var scale = fixedBlockHeight / HorizontalSprites[0].size.y;

            if (sequin)
            {
                for (var i = 0; i < BlockCountY; i++)
                {
                    if (i % 2 == 0)
                    {
                        HorizontalSprites[i].transform.localPosition =
                            new Vector3(0, -fixedBlockHeight * i / scale / 2, 1);
                    }
                    else
                    {
                        HorizontalSprites[i].transform.localPosition =
                            new Vector3(fixedBlockWidth / 2 / scale, -fixedBlockHeight * i / scale / 2, 1);
                    }
                }
            }
            else
            {
                for (var i = 0; i < BlockCountY; i++)
                {
                    HorizontalSprites[i].transform.localPosition =
                        new Vector3(0, -fixedBlockHeight * i / scale, 1);
                }
            }

            _sortingObject.position = new Vector3(0, _coordSpriteHeight * (BlockCountY / 2));

            if (sequin)
            {
                _topLeftPoint = _sortingObject.transform.position - new Vector3(_coordSpriteWidth / 2, -_coordSpriteHeight, -0.5f);

                grid.GetComponent<SpriteRenderer>().size = new Vector3(_coordSpriteWidth + _coordSpriteWidth / BlockCountX / 2,
                    _coordSpriteHeight * BlockCountY + _coordSpriteHeight * 2);

                grid.transform.position = _topLeftPoint;
            }
            else
            {
                grid.SetActive(false);
            }

            return HorizontalSprites;
        }

        /// <summary>
        /// Row step height from the last cut, or 0 before any cut.
        /// </summary>
        public float GetSpriteHeightInCoordinates()
        {
            return _coordSpriteHeight;
        }

        public float GetSpriteWidthInCoordinates()
        {
            return _coordSpriteWidth;
        }

        public float GetBlockWidthInCoordinates()
        {
            return _coordBlockWidth;
        }
    }
}
