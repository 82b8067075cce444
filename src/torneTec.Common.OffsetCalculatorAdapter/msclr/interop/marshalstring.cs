using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace msclr.interop
{
    /// <summary>
    /// Base class of the nodes that hold marshalled data within a <c>marshal_context</c>.
    /// </summary>
    internal class context_node_base
    {
        /// <summary>
        /// Shared by all subclasses because it is static.
        /// </summary>
        public static bool _Needs_Context = true;
    }

    /// <summary>
    /// Tracks marshalled objects and disposes them when the context is disposed.
    /// </summary>
    internal class marshal_context : IDisposable
    {
        // quick cleanup list
        internal readonly LinkedList<object> _clean_up_list = new LinkedList<object>();

        /// <summary>
        /// Disposes every tracked item that implements IDisposable; other entries are skipped. The
        /// list is not emptied, so a second call disposes the same items again.
        /// </summary>
        private void Cleanup()
        {
            foreach (object item in _clean_up_list)
            {
                IDisposable disposable = item as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
        }

        /// <summary>
        /// Tracked items are disposed only on an explicit Dispose, not from the finalizer.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                Cleanup();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Holds a native character buffer that is deleted on cleanup.
    /// </summary>
    internal class NativeBuffer : context_node_base, IDisposable
    {
        /// <summary>
        /// Native character buffer released with DeleteArray; null after release.
        /// </summary>
        private unsafe sbyte* _ptr;

        private unsafe void ReleaseBuffer()
        {
            Module1.DeleteArray((void*)_ptr);
            _ptr = null;
        }

        /// <summary>
        /// Both branches release the buffer the same way, so cleanup runs whether or not disposing
        /// is true.
        /// </summary>
        protected virtual unsafe void Dispose(bool disposing)
        {
            if (disposing)
            {
                Module1.DeleteArray((void*)_ptr);
                _ptr = null;
            }
            else
            {
                ReleaseBuffer();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Holds a copy of a string in unmanaged memory as UTF-16 characters.
    /// </summary>
    internal class HGlobalUnicodeString : context_node_base, IDisposable
    {
        private IntPtr _ip;

        /// <summary>
        /// Copies the string into HGlobal memory and passes the native pointer out through
        /// toObject; the pointer stays valid only until this object is disposed.
        /// </summary>
        public unsafe HGlobalUnicodeString(char** toObject, string fromObject)
        {
            IntPtr ip = Marshal.StringToHGlobalUni(fromObject);
            _ip = ip;
            *toObject = (char*)_ip.ToPointer();
        }

        private void Free()
        {
            // The zero check and reset make repeated frees harmless.
            if (_ip != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(_ip);
                _ip = IntPtr.Zero;
            }
        }

        /// <summary>
        /// Frees regardless of disposing, because the HGlobal block is unmanaged memory.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            Free();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
