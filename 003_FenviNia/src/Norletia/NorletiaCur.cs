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
            long val = (long)((decimal)ManagedObj * 10000);
            int k = Thread.CurrentThread.ManagedThreadId;

            if (!pointers.ContainsKey(k))
                pointers.Add(Thread.CurrentThread.ManagedThreadId, Marshal.AllocHGlobal(8));

            Marshal.WriteInt64(pointers[k], val);

            return pointers[k];
        }

        public object MarshalNativeToManaged(IntPtr pNativeData)
        {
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
            pointers.Remove(Thread.CurrentThread.ManagedThreadId);
            InstallerForm.NoOp();
        }
    }
}
