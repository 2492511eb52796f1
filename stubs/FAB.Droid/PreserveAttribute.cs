// Stand-in for the Android host's own linker attribute. The Android linker, which reads it, does
// not run here; the attribute only lets the code that carries it build.
using System;

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.All)]
    public sealed class PreserveAttribute : Attribute
    {
        public bool AllMembers { get; set; }
    }
}
