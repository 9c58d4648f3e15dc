/*
 * Collects objects in _clean_up_list and, on Dispose, disposes each one that implements
 * IDisposable while skipping the rest. With no finalizer shown, the list is released only through
 * an explicit Dispose.
 */
using System;
using System.Collections.Generic;

namespace msclr.interop
{
    internal class marshal_context : IDisposable
    {
        internal readonly LinkedList<object> _clean_up_list = new LinkedList<object>();

        public marshal_context()
        {
        }

        private void cleanup()
        {
            foreach (object _obj in _clean_up_list)
            {
                IDisposable _dispobj = _obj as IDisposable;
                if (_dispobj != null)
                    _dispobj.Dispose();
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            // The list is walked only for an explicit Dispose, never with disposing false.
            if (disposing)
            {
                cleanup();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
