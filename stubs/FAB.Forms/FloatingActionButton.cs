// Small working replacement for the floating action button library's Forms view, with the
// members that the pages set. A platform renderer would draw it; here a host delivers a tap
// through SendClicked, which raises Clicked as a press on the phone does.
using System;
using Xamarin.Forms;

namespace FAB.Forms
{
    public enum FabSize
    {
        Normal,
        Mini
    }

    public class FloatingActionButton : View
    {
        public ImageSource Source { get; set; }
        public FabSize Size { get; set; }
        public Color RippleColor { get; set; }
        public Color NormalColor { get; set; }

        public event EventHandler Clicked;

        public void SendClicked()
        {
            Clicked?.Invoke(this, EventArgs.Empty);
        }
    }
}
