/*
 * Holds a native show marker pointer supplied by the caller and hands it back through
 * GetNativeMarker. Disposal only clears the pointer and never releases the native object it points
 * to.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;

namespace HslAppModule {
public class HslShowMarker : IDisposable
{
    private unsafe Show.IHslShowMarker* m_Native;

    public unsafe HslShowMarker(Show.IHslShowMarker* native)
    {
        unsafe {
            m_Native = native;
        }
    }

    public unsafe Show.IHslShowMarker* GetNativeMarker()
    {
        unsafe {
            return m_Native;
        }
    }

    #region standard dispose
    #region Dispose.cs
    [HandleProcessCorruptedStateExceptions]
    protected virtual unsafe void Dispose(bool disposing)
    {
        // After disposal, GetNativeMarker returns null.
        if(m_Native != null)
            m_Native = null;
    }
    public void Dispose()
    {
            Dispose(true);
            GC.SuppressFinalize(this);
    }
    #endregion
    #endregion
}

}
