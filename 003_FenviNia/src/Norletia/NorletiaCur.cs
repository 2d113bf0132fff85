/*
 * Custom marshaler that turns a managed decimal into a 64-bit integer in native memory, scaled by
 * 10000. Each managed thread gets one 8-byte buffer kept in a shared dictionary and reused on
 * every call, so a value stays valid only until that thread marshals again or calls ReleaseThread.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;

namespace Norletia
{
    class NorletiaCur : ICustomMarshaler
    {
        private static NorletiaCur self;
        private static Dictionary<int, IntPtr> pointers = new Dictionary<int, IntPtr>();

        public void CleanUpManagedData(object ManagedObj)
        {

        }

        public void CleanUpNativeData(IntPtr pNativeData)
        {

        }

        public int GetNativeDataSize()
        {
            return -1;
        }

        public IntPtr MarshalManagedToNative(object ManagedObj)
        {
            // Truncates after scaling: 1.23456 becomes 12345; a non-decimal argument throws
            // InvalidCastException.
            long val = (long)((decimal)ManagedObj * 10000);
            int k = Thread.CurrentThread.ManagedThreadId;

            IntPtr buffer;
            lock (pointers)
            {
                if (!pointers.ContainsKey(k))
                    pointers.Add(Thread.CurrentThread.ManagedThreadId, Marshal.AllocHGlobal(8));
                buffer = pointers[k];
            }

            Marshal.WriteInt64(buffer, val);

            return buffer;
        }

        public object MarshalNativeToManaged(IntPtr pNativeData)
        {
            // Native-to-managed marshaling always yields null.
            return null;
        }

        public static ICustomMarshaler GetInstance(string info)
        {
            if (self == null)
                self = new NorletiaCur();
            return self;
        }

        public static void ReleaseThread()
        {
            // Removing the entry makes this thread's next call allocate a fresh buffer.
            lock (pointers)
                pointers.Remove(Thread.CurrentThread.ManagedThreadId);
            InstallerForm.NoOp();
        }
    }
}
