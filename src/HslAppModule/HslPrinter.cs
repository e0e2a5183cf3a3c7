using System;
using System.Runtime.ExceptionServices;
using HncBaseModule;
namespace HslAppModule{
/// <summary>
///     프린터 관련 계산을 도와주는 클래스.
/// </summary>
public class HslPrinter : IDisposable
{
    public unsafe HslPrinter(CHslPrinter* native)
    {
        unsafe {
            m_Native = native;
        }
    }
    private  unsafe CHslPrinter* m_Native;
    /// <summary>
    ///     프린트 이름을 반환합니다.
    /// </summary>
    public unsafe string GetPrinterName()
    {
        return m_Native!=null ? MarshalUtil.ToNetString(m_Native->m_ppCHWP_PrnInfo) : null;
    }
    /// <summary>
    ///     드라이버 이름을 반환합니다.
    /// </summary>
    public unsafe string GetDriverName()
    {
        return m_Native!=null ? MarshalUtil.ToNetString(m_Native->m_pCHWP_DrvName) : null;
    }
    /// <summary>
    ///     프린터 장치명을 반환합니다.
    /// </summary>
    public unsafe string GetPortName()
    {
        return (m_Native!=null) ? MarshalUtil.ToNetString(m_Native->m_pCHWP_PortName) : null;
    }
    /// <summary>
    ///     프린터가 설치된 장소를 반환합니다. (문서미리보기에 표시됩니다.)
    /// </summary>
    public unsafe string GetComment()
    {
        return (m_Native!=null) ? MarshalUtil.ToNetString(m_Native->m_pCHWP_Comment) : null;
    }
    /// <summary>
    ///     프린터 상태를 반환합니다.
    /// </summary>
    public unsafe uint GetStatus()
    {
        return (m_Native!=null) ? (uint)m_Native->m_dwCHWP_Status : 0u;
    }
    /// <summary>
    ///     프린터 연결을 확인합니다.
    /// </summary>
    public unsafe bool IsReady()
    {
        return m_Native!=null && m_Native->m_dwCHWP_Status == 0;
    }

    /// <summary>
    ///     프린터 용지, 인쇄 방향을 설정하는 윈도우를 실행합니다.
    /// </summary>
    /// <param name="parentWindowHandle">프린터 속성 화면에 있는 대화상자의 부모로 사용되는 윈도우 핸들</param>
    public unsafe int DoPrinterPropertyDlg(IntPtr parentWindowHandle)
    {
        HWND__* parentWindow = (HWND__*)parentWindowHandle.ToPointer();
        return m_Native->DoPrinterPropertyDlg(parentWindow);
    }

    /// <summary>
    ///     가상 프린터 생성
    /// </summary>
    /// <param name="isVirtual">가상 프린터 여부(TRUE:가상 프린터, 기본:FALSE)</param>
    /// <param name="index">생성할 가상 프린터 번호(0부터 필요한 만큼 생성 가능)</param>
    /// <param name="defaultSource">기본 용지 공급자(기본:DMBIN_AUTO)</param>
    public unsafe void SetVirtualPrinter(bool isVirtual, int index, short defaultSource)
    {
        m_Native->SetVirtualPrinter(isVirtual ? 1 : 0, index, defaultSource);
    }

    /// <summary>
    ///     프린터(용지 정보 포함)가 지원하는 최대 인쇄 매수
    /// </summary>
    /// <returns>0 이상이면 최대 인쇄 매수, 0보다 작으면 ERROR. 장치가 지원하지 않은 경우 0을 반환</returns>
    public unsafe int GetMaxCopies()
    {
        return (m_Native!=null) ? m_Native->GetMaxCopies() : 0;
    }
    /// <summary>
    ///     Set된 용지 정보,프린터 방향(가로 or 세로)를 프린터 DevMode Data로 변경한다.
    /// </summary>
    public unsafe void CommitDevMode()
    {
        if(m_Native != null){
            m_Native->CommitDevMode();
        }
    }
    /// <summary>
    ///     프린트의 속성을 변경합니다. 
    /// </summary>
    public unsafe void SetProperty(bool isPDF, bool isCollate, int copies)
    {
        if(m_Native != null){
            m_Native->SetPDF(isPDF ? 1 : 0);
            m_Native->SetCollate(isCollate);
            m_Native->SetCopies((short)copies);
        }
    }
    /// <summary>
    ///     윈도우 용지공급자 Index와 현재 적용된 용지공급자 Index를 반환함.
    /// </summary>
    public unsafe short GetDefaultSource(ref short defaultSource){
        CHslPrinter* printer = m_Native;
        if(printer != null){
            defaultSource = printer->m_haedDefaultSource;
            return printer->m_getDefaultSource;
        }
        return 0;
    }
    #region standard dispose
    #region Dispose.cs
    [HandleProcessCorruptedStateExceptions]
    protected virtual unsafe void Dispose(bool disposing)
    {
        if (disposing)
        {
            if(m_Native != null){
                m_Native = null;
            }
                
        }
        else
        {
            if(m_Native != null){
                m_Native = null;
            }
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
}
