/*
 * Coordinates loading the picture, tracking painting progress and saving. Start claims the static
 * instance, destroying duplicates, and subscribes to cell-draw and load-progress events.
 * DrawnCellsCounter counts painted cells against CellsToDraw and raises OnDrawCell and
 * OnPaintComplete. GenerateLoadBarValue adds progress fractions and raises OnImageLoadEnd near
 * full. LoadImage starts the importer coroutine, resetting counters and importer state on every
 * call after the first. SaveProgress and LoadSave round-trip the state through a SaveSequin JSON
 * string.
 */
namespace CustomSequin
{
    using UnityEngine;

    public class GameManager : MonoBehaviour
    {
        //global singleton
        public static GameManager instance = null;

        public Texture2D SourceImage;
        public PictureImporter Importer;

        public UILabel TimeLabel;

        public int CellsToDraw;
        public int PaintedCounter;
        /// <summary>
        /// Stored in saves through JSONHelper; cleared to null when a new picture is loaded.
        /// </summary>
        public int[] ColorsLeft;

        //flags
        private bool _initializing = false;

        //events
        public delegate void GameEvent();
        public static event GameEvent OnPaintComplete;
        public static event GameEvent OnImageLoadEnd;
        public static event GameEvent OnImageLoadStart;
        public static event GameEvent OnFirstCellDraw;

        public delegate void DrawCell(int paintedCount, int totalCount);
        public static event DrawCell OnDrawCell;

        public delegate void ProgresssBarChange(float val);
        public static event ProgresssBarChange OnSetProgressBar;


        /// <summary>
        /// Running sum of the fractions reported by PictureImporter.OnLoadPart and
        /// Cutter.OnCutPart. It is reset only when LoadImage reloads.
        /// </summary>
        public float ProgressBarValue;

        private void Start()
        {
            if (instance == null)
            {
                instance = this;
            }
            else if (instance != this)
            {
                // A duplicate returns before subscribing, so only the kept manager counts cells.
                Destroy(gameObject);
                return;
            }

            SpriteCell.OnDraw += DrawnCellsCounter;
            PictureImporter.OnLoadPart += GenerateLoadBarValue;
            Cutter.OnCutPart += GenerateLoadBarValue;


            // Every load starts counting from 0, so the first cell raises OnFirstPaint and the last
            // one completes the picture.
            PaintedCounter = 0;
            CellsToDraw = 0;

            // The first LoadImage skips the reset, because Start has just zeroed the counters.
            _initializing = true;
        }

        // The events are static and outlive the scene, so a manager left behind would go on counting.
        private void OnDestroy()
        {
            SpriteCell.OnDraw -= DrawnCellsCounter;
            PictureImporter.OnLoadPart -= GenerateLoadBarValue;
            Cutter.OnCutPart -= GenerateLoadBarValue;
        }

        // метод будет вывзываться при каждом новой отрисованной клетке
        // как только количество отрисованных клеток станет равным количеству отрисовки,
        // то есть всего цветов на холсте завершится вызов события OnPaintComplete
        public void DrawnCellsCounter()
        {
            PaintedCounter++;
           
            if (OnDrawCell != null)
            {
                // Listeners get the counts after the increment, so the third of ten cells sends
                // (3, 10).
                OnDrawCell(PaintedCounter, CellsToDraw);
            }

            // Equality fires only once, as the counts meet.
            if (PaintedCounter == CellsToDraw)
            {
                if (OnPaintComplete != null)
                {
                    OnPaintComplete();
                   
                }
                Debug.Log("PaintComplete");
        }
            
        }

        public void LoadImage(int blockCount)
        {
            
            if (_initializing)
            {
                if (OnImageLoadStart != null)
                {
                    OnImageLoadStart();
                }
                
                _initializing = false;
                StartCoroutine(Importer.ImportEnumerator(SourceImage, blockCount));
            }
            else
            {
                if (OnImageLoadStart != null)
                {
                    OnImageLoadStart();
                }
                // The reset happens before the new import starts, so neither progress nor counts
                // carry over from the previous picture.
                ProgressBarValue = 0f;
                PaintedCounter = 0;
                CellsToDraw = 0;
                ColorsLeft = null;
                Importer.ResetImporter();
                StartCoroutine(Importer.ImportEnumerator(SourceImage, blockCount));

            }
        }

        


        public void GenerateLoadBarValue(float val)
        {

            // For example, two parts of 0.5 each reach 1.0 and trigger the end event.
            // OnImageLoadEnd fires on every call once the sum is at or above 0.99, not just on the
            // first.
            ProgressBarValue += val;

            if (OnSetProgressBar != null)
            {
                OnSetProgressBar(ProgressBarValue);
            }

            if (ProgressBarValue >= 0.99f)
            {
                if (OnImageLoadEnd != null)
                {
                    OnImageLoadEnd();
                    
                }
            }
        }

        public string SaveProgress()
        {
            // The matrix and palette arrive as JSON strings and are nested as strings inside the
            // save JSON. ColorsLeft goes through JSONHelper because JsonUtility cannot serialize a
            // bare array.
            SaveSequin save = new SaveSequin(Importer.GetInfoMatrixInJSON(), Importer.GetPaletteInJSON(),
                JSONHelper.ToJson(ColorsLeft), Importer.sequin, Importer._blockCountX, Importer._blockCountY,
                CellsToDraw, PaintedCounter);

            return JsonUtility.ToJson(save);
        }

        public void LoadSave(string str)
        {
            // A null or empty string restores nothing and raises no events.
            if (!string.IsNullOrEmpty(str))
            {

                if (OnImageLoadStart != null)
                {
                    OnImageLoadStart();
                }

                SaveSequin save = JsonUtility.FromJson<SaveSequin>(str);
                
                ColorsLeft = JSONHelper.FromJson<int>(save.colorsLeft);
                PaintedCounter = save.paintedCounter;
                CellsToDraw = save.cellsToDraw;

                // A save of a finished picture raises OnPaintComplete immediately, before its
                // import coroutine has even started.
                if (PaintedCounter == CellsToDraw)
                {
                    if (OnPaintComplete != null)
                    {
                        OnPaintComplete();
                    }
                    Debug.Log("PaintComplete");
                }


                StartCoroutine(Importer.ImportFromSave(save.matrix, save.palette, save.blockCountX, save.blockCountY, save.sequin));
            }
        }
    }
}
