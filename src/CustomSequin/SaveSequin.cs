/*
 * Flat save record that GameManager.SaveProgress fills and serializes with JsonUtility, and
 * LoadSave reads back. matrix, palette and colorsLeft hold nested JSON strings; the other fields
 * are grid size, a flag and paint counters.
 */
using UnityEngine;

namespace CustomSequin
{
    public struct SaveSequin
    {
        public string matrix;
        public string palette;
        public string colorsLeft;
        public bool sequin;
        public int blockCountX;
        public int blockCountY;
        public int cellsToDraw;
        public int paintedCounter;

        public SaveSequin(string mat, string pal, string colors, bool seq, int x, int y, int cells, int counter)
        {
            matrix = mat;
            palette = pal;
            colorsLeft = colors;
            blockCountX = x;
            blockCountY = y;
            sequin = seq;
            cellsToDraw = cells;
            paintedCounter = counter;
        }
    }
}
