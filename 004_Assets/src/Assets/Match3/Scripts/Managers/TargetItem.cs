using Assets.Match3.Scripts.Graphic;
using Math3Bridge.DataManagers;

namespace Assets.Match3.Scripts.Managers
{
    /// <summary>
    /// A level goal: amount pieces to collect (or, for residue goals, to leave at most); its
    /// DisplayTarget shows the goal's icon and redraws on every change of complete.
    /// </summary>
    public class TargetItem : GameItem
    {
        public int amount;
        public bool residue;

        private int _complete;
        private DisplayTarget _renderer;

        public TargetItem(Level level, TargetItemData data) : base(level, null, data)
        {
            amount = data.amount;
            residue = data.residue;
            _complete = data.complete;
        }

        public int complete
        {
            get { return _complete; }
            set
            {
                _complete = value;
                if (_renderer != null)
                {
                    _renderer.updateItem();
                }
            }
        }

        public DisplayTarget renderer
        {
            get { return _renderer; }
            set
            {
                _renderer = value;
                _renderer.item = this;
                _renderer.updateItem();
            }
        }

        public new TargetItemData data
        {
            get
            {
                return new TargetItemData(base.data)
                {
                    amount = amount,
                    complete = complete,
                    residue = residue
                };
            }
        }
    }
}
