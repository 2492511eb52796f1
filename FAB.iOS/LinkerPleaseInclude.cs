/*
 * Calls the renderer's constructor so the Xamarin linker keeps it in the build.
 */
using Android.Runtime;
using FAB.Droid;

namespace FAB.iOS
{
	[Preserve(AllMembers = true)]
	public class LinkerPleaseInclude
	{
		public void Include(FloatingActionButtonRenderer renderer)
		{
			new FloatingActionButtonRenderer();
		}
	}
}
