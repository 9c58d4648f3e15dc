using System.Runtime.InteropServices;

/// <summary>
/// The module-level helpers that cliext and msclr.interop call.
/// </summary>
internal static unsafe class NativeRuntime
{
    internal static bool StringLess(string _Left, string _Right)
    {
        return string.CompareOrdinal(_Left, _Right) < 0;
    }

    /// <summary>
    /// Frees memory that Marshal.AllocHGlobal gave; null is ignored.
    /// </summary>
    internal static void Delete(void* _Ptr)
    {
        if (_Ptr != null)
            Marshal.FreeHGlobal((System.IntPtr)_Ptr);
    }
}
