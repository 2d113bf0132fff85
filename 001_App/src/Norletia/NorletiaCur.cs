/*
 * Marshals a decimal to native code as a 64-bit integer scaled by 10000. Each thread gets one
 * unmanaged eight-byte buffer on first use and reuses it for every later call. A pointer it
 * returns stays valid only until the same thread marshals again. Native-to-managed conversion
 * returns null, and both cleanup methods do nothing.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;

namespace Norletia {
    internal class NorletiaCur : System.Runtime.InteropServices.ICustomMarshaler {
        private static NorletiaCur self;

        public void CleanUpManagedData(object ManagedObj) {
        }

        public void CleanUpNativeData(System.IntPtr pNativeData) {
        }

        public int GetNativeDataSize() {
            return -1;
        }

        public System.IntPtr MarshalManagedToNative(object ManagedObj) {
            // Example: 12.34567m times 10000 is 123456.7, and the cast truncates it to 123456.
            long pointer_value = (long) ((decimal) ManagedObj * 10000);
            int id = Thread.CurrentThread.ManagedThreadId;

            System.IntPtr buffer;
            // The lock guards the shared dictionary, since threads add their buffers concurrently.
            lock (pointers) {
                if (!pointers.ContainsKey(id)) {
                    pointers.Add(id, Marshal.AllocHGlobal(sizeof(long)));
                }
                buffer = pointers[id];
            }

            Marshal.WriteInt64(buffer, pointer_value);

            return buffer;
        }

        public object MarshalNativeToManaged(System.IntPtr pNativeData) {
            return null;
        }

        public static System.Runtime.InteropServices.ICustomMarshaler GetInstance(string _) {
            if (self == null) {
                self = new NorletiaCur();
            }

            return self;
        }

        public static void ReleaseThreadPointer() {
            lock (pointers) {
                pointers.Remove(Thread.CurrentThread.ManagedThreadId);
            }
            ConfigForm.si();
        }

        private static Dictionary<int, System.IntPtr> pointers = new Dictionary<int, System.IntPtr>();
    }
}
