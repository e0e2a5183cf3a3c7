/*
 * Immutable value holder describing an insertion point among thumbnails: a section group index, an
 * item index and a validity flag. The constructor fixes the values and the getters only read them
 * back. Dispose releases nothing.
 */
using HslAppModule;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
namespace HslAppModule{
public class HslThumbnailInsertCursor : IDisposable
{
    /// <summary>
    ///     생성자.<br />
    /// <param name="groupIndex">새로운 슬라이드를 추가할 섹션의 group index</param>
    /// <param name="isValid">이 값의 효력 유무</param>
    /// <param name="itemIndex">실질적으로 새로운 슬라이드가 추가되는 index</param>
    /// </summary>
    public HslThumbnailInsertCursor(int groupIndex, int itemIndex, bool isValid) {
        m_GroupIndex = groupIndex;
        m_ItemIndex = itemIndex;
        m_IsValid = isValid;
    }

    private int m_GroupIndex;
    private int m_ItemIndex;
    private bool m_IsValid;

    public int GetGroupIndex()
    {
        return m_GroupIndex;
    }
    public int GetItemIndex()
    {
        return m_ItemIndex;
    }
    public bool IsValid()
    {
        return m_IsValid;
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
