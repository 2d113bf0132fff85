/*
 * Holds the file name of a native library as one constant.
 */
namespace Norletia {
    internal class DebugDisplay {
        internal const string libraryname = "Debug.dll";
    }
}
