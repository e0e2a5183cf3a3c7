using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using HncBaseModule;
using HslAppModule;
namespace HslAppModule{
/// <summary>
///     subject, shape, view를 포함한 글머리 기호 객체들을 관리하는 클래스.
/// </summary>
public class HslTextBulletManager {
    /// <summary>
    ///     NewSlideShowFrame 또는 NewSlideShowViewStyle 에서 오브젝트를 생성하셔야 합니다.
    /// </summary>
    public HslTextBulletManager(){
    }
}

/// <summary>
///     슬라이드 섹션에 대한 정보. Ex) vector에 들어 있는 슬라이드 섹션 정보
/// </summary>
public class HslSlideSection : IDisposable
{
    /// <summary>
    ///     생성자.<br />
    ///     Managed dll의 HslSlideManger를 통해 생성해야 한다.
    /// <param name="guid">섹션의 guid</param>
    /// <param name="title">섹션의 제목</param>
    /// <param name="startIndex">섹션에 포함된 첫 슬라이드의 index</param>
    /// <param name="endIndex">섹션에 포함된 마지막 슬라이드의 index</param>
    /// <param name="isExpand">섹션의 확장/축소 여부</param>
    /// </summary>
    public HslSlideSection(string guid, string title, int startIndex, int endIndex, bool isExpand) {
        m_Guid = guid;
        m_Title = title;
        m_StartIndex = startIndex;
        m_EndIndex = endIndex;
        m_IsExpand = isExpand;

    }

    private string m_Guid;
    private string m_Title;
    private int m_StartIndex;
    private int m_EndIndex;
    private bool m_IsExpand;

    public string GetGuid()
    {
        return m_Guid;
    }
    public string GetTitle()
    {
        return m_Title;
    }
    public int GetStartIndex()
    {
        return m_StartIndex;
    }
    public int GetEndIndex()
    {
        return m_EndIndex;
    }
    public bool IsExpand()
    {
        return m_IsExpand;
    }

    #region standard dispose
    #region Dispose.cs
    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose(bool disposing)
    {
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
