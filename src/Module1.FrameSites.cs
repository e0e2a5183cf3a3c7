/*
 * Connects native proxy objects to managed client interfaces. Each native proxy keeps a 32-bit
 * word at byte offset 4, which is the integer form of a GCHandle. Each Forward method reads that
 * word, turns it back into a GCHandle and calls the matching method on its Target. When the Target
 * is null, it does nothing or returns false or a null window. Bind methods set the Target of a
 * handle that is already allocated, Copy methods allocate a second handle to the same Target, and
 * Free methods release a handle and zero its word, so a handle goes from allocation to binding,
 * then forwarded calls, then freeing. The last three methods destroy a native vector of 24-byte
 * elements and hand its block to the C runtime free.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

internal partial class Module1
{
  /// <summary>
  /// Maps to the C runtime free. ReleaseElementStorage passes it the start of the element block, so
  /// that block has to come from the matching C allocator.
  /// </summary>
  [DllImport("libc", EntryPoint = "free", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe void delete(void* p0);

  // The release STL's _Container_base0 keeps no iterator list, so there is nothing to orphan.
  internal static unsafe void OrphanAllIterators(std._Container_base0* p0)
  {
  }

  /// <summary>
  /// Win32 InvalidateRect takes the window (p0), the rectangle to repaint or null for the whole
  /// client area (p1), and a nonzero erase flag (p2).
  /// </summary>
  [DllImport("user32.dll", EntryPoint = "InvalidateRect", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe int InvalidateRect(HWND__* p0, tagRECT* p1, int p2);
  
  /// <summary>
  /// The client's own answer is returned when a client is bound. When none is bound, the move is
  /// reported as false, so false cannot tell a missing client from a client that declined.
  /// </summary>
  [return : MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool ForwardMoveRehearsalToolbar(HslAppModule.HslFrameSiteProxy* n, int left, int top, [MarshalAs(UnmanagedType.U1)] bool isRehearsal)
  {
    // Every forwarder in this file finds its handle at byte 4 of the proxy, and
    // GetFrameAutomationSite reads byte 8. A change to the native layout has to be made in all of
    // them.
    var site = (FrameSiteHandle*) ((byte*) n + 4);
    // GetFrameSiteClient and ResolveFrameSiteClient read the handle the same way. The handle is
    // converted once for the null test and again for the call.
    if (GetFrameSiteClient(site) != null)
      return ResolveFrameSiteClient(site).MoveRehearsalToolbar(left, top, isRehearsal);
    return false;
  }
  
  /// <summary>
  /// With no client bound, the notification is dropped.
  /// </summary>
  internal static unsafe void ForwardNotifyAttachDocTemplate(HslAppModule.HslFrameSiteProxy* n)
  {
    var site = (FrameSiteHandle*) ((byte*) n + 4);
    if (GetFrameSiteClient(site) == null)
      return;
    ResolveFrameSiteClient(site).NotifyAttachDocTemplate();
  }
  
  /// <summary>
  /// mode and nChar pass through unchanged. The result is false both when no client is bound and
  /// when the client returns false.
  /// </summary>
  [return : MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool ForwardProcessShortCut(HslAppModule.HslFrameSiteProxy* n, int mode, int nChar)
  {
    var site = (FrameSiteHandle*) ((byte*) n + 4);
    if (ResolveFrameSiteClient(site) != null)
      return ResolveFrameSiteClient(site).ProcessShortCut(mode, nChar);
    return false;
  }
  
  /// <summary>
  /// A false result does not show whether the client is missing or refused to start the timer under
  /// timerKey.
  /// </summary>
  [return : MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool ForwardStartTimer(HslAppModule.HslFrameSiteProxy* n, int timerKey, int period)
  {
    var site = (FrameSiteHandle*) ((byte*) n + 4);
    if (ResolveFrameSiteClient(site) != null)
      return ResolveFrameSiteClient(site).StartTimer(timerKey, period);
    return false;
  }
  
  /// <summary>
  /// With no client bound, the stop request for timerKey is dropped without any signal.
  /// </summary>
  internal static unsafe void ForwardStopTimer(HslAppModule.HslFrameSiteProxy* n, int timerKey)
  {
    var site = (FrameSiteHandle*) ((byte*) n + 4);
    if (ResolveFrameSiteClient(site) == null)
      return;
    ResolveFrameSiteClient(site).StopTimer(timerKey);
  }
  
  /// <summary>
  /// Both flags arrive as one-byte booleans (U1) and are passed to the client unchanged.
  /// </summary>
  internal static unsafe void ForwardCreateShowPreview(HslAppModule.HslFrameSiteProxy* n, [MarshalAs(UnmanagedType.U1)] bool bRTL, [MarshalAs(UnmanagedType.U1)] bool bFixed)
  {
    var site = (FrameSiteHandle*) ((byte*) n + 4);
    if (ResolveFrameSiteClient(site) == null)
      return;
    ResolveFrameSiteClient(site).CreateShowPreview(bRTL, bFixed);
  }
  
  internal static unsafe void ForwardDestroyShowPreview(HslAppModule.HslFrameSiteProxy* n)
  {
    var site = (FrameSiteHandle*) ((byte*) n + 4);
    if (ResolveFrameSiteClient(site) == null)
      return;
    ResolveFrameSiteClient(site).DestroyShowPreview();
  }
  
  /// <summary>
  /// isRTLView is a one-byte boolean passed through unchanged.
  /// </summary>
  internal static unsafe void ForwardCreatePresentator(HslAppModule.HslFrameSiteProxy* n, [MarshalAs(UnmanagedType.U1)] bool isRTLView)
  {
    var site = (FrameSiteHandle*) ((byte*) n + 4);
    if (ResolveFrameSiteClient(site) == null)
      return;
    ResolveFrameSiteClient(site).CreatePresentator(isRTLView);
  }
  
  internal static unsafe void ForwardDestroyPresentator(HslAppModule.HslFrameSiteProxy* n)
  {
    var site = (FrameSiteHandle*) ((byte*) n + 4);
    if (ResolveFrameSiteClient(site) == null)
      return;
    ResolveFrameSiteClient(site).DestroyPresentator();
  }
  
  /// <summary>
  /// Converts the IntPtr the client returns into a native window pointer. With no client, the
  /// native caller gets a null window, the same value IntPtr.Zero from a client would give.
  /// </summary>
  internal static unsafe HWND__* ForwardShowPresenterFrame(HslAppModule.HslFrameSiteProxy* n, int left, int top, int right, int bottom)
  {
    if (ResolveFrameSiteClient((FrameSiteHandle*) ((byte*) n + 4)) != null)
    {
      IntPtr frame = ResolveFrameSiteClient((FrameSiteHandle*) ((byte*) n + 4)).ShowPresenterFrame(left, top, right, bottom);
      return (HWND__*) frame.ToPointer();
    }
    return (HWND__*) null;
  }
  
  /// <summary>
  /// The proxy address is computed inline instead of through a local, but the handle offset and
  /// null test match the other forwarders. The four coordinates keep their left, top, right, bottom
  /// order.
  /// </summary>
  internal static unsafe void ForwardCreateWebShowFrame(
    HslAppModule.HslFrameSiteProxy* n,
    int showMode,
    int left,
    int top,
    int right,
    int bottom)
  {
    if (ResolveFrameSiteClient((FrameSiteHandle*) ((byte*) n + 4)) == null)
      return;
    ResolveFrameSiteClient((FrameSiteHandle*) ((byte*) n + 4)).CreateWebShowFrame(showMode, left, top, right, bottom);
  }
  
  internal static unsafe void ForwardDestroyWebShowFrame(HslAppModule.HslFrameSiteProxy* n)
  {
    var site = (FrameSiteHandle*) ((byte*) n + 4);
    if (ResolveFrameSiteClient(site) == null)
      return;
    ResolveFrameSiteClient(site).DestroyWebShowFrame();
  }
  
  internal static unsafe void ForwardExecuteShowFinishByDispatcher(HslAppModule.HslFrameSiteProxy* n)
  {
    var site = (FrameSiteHandle*) ((byte*) n + 4);
    if (ResolveFrameSiteClient(site) == null)
      return;
    ResolveFrameSiteClient(site).ExecuteShowFinishByDispatcher();
  }
  
  /// <summary>
  /// type, showTabs and isSelect reach the client in the same order.
  /// </summary>
  internal static unsafe void ForwardUpdateToolboxObjectTab(
    HslAppModule.HslFrameSiteProxy* n,
    int type,
    int showTabs,
    [MarshalAs(UnmanagedType.U1)] bool isSelect)
  {
    var site = (FrameSiteHandle*) ((byte*) n + 4);
    if (ResolveFrameSiteClient(site) == null)
      return;
    ResolveFrameSiteClient(site).UpdateToolboxObjectTab(type, showTabs, isSelect);
  }
  
  /// <summary>
  /// caption is a UTF-16 pointer. MarshalUtil.ToNetString converts it only after the client check,
  /// so no string is built when no client is bound.
  /// </summary>
  internal static unsafe void ForwardSetCaption(HslAppModule.HslFrameSiteProxy* n, ushort* caption)
  {
    var site = (FrameSiteHandle*) ((byte*) n + 4);
    if (ResolveFrameSiteClient(site) == null)
      return;
    ResolveFrameSiteClient(site).SetCaption(HncBaseModule.MarshalUtil.ToNetString(caption));
  }
  
  /// <summary>
  /// Same conversion as ForwardSetCaption, sent to the application caption instead.
  /// </summary>
  internal static unsafe void ForwardSetAppCaption(HslAppModule.HslFrameSiteProxy* n, ushort* caption)
  {
    var site = (FrameSiteHandle*) ((byte*) n + 4);
    if (ResolveFrameSiteClient(site) == null)
      return;
    ResolveFrameSiteClient(site).SetAppCaption(HncBaseModule.MarshalUtil.ToNetString(caption));
  }
  
  /// <summary>
  /// Returns the native pointer stored at byte 8 of the proxy, next to the client handle at byte 4.
  /// There is no GCHandle conversion and no null check, so a null there comes back as null.
  /// </summary>
  internal static unsafe HncFrameAutomation.IFrameAutomationSite* GetFrameAutomationSite(
    HslAppModule.HslFrameSiteProxy* n)
  {
    return *(HncFrameAutomation.IFrameAutomationSite**) ((byte*) n + 8);
  }
  
  /// <summary>
  /// With no client bound, the focus move is dropped.
  /// </summary>
  internal static unsafe void ForwardSetFocusNextView(HslAppModule.HslFrameSiteProxy* n)
  {
    var site = (FrameSiteHandle*) ((byte*) n + 4);
    if (ResolveFrameSiteClient(site) == null)
      return;
    ResolveFrameSiteClient(site).SetFocusNextView();
  }
  
  internal static unsafe void ForwardSetFocusPrevView(HslAppModule.HslFrameSiteProxy* n)
  {
    var site = (FrameSiteHandle*) ((byte*) n + 4);
    if (ResolveFrameSiteClient(site) == null)
      return;
    ResolveFrameSiteClient(site).SetFocusPrevView();
  }
  
  /// <summary>
  /// Without a client the answer is false, meaning no context menu.
  /// </summary>
  [return : MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool ForwardIsShowContextMenu(HslAppModule.HslFrameSiteProxy* n)
  {
    var site = (FrameSiteHandle*) ((byte*) n + 4);
    if (ResolveFrameSiteClient(site) != null)
      return ResolveFrameSiteClient(site).IsShowContextMenu();
    return false;
  }
  
  [return : MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool ForwardIsOpenAnimationDialog(HslAppModule.HslFrameSiteProxy* n)
  {
    var site = (FrameSiteHandle*) ((byte*) n + 4);
    if (ResolveFrameSiteClient(site) != null)
      return ResolveFrameSiteClient(site).IsOpenAnimationDialog();
    return false;
  }
  
  /// <summary>
  /// A null pointer and an empty string both reach the client as string.Empty, so ToNetString only
  /// sees text with at least one character. For example, value 40 with text pointing at a lone 0
  /// becomes ProgressStatus(40, "").
  /// </summary>
  internal static unsafe void ForwardProgressStatus(HslAppModule.HslFrameSiteProxy* n, int value, ushort* text)
  {
    var site = (FrameSiteHandle*) ((byte*) n + 4);
    if (ResolveFrameSiteClient(site) == null)
      return;
    if (text != null && *text != 0)
    {
      ResolveFrameSiteClient(site).ProgressStatus(value, HncBaseModule.MarshalUtil.ToNetString(text));
    }
    else
    {
      ResolveFrameSiteClient(site).ProgressStatus(value, string.Empty);
    }
  }
  
  /// <summary>
  /// The first int of handle must already hold an allocated GCHandle, because converting 0 to a
  /// GCHandle throws InvalidOperationException. Only the Target changes, so handles made earlier by
  /// Copy methods keep their old Target. The same pointer is returned.
  /// </summary>
  [SecurityCritical]
  [DebuggerStepThrough]
  internal static unsafe FrameSiteHandle* BindFrameSiteClient(FrameSiteHandle* handle, HslAppModule.IHslFrameSiteCli client)
  {
    // The stored int is widened to an IntPtr and reinterpreted as the GCHandle it was written
    // from.
    GCHandle gcHandle = (GCHandle) new IntPtr(*(int*) handle);
    gcHandle.Target = client;
    return handle;
  }
  
  /// <summary>
  /// Returns null when the handle is allocated but has no Target yet. The cast throws
  /// InvalidCastException if the Target is an object of another type.
  /// </summary>
  [SecuritySafeCritical]
  internal static unsafe HslAppModule.IHslFrameSiteCli GetFrameSiteClient(FrameSiteHandle* handle)
  {
    return (HslAppModule.IHslFrameSiteCli) ((GCHandle) new IntPtr(*(int*) handle)).Target;
  }
  
  /// <summary>
  /// Same conversion as GetFrameSiteClient, and the forwarders use the two interchangeably.
  /// </summary>
  [SecuritySafeCritical]
  internal static unsafe HslAppModule.IHslFrameSiteCli ResolveFrameSiteClient(FrameSiteHandle* handle)
  {
    return (HslAppModule.IHslFrameSiteCli) ((GCHandle) new IntPtr(*(int*) handle)).Target;
  }

  /// <summary>
  /// Reads the handle word at offset 0 of an automation-site handle and casts its Target the same
  /// way.
  /// </summary>
  [SecuritySafeCritical]
  internal static unsafe HncOfficeModule.IFrameAutomationSiteCli GetFrameAutomationSiteClient(FrameAutomationSiteHandle* handle)
  {
    return (HncOfficeModule.IFrameAutomationSiteCli) ((GCHandle) new IntPtr(*(int*) handle)).Target;
  }
  
  /// <summary>
  /// Gives handle its own new GCHandle to the Target of source, so the two can be freed separately.
  /// The word already in handle is overwritten without being freed, so it should not hold a live
  /// handle.
  /// </summary>
  [SpecialName]
  internal static unsafe PageChangeHandle* CopyPageChangeHandle(PageChangeHandle* handle, PageChangeHandle* source)
  {
    GCHandle gcHandle = (GCHandle) new IntPtr(*(int*) source);
    // GCHandle.Alloc(object) makes a Normal handle, which keeps the Target reachable until the
    // matching Free method runs. ToInt32 throws OverflowException if the handle value does not fit
    // in 32 bits.
    IntPtr intPtr = (IntPtr) GCHandle.Alloc(gcHandle.Target);
    *(int*) handle = intPtr.ToInt32();
    return handle;
  }
  
  /// <summary>
  /// Frees the handle and then zeroes its word. A later Free, Get or Bind on the same storage then
  /// throws on the zero word instead of touching a released handle.
  /// </summary>
  [SecurityCritical]
  [DebuggerStepThrough]
  internal static unsafe void FreePageChangeHandle(PageChangeHandle* handle)
  {
    GCHandle gcHandle = (GCHandle) new IntPtr(*(int*) handle);
    gcHandle.Free();
    *(int*) handle = 0;
  }
  
  /// <summary>
  /// Same Bind rule as BindFrameSiteClient: the handle must be allocated, and only its Target is
  /// replaced.
  /// </summary>
  [DebuggerStepThrough]
  [SecurityCritical]
  internal static unsafe PageChangeHandle* BindPageChangeClient(
    PageChangeHandle* handle,
    HslAppModule.IHslNotifyChangePageCli client)
  {
    GCHandle gcHandle = (GCHandle) new IntPtr(*(int*) handle);
    gcHandle.Target = client;
    return handle;
  }
  
  /// <summary>
  /// Returns null when nothing is bound, and the forwarders test for that null.
  /// </summary>
  [SecuritySafeCritical]
  internal static unsafe HslAppModule.IHslNotifyChangePageCli GetPageChangeClient(
    PageChangeHandle* handle)
  {
    return (HslAppModule.IHslNotifyChangePageCli) ((GCHandle) new IntPtr(*(int*) handle)).Target;
  }
  
  /// <summary>
  /// Same copy rule as CopyPageChangeHandle: a new Normal handle to the source Target, written over
  /// the word in handle.
  /// </summary>
  [SpecialName]
  internal static unsafe PresenterSiteHandle* CopyPresenterSiteHandle(PresenterSiteHandle* handle, PresenterSiteHandle* source)
  {
    GCHandle gcHandle = (GCHandle) new IntPtr(*(int*) source);
    IntPtr intPtr = (IntPtr) GCHandle.Alloc(gcHandle.Target);
    *(int*) handle = intPtr.ToInt32();
    return handle;
  }
  
  /// <summary>
  /// Frees the presenter-site handle and zeroes it, the same way as FreePageChangeHandle.
  /// </summary>
  [DebuggerStepThrough]
  [SecurityCritical]
  internal static unsafe void FreePresenterSiteHandle(PresenterSiteHandle* handle)
  {
    GCHandle gcHandle = (GCHandle) new IntPtr(*(int*) handle);
    gcHandle.Free();
    *(int*) handle = 0;
  }
  
  /// <summary>
  /// Presenter proxies also keep their handle at byte 4. pageIndex is forwarded unchanged.
  /// </summary>
  internal static unsafe void ForwardChangePage(HslAppModule.HslPresenterSiteProxy* n, int pageIndex)
  {
    var site = (PresenterSiteHandle*) ((byte*) n + 4);
    if (GetPresenterSiteClient(site) == null)
      return;
    GetPresenterSiteClient(site).ChangePage(pageIndex);
  }
  
  /// <summary>
  /// With no client bound, the time update is dropped.
  /// </summary>
  internal static unsafe void ForwardUpdateTime(HslAppModule.HslPresenterSiteProxy* n)
  {
    var site = (PresenterSiteHandle*) ((byte*) n + 4);
    if (GetPresenterSiteClient(site) == null)
      return;
    GetPresenterSiteClient(site).UpdateTime();
  }
  
  /// <summary>
  /// width is forwarded unchanged.
  /// </summary>
  internal static unsafe void ForwardUpdateControl(HslAppModule.HslPresenterSiteProxy* n, int width)
  {
    var site = (PresenterSiteHandle*) ((byte*) n + 4);
    if (GetPresenterSiteClient(site) == null)
      return;
    GetPresenterSiteClient(site).UpdateControl(width);
  }
  
  internal static unsafe void ForwardUpdateZoomControl(HslAppModule.HslPresenterSiteProxy* n)
  {
    var site = (PresenterSiteHandle*) ((byte*) n + 4);
    if (GetPresenterSiteClient(site) == null)
      return;
    GetPresenterSiteClient(site).UpdateZoomControl();
  }
  
  /// <summary>
  /// With no client bound, the focus request is dropped.
  /// </summary>
  internal static unsafe void ForwardSetFocusMainView(HslAppModule.HslPresenterSiteProxy* n)
  {
    var site = (PresenterSiteHandle*) ((byte*) n + 4);
    if (GetPresenterSiteClient(site) == null)
      return;
    GetPresenterSiteClient(site).SetFocusMainView();
  }
  
  /// <summary>
  /// The handle must already be allocated, and only its Target is replaced.
  /// </summary>
  [DebuggerStepThrough]
  [SecurityCritical]
  internal static unsafe PresenterSiteHandle* BindPresenterSiteClient(
    PresenterSiteHandle* handle,
    HslAppModule.IHslPresenterSiteCli client)
  {
    GCHandle gcHandle = (GCHandle) new IntPtr(*(int*) handle);
    gcHandle.Target = client;
    return handle;
  }
  
  /// <summary>
  /// Returns null for an unbound handle and throws InvalidCastException for a Target of another
  /// type.
  /// </summary>
  [SecuritySafeCritical]
  internal static unsafe HslAppModule.IHslPresenterSiteCli GetPresenterSiteClient(PresenterSiteHandle* handle)
  {
    return (HslAppModule.IHslPresenterSiteCli) ((GCHandle) new IntPtr(*(int*) handle)).Target;
  }
  
  /// <summary>
  /// Does nothing, and n is never read.
  /// </summary>
  internal static unsafe void ClearOpaqueHandle(Hnc.Type.OpaqueHandle* n)
  {
  }
  
  /// <summary>
  /// All eight ruler values go through unchanged in the same order. pageSize is the only double.
  /// </summary>
  internal static unsafe void ForwardUpdateRuler(
    CHslRulerUpdate* n,
    int style,
    int zoom,
    int start,
    int end,
    int zeroPoint,
    int dimen,
    double pageSize,
    int valueposi)
  {
    if (GetRulerUpdateClient((RulerUpdateHandle*) ((byte*) n + 4)) == null)
      return;
    GetRulerUpdateClient((RulerUpdateHandle*) ((byte*) n + 4)).UpdateRuler(style, zoom, start, end, zeroPoint, dimen, pageSize, valueposi);
  }
  
  /// <summary>
  /// isShow arrives as a one-byte boolean.
  /// </summary>
  internal static unsafe void ForwardUpdateRulerCursor(CHslRulerUpdate* n, int style, int pos, [MarshalAs(UnmanagedType.U1)] bool isShow)
  {
    var ruler = (RulerUpdateHandle*) ((byte*) n + 4);
    if (GetRulerUpdateClient(ruler) == null)
      return;
    GetRulerUpdateClient(ruler).UpdateRulerCursor(style, pos, isShow);
  }
  
  /// <summary>
  /// This overload has no page start and calls the client's two-argument UpdateRulerPos.
  /// </summary>
  internal static unsafe void ForwardUpdateRulerPos(CHslRulerUpdate* n, int style, int pos)
  {
    var ruler = (RulerUpdateHandle*) ((byte*) n + 4);
    if (GetRulerUpdateClient(ruler) == null)
      return;
    GetRulerUpdateClient(ruler).UpdateRulerPos(style, pos);
  }
  
  /// <summary>
  /// This overload adds pageStart and calls the client's three-argument UpdateRulerPos.
  /// </summary>
  internal static unsafe void ForwardUpdateRulerPos(CHslRulerUpdate* n, int style, int pos, int pageStart)
  {
    var ruler = (RulerUpdateHandle*) ((byte*) n + 4);
    if (GetRulerUpdateClient(ruler) == null)
      return;
    GetRulerUpdateClient(ruler).UpdateRulerPos(style, pos, pageStart);
  }
  
  /// <summary>
  /// A null rect reaches the client as (-1, -1, -1, -1) instead of failing, so the client receives
  /// a rect in every case.
  /// </summary>
  internal static unsafe void ForwardInvalidateRulerRect(CHslRulerUpdate* n, int style, tagRECT* rect)
  {
    var ruler = (RulerUpdateHandle*) ((byte*) n + 4);
    if (GetRulerUpdateClient(ruler) == null)
      return;
    if (rect == null)
    {
      GetRulerUpdateClient(ruler).InvalidateRect(style, -1, -1, -1, -1);
    }
    else
    {
      // Reads the RECT fields at byte offsets 0, 4, 8 and 12, which are left, top, right and
      // bottom. For example, {10, 20, 110, 60} becomes InvalidateRect(style, 10, 20, 110, 60).
      GetRulerUpdateClient(ruler).InvalidateRect(style, *(int*) rect, *(int*) ((byte*) rect + 4), *(int*) ((byte*) rect + 8), *(int*) ((byte*) rect + 12));
    }
  }
  
  internal static unsafe void ForwardUpdateRulerWindow(CHslRulerUpdate* n, int style)
  {
    var ruler = (RulerUpdateHandle*) ((byte*) n + 4);
    if (GetRulerUpdateClient(ruler) == null)
      return;
    GetRulerUpdateClient(ruler).UpdateWindow(style);
  }
  
  /// <summary>
  /// Unlike ForwardInvalidateRulerRect, objectRect is read without a null test, so a valid
  /// rectangle is required whenever a client is bound. The four RECT fields are followed by the
  /// counts and the float tab size.
  /// </summary>
  internal static unsafe void ForwardStartTabSpaceEdit(
    CHslRulerUpdate* n,
    int style,
    tagRECT* objectRect,
    int nTabCount,
    int nIndentCount,
    float nNormalTabSize)
  {
    if (GetRulerUpdateClient((RulerUpdateHandle*) ((byte*) n + 4)) == null)
      return;
    GetRulerUpdateClient((RulerUpdateHandle*) ((byte*) n + 4)).StartTabSpaceEdit(style, *(int*) objectRect, *(int*) ((byte*) objectRect + 4), *(int*) ((byte*) objectRect + 8), *(int*) ((byte*) objectRect + 12), nTabCount, nIndentCount, nNormalTabSize);
  }
  
  internal static unsafe void ForwardEndTabSpaceEdit(CHslRulerUpdate* n, int style)
  {
    var ruler = (RulerUpdateHandle*) ((byte*) n + 4);
    if (GetRulerUpdateClient(ruler) == null)
      return;
    // Ends the tab edit for the given style only. The rectangle from the start call is not passed
    // again.
    GetRulerUpdateClient(ruler).EndTabSpaceEdit(style);
  }
  
  internal static unsafe void ForwardSetIndentSpaceStep(CHslRulerUpdate* n, int style, int nUsedDepth)
  {
    var ruler = (RulerUpdateHandle*) ((byte*) n + 4);
    if (GetRulerUpdateClient(ruler) == null)
      return;
    GetRulerUpdateClient(ruler).SetIndentSpaceStep(style, nUsedDepth);
  }
  
  /// <summary>
  /// size stays a float on its way to the client.
  /// </summary>
  internal static unsafe void ForwardSetDefaultTabSize(CHslRulerUpdate* n, int style, float size)
  {
    var ruler = (RulerUpdateHandle*) ((byte*) n + 4);
    if (GetRulerUpdateClient(ruler) == null)
      return;
    GetRulerUpdateClient(ruler).SetDefaultTabSize(style, size);
  }
  
  internal static unsafe void ForwardUpdateUserTabStop(CHslRulerUpdate* n, int style, int nTabCount)
  {
    var ruler = (RulerUpdateHandle*) ((byte*) n + 4);
    if (GetRulerUpdateClient(ruler) == null)
      return;
    GetRulerUpdateClient(ruler).UpdateUserTabStop(style, nTabCount);
  }
  
  /// <summary>
  /// Reads the four RECT fields the same way as ForwardStartTabSpaceEdit, and objectRect must not
  /// be null when a client is bound.
  /// </summary>
  internal static unsafe void ForwardUpdateTabEditSpace(CHslRulerUpdate* n, int style, tagRECT* objectRect)
  {
    var ruler = (RulerUpdateHandle*) ((byte*) n + 4);
    if (GetRulerUpdateClient(ruler) == null)
      return;
    GetRulerUpdateClient(ruler).UpdateTabEditSpace(style, *(int*) objectRect, *(int*) ((byte*) objectRect + 4), *(int*) ((byte*) objectRect + 8), *(int*) ((byte*) objectRect + 12));
  }
  
  internal static unsafe void ForwardCancelRulerEditing(CHslRulerUpdate* n, int style)
  {
    var ruler = (RulerUpdateHandle*) ((byte*) n + 4);
    if (GetRulerUpdateClient(ruler) == null)
      return;
    GetRulerUpdateClient(ruler).CancelEditing(style);
  }
  
  /// <summary>
  /// isRevert arrives as a one-byte boolean.
  /// </summary>
  internal static unsafe void ForwardUpdateRevertState(CHslRulerUpdate* n, int style, [MarshalAs(UnmanagedType.U1)] bool isRevert)
  {
    var ruler = (RulerUpdateHandle*) ((byte*) n + 4);
    if (GetRulerUpdateClient(ruler) == null)
      return;
    GetRulerUpdateClient(ruler).UpdateRevertState(style, isRevert);
  }
  
  /// <summary>
  /// The handle must already be allocated, and only its Target is replaced.
  /// </summary>
  [SecurityCritical]
  [DebuggerStepThrough]
  internal static unsafe RulerUpdateHandle* BindRulerUpdateClient(RulerUpdateHandle* handle, HslAppModule.IHslRulerUpdateCli client)
  {
    GCHandle gcHandle = (GCHandle) new IntPtr(*(int*) handle);
    gcHandle.Target = client;
    return handle;
  }
  
  /// <summary>
  /// Returns null for an unbound handle, which turns each ruler forwarder into a no-op.
  /// </summary>
  [SecuritySafeCritical]
  internal static unsafe HslAppModule.IHslRulerUpdateCli GetRulerUpdateClient(RulerUpdateHandle* handle)
  {
    return (HslAppModule.IHslRulerUpdateCli) ((GCHandle) new IntPtr(*(int*) handle)).Target;
  }
  
  /// <summary>
  /// Allocates a separate Normal handle to the source Target and overwrites the word in handle.
  /// </summary>
  [SpecialName]
  internal static unsafe ShowControlManagerSiteHandle* CopyShowControlManagerHandle(ShowControlManagerSiteHandle* handle, ShowControlManagerSiteHandle* source)
  {
    GCHandle gcHandle = (GCHandle) new IntPtr(*(int*) source);
    IntPtr intPtr = (IntPtr) GCHandle.Alloc(gcHandle.Target);
    *(int*) handle = intPtr.ToInt32();
    return handle;
  }
  
  /// <summary>
  /// Frees the handle and zeroes its word so stale use fails at the conversion.
  /// </summary>
  [DebuggerStepThrough]
  [SecurityCritical]
  internal static unsafe void FreeShowControlManagerHandle(ShowControlManagerSiteHandle* handle)
  {
    GCHandle gcHandle = (GCHandle) new IntPtr(*(int*) handle);
    gcHandle.Free();
    *(int*) handle = 0;
  }
  
  /// <summary>
  /// state is forwarded unchanged.
  /// </summary>
  internal static unsafe void ForwardNotification(
    HslAppModule.HslShowControlManagerSiteProxy* n,
    int state)
  {
    var site = (ShowControlManagerSiteHandle*) ((byte*) n + 4);
    if (GetShowControlManagerClient(site) == null)
      return;
    GetShowControlManagerClient(site).Notification(state);
  }
  
  /// <summary>
  /// state and data are forwarded unchanged.
  /// </summary>
  internal static unsafe void ForwardStatusChangeNotification(
    HslAppModule.HslShowControlManagerSiteProxy* n,
    int state,
    int data)
  {
    var site = (ShowControlManagerSiteHandle*) ((byte*) n + 4);
    if (GetShowControlManagerClient(site) == null)
      return;
    GetShowControlManagerClient(site).StatusChangeNotification(state, data);
  }
  
  /// <summary>
  /// Without a client the answer is false, so "not connected" and "no client" look the same.
  /// </summary>
  [return : MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool ForwardIsConnectRemoteService(HslAppModule.HslShowControlManagerSiteProxy* n)
  {
    var site = (ShowControlManagerSiteHandle*) ((byte*) n + 4);
    if (GetShowControlManagerClient(site) != null)
      return GetShowControlManagerClient(site).IsConnectRemoteService();
    return false;
  }
  
  /// <summary>
  /// The handle must already be allocated, and only its Target is replaced.
  /// </summary>
  [SecurityCritical]
  [DebuggerStepThrough]
  internal static unsafe ShowControlManagerSiteHandle* BindShowControlManagerClient(
    ShowControlManagerSiteHandle* handle,
    HslAppModule.IHslShowControlManagerSiteCli client)
  {
    GCHandle gcHandle = (GCHandle) new IntPtr(*(int*) handle);
    gcHandle.Target = client;
    return handle;
  }
  
  [SecuritySafeCritical]
  internal static unsafe HslAppModule.IHslShowControlManagerSiteCli GetShowControlManagerClient(
    ShowControlManagerSiteHandle* handle)
  {
    return (HslAppModule.IHslShowControlManagerSiteCli) ((GCHandle) new IntPtr(*(int*) handle)).Target;
  }
  
  /// <summary>
  /// Allocates a separate Normal handle to the source Target and overwrites the word in handle.
  /// </summary>
  [SpecialName]
  internal static unsafe ShowPreviewSiteHandle* CopyShowPreviewHandle(ShowPreviewSiteHandle* handle, ShowPreviewSiteHandle* source)
  {
    GCHandle gcHandle = (GCHandle) new IntPtr(*(int*) source);
    IntPtr intPtr = (IntPtr) GCHandle.Alloc(gcHandle.Target);
    *(int*) handle = intPtr.ToInt32();
    return handle;
  }
  
  /// <summary>
  /// Frees the handle and zeroes its word.
  /// </summary>
  [DebuggerStepThrough]
  [SecurityCritical]
  internal static unsafe void FreeShowPreviewHandle(ShowPreviewSiteHandle* handle)
  {
    GCHandle gcHandle = (GCHandle) new IntPtr(*(int*) handle);
    gcHandle.Free();
    *(int*) handle = 0;
  }
  
  /// <summary>
  /// isShow is a one-byte boolean passed through unchanged.
  /// </summary>
  internal static unsafe void ForwardShowView(
    HslAppModule.HslShowPreviewSiteProxy* n,
    [MarshalAs(UnmanagedType.U1)] bool isShow)
  {
    var site = (ShowPreviewSiteHandle*) ((byte*) n + 4);
    if (GetShowPreviewClient(site) == null)
      return;
    GetShowPreviewClient(site).ShowView(isShow);
  }
  
  internal static unsafe void ForwardSetFixed(HslAppModule.HslShowPreviewSiteProxy* n, [MarshalAs(UnmanagedType.U1)] bool isFixed)
  {
    var site = (ShowPreviewSiteHandle*) ((byte*) n + 4);
    if (GetShowPreviewClient(site) == null)
      return;
    GetShowPreviewClient(site).SetFixed(isFixed);
  }
  
  internal static unsafe void ForwardSyncPage(HslAppModule.HslShowPreviewSiteProxy* n, int pageIndex)
  {
    var site = (ShowPreviewSiteHandle*) ((byte*) n + 4);
    if (GetShowPreviewClient(site) == null)
      return;
    GetShowPreviewClient(site).SyncPage(pageIndex);
  }
  
  /// <summary>
  /// Without a client the answer is false.
  /// </summary>
  [return : MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool ForwardIsShowFrame(HslAppModule.HslShowPreviewSiteProxy* n)
  {
    var site = (ShowPreviewSiteHandle*) ((byte*) n + 4);
    if (GetShowPreviewClient(site) != null)
      return GetShowPreviewClient(site).IsShowFrame();
    return false;
  }
  
  /// <summary>
  /// This call takes width and height, unlike the frame-site forwarders, which pass right and
  /// bottom. The values are forwarded as given.
  /// </summary>
  internal static unsafe void ForwardSetWindowPos(
    HslAppModule.HslShowPreviewSiteProxy* n,
    int left,
    int top,
    int width,
    int height)
  {
    if (GetShowPreviewClient((ShowPreviewSiteHandle*) ((byte*) n + 4)) == null)
      return;
    GetShowPreviewClient((ShowPreviewSiteHandle*) ((byte*) n + 4)).SetWindowPos(left, top, width, height);
  }
  
  /// <summary>
  /// The handle must already be allocated, and only its Target is replaced.
  /// </summary>
  [DebuggerStepThrough]
  [SecurityCritical]
  internal static unsafe ShowPreviewSiteHandle* BindShowPreviewClient(
    ShowPreviewSiteHandle* handle,
    HslAppModule.IHslShowPreviewSiteCli client)
  {
    GCHandle gcHandle = (GCHandle) new IntPtr(*(int*) handle);
    gcHandle.Target = client;
    return handle;
  }
  
  [SecuritySafeCritical]
  internal static unsafe HslAppModule.IHslShowPreviewSiteCli GetShowPreviewClient(
    ShowPreviewSiteHandle* handle)
  {
    return (HslAppModule.IHslShowPreviewSiteCli) ((GCHandle) new IntPtr(*(int*) handle)).Target;
  }
  
  /// <summary>
  /// Only calls the client's Create. The parent window, rect, name and style values are not
  /// forwarded, and the method returns a null window whether or not a client is bound.
  /// </summary>
  internal static unsafe HWND__* ForwardCreateSmartTag(
    HslAppModule.CHslSmartTagCtrl* n,
    HWND__* hWndParent,
    tagRECT* rect,
    ushort* szWindowName,
    uint dwStyle,
    uint dwExStyle)
  {
    var ctrl = (SmartTagHandle*) ((byte*) n + 4);
    if (GetSmartTagControlClient(ctrl) != null)
      GetSmartTagControlClient(ctrl).Create();
    return (HWND__*) null;
  }
  
  internal static unsafe void ForwardDestroySmartTag(HslAppModule.CHslSmartTagCtrl* n)
  {
    var ctrl = (SmartTagHandle*) ((byte*) n + 4);
    if (GetSmartTagControlClient(ctrl) == null)
      return;
    GetSmartTagControlClient(ctrl).Destroy();
  }
  
  /// <summary>
  /// Does nothing.
  /// </summary>
  internal static unsafe void ReleaseSmartTagPlaceholder(HslAppModule.CHslSmartTagCtrl* n)
  {
  }
  
  /// <summary>
  /// pasteOption is cast to int in an unchecked context, so values above int.MaxValue wrap. For
  /// example, 0x80000000 becomes int.MinValue.
  /// </summary>
  internal static unsafe void ForwardSetSmartTagData(
    HslAppModule.CHslSmartTagCtrl* n,
    uint pasteOption,
    int isContainText)
  {
    var ctrl = (SmartTagHandle*) ((byte*) n + 4);
    if (GetSmartTagControlClient(ctrl) == null)
      return;
    // Any nonzero int counts as true, for example 1 or -1.
    bool containsText = isContainText != 0;
    GetSmartTagControlClient(ctrl).SetData((int) pasteOption, containsText);
  }

  /// <summary>
  /// Does nothing, and none of its parameters are read.
  /// </summary>
  internal static unsafe void ClearSmartTagToolTip(
    HslAppModule.CHslSmartTagCtrl* n,
    HWND__* hWnd,
    Hnc.Type.LayoutRect* rect,
    IHslToolTipCtrl* pToolTipCtrl,
    int isRTLView)
  {
  }
  
  /// <summary>
  /// isRTLView comes in as an int and reaches the client as a bool through the nonzero test.
  /// </summary>
  internal static unsafe void ForwardShowSmartTag(
    HslAppModule.CHslSmartTagCtrl* n,
    int viewStyle,
    int pageIndex,
    int isRTLView)
  {
    var ctrl = (SmartTagHandle*) ((byte*) n + 4);
    if (GetSmartTagControlClient(ctrl) == null)
      return;
    GetSmartTagControlClient(ctrl).Show(viewStyle, pageIndex, isRTLView != 0);
  }

  /// <summary>
  /// Does nothing.
  /// </summary>
  internal static unsafe void ClearSmartTagRect(HslAppModule.CHslSmartTagCtrl* n, Hnc.Type.LayoutRect* rect)
  {
  }
  
  internal static unsafe void ForwardUpdateSmartTag(HslAppModule.CHslSmartTagCtrl* n, int viewStyle, int pageIndex)
  {
    var ctrl = (SmartTagHandle*) ((byte*) n + 4);
    if (GetSmartTagControlClient(ctrl) == null)
      return;
    GetSmartTagControlClient(ctrl).Update(viewStyle, pageIndex);
  }
  
  internal static unsafe void ForwardHideSmartTag(HslAppModule.CHslSmartTagCtrl* n)
  {
    var ctrl = (SmartTagHandle*) ((byte*) n + 4);
    if (GetSmartTagControlClient(ctrl) == null)
      return;
    GetSmartTagControlClient(ctrl).Hide();
  }
  
  /// <summary>
  /// Does nothing.
  /// </summary>
  internal static unsafe void ResetSmartTagPlaceholder(HslAppModule.CHslSmartTagCtrl* n)
  {
  }
  
  /// <summary>
  /// The handle must already be allocated, and only its Target is replaced.
  /// </summary>
  [SecurityCritical]
  [DebuggerStepThrough]
  internal static unsafe SmartTagHandle* BindSmartTagControlClient(SmartTagHandle* handle, HslAppModule.IHslSmartTagCtrlCli client)
  {
    GCHandle gcHandle = (GCHandle) new IntPtr(*(int*) handle);
    gcHandle.Target = client;
    return handle;
  }

  /// <summary>
  /// Returns null for an unbound handle, which turns each smart-tag forwarder into a no-op.
  /// </summary>
  [SecuritySafeCritical]
  internal static unsafe HslAppModule.IHslSmartTagCtrlCli GetSmartTagControlClient(SmartTagHandle* handle)
  {
    return (HslAppModule.IHslSmartTagCtrlCli) ((GCHandle) new IntPtr(*(int*) handle)).Target;
  }
  
  /// <summary>
  /// Destroys the elements and frees the block through ReleaseElementStorage.
  /// </summary>
  internal static unsafe void ClearElementVector(std.ElementVector2* n) => ReleaseElementStorage(n);
  
  /// <summary>
  /// Walks from _First up to _Last in 24-byte steps and calls TidyWideString(element, true, 0) on
  /// each element. _Last must be reachable from _First in whole steps. For example, _First at
  /// 0x1000 and _Last at 0x1030 tidies the two elements at 0x1000 and 0x1018.
  /// </summary>
  internal static unsafe void DestroyElementRange(std.ElementVector2* n, std.ListHolder* _First, std.ListHolder* _Last)
  {
    std.ListHolder* ckPtr = _First;
    // The early return stops the do-while loop from tidying an element of an empty range.
    if (_First == _Last)
      return;
    do
    {
      TidyWideString(ckPtr, true, 0U);
      ckPtr = (std.ListHolder*) ((byte*) ckPtr + 24);
    }
    while (ckPtr != _Last);
  }
  
  /// <summary>
  /// Word 0 of the vector is the start of its block and word 4 is the end of its live elements. A
  /// zero start means nothing was allocated, so the method returns without freeing anything.
  /// </summary>
  internal static unsafe void ReleaseElementStorage(std.ElementVector2* n)
  {
    if (*(int*) n == 0)
      return;
    // Runs before any element is destroyed.
    OrphanAllIterators((std._Container_base0*) n);
    DestroyElementRange(n, (std.ListHolder*) *(int*) n, (std.ListHolder*) *(int*) ((byte*) n + 4));
    // The elements are tidied before the block is freed, because TidyWideString still reads them.
    // All three words are then zeroed, so a second call sees a zero start and returns early.
    delete((void*) *(int*) n);
    *(int*) n = 0;
    *(int*) ((byte*) n + 4) = 0;
    *(int*) ((byte*) n + 8) = 0;
  }
}
