/*
 * Connects native view, scroll, zoom, update and workspace site objects to managed interface
 * implementations, and adds helpers that build, move and tear down native containers stored as raw
 * words. Each site object keeps a 32-bit GCHandle value at a fixed offset (4, or 8 for the view
 * site). A Set...Handle method stores a managed object into that handle, which must already be
 * allocated. The forwarding methods read it back with the matching Get... method and call through;
 * most return a neutral value such as 0, null, false or 1.0 when the target is null. Container
 * helpers treat the first three words as begin, end and capacity pointers. Clearing orphans
 * iterators, destroys elements where needed, frees the block and zeroes the words, so a cleared or
 * moved-from container is empty and clearing it again does nothing.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;
using HslAppModule;

internal partial class Module1
{
    /// <summary>
    /// Clears the words at offsets 16 and 20 of target and tidies it. It then assigns from source
    /// starting at offset 0 with count uint.MaxValue, which sets no upper limit on how much is
    /// taken. target is returned so calls can be chained.
    /// </summary>
    internal static unsafe std.ListHolder* CopyWideString(std.ListHolder* target, std.ListHolder* source)
    {
        *(int*)((byte*)target + 16) = 0;
        *(int*)((byte*)target + 20) = 0;
        TidyWideString(target, false, 0u);
        AssignWideString(target, source, 0u, uint.MaxValue);
        return target;
    }

    /// <summary>
    /// Resets target the same way as CopyWideString, then assigns exactly the counted number of
    /// units from text.
    /// </summary>
    internal static unsafe std.ListHolder* AssignFromWideCString(std.ListHolder* target, ushort* text)
    {
        *(int*)((byte*)target + 16) = 0;
        *(int*)((byte*)target + 20) = 0;
        TidyWideString(target, false, 0u);
        // Counts 16-bit units up to the terminating zero, so the length excludes the terminator:
        // for "ab" followed by 0 the length is 2. text must be zero-terminated or the scan runs
        // past its end.
        uint length = 0u;
        while (text[length] != 0)
        {
            length++;
        }
        AssignWideString(target, text, length);
        return target;
    }

    internal static unsafe void ReleaseStringBuffer(std.StringBuffer* buffer)
    {
        ReleaseStringStorage(buffer);
    }

    /// <summary>
    /// Frees the block whose address is the first word of handle; the word itself is left
    /// unchanged.
    /// </summary>
    internal static unsafe void FreeRawHandle(std.RawHandle* handle)
    {
        delete((void*)*(int*)handle);
    }

    internal static unsafe void ReleaseStringStorage(std.StringBuffer* buffer)
    {
        // A zero first word means no storage is held, so an empty buffer is left as is.
        if (*(int*)buffer != 0)
        {
            // Iterators are orphaned and every element destroyed before the block is deleted,
            // since the elements live inside that block.
            OrphanAllIterators((std._Container_base0*)buffer);
            DestroyStringRange(buffer, (std.StringCharSlot*)*(int*)buffer, (std.StringCharSlot*)*(int*)((byte*)buffer + 4));
            // After the delete all three words are zeroed, so a second release finds a zero first
            // word and does nothing.
            delete((void*)*(int*)buffer);
            *(int*)buffer = 0;
            *(int*)((byte*)buffer + 4) = 0;
            *(int*)((byte*)buffer + 8) = 0;
        }
    }

    internal static unsafe void DestroyStringRange(std.StringBuffer* buffer, std.StringCharSlot* first, std.StringCharSlot* last)
    {
        // Elements are 8 bytes apart, with the string at offset 4 of each; ends 24 bytes apart
        // destroy three strings. last must be reachable from first in 8-byte steps, or the loop
        // never stops at it.
        for (byte* slot = (byte*)first; slot != (byte*)last; slot += 8)
        {
            DestroyString((CHncStringW*)(slot + 4));
        }
    }

    internal static unsafe void ReleaseMemoryBlock(Hnc.Memory.MemoryBlock2* block)
    {
        FreeMemoryBlock(block);
    }

    /// <summary>
    /// The pointer is passed unchanged as std.exception, so the base part is taken to start at the
    /// same address; the other exception wrappers below do the same.
    /// </summary>
    internal static unsafe void DestroyLogicError(std.logic_error* error)
    {
        DestroyException((std.exception*)error);
    }

    internal static unsafe void DestroyOutOfRange(std.out_of_range* error)
    {
        DestroyException((std.exception*)error);
    }

    /// <summary>
    /// Moves ownership of the three storage words from source to target. Target is zeroed, the
    /// container bases are swapped, the words are copied, and source is zeroed so destroying it
    /// later frees nothing that target now owns.
    /// </summary>
    internal static unsafe std.ObjectVector* MoveConstructObjectVector(std.ObjectVector* target, std.ObjectVector* source)
    {
        *(int*)target = 0;
        *(int*)((byte*)target + 4) = 0;
        *(int*)((byte*)target + 8) = 0;
        SwapContainerBase((std._Container_base0*)target, (std._Container_base0*)source);
        *(int*)target = *(int*)source;
        *(int*)((byte*)target + 4) = *(int*)((byte*)source + 4);
        *(int*)((byte*)target + 8) = *(int*)((byte*)source + 8);
        *(int*)source = 0;
        *(int*)((byte*)source + 4) = 0;
        *(int*)((byte*)source + 8) = 0;
        return target;
    }

    /// <summary>
    /// Does nothing; the slot is left untouched.
    /// </summary>
    internal static unsafe void ClearTypeSlot(Hnc.Type.TypeSlot* slot)
    {
    }

    /// <summary>
    /// Reports every bar as enabled without consulting the scroll site. The matching setter below
    /// ignores its arguments.
    /// </summary>
    internal static unsafe int IsScrollbarStubEnabled(HslViewScrollSiteProxy* proxy, int bar)
    {
        return 1;
    }

    internal static unsafe void SetScrollbarStubEnabled(HslViewScrollSiteProxy* proxy, int bar, int enable)
    {
    }

    /// <summary>
    /// The scroll site handle sits at offset 4 of the proxy. The managed site is resolved twice,
    /// once for the null test and once for the call, and a missing site counts as disabled (0).
    /// </summary>
    internal static unsafe int IsScrollbarEnabled(HslViewScrollSiteProxy* proxy, int bar)
    {
        ScrollSiteHandle* site = (ScrollSiteHandle*)((byte*)proxy + 4);
        if (GetScrollSiteCli(site) != null)
        {
            return GetScrollSiteCli(site).IsEnableScrollbar(bar) ? 1 : 0;
        }
        return 0;
    }

    internal static unsafe void SetScrollbarVisibleStub(HslViewScrollSiteProxy* proxy, int bar, int visible)
    {
    }

    /// <summary>
    /// Follows the same pattern as IsScrollbarEnabled; a missing site is reported as hidden.
    /// </summary>
    internal static unsafe int IsScrollbarVisible(HslViewScrollSiteProxy* proxy, int bar)
    {
        ScrollSiteHandle* site = (ScrollSiteHandle*)((byte*)proxy + 4);
        if (GetScrollSiteCli(site) != null)
        {
            return GetScrollSiteCli(site).IsVisibleScrollbar(bar) ? 1 : 0;
        }
        return 0;
    }

    internal static unsafe void SetScrollSize(HslViewScrollSiteProxy* proxy, tagSIZE* total, tagSIZE* page)
    {
        ScrollSiteHandle* site = (ScrollSiteHandle*)((byte*)proxy + 4);
        if (GetScrollSiteCli(site) != null)
        {
            // Each tagSIZE is read as two ints, the width at offset 0 and the height at offset 4,
            // so total and page become four separate arguments.
            GetScrollSiteCli(site).SetScrollSize(*(int*)total, *(int*)((byte*)total + 4), *(int*)page, *(int*)((byte*)page + 4));
        }
    }

    internal static unsafe void ResetScrollSize(HslViewScrollSiteProxy* proxy, tagSIZE* total, tagSIZE* page)
    {
        ScrollSiteHandle* site = (ScrollSiteHandle*)((byte*)proxy + 4);
        if (GetScrollSiteCli(site) != null)
        {
            // Unpacks total and page the same way as SetScrollSize, but calls the site's
            // ResetScrollSize.
            GetScrollSiteCli(site).ResetScrollSize(*(int*)total, *(int*)((byte*)total + 4), *(int*)page, *(int*)((byte*)page + 4));
        }
    }

    internal static unsafe void ResetScrollPosition(HslViewScrollSiteProxy* proxy)
    {
        ScrollSiteHandle* site = (ScrollSiteHandle*)((byte*)proxy + 4);
        if (GetScrollSiteCli(site) != null)
        {
            GetScrollSiteCli(site).ResetScrollPos();
        }
    }

    internal static unsafe void ResetScrollPositionAt(HslViewScrollSiteProxy* proxy, int index)
    {
        ScrollSiteHandle* site = (ScrollSiteHandle*)((byte*)proxy + 4);
        if (GetScrollSiteCli(site) != null)
        {
            // Passes index to the one-argument ResetScrollPos overload.
            GetScrollSiteCli(site).ResetScrollPos(index);
        }
    }

    internal static unsafe int GetScrollLimit(HslViewScrollSiteProxy* proxy, int bar)
    {
        ScrollSiteHandle* site = (ScrollSiteHandle*)((byte*)proxy + 4);
        if (GetScrollSiteCli(site) != null)
        {
            return GetScrollSiteCli(site).GetScrollLimit(bar);
        }
        return 0;
    }

    /// <summary>
    /// Always returns 0 and leaves info unwritten.
    /// </summary>
    internal static unsafe int GetScrollInfoStub(HslViewScrollSiteProxy* proxy, int bar, tagSCROLLINFO* info)
    {
        return 0;
    }

    internal static unsafe void SetScrollInfoStub(HslViewScrollSiteProxy* proxy, int bar, tagSCROLLINFO* info, int redraw)
    {
    }

    internal static unsafe void SetScrollPosition(HslViewScrollSiteProxy* proxy, int bar, int* pos)
    {
        ScrollSiteHandle* site = (ScrollSiteHandle*)((byte*)proxy + 4);
        if (GetScrollSiteCli(site) != null)
        {
            // pos is read only when a site exists.
            GetScrollSiteCli(site).SetScrollPos(bar, *pos);
        }
    }

    internal static unsafe int GetScrollPosition(HslViewScrollSiteProxy* proxy, int bar)
    {
        ScrollSiteHandle* site = (ScrollSiteHandle*)((byte*)proxy + 4);
        if (GetScrollSiteCli(site) != null)
        {
            return GetScrollSiteCli(site).GetScrollPos(bar);
        }
        return 0;
    }

    internal static unsafe int GetHorizontalScrollSize(HslViewScrollSiteProxy* proxy)
    {
        ScrollSiteHandle* site = (ScrollSiteHandle*)((byte*)proxy + 4);
        if (GetScrollSiteCli(site) != null)
        {
            // Asks for bar 0 here and bar 1 in GetVerticalScrollSize, the Win32 SB_HORZ and
            // SB_VERT values.
            return GetScrollSiteCli(site).GetScrollSize(0);
        }
        return 0;
    }

    internal static unsafe int GetVerticalScrollSize(HslViewScrollSiteProxy* proxy)
    {
        ScrollSiteHandle* site = (ScrollSiteHandle*)((byte*)proxy + 4);
        if (GetScrollSiteCli(site) != null)
        {
            return GetScrollSiteCli(site).GetScrollSize(1);
        }
        return 0;
    }

    internal static unsafe void ClearScrollStub(HslViewScrollSiteProxy* proxy)
    {
    }

    /// <summary>
    /// Zeroes all four int fields of rect whatever bar is given, then returns rect, so callers
    /// always get an empty rectangle.
    /// </summary>
    internal static unsafe tagRECT* ZeroRect(HslViewScrollSiteProxy* proxy, tagRECT* rect, int bar)
    {
        *(int*)rect = 0;
        *(int*)((byte*)rect + 4) = 0;
        *(int*)((byte*)rect + 8) = 0;
        *(int*)((byte*)rect + 12) = 0;
        return rect;
    }

    /// <summary>
    /// The result is marshalled as a one-byte bool, and false is returned when no scroll site is
    /// attached.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsAlwaysShowScrollBar(HslViewScrollSiteProxy* proxy, int bar)
    {
        ScrollSiteHandle* site = (ScrollSiteHandle*)((byte*)proxy + 4);
        if (GetScrollSiteCli(site) == null)
        {
            return false;
        }
        return GetScrollSiteCli(site).IsAlwaysShowScrollBar(bar);
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe ScrollSiteHandle* SetScrollSiteHandle(ScrollSiteHandle* handle, IHslViewScrollSiteCli site)
    {
        // The slot must already hold the value of an allocated GCHandle, because
        // GCHandle.FromIntPtr throws InvalidOperationException for zero. Setting Target replaces
        // the referenced object in place, so the slot value stays the same and no new handle is
        // allocated.
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(int*)handle));
        gcHandle.Target = site;
        return handle;
    }

    [SecuritySafeCritical]
    internal static unsafe IHslViewScrollSiteCli GetScrollSiteCli(ScrollSiteHandle* handle)
    {
        // Returns null when the target is null, and throws InvalidCastException if the target does
        // not implement IHslViewScrollSiteCli.
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(int*)handle));
        return (IHslViewScrollSiteCli)gcHandle.Target;
    }

    internal static unsafe IHslViewScroll* GetViewScrollPointer(HslAppViewSite* viewSite)
    {
        // The view proxy handle is at offset 4 of the view site; these pointer getters return null
        // when no proxy is attached.
        ViewHandle* view = (ViewHandle*)((byte*)viewSite + 4);
        if (GetViewProxy(view) != null)
        {
            return GetViewProxy(view).GetViewScroll();
        }
        return null;
    }

    internal static unsafe IHslToolTipCtrl* GetTooltipCtrlPointer(HslAppViewSite* viewSite)
    {
        ViewHandle* view = (ViewHandle*)((byte*)viewSite + 4);
        if (GetViewProxy(view) != null)
        {
            return GetViewProxy(view).GetTooltipCtrl();
        }
        return null;
    }

    internal static unsafe void UpdateAnimationDialog(HslAppViewSite* viewSite)
    {
        ViewHandle* view = (ViewHandle*)((byte*)viewSite + 4);
        if (GetViewProxy(view) != null)
        {
            // Walks from proxy to frame to frame site and stops silently at the first null; only a
            // complete chain reaches UpdateAnimationDlg.
            HslFrameProxy frame = GetViewProxy(view).GetFrame();
            if (frame != null)
            {
                IHslFrameSiteCli frameSite = frame.GetFrameSite();
                if (frameSite != null)
                {
                    frameSite.UpdateAnimationDlg();
                }
            }
        }
    }

    internal static unsafe IHslViewUpdate* GetViewUpdatePointer(HslAppViewSite* viewSite)
    {
        ViewHandle* view = (ViewHandle*)((byte*)viewSite + 4);
        if (GetViewProxy(view) != null)
        {
            return GetViewProxy(view).GetViewUpdate();
        }
        return null;
    }

    internal static unsafe void SetFocusViewSite(HslAppViewSite* viewSite)
    {
        // The view site handle is read from offset 8, not the offset 4 used for the view proxy.
        ViewSiteHandle* site = (ViewSiteHandle*)((byte*)viewSite + 8);
        if (GetViewSiteCli(site) != null)
        {
            GetViewSiteCli(site).SetFocusView();
        }
    }

    internal static unsafe IHslViewZoomSite* GetViewZoomSitePointer(HslAppViewSite* viewSite)
    {
        ViewHandle* view = (ViewHandle*)((byte*)viewSite + 4);
        if (GetViewProxy(view) != null)
        {
            return GetViewProxy(view).GetViewZoomSite();
        }
        return null;
    }

    internal static unsafe IHslRulerUpdate* GetRulerUpdatePointer(HslAppViewSite* viewSite)
    {
        ViewHandle* view = (ViewHandle*)((byte*)viewSite + 4);
        if (GetViewProxy(view) != null)
        {
            return GetViewProxy(view).GetRulerUpdate();
        }
        return null;
    }

    internal static unsafe void CloseLastWorkingPopup(HslAppViewSite* viewSite)
    {
        ViewHandle* view = (ViewHandle*)((byte*)viewSite + 4);
        if (GetViewProxy(view) != null)
        {
            // Uses the same null-checked chain as UpdateAnimationDialog, ending in
            // CloseLastWorkingPopup.
            HslFrameProxy frame = GetViewProxy(view).GetFrame();
            if (frame != null)
            {
                IHslFrameSiteCli frameSite = frame.GetFrameSite();
                if (frameSite != null)
                {
                    frameSite.CloseLastWorkingPopup();
                }
            }
        }
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe ViewHandle* SetViewProxyHandle(ViewHandle* handle, HslAppViewProxy proxy)
    {
        // Replaces Target in place, as SetScrollSiteHandle does, here for the view proxy slot.
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(int*)handle));
        gcHandle.Target = proxy;
        return handle;
    }

    [SecuritySafeCritical]
    internal static unsafe HslAppViewProxy GetViewProxy(ViewHandle* handle)
    {
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(int*)handle));
        return (HslAppViewProxy)gcHandle.Target;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe ViewSiteHandle* SetViewSiteHandle(ViewSiteHandle* handle, IHslViewSiteCli site)
    {
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(int*)handle));
        gcHandle.Target = site;
        return handle;
    }

    [SecuritySafeCritical]
    internal static unsafe IHslViewSiteCli GetViewSiteCli(ViewSiteHandle* handle)
    {
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(int*)handle));
        return (IHslViewSiteCli)gcHandle.Target;
    }

    internal static unsafe void UpdateViewState(CHslViewUpdate* update, ViewUpdateState state, int left, int top, int width, int height, [MarshalAs(UnmanagedType.U1)] bool isErase)
    {
        // The update site handle is at offset 4.
        ViewUpdateHandle* site = (ViewUpdateHandle*)((byte*)update + 4);
        if (GetViewUpdateCli(site) != null)
        {
            // The native state is cast to the managed ViewUpdateState, so both enums must share
            // numeric values. The area is passed as left, top, width and height.
            GetViewUpdateCli(site).Update((HslAppModule.ViewUpdateState)state, left, top, width, height, isErase);
        }
    }

    internal static unsafe void UpdateResetPage(CHslViewUpdate* update, int isAsync, int isNotInvalidate)
    {
        ViewUpdateHandle* site = (ViewUpdateHandle*)((byte*)update + 4);
        if (GetViewUpdateCli(site) != null)
        {
            // Native int flags become bools: any non-zero value is true, so 2 counts the same as
            // 1.
            GetViewUpdateCli(site).UpdateResetPage(isAsync != 0, isNotInvalidate != 0);
        }
    }

    internal static unsafe void UpdateChangePage(CHslViewUpdate* update, int isReDraw)
    {
        ViewUpdateHandle* site = (ViewUpdateHandle*)((byte*)update + 4);
        if (GetViewUpdateCli(site) != null)
        {
            GetViewUpdateCli(site).UpdateChangePage(isReDraw != 0);
        }
    }

    internal static unsafe void UpdateLivePreview(CHslViewUpdate* update)
    {
        ViewUpdateHandle* site = (ViewUpdateHandle*)((byte*)update + 4);
        if (GetViewUpdateCli(site) != null)
        {
            GetViewUpdateCli(site).UpdateLivePreview();
        }
    }

    internal static unsafe void UpdateThumbnailPage(CHslViewUpdate* update, int index)
    {
        ViewUpdateHandle* site = (ViewUpdateHandle*)((byte*)update + 4);
        if (GetViewUpdateCli(site) != null)
        {
            GetViewUpdateCli(site).UpdateThumbnailPage(index);
        }
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe ViewUpdateHandle* SetViewUpdateHandle(ViewUpdateHandle* handle, IHslViewUpdateCli site)
    {
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(int*)handle));
        gcHandle.Target = site;
        return handle;
    }

    [SecuritySafeCritical]
    internal static unsafe IHslViewUpdateCli GetViewUpdateCli(ViewUpdateHandle* handle)
    {
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(int*)handle));
        return (IHslViewUpdateCli)gcHandle.Target;
    }

    internal static unsafe float GetZoomRatio(CHslViewZoomSite* zoomSite)
    {
        ZoomSiteHandle* site = (ZoomSiteHandle*)((byte*)zoomSite + 4);
        if (GetZoomSiteCli(site) != null)
        {
            // Falls back to 1.0, a ratio that leaves sizes unchanged, when no zoom site is
            // attached.
            return GetZoomSiteCli(site).GetZoom();
        }
        return 1f;
    }

    internal static unsafe float GetFitZoomRatio(CHslViewZoomSite* zoomSite)
    {
        ZoomSiteHandle* site = (ZoomSiteHandle*)((byte*)zoomSite + 4);
        if (GetZoomSiteCli(site) != null)
        {
            // Also returns 1.0 when no site is attached.
            return GetZoomSiteCli(site).GetFitZoom();
        }
        return 1f;
    }

    internal static unsafe void SetRatioZoom(CHslViewZoomSite* zoomSite, float zoom)
    {
        ZoomSiteHandle* site = (ZoomSiteHandle*)((byte*)zoomSite + 4);
        if (GetZoomSiteCli(site) != null)
        {
            GetZoomSiteCli(site).SetRatioZoom(zoom);
        }
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe ZoomSiteHandle* SetZoomSiteHandle(ZoomSiteHandle* handle, IHslViewZoomSiteCli site)
    {
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(int*)handle));
        gcHandle.Target = site;
        return handle;
    }

    [SecuritySafeCritical]
    internal static unsafe IHslViewZoomSiteCli GetZoomSiteCli(ZoomSiteHandle* handle)
    {
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(int*)handle));
        return (IHslViewZoomSiteCli)gcHandle.Target;
    }

    internal static unsafe WorkspaceSiteHandle* CopyWorkspaceSiteHandle(WorkspaceSiteHandle* target, WorkspaceSiteHandle* source)
    {
        // Allocates a second GCHandle to the same object instead of copying the slot value, so
        // source and target each own a handle and each must be freed through
        // FreeWorkspaceSiteHandle. ToInt32 keeps the value in a 32-bit slot.
        GCHandle sourceHandle = GCHandle.FromIntPtr(new IntPtr(*(int*)source));
        IntPtr copy = GCHandle.ToIntPtr(GCHandle.Alloc(sourceHandle.Target));
        *(int*)target = copy.ToInt32();
        return target;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeWorkspaceSiteHandle(WorkspaceSiteHandle* handle)
    {
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(int*)handle));
        // Frees the handle and then zeroes the slot, so it no longer holds the freed handle's
        // value.
        gcHandle.Free();
        *(int*)handle = 0;
    }

    internal static unsafe void UpdateWorkspaceItem(CHslWorkspaceUISite* uiSite, int id, [MarshalAs(UnmanagedType.U1)] bool bViewUpdate)
    {
        // The workspace site handle is at offset 4 of the UI site; these null-checked methods do
        // nothing when it has no target.
        WorkspaceSiteHandle* site = (WorkspaceSiteHandle*)((byte*)uiSite + 4);
        if (GetWorkspaceSiteCli(site) != null)
        {
            GetWorkspaceSiteCli(site).Update(id, bViewUpdate);
        }
    }

    internal static unsafe void UpdateAllWorkspaceItems(CHslWorkspaceUISite* uiSite, [MarshalAs(UnmanagedType.U1)] bool bViewUpdate)
    {
        WorkspaceSiteHandle* site = (WorkspaceSiteHandle*)((byte*)uiSite + 4);
        if (GetWorkspaceSiteCli(site) != null)
        {
            GetWorkspaceSiteCli(site).UpdateAll(bViewUpdate);
        }
    }

    internal static unsafe void NotifyShapeSelectionChanged(CHslWorkspaceUISite* uiSite)
    {
        WorkspaceSiteHandle* site = (WorkspaceSiteHandle*)((byte*)uiSite + 4);
        if (GetWorkspaceSiteCli(site) != null)
        {
            GetWorkspaceSiteCli(site).UpdateChangeShapeSelection();
        }
    }

    internal static unsafe void NotifyTranslateProgress(CHslWorkspaceUISite* uiSite)
    {
        WorkspaceSiteHandle* site = (WorkspaceSiteHandle*)((byte*)uiSite + 4);
        if (GetWorkspaceSiteCli(site) != null)
        {
            GetWorkspaceSiteCli(site).NotifyTranslateProgressChanged();
        }
    }

    internal static unsafe void ShowWorkspaceItem(CHslWorkspaceUISite* uiSite, int id, [MarshalAs(UnmanagedType.U1)] bool isShow)
    {
        WorkspaceSiteHandle* site = (WorkspaceSiteHandle*)((byte*)uiSite + 4);
        if (GetWorkspaceSiteCli(site) != null)
        {
            GetWorkspaceSiteCli(site).Show(id, isShow);
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsWorkspaceItemVisible(CHslWorkspaceUISite* uiSite, int id)
    {
        WorkspaceSiteHandle* site = (WorkspaceSiteHandle*)((byte*)uiSite + 4);
        if (GetWorkspaceSiteCli(site) != null)
        {
            // Returns false when no workspace site is attached.
            return GetWorkspaceSiteCli(site).IsVisible(id);
        }
        return false;
    }

    internal static unsafe void AddSelectItemAt(CHslWorkspaceUISite* uiSite, int index)
    {
        // Calls through without a null test, so the handle must hold a live site. The same holds
        // for the four animation and select methods that follow.
        GetWorkspaceSiteCli((WorkspaceSiteHandle*)((byte*)uiSite + 4)).AddSelectItem(index);
    }

    internal static unsafe void AddDirectSelectItemAt(CHslWorkspaceUISite* uiSite, int index)
    {
        GetWorkspaceSiteCli((WorkspaceSiteHandle*)((byte*)uiSite + 4)).AddDirectSelectItem(index);
    }

    internal static unsafe void OnAnimationProgressAt(CHslWorkspaceUISite* uiSite, int nPlayedMsec)
    {
        GetWorkspaceSiteCli((WorkspaceSiteHandle*)((byte*)uiSite + 4)).OnAnimationProgress(nPlayedMsec);
    }

    internal static unsafe void OnStartAnimationProgressAt(CHslWorkspaceUISite* uiSite, int index)
    {
        GetWorkspaceSiteCli((WorkspaceSiteHandle*)((byte*)uiSite + 4)).OnStartAnimationProgress(index);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool OnEndAnimationProgressAt(CHslWorkspaceUISite* uiSite)
    {
        // The site's result is returned as a one-byte bool.
        return GetWorkspaceSiteCli((WorkspaceSiteHandle*)((byte*)uiSite + 4)).OnEndAnimationProgress();
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe WorkspaceSiteHandle* SetWorkspaceSiteHandle(WorkspaceSiteHandle* handle, IHslWorkspaceSite site)
    {
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(int*)handle));
        gcHandle.Target = site;
        return handle;
    }

    [SecuritySafeCritical]
    internal static unsafe IHslWorkspaceSite GetWorkspaceSiteCli(WorkspaceSiteHandle* handle)
    {
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(int*)handle));
        return (IHslWorkspaceSite)gcHandle.Target;
    }

    /// <summary>
    /// Transfers ownership the same way as MoveConstructObjectVector, for a list with the same
    /// three-word layout.
    /// </summary>
    internal static unsafe std.ObjectList* MoveConstructObjectList(std.ObjectList* target, std.ObjectList* source)
    {
        *(int*)target = 0;
        *(int*)((byte*)target + 4) = 0;
        *(int*)((byte*)target + 8) = 0;
        SwapContainerBase((std._Container_base0*)target, (std._Container_base0*)source);
        *(int*)target = *(int*)source;
        *(int*)((byte*)target + 4) = *(int*)((byte*)source + 4);
        *(int*)((byte*)target + 8) = *(int*)((byte*)source + 8);
        *(int*)source = 0;
        *(int*)((byte*)source + 4) = 0;
        *(int*)((byte*)source + 8) = 0;
        return target;
    }

    internal static unsafe void DestroyObjectList(std.ObjectList* list)
    {
        ClearObjectListStorage(list);
    }

    internal static unsafe void ClearObjectListStorage(std.ObjectList* list)
    {
        // No per-element destroy runs before the block is deleted. The words are zeroed
        // afterwards, so a repeated clear does nothing.
        if (*(int*)list != 0)
        {
            OrphanAllIterators((std._Container_base0*)list);
            delete((void*)*(int*)list);
            *(int*)list = 0;
            *(int*)((byte*)list + 4) = 0;
            *(int*)((byte*)list + 8) = 0;
        }
    }

    internal static unsafe int* CopyIntRange(int* first, int* last, int* dest, std.ContainerAllocator* allocator, int* unused, std._Scalar_ptr_iterator_tag tag)
    {
        // The byte distance is masked to a multiple of 4 and moved with memmove, which allows
        // overlapping ranges. The result is the end of the copied range: three ints give size 12
        // and a return of dest + 12.
        uint size = (uint)((byte*)last - (byte*)first) & ~3u;
        return (int*)((byte*)memmove((void*)dest, (void*)first, size) + size);
    }

    internal static unsafe void PushBackInt(std.ArrayBuffer* buffer, int* value)
    {
        int* first = (int*)*(int*)buffer;
        int* last = (int*)*(int*)((byte*)buffer + 4);
        // A value inside the buffer's live range is remembered by index, because growing may move
        // the storage. After growth it is re-read from the new base.
        if (value < last && first <= value)
        {
            long index = value - first;
            // An end word equal to the capacity word means there is no free slot, so room for one
            // more element is requested.
            if (last == (int*)*(int*)((byte*)buffer + 8))
            {
                GrowIntBuffer(buffer, 1u);
            }
            int* source = (int*)*(int*)buffer + index;
            int* slot = (int*)*(int*)((byte*)buffer + 4);
            // The new element is written at the current end word after any growth, and only when
            // that pointer is non-null.
            if (slot != null)
            {
                *slot = *source;
            }
        }
        else
        {
            // A value from outside the buffer is read directly after any growth. Both branches
            // then advance the end word by 4, one int.
            if (last == (int*)*(int*)((byte*)buffer + 8))
            {
                GrowIntBuffer(buffer, 1u);
            }
            int* slot = (int*)*(int*)((byte*)buffer + 4);
            if (slot != null)
            {
                *slot = *value;
            }
        }
        *(int*)((byte*)buffer + 4) += 4;
    }

    internal static unsafe void DestroyShapeIdMap(std.ShapeIdMap* map)
    {
        ClearShapeIdMapStorage(map);
    }

    internal static unsafe void PushBackPairEntry(std.PairMap* map, std.PairEntry* value)
    {
        byte* first = (byte*)*(int*)map;
        byte* last = (byte*)*(int*)((byte*)map + 4);
        if ((byte*)value < last && first <= (byte*)value)
        {
            // Entries are 8 bytes, so the index is the byte offset divided by 8: a value 16 bytes
            // past first has index 2 and is re-read at base + 16 after growth.
            long index = ((byte*)value - first) / 8;
            if (last == (byte*)*(int*)((byte*)map + 8))
            {
                GrowPairMap(map, 1u);
            }
            byte* source = (byte*)*(int*)map + index * 8;
            byte* slot = (byte*)*(int*)((byte*)map + 4);
            // Only the int at offset 0 and the byte at offset 4 are copied into the new slot.
            if (slot != null)
            {
                *(int*)slot = *(int*)source;
                *(slot + 4) = *(source + 4);
            }
        }
        else
        {
            // Applies the same capacity check for outside values; afterwards the end word advances
            // by 8, one entry.
            if (last == (byte*)*(int*)((byte*)map + 8))
            {
                GrowPairMap(map, 1u);
            }
            byte* slot = (byte*)*(int*)((byte*)map + 4);
            if (slot != null)
            {
                *(int*)slot = *(int*)value;
                *(slot + 4) = *((byte*)value + 4);
            }
        }
        *(int*)((byte*)map + 4) += 8;
    }

    internal static unsafe void DestroyPairMap(std.PairMap* map)
    {
        ClearPairMapStorage(map);
    }

    internal static unsafe void ClearShapeIdMapStorage(std.ShapeIdMap* map)
    {
        if (*(int*)map != 0)
        {
            OrphanAllIterators((std._Container_base0*)map);
            // Each element's nested storage is cleared before the block that holds the elements is
            // deleted.
            DestroyShapeIdRange(map, (ShapeIdData*)*(int*)map, (ShapeIdData*)*(int*)((byte*)map + 4));
            delete((void*)*(int*)map);
            *(int*)map = 0;
            *(int*)((byte*)map + 4) = 0;
            *(int*)((byte*)map + 8) = 0;
        }
    }

    internal static unsafe void ClearPairMapStorage(std.PairMap* map)
    {
        if (*(int*)map != 0)
        {
            OrphanAllIterators((std._Container_base0*)map);
            delete((void*)*(int*)map);
            *(int*)map = 0;
            *(int*)((byte*)map + 4) = 0;
            *(int*)((byte*)map + 8) = 0;
        }
    }

    internal static unsafe void DestroyShapeIdRange(std.ShapeIdMap* map, ShapeIdData* first, ShapeIdData* last)
    {
        // Items are 20 bytes apart, and each holds at offset 8 a nested map of the same kind,
        // cleared through ClearShapeIdMapStorage. The two methods recurse into each other until
        // they reach nested maps whose first word is zero.
        for (byte* item = (byte*)first; item != (byte*)last; item += 20)
        {
            ClearShapeIdMapStorage((std.ShapeIdMap*)(item + 8));
        }
    }

    internal static unsafe void FreeHwBlock(std.HwBlock* block)
    {
        delete((void*)*(int*)block);
    }

    internal static unsafe void RegisterStaticExitHandler()
    {
        // Registers OnStaticExit with _atexit_m so it runs during exit processing.
        _atexit_m(&OnStaticExit);
    }

    internal static unsafe void DestroyInvalidArgument(std.invalid_argument* error)
    {
        DestroyException((std.exception*)error);
    }

    internal static unsafe void DestroyRuntimeError(std.runtime_error* error)
    {
        DestroyException((std.exception*)error);
    }

    internal static unsafe void DestroyIpBlock(Hnc.Memory.IpBlock* block)
    {
        ReleaseIpBlock(block);
    }

    internal static unsafe void ClearIuStorage(std.IuList* list)
    {
        if (*(int*)list != 0)
        {
            OrphanAllIterators((std._Container_base0*)list);
            DestroyIvRange(list, (Hnc.Memory.IvEntry*)*(int*)list, (Hnc.Memory.IvEntry*)*(int*)((byte*)list + 4));
            delete((void*)*(int*)list);
            *(int*)list = 0;
            *(int*)((byte*)list + 4) = 0;
            *(int*)((byte*)list + 8) = 0;
        }
    }

    internal static unsafe void ReleaseEffectStyleHolder(Hnc.Memory.IbData.EffectStyleHolder* holder)
    {
        // The byte at offset 8 decides whether the style at the first word is torn down. Only then
        // is the style destroyed and deleted, and a null style is skipped.
        if (*((byte*)holder + 8) != 0)
        {
            Hnc.Shape.EffectStyle* style = (Hnc.Shape.EffectStyle*)*(int*)holder;
            if (style != null)
            {
                DestroyEffectStyle(style);
                delete(style);
            }
        }
    }

    internal static unsafe void DestroyIvRange(std.IuList* list, Hnc.Memory.IvEntry* first, Hnc.Memory.IvEntry* last)
    {
        // Entries are 4 bytes apart, and each is destroyed through DestroyIvEntry.
        for (byte* entry = (byte*)first; entry != (byte*)last; entry += 4)
        {
            DestroyIvEntry((Hnc.Memory.IvEntry*)entry);
        }
    }

    internal static unsafe void FreeJlBlock(std.JlBlock* block)
    {
        delete((void*)*(int*)block);
    }

    internal static unsafe void FreeJmBlock(std.JmBlock* block)
    {
        delete((void*)*(int*)block);
    }

    /// <summary>
    /// Stores only the node address in the iterator's first word; the list argument is not kept.
    /// </summary>
    internal static unsafe std.JhIterator* ConstructJhIterator(std.JhIterator* iterator, std.JdNode* node, std.JcList* list)
    {
        *(int*)iterator = (int)node;
        return iterator;
    }

    /// <summary>
    /// Works like ConstructJhIterator, for the other node and list types.
    /// </summary>
    internal static unsafe std.JiIterator* ConstructJiIterator(std.JiIterator* iterator, std.JgNode* node, std.JfList* list)
    {
        *(int*)iterator = (int)node;
        return iterator;
    }

    /// <summary>
    /// For each node, recurses into the subtree linked at offset 8, then continues the loop with
    /// the node linked at offset 0, so the stack grows only along offset-8 links. A node whose byte
    /// at offset 13 is non-zero ends the walk and is not freed.
    /// </summary>
    internal static unsafe void DestroyJbTree(std.JbTree* tree, std.JdNode* root)
    {
        std.JdNode* node = root;
        while (*((sbyte*)node + 13) == 0)
        {
            DestroyJbTree(tree, (std.JdNode*)*(int*)((byte*)node + 8));
            // The offset-0 link is read before the delete, since the node's memory cannot be read
            // afterwards.
            std.JdNode* left = (std.JdNode*)*(int*)node;
            // The payload at offset 16 is destroyed before its node is freed.
            DestroyHyNodeData((Hnc.Memory.HyNodeData*)((byte*)node + 16));
            delete(node);
            node = left;
        }
    }

    /// <summary>
    /// Uses the same walk as DestroyJbTree, with each payload at offset 16 destroyed through
    /// DestroyIbData.
    /// </summary>
    internal static unsafe void DestroyJeTree(std.JeTree* tree, std.JgNode* root)
    {
        std.JgNode* node = root;
        while (*((sbyte*)node + 13) == 0)
        {
            DestroyJeTree(tree, (std.JgNode*)*(int*)((byte*)node + 8));
            std.JgNode* left = (std.JgNode*)*(int*)node;
            DestroyIbData((Hnc.Memory.IbData*)((byte*)node + 16));
            delete(node);
            node = left;
        }
    }
}
