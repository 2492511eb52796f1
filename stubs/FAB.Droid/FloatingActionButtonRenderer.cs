// Stand-in for the floating action button's Android renderer. The real one draws the button
// through the Android platform, which does not run here; this class only lets the projects that
// name it build.
namespace FAB.Droid
{
    public class FloatingActionButtonRenderer
    {
    }
}
