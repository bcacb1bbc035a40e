/*
 * A game item with its own grid position and an auto-position flag, which both the auto and
 * autoPosition properties expose. Construction resets the position to (0,0) with the flag on, then
 * copies the flag and coordinates from data when given. Data snapshots write them back, and clone
 * rebuilds from such a snapshot.
 */
using Assets.Match3.Scripts.DataManagers;
using Math3Bridge.DataManagers;
using UnityEngine;

namespace Assets.Match3.Scripts.Managers
{

    public class CollectableItem : GameItem
    {

        public bool auto
        {
            get { return _autoPosition; }
        }
        public bool autoPosition
        {
            get { return _autoPosition; }
        }

        public CollectableData data
        {
            get
            {
                return new CollectableData(base.data)
                {
                    auto = _autoPosition,
                    x = posX,
                    y = posY
                };
            }
        }

        public CollectableItem(Level level, Cell cell, CollectableData data) : base(level, cell, data)
        { 
            clear();
            if (data == null)
                return;

            _autoPosition = data.auto;

            posX = data.x;
            posY = data.y;
        }
         
        public CollectableItem clone()
        {
            return new CollectableItem(gameLevel, cell, data);
        }

        private bool _autoPosition = true;
         
        private void clear()
        {
            posX = 0;
            posY = 0;
            _autoPosition = true;
        }

        public override void dispose()
        {
            // The renderer is disposed before the position and flag are reset.
            base.dispose();
            clear();
        }
    }
}
