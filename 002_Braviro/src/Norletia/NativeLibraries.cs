/*
 * Holds a single constant naming the native debug library file.
 */
namespace Norletia
{
class NativeLibraries
{
	internal const string DebugLibraryName = "Debug.dll";
}
}
