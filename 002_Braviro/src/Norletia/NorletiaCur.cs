/*
 * A custom marshaler that passes a decimal to native code as a 64-bit integer scaled by 10000, so
 * 12.345 becomes 123450. Each managed thread gets one 8-byte buffer, allocated on its first call
 * and reused afterwards. Only the managed-to-native direction is implemented. ReleaseThreadPointer
 * drops the current thread's entry and then resets MainForm's configuration.
 */
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Threading;
namespace Norletia
{
class NorletiaCur : ICustomMarshaler
{
	private static NorletiaCur self;
	private static Dictionary<int, System.IntPtr> pointers = new System.Collections.Generic.Dictionary<int, System.IntPtr>();
	public void CleanUpManagedData(object ManagedObj)
	{
	}
	public void CleanUpNativeData(System.IntPtr pNativeData)
	{
	}
	public int GetNativeDataSize()
	{
		return -1;
	}
	public NorletiaCur() : base()
	{
	}
	public System.IntPtr MarshalManagedToNative(object ManagedObj)
	{
		// The cast truncates digits beyond the fourth decimal (1.23456 becomes 12345) and throws
		// OverflowException when the scaled value exceeds the range of long.
		long scaled = (long)((decimal)ManagedObj * new decimal(10000));
		
		int threadId = Thread.CurrentThread.ManagedThreadId;
		
		System.IntPtr buffer;
		// The dictionary is shared by all threads, so every read and write of it is locked.
		lock (pointers) {
			if (!pointers.ContainsKey(threadId)) {
				pointers.Add(threadId, Marshal.AllocHGlobal(8));
			}
			buffer = pointers[threadId];
		}
		
		Marshal.WriteInt64(buffer, scaled);
		
		return buffer;
	}
	public object MarshalNativeToManaged(System.IntPtr pNativeData)
	{
		return null;
	}
	public static ICustomMarshaler GetInstance(string pstrCookie)
	{
		// The cookie is ignored; every caller gets the same shared instance.
		if ((self == null))
		{
			self = new NorletiaCur();
		}
		return self;
	}
	public static void ReleaseThreadPointer() {
		lock (pointers) {
			pointers.Remove(Thread.CurrentThread.ManagedThreadId);
		}
		MainForm.ResetConfig();
	}
}
}
