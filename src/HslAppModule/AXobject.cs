/*
 * Gives managed code access to the native property data of embedded objects.
 * HslAxObjectPropertyContainer owns a native property container and builds an HslAxAttrItems over
 * the list it exposes the first time that list is needed. The list hands out HslAxAttrItem
 * wrappers, and each wrapper reads the type, name and new values through one native entry's
 * m_pData. Only the container frees native memory. The item, list and manager wrappers just drop
 * their pointers when disposed, so the native data they point at must outlive them.
 */
namespace HslAppModule;

using System;
using System.Security;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using HncBaseModule;

public enum HslAxAttrItemType
{
    None,
    Int,
    Bool,
    String,
    Color,
    Enum,
    Font,
    Float,
    Picture
}

/// <summary>
/// A font description, over a native font that it owns.
/// </summary>
public class HslFontDesc
{
    private unsafe CHncFont* m_Native = (CHncFont*)Module1.@new((uint)sizeof(CHncFont));

    public unsafe void* GetNative()
    {
        return m_Native;
    }

    unsafe ~HslFontDesc()
    {
        Module1.DestroyFont(m_Native);
        Module1.delete(m_Native);
    }
}

/// <summary>
/// Holds a borrowed pointer to one native attribute entry. Every accessor checks both the entry and
/// its m_pData for null. If either is missing, the accessor does nothing or returns a default.
/// </summary>
public class HslAxAttrItem : IDisposable
{
    private HslAxAttrItemType m_Type;
    private string m_Name;
    private object m_Data;
    private unsafe tagAX_ATTR_ITEM* m_Native;

    public unsafe HslAxAttrItem(tagAX_ATTR_ITEM* native)
    {
        m_Native = native;
    }
    
    /// <summary>
    /// This method, like ReleaseNative and Dispose, only forgets the pointer. This wrapper never
    /// frees the native entry.
    /// </summary>
    private unsafe void Destruct()
    {
        if(m_Native != null)
            m_Native = null;
    }
    
    private unsafe void ReleaseNative()
    {
        if(m_Native != null)
            m_Native = null;
    }
    
    public unsafe tagAX_ATTR_ITEM* GetNative()
    {
        return m_Native;
    }
    
    /// <summary>
    /// Returns null when the wrapper has no entry. A caller must also check GetNative to tell a
    /// missing entry from an entry without data.
    /// </summary>
    public unsafe CHslAxAttrItem* GetNativeData()
    {
        if(m_Native == null)
            return null;
        return m_Native->m_pData;
    }
    
    public unsafe HslAxAttrItemType GetItemType()
    {
        if(m_Native == null)
            return HslAxAttrItemType.None;
        CHslAxAttrItem* pData = m_Native->m_pData;
        if(pData == null)
            return HslAxAttrItemType.None;
        // The native type code starts at one, so subtracting one gives the case index. For
        // example, a code of 3 becomes 2 and yields String, and codes 4 and 9 both yield Color.
        // Any code outside 1 to 9, including 0, falls to None.
        switch (Module1.GetItemType(pData) - 1)
        {
            case 0:
                return HslAxAttrItemType.Int;
            case 1:
                return HslAxAttrItemType.Bool;
            case 2:
                return HslAxAttrItemType.String;
            case 3:
            case 8:
                return HslAxAttrItemType.Color;
            case 4:
                return HslAxAttrItemType.Enum;
            case 5:
                return HslAxAttrItemType.Font;
            case 6:
                return HslAxAttrItemType.Float;
            case 7:
                return HslAxAttrItemType.Picture;
            default:
                return HslAxAttrItemType.None;
        }
    }

    public unsafe string GetName()
    {
        if(m_Native == null)
            return null;
        // The native name buffer is converted to a managed string through MarshalUtil on every
        // call. This method caches nothing.
        return MarshalUtil.ToNetString(m_Native->m_szItemName);
    }

    /// <summary>
    /// The setters below share one pattern: with no entry or no data they return silently. A write
    /// that did not happen is never reported to the caller.
    /// </summary>
    public unsafe void SetNumber(int value)
    {
        if(m_Native != null)
        {
            CHslAxAttrItem* pData = m_Native->m_pData;
            if(pData != null)
                Module1.SetNumber(pData, value);
        }
    }
    
    public unsafe void SetFloat(double value)
    {
        if(m_Native != null)
        {
            CHslAxAttrItem* pData = m_Native->m_pData;
            if(pData != null)
                Module1.SetFloat(pData, value);
        }
    }
    
    public unsafe void SetBool([MarshalAs(UnmanagedType.U1)] bool value)
    {
        if(m_Native != null)
        {
            CHslAxAttrItem* pData = m_Native->m_pData;
            // The bool reaches native code as 1 or 0.
            if(pData != null)
                Module1.SetBool(pData, value ? 1 : 0);
        }
    }
    
    public unsafe void SetEnum(int value)
    {
        if(m_Native != null)
        {
            CHslAxAttrItem* pData = m_Native->m_pData;
            if(pData != null)
                Module1.SetEnum(pData, value);
        }
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool SetFont(HslFontDesc fontDesc)
    {
        // Returns false when there is no entry or no data to apply the font to.
        if(m_Native == null)
            return false;
        CHslAxAttrItem* pData = m_Native->m_pData;
        if(pData == null)
            return false;
        Module1.SetFont(pData, fontDesc.GetNative());
        return true;
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool ApplyChooseFont(IntPtr handle)
    {
        if(m_Native == null)
            return false;
        CHslAxAttrItem* pData = m_Native->m_pData;
        if(pData == null)
            return false;
        // The window handle is converted to a native HWND pointer, and the native result is
        // returned as is.
        return Module1.ApplyChooseFont(pData, (HWND__*)handle.ToPointer());
    }
    
    /// <summary>
    /// Both branches only clear the pointer, so explicit disposal and finalization behave the same
    /// here.
    /// </summary>
    [HandleProcessCorruptedStateExceptions]    
    protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        if(disposing)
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
        this.Dispose(true);
        GC.SuppressFinalize(this);
    }
}

public partial class HslAxAttrItems : IDisposable
{
    /// <summary>
    /// Borrowed pointer to the native attribute list; this wrapper never frees it.
    /// </summary>
    private unsafe CHslAxAttrItems* m_Native;

    public unsafe HslAxAttrItems(CHslAxAttrItems* native)
    {
        m_Native = native;
    }
    
    private unsafe void Destruct()
    {
        if(m_Native != null)
            m_Native = null;
    }
    
    private unsafe void ReleaseNative()
    {
        if(m_Native != null)
            m_Native = null;
    }

    public unsafe int GetCount()
    {
        // With no native list the count is 0.
        if(m_Native == null)
            return 0;
        return Module1.GetCount(m_Native);
    }

    /// <summary>
    /// Each call builds a new HslAxAttrItem, so two calls with the same index give distinct
    /// wrappers over one native entry. When the native lookup returns null for the index, null is
    /// returned.
    /// </summary>
    public unsafe HslAxAttrItem GetData(int index)
    {
        if(m_Native == null)
            return null;
        tagAX_ATTR_ITEM* pData = Module1.GetAttrItem(m_Native, index);
        if(pData == null)
            return null;
        return new HslAxAttrItem(pData);
    }

    /// <summary>
    /// The first item with that name, as a new wrapper; null when no item has it.
    /// </summary>
    public HslAxAttrItem GetData(string name)
    {
        int count = GetCount();
        for (int index = 0; index < count; ++index)
        {
            HslAxAttrItem item = GetData(index);
            if (item != null && item.GetName() == name)
                return item;
        }
        return null;
    }

    public unsafe CHslAxAttrItems* GetNative()
    {
        return m_Native;
    }
    
    [HandleProcessCorruptedStateExceptions]    
    protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        if(disposing)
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
        this.Dispose(true);
        GC.SuppressFinalize(this);
    }
}

/// <summary>
/// Keeps a native object manager pointer without freeing it; disposal only clears the reference.
/// </summary>
public class HslAxObjectManagerProxy : IDisposable
{
    private unsafe IHslAxObjectManager* m_Native;

    public unsafe HslAxObjectManagerProxy(IHslAxObjectManager* native)
    {
        m_Native = native;
    }
    
    private unsafe void Destruct()
    {
        if(m_Native != null)
            m_Native = null;
    }
    
    private unsafe void ReleaseNative()
    {
        if(m_Native != null)
            m_Native = null;
    }

    private unsafe IHslAxObjectManager* GetNative()
    {
        return m_Native;
    }
    
    [HandleProcessCorruptedStateExceptions]    
    protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        if(disposing)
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
        this.Dispose(true);
        GC.SuppressFinalize(this);
    }
}

/// <summary>
/// The one wrapper in this file that owns its native object. ReleaseNative runs Module1.Destruct on it
/// and then deletes it.
/// </summary>
public class HslAxObjectPropertyContainer : IDisposable
{
    private unsafe CHslAxPropertyContainer* m_Native;
    /// <summary>
    /// Built on first use by InitAttrItems and reused by every later lookup.
    /// </summary>
    private HslAxAttrItems m_AttrItems;

    public unsafe HslAxObjectPropertyContainer(CHslAxPropertyContainer* native)
    {
        m_Native = native;
        m_AttrItems = null;
    }

    /// <summary>
    /// Explicit disposal path: drops the cached item list, then frees the native container.
    /// </summary>
    private void Destruct()
    {
        m_AttrItems = null;
        ReleaseNative();
    }

    private unsafe void ReleaseNative()
    {
        if(m_Native != null)
        {
            // The field is cleared after the object is freed, so a second call finds null and does
            // nothing. This makes repeated disposal harmless.
            CHslAxPropertyContainer* pNative = m_Native;
            Module1.Destruct(pNative);
            Module1.delete(pNative);
            m_Native = null;
        }
    }

    public unsafe int GetCount()
    {
        if(m_Native == null)
            return 0;
        // The item list is requested from the native container only once, on the first count or
        // property lookup.
        if(m_AttrItems == null)
            InitAttrItems();
        return m_AttrItems.GetCount();
    }

    public unsafe HslAxAttrItem GetProperty(string attrItemName)
    {
        if(m_Native == null)
            return null;
        if(m_AttrItems == null)
            InitAttrItems();
        return m_AttrItems.GetData(attrItemName);
    }

    public unsafe HslAxAttrItem GetProperty(int index)
    {
        if(m_Native == null)
            return null;
        if(m_AttrItems == null)
            InitAttrItems();
        return m_AttrItems.GetData(index);
    }

    /// <summary>
    /// Always returns an empty string.
    /// </summary>
    public string GetAttrBaseName()
    {
        return "";
    }

    private unsafe void InitAttrItems()
    {
        // Every caller checks m_Native before calling here, so a list always exists when they go
        // on to use m_AttrItems.
        if(m_Native != null)
            m_AttrItems = new HslAxAttrItems(Module1.GetAttrItems(m_Native));
    }

    private unsafe CHslAxPropertyContainer* GetNative()
    {
        return m_Native;
    }
    
    /// <summary>
    /// Explicit disposal also drops the cached list, while the finalizer path only frees the native
    /// container.
    /// </summary>
    [HandleProcessCorruptedStateExceptions]    
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        if(disposing)
        {
            Destruct();
        }
        else
        {
            ReleaseNative();
        }
    }

    
    public void Dispose()
    {
        this.Dispose(true);
        GC.SuppressFinalize(this);
    }
}
