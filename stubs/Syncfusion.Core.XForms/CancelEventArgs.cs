// Stand-in for Syncfusion's Syncfusion.XForms.Core.CancelEventArgs (Syncfusion.Core.XForms): the
// arguments of a cancellable event such as SfPopupLayout.Closing.
using System;

namespace Syncfusion.XForms.Core
{
    public class CancelEventArgs : EventArgs
    {
        public bool Cancel { get; set; }
    }
}
