/*
 * Context nodes that each own one piece of unmanaged memory and free it when disposed or
 * finalized. NativeBuffer hands its pointer to NativeRuntime.Delete, while UnicodeStringMarshaler
 * copies a string into global memory and writes the address into the caller's pointer.
 */
using System;
using System.Runtime.InteropServices;

namespace msclr.interop
{
    internal unsafe class NativeBuffer : context_node_base, IDisposable
    {
        private sbyte* _ptr;

        ~NativeBuffer()
        {
            Dispose(false);
        }

        private void FreeBuffer()
        {
            NativeRuntime.Delete(_ptr);
        }

        protected virtual void Dispose(bool disposing)
        {
            FreeBuffer();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    internal class UnicodeStringMarshaler : context_node_base, IDisposable
    {
        private IntPtr _ip;

        public unsafe UnicodeStringMarshaler(char** _to_object, string _from_object)
        {
            // The caller's pointer stays valid only until this object is disposed or finalized. A
            // null string gives IntPtr.Zero, which _Free skips.
            _ip = Marshal.StringToHGlobalUni(_from_object);
            *_to_object = (char*)_ip.ToPointer();
        }

        ~UnicodeStringMarshaler()
        {
            Dispose(false);
        }

        private void _Free()
        {
            if (_ip != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(_ip);
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            _Free();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
