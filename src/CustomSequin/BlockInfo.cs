/*
 * Serializable record of one block's paint state and color index, both set together by the
 * constructor.
 */
using System;

namespace CustomSequin
{
    using UnityEngine;
    using UnityEngine.UI;

    [Serializable]
    public class BlockInfo
    {
        public int colorID;
        public bool isPainted;

        public BlockInfo(bool painted, int id)
        {
            isPainted = painted;
            colorID = id;
        }
    }

    
}
