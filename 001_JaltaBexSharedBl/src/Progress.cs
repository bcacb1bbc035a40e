using System;

namespace JaltaBex.Shared.Bl
{
    /// <summary>
    /// Progress from 0 to Max; every change of Max or Current raises OnProgressChanged.
    /// </summary>
    public class Progress
    {
        public event EventHandler OnProgressChanged;

        private int _max;
        private int _current;

        public int Max
        {
            get { return _max; }
            set
            {
                _max = value;
                OnProgressChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public int Current
        {
            get { return _current; }
            set
            {
                _current = value;
                OnProgressChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// From 0 to 100; 0 when Max is 0.
        /// </summary>
        public float CompletePercent
        {
            get { return Max == 0 ? 0f : Current * 100f / Max; }
        }
    }
}
