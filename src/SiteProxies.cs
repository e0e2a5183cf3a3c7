/*
 * The native site proxies through which the engine calls back into the UI. Each is a small native
 * object whose slot at +4 (and +8 for HslAppViewSite) holds a GCHandle to the UI object; their
 * methods are the forwarding functions in Module1. NewSiteProxy allocates one with its first slot;
 * the destructors free the slots through the Free...Handle functions.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using HslAppModule;

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct AudioRecorderHandle { }

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct RulerUpdateHandle { }

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct ZoomSiteHandle { }

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct ScrollSiteHandle { }

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct FrameSiteHandle { }

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct PageChangeHandle { }

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct PresenterSiteHandle { }

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct ShowControlManagerSiteHandle { }

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct ShowPreviewSiteHandle { }

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct FrameAutomationSiteHandle { }

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct PropertySiteHandle { }

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct ViewUpdateHandle { }

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct ViewSiteHandle { }

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct ViewHandle { }

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct WorkspaceSiteHandle { }

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct HslAppSiteProxy { }

/// <summary>+4: the property site; +8: the cookie of a font that ReleaseFontHandle frees.</summary>
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 12)]
internal struct HslAppPropertySiteProxy { }

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct CHslAudioRecorderSite { }

/// <summary>+4: the app view proxy; +8: the UI view's site.</summary>
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 12)]
internal struct HslAppViewSite { }

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct HslViewScrollSiteProxy
{
    internal unsafe void Close()
    {
        fixed (HslViewScrollSiteProxy* self = &this)
            Module1.FreeScrollSiteHandle((ScrollSiteHandle*)((byte*)self + 4));
    }
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct CHslViewUpdate { }

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct CHslViewZoomSite { }

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct CHslRulerUpdate { }

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct CHslWorkspaceUISite { }

namespace HslAppModule
{
    /// <summary>+4: the frame site; +8: the engine's frame automation site.</summary>
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    internal struct HslFrameSiteProxy { }

    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct HslPresenterSiteProxy { }

    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct HslShowControlManagerSiteProxy { }

    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct HslShowPreviewSiteProxy { }

    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct CHslSmartTagCtrl { }
}

internal unsafe partial class Module1
{
    /// <summary>A new site proxy whose slot at +4 holds an allocated GCHandle.</summary>
    internal static T* NewSiteProxy<T>() where T : unmanaged
    {
        T* proxy = (T*)@new((uint)sizeof(T));
        AllocateGcHandle((HandleSlot*)((byte*)proxy + 4));
        return proxy;
    }

    internal static void Destruct(HslPresenterSiteProxy* p) => FreePresenterSiteHandle((PresenterSiteHandle*)((byte*)p + 4));

    internal static void Destruct(HslShowControlManagerSiteProxy* p) => FreeShowControlManagerHandle((ShowControlManagerSiteHandle*)((byte*)p + 4));

    internal static void Destruct(HslShowPreviewSiteProxy* p) => FreeShowPreviewHandle((ShowPreviewSiteHandle*)((byte*)p + 4));

    internal static void Destruct(CHslWorkspaceUISite* p) => FreeWorkspaceSiteHandle((WorkspaceSiteHandle*)((byte*)p + 4));
}
