using Assets.Match3.Scripts.Graphic;
using Assets.Match3.Scripts.Utilities;
using Math3Bridge.DataManagers;

namespace Assets.Match3.Scripts.Managers
{
    /// <summary>
    /// A level goal: amount pieces to collect (or, for residue goals, to leave at most); its
    /// DisplayTarget redraws on every change of complete.
    /// </summary>
    public class TargetItem : GameItem
    {
        public int amount;
        public bool residue;

        private int _complete;
        private DisplayTarget _renderer;
        private DisplayObject _icon;

        public TargetItem(Level level, TargetItemData data) : base(level, null, data, false)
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

        /// <summary>
        /// The goal's icon, made on first use; DisplayTarget moves it into its container.
        /// </summary>
        public new DisplayObject icon
        {
            get
            {
                if (_icon == null)
                {
                    _icon = getTargetIcon(Catalogue.stage);
                }
                return _icon;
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

        public override void dispose()
        {
            if (_icon != null)
            {
                _icon.dispose();
                _icon = null;
            }
            base.dispose();
        }
    }
}
