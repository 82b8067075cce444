using System;
using System.Windows.Forms;

namespace torneTec.Visualization.Layouter
{
    /// <summary>
    /// Represents a Key with its timestamp.
    /// </summary>
    internal struct KeyEvent
    {
        public KeyEvent(Char key)
        {
            this.Key = key;
            // Time comes from the local clock when this value is constructed.
            this.Time = DateTime.Now;
        }

        public Char Key;
        public DateTime Time;
    }
}
