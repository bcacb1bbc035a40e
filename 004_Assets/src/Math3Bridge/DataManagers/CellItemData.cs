/*
 * Cell item data that may carry a nested child item, forming a chain. The copy constructor
 * duplicates the chain deeply and isSubtype can search it.
 */
using Assets.Match3.Scripts.StaticData;

namespace Math3Bridge.DataManagers
{
    public class CellItemData : GameItemData
    {

        public CellItemData child = null;

        public CellItemData() : base()
        {

        }

        public CellItemData(GameItemData data) : base(data)
        {

        }

        public CellItemData(CellItemData data) : base(data)
        {
            if (data.child != null)
            {
                child = new CellItemData(data.child);
            }
        }

        /// <summary>
        /// Checks this item's static object first, then walks the child chain when children is
        /// true. The recursive call uses the default, so every descendant is checked; e.g. an item
        /// whose grandchild has the subtype returns true.
        /// </summary>
        public bool isSubtype(int subtype, bool children = true)
        {
            if (staticObject.isSubtype(subtype))
            {
                return true;
            }
            if (children && child != null)
            {
                return child.isSubtype(subtype);
            }
            return false;
        }
    }
}
