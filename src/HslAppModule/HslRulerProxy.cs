using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using HncBaseModule;
using HncOfficeModule;


namespace HslAppModule{
/// <summary>
///     눈금자 화면 값 계산 및 커서 이동에 대한 값을 계산 해주는 클래스.
/// </summary>
public partial class HslRulerProxy : IDisposable {
	private unsafe IHslRuler* m_Native;
    public unsafe HslRulerProxy(HslAppViewProxy appViewProxy, int style) {
        m_Native = null;
        m_Native = InitRuler( appViewProxy, style ); 
    }
    /// <summary>
    ///     The engine's ruler of that view for the style; null without a native view.
    /// </summary>
    private unsafe IHslRuler* InitRuler(HslAppViewProxy appViewProxy, int style){
        CHslFrameAppView* view = appViewProxy != null ? appViewProxy.GetNativeView() : null;
        return view != null ? view->GetRuler(style) : null;
    }
    private unsafe IHslRuler* GetNative(){
        return m_Native;
    }
    #region standard dispose
    #region Dispose.cs
    [HandleProcessCorruptedStateExceptions]
    protected virtual unsafe void Dispose(bool disposing)
    {
        if (disposing)
        {
            if(m_Native != null)
                m_Native = null;
        }
        else
        {
            if(m_Native != null)
                m_Native = null;
        }
    }
    public void Dispose()
    {
            Dispose(true);
            GC.SuppressFinalize(this);
    }
    #endregion
    #endregion
}

/// <summary>
///     눈금자 화면 상의 지자로 환산 시 들여쓰기에 대한 값이 저장되어 있는 클래스.
/// </summary>
public class HslRulerLineStartPos {
	public float FirstLine;
	public float OtherLine;
}
}
