/*
 * Defines a cdecl delegate that native code can call with a raw caller pointer.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Microsoft.VisualC;

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public unsafe delegate void CallbackDelegate(void* calling_class);
