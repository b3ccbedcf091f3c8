// Stand-in for Windows Mobile's soft keyboard, Microsoft.WindowsCE.Forms.InputPanel: a device part
// that no registry serves. There is no on-screen keyboard here; it only keeps the state Target sets.
using System;

namespace Microsoft.WindowsCE.Forms
{
    public class InputPanel
    {
        private bool enabled = false;

        public event EventHandler EnabledChanged;

        public bool Enabled
        {
            get { return enabled; }
            set
            {
                if (enabled == value)
                {
                    return;
                }
                enabled = value;
                if (EnabledChanged != null)
                {
                    EnabledChanged(this, EventArgs.Empty);
                }
            }
        }
    }
}
