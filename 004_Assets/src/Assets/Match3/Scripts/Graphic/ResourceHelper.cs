using UnityEngine;

namespace Assets.Match3.Scripts
{
    /// <summary>
    /// Board art of the match-3 scene: cell backs, masks, borders and the 16 field stroke pieces.
    /// </summary>
    public class ResourceHelper : MonoBehaviour
    {
        public Sprite tileFieldBack_0 = null;
        public Sprite tileFieldBack_1 = null;
        public GameObject cellMask = null;
        public GameObject cellBack1 = null;
        public GameObject cellBack2 = null;
        public GameObject BorderBottom = null;
        public GameObject BorderRight = null;
        /// <summary>
        /// Indexed by the four corner flags as bits: cell, right, lower right, lower.
        /// </summary>
        public Sprite[] fieldStrokePieces = new Sprite[16];

        public void Awake()
        {
            Catalogue.resourceHelper = this;
        }

        public Sprite getFieldStrokePiece(bool cell, bool right, bool rightBottom, bool bottom)
        {
            int index = (cell ? 1 : 0) | (right ? 2 : 0) | (rightBottom ? 4 : 0) | (bottom ? 8 : 0);
            return fieldStrokePieces[index];
        }
    }
}
