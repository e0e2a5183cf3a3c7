/*
 * Wraps a native IHslMarker pointer along with an optional AxObject manager proxy. The pointer is
 * set at construction and can be swapped with SetNativeMarker. Disposal only forgets the pointer
 * and never releases the native object through it. The manager proxy is disposed only on the
 * Dispose(true) path.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

namespace HslAppModule
{
    public class HslMarker : IDisposable
    {
        unsafe private IHslMarker* m_Native;
        
        /// <summary>
        /// Starts null; this class only disposes and clears it.
        /// </summary>
        private HslAxObjectManagerProxy m_AxObjectManager;

        public unsafe HslMarker(IHslMarker* native)
        {
            m_Native = native;
            m_AxObjectManager = null;
        }

        private unsafe void ReleaseAllResources()
        {
            HslAxObjectManagerProxy hslAxObjectManagerProxy = m_AxObjectManager;
            if (hslAxObjectManagerProxy != null)
            {
                ((IDisposable)hslAxObjectManagerProxy).Dispose();
                m_AxObjectManager = null;
            }
            if (m_Native != null)
            {
                m_Native = default(IHslMarker*);
            }
        }
        
        private unsafe void ReleaseUnmanagedResources()
        {
            if (m_Native != null)
            {
                m_Native = default(IHslMarker*);
            }
        }
        
        public unsafe IHslMarker* GetNativeMarker()
        {
            return m_Native;
        }
        
        public unsafe void SetNativeMarker(IHslMarker* marker)
        {
            // Replaces the pointer without releasing the one it held before.
            m_Native = marker;
        }
        
        [HandleProcessCorruptedStateExceptions()]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                ReleaseAllResources();
            }
            else
            {
                ReleaseUnmanagedResources();
            }
        }
        
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
