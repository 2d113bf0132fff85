/*
 * Holds static status flags and P/Invoke declarations for entry points in the native Confx.dll.
 * These cover parsing and formatting amounts, turning cursor objects into text, padding,
 * truncating, resizing and fitting text, formatting numbers, and passing a window handle. IsOnline
 * starts true and the other flags start false; nothing in this class changes them. The DLL and
 * each entry point are resolved on the first call, so a missing library or export surfaces then as
 * DllNotFoundException or EntryPointNotFoundException.
 */
namespace Iris {
    using Cynero;
    using FenviNia;
    using Norletia;
    using System;
    using System.Security.Cryptography;
    using System.Runtime.InteropServices;
    
    
    internal class NativeConfig {
        
        internal static bool IsLoaded = false;
        
        internal static bool IsOffline = false;
        
        internal static bool IsOnline = true;
        
        internal static bool IsEnabled = false;
        
        /// <summary>
        /// The string is marshaled as a BSTR, and the decimal result comes back by value.
        /// </summary>
        [DllImport("Confx.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static extern decimal ParseAmount([MarshalAs(UnmanagedType.BStr)] string value);
        
        /// <summary>
        /// The marshaler copies the returned ANSI char* into a managed string and frees the native
        /// buffer with CoTaskMemFree, so the DLL must allocate it with CoTaskMemAlloc; the other
        /// LPStr returns below work the same way.
        /// </summary>
        [DllImport("Confx.dll", CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.LPStr)]
        internal static extern string FormatAmount(decimal value);
        
        [DllImport("Confx.dll", CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.LPStr)]
        internal static extern string FormatAmountAlt(decimal value);
        
        /// <summary>
        /// The custom marshaler is found by the type name Norletia.NorletiaCur in the Braviro
        /// assembly when the call is made, and that type must implement ICustomMarshaler.
        /// </summary>
        [DllImport("Confx.dll", CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.LPStr)]
        internal static extern string CursorToText([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Norletia.NorletiaCur, Braviro")] object value);
        
        [DllImport("Confx.dll", CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.LPStr)]
        internal static extern string CursorToTextAlt([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Norletia.NorletiaCur, Braviro")] object value);
        
        [DllImport("Confx.dll", CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.LPStr)]
        internal static extern string CursorToTextBrief([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Norletia.NorletiaCur, Braviro")] object value);
        
        [DllImport("Confx.dll", CallingConvention = CallingConvention.StdCall)]
        internal static extern void Reset();
        
        /// <summary>
        /// The pad character is passed as a BSTR string, not as a char.
        /// </summary>
        [DllImport("Confx.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.LPStr)]
        internal static extern string PadText([MarshalAs(UnmanagedType.BStr)] string value, int newsize, [MarshalAs(UnmanagedType.BStr)] string padChar);
        
        [DllImport("Confx.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.LPStr)]
        internal static extern string TruncateText([MarshalAs(UnmanagedType.BStr)] string value, int newsize);
        
        [DllImport("Confx.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.LPStr)]
        internal static extern string ResizeText([MarshalAs(UnmanagedType.BStr)] string value, int newsize);
        
        [DllImport("Confx.dll", CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.LPStr)]
        internal static extern string FormatNumber(int value, int newsize);
        
        /// <summary>
        /// Both FormatNumber overloads bind to the same export name because no EntryPoint is given;
        /// C# chooses between them by whether the argument is int or uint.
        /// </summary>
        [DllImport("Confx.dll", CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.LPStr)]
        internal static extern string FormatNumber(uint value, int newsize);
        
        [DllImport("Confx.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.LPStr)]
        internal static extern string FitText([MarshalAs(UnmanagedType.BStr)] string value, int newsize);
        
        [DllImport("Confx.dll", CallingConvention = CallingConvention.StdCall)]
        internal static extern void SetWindowHandle(System.IntPtr hwnd, int handle);
    }
}
