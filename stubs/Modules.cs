/*
 * Stand-ins for the other modules of the program that this module uses: the base module's string
 * marshalling, the office module's common control proxy and automation site, the parameter set
 * module, the date-time manager base class, and the engine's plain data types that these modules
 * declare. Each keeps only the members that this module calls.
 */
using System;

namespace HncOfficeUtil
{
    // The office utility module: this module imports its namespace and uses none of it.
}

namespace HncBaseModule
{
    internal static unsafe class MarshalUtil
    {
        /// <summary>A native zero-terminated UTF-16 string as a managed one; null for a null pointer.</summary>
        internal static string ToNetString(ushort* text) => text == null ? null : new string((char*)text);
    }
}

namespace HncOfficeModule
{
    public interface ICommCtrlSiteCli { }

    internal interface IFrameAutomationSiteCli { }

    internal class CommCtrlProxy : IDisposable
    {
        private ICommCtrlSiteCli m_Site;

        internal void SetUISite(ICommCtrlSiteCli commCtrlSite) => m_Site = commCtrlSite;

        public void Dispose() => m_Site = null;
    }
}

namespace HncFrameAutomation
{
    internal struct IFrameAutomationSite { }
}

namespace HncParameterSetModule
{
    internal interface IActionManagerCli { }

    /// <summary>
    /// Keeps items by id (ints, floats and nested sets) in the engine's native parameter set that
    /// GetNative returns.
    /// </summary>
    public unsafe class HncParameterSet : IDisposable
    {
        private CHncParameterSet* m_Native;
        private readonly bool m_Owned;

        public HncParameterSet()
        {
            m_Native = CHncParameterSet.Create();
            m_Owned = true;
        }

        internal HncParameterSet(CHncParameterSet* native)
        {
            m_Native = native;
        }

        public void* GetNative() => m_Native;

        public bool ItemExist(int itemId) => m_Native != null && m_Native->Find(itemId) >= 0;

        public int GetInt(int itemId) => ItemExist(itemId) ? (int)m_Native->m_values[m_Native->Find(itemId)] : 0;

        public double GetFloat(int itemId) => ItemExist(itemId) ? m_Native->m_values[m_Native->Find(itemId)] : 0.0;

        public HncParameterSet GetItemSet(int itemId)
        {
            CHncParameterSet* set = ItemExist(itemId) ? m_Native->GetSet(m_Native->Find(itemId)) : null;
            return set == null ? null : new HncParameterSet(set);
        }

        public void Dispose()
        {
            if (m_Owned && m_Native != null)
                CHncParameterSet.Destroy(m_Native);
            m_Native = null;
        }
    }
}

namespace HslAppModule
{
    /// <summary>Base class of the program's date-time manager.</summary>
    public class DateTimeManager
    {
    }
}

namespace Hnc.Memory
{
    internal struct HyNodeData { }
    internal struct IbData { internal struct EffectStyleHolder { } }
    internal struct IpBlock { }
    internal struct IvEntry { }
    internal struct MemoryBlock { }
    internal struct MemoryBlock2 { }
    internal struct MemoryCell { internal struct ImageElement { } }
}

namespace Hnc.Shape
{
    internal struct ColorEffect { }
    internal struct EffectStyle { }
    internal struct SupplementalFont { }
}

namespace Hnc.Shape.Render
{
    internal struct Image { }
}

namespace Hnc.Type
{
    internal struct LayoutRect { }
    internal struct OpaqueHandle { }
    internal struct TypeSlot { }
    internal struct TypeRecordExtra { }
}
