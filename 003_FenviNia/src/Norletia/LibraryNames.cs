/*
 * Holds the debug library's file name as a compile-time constant.
 */
namespace Norletia
{
    class LibraryNames
    {
        internal const string DebugLibraryName = "Debug.dll";
    }
}
