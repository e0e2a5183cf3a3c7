/*
 * Native-side handlers that the engine's site proxies call, plus helpers that free or reshape the
 * engine's native containers. The app, property, audio recorder and frame site proxies keep a
 * 32-bit slot at byte offset 4 holding a GCHandle to the managed UI object. Copy, Free, Set and
 * Get helpers allocate, release, retarget and read such slots. Most dispatch methods read the slot
 * and forward to the UI interface, doing nothing or returning false or null when no client is
 * bound. Container helpers treat a vector as three 32-bit words at offsets 0, 4 and 8: first, last
 * and end of storage.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using HncOfficeUtil;
using HslAppModule;

internal partial class Module1
{
  #region HslAppSiteProxy
  /// <summary>
  /// Returns the engine frame interface for a frame the UI creates. The client's CreateFrame result
  /// is unwrapped to its native frame, and IHslFrame is taken at byte offset 68 of it. A missing
  /// client, a null frame proxy or a frame with no native frame all yield null.
  /// </summary>
  internal unsafe static IHslFrame* CreateFrameFromSite(HslAppSiteProxy* _this, [MarshalAs(UnmanagedType.U1)] bool isShow,
    [MarshalAs(UnmanagedType.U1)] bool isNewDoc)
  {
    SiteHandle* site = (SiteHandle*)((byte*)_this + 4);
    if (GetSiteClient(site) != null)
    {
      HslFrameProxy _frame = GetSiteClient(site).CreateFrame(isShow, isNewDoc);
      if (_frame != null)
      {
        CHslFrame* pFrame = _frame.GetNativeFrame();
        IHslFrame* result;
        if (pFrame != null)
        {
          result = (IHslFrame*)((byte*)pFrame + 68);
        }
        else
        {
          result = null;
        }
        return result;
      }
    }
    return null;
  }

  /// <summary>
  /// Fills a SYSTEMTIME with the local time, then overwrites wYear, wMonth and wDay (byte offsets
  /// 0, 2 and 6) with the Korean lunisolar date. Returns 1 when the month is a leap month,
  /// otherwise 0. Other fields, day of week included, keep the values from GetLocalTime, and a null
  /// pointer returns 0 with nothing written.
  /// </summary>
  internal unsafe static int FillKoreanLunarTime(
    HslAppSiteProxy* _this,
    _SYSTEMTIME* lpSystemTime)
  {
    if (lpSystemTime == null)
      return 0;
    GetLocalTime(lpSystemTime);
    KoreanLunisolarCalendar calendar;
    int year;
    int month;
    DateTime now;
    bool isLeapMonth = false;
    now = DateTime.Now;
    calendar = new KoreanLunisolarCalendar();
    year = calendar.GetYear(now);
    month = calendar.GetMonth(now);
    int day = calendar.GetDayOfMonth(now);
    // In a 13-month year, GetMonth numbers the leap month as a month of its own from GetLeapMonth
    // onward, and stepping back maps it onto the month it repeats. Example: with GetLeapMonth
    // giving 5, month 5 becomes 4 with isLeapMonth set, and month 7 becomes 6.
    if (calendar.GetMonthsInYear(year) > 12)
    {
      isLeapMonth = calendar.IsLeapMonth(year, month);
      if (month >= calendar.GetLeapMonth(year))
        --month;
    }
    *((short*)lpSystemTime) = (short)year;
    *((short*)((byte*)lpSystemTime + 2)) = (short)month;
    *((short*)((byte*)lpSystemTime + 6)) = (short)day;
    return isLeapMonth ? 1 : 0;
  }

  /// <summary>
  /// Gives _this its own GC handle to the same target as __that's slot. Both slots then have to be
  /// freed separately, and _this's earlier value is overwritten.
  /// </summary>
  internal static unsafe SiteHandle* CopySiteHandle(
    SiteHandle* _this,
    SiteHandle* __that)
  {
    IntPtr viewPtr = new IntPtr(*(int*)__that);
    GCHandle objHandle = (GCHandle)viewPtr;
    IntPtr objPtr = (IntPtr)GCHandle.Alloc(objHandle.Target);
    *(int*)_this = objPtr.ToInt32();
    return _this;
  }

  /// <summary>
  /// Frees the slot's GC handle and zeroes the slot. Converting a zero slot back to a GCHandle
  /// throws, so each slot is freed only once.
  /// </summary>
  [System.Diagnostics.DebuggerStepThroughAttribute]
  [System.Security.SecurityCriticalAttribute()]
  internal static unsafe void FreeSiteHandle(
    SiteHandle* _this)
  {
    IntPtr viewPtr = new IntPtr(*(int*)_this);
    GCHandle objHandle = (GCHandle)viewPtr;
    objHandle.Free();
    *(int*)_this = 0;
  }

  /// <summary>
  /// Retargets the handle already in the slot rather than allocating one, so the slot must hold a
  /// live handle first. HslAppProxy calls this on proxies fresh from NewSiteProxy.
  /// </summary>
  [System.Security.SecurityCriticalAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  internal static unsafe SiteHandle* SetSiteClient(
    SiteHandle* _this,
    IHslAppSiteCli value)
  {
    IntPtr viewPtr = new IntPtr(*(int*)_this);
    GCHandle objHandle = (GCHandle)viewPtr;
    objHandle.Target = value;
    return _this;
  }

  /// <summary>
  /// A slot whose target was never set, or was set to null, gives null. The dispatchers test for
  /// that before forwarding.
  /// </summary>
  [System.Security.SecuritySafeCritical]
  internal static unsafe IHslAppSiteCli GetSiteClient(
    SiteHandle* _this)
  {
    IntPtr ptr = new IntPtr(*(int*)_this);
    GCHandle objHandle = (GCHandle)ptr;
    return (IHslAppSiteCli)objHandle.Target;
  }

  /// <summary>
  /// Makes the same per-slot copy as CopySiteHandle, for a smart tag slot.
  /// </summary>
  internal static unsafe SmartTagHandle* CopySmartTagHandle(
    SmartTagHandle* _this,
    SmartTagHandle* __that)
  {
    IntPtr viewPtr = new IntPtr(*(int*)__that);
    GCHandle objHandle = (GCHandle)viewPtr;
    IntPtr objPtr = (IntPtr)GCHandle.Alloc(objHandle.Target);
    *(int*)_this = objPtr.ToInt32();
    return _this;
  }

  /// <summary>
  /// HslAppViewProxy frees its smart tag proxy's slot at byte offset 4 through this.
  /// </summary>
  [System.Diagnostics.DebuggerStepThroughAttribute]
  [System.Security.SecurityCriticalAttribute()]
  internal static unsafe void FreeSmartTagHandle(
    SmartTagHandle* _this)
  {
    IntPtr viewPtr = new IntPtr(*(int*)_this);
    GCHandle objHandle = (GCHandle)viewPtr;
    objHandle.Free();
    *(int*)_this = 0;
  }
  #endregion

  #region Native containers
  /// <summary>
  /// Releasing this record needs no work, so the body is empty.
  /// </summary>
  internal unsafe static void ReleaseTypeRecord(Hnc.Type.LayoutRect* _this)
  {
  }

  /// <summary>
  /// Appends one pointer at last and advances last by 4 bytes. If _Val points into the vector's own
  /// storage, its index is taken before ReserveSiteVector can move the buffer. Example: first
  /// 0x1000 and _Val 0x1008 give index 2, and after a move to 0x2000 the value is read from 0x2008.
  /// </summary>
  internal unsafe static void AppendClipboardSite(std.SiteVector* _this, IClipboardSite** _Val)
  {
    uint last = (uint)(*(int*)((byte*)_this + 4));
    // The unsigned compares test whether _Val lies in [first, last).
    bool isInside = (uint)_Val < last && (uint)(*(int*)_this) <= (uint)_Val;
    if (isInside)
    {
      int index = ((int)_Val - *(int*)_this) >> 2;
      // A full vector, whose last equals end, is given room for one more element first.
      if ((int)last == *(int*)((byte*)_this + 8))
      {
        ReserveSiteVector(_this, 1u);
      }
      // The source is re-derived from the index because the reservation above may have moved the
      // storage.
      IClipboardSite** source = (IClipboardSite**)(index * 4 + *(int*)_this);
      IClipboardSite** target = (IClipboardSite**)(*(int*)((byte*)_this + 4));
      // If the copy throws, the empty placement delete runs and last is not advanced.
      bool constructed = false;
      try
      {
        if (target != null)
        {
          *(int*)target = *(int*)source;
        }
        constructed = true;
      }
      finally
      {
        if (!constructed)
        {
          delete((void*)target, (void*)target);
        }
      }
      *(int*)((byte*)_this + 4) = *(int*)((byte*)_this + 4) + 4;
    }
    else
    {
      if ((int)last == *(int*)((byte*)_this + 8))
      {
        ReserveSiteVector(_this, 1u);
      }
      IClipboardSite** target = (IClipboardSite**)(*(int*)((byte*)_this + 4));
      if (target != null)
      {
        *(int*)target = *(int*)_Val;
      }
      *(int*)((byte*)_this + 4) = *(int*)((byte*)_this + 4) + 4;
    }
  }

  /// <summary>
  /// Empties the vector but keeps its buffer. Last is set back to first, and end is left alone.
  /// </summary>
  internal unsafe static void ClearVectorBase(std.SiteVector* _this)
  {
    OrphanAllIterators((std._Container_base0*)_this);
    *(int*)((byte*)_this + 4) = *(int*)_this;
  }

  /// <summary>
  /// Frees the buffer and zeroes first, last and end. A vector whose first is zero is left as is,
  /// so a second call does nothing.
  /// </summary>
  internal unsafe static void ClearPointerVector(std.SiteVector* _this)
  {
    if (*(int*)_this != 0)
    {
      OrphanAllIterators((std._Container_base0*)_this);
      delete((void*)(*(int*)_this));
      *(int*)_this = 0;
      *(int*)((byte*)_this + 4) = 0;
      *(int*)((byte*)_this + 8) = 0;
    }
  }

  /// <summary>
  /// Copies the pointer range [_First, _Last) to _Dest with memmove, which copes with overlap, and
  /// returns the end of the written range. Example: three pointers make 12 bytes, so the result is
  /// _Dest plus 12 bytes.
  /// </summary>
  internal unsafe static IClipboardSite** MoveClipboardSites(
    IClipboardSite** _First,
    IClipboardSite** _Last,
    IClipboardSite** _Dest,
    std.VectorAllocTag* allocTag,
    IClipboardSite** unusedDest,
    std._Scalar_ptr_iterator_tag iteratorTag)
  {
    uint byteCount = (uint)((((int)_Last - (int)_First) >> 2) * 4);
    return (IClipboardSite**)((byte*)memmove((void*)_Dest, (void*)_First, byteCount) + byteCount);
  }

  /// <summary>
  /// A placement delete with an empty body, reached when a placement copy throws.
  /// </summary>
  internal unsafe static void delete(void* pointer, void* place)
  {
  }

  /// <summary>
  /// Allocates 144 bytes and constructs a frame in them. If the constructor throws, the finally
  /// block frees the raw memory and the exception propagates. A failed allocation returns null
  /// without constructing anything.
  /// </summary>
  internal unsafe static CHslFrame* CreateNativeFrame()
  {
    CHslFrame* frame = (CHslFrame*)@new(144u);
    bool constructed = false;
    CHslFrame* result;
    try
    {
      if (frame != null)
      {
        result = ConstructFrame(frame);
      }
      else
      {
        result = null;
      }
      constructed = true;
    }
    finally
    {
      if (!constructed)
      {
        delete(frame);
      }
    }
    return result;
  }

  /// <summary>
  /// Releasing this extra record needs no work.
  /// </summary>
  internal unsafe static void ReleaseTypeRecordExtra(Hnc.Type.TypeRecordExtra* _this)
  {
  }

  /// <summary>
  /// Destroys and frees the image whose pointer is the holder's first word, skipping a null one.
  /// That word is not reset afterward.
  /// </summary>
  internal unsafe static void ReleaseImageElement(Hnc.Memory.MemoryCell.ImageElement* _this)
  {
    Hnc.Shape.Render.Image* image = (Hnc.Shape.Render.Image*)(*(int*)_this);
    if (image != null)
    {
      DestroyImage(image);
      delete(image);
    }
  }

  internal unsafe static void ReleaseMemoryCell(Hnc.Memory.MemoryCell* _this)
  {
    DestroyMemoryCell(_this);
  }

  internal unsafe static void ReleaseListHolder(std.ListHolder* _this)
  {
    TidyWideString(_this, true, 0u);
  }
  #endregion

  #region HslAppPropertySiteProxy
  /// <summary>
  /// Answers only property id 15. It reads an int from pInput, asks the UI's GetProperty, writes
  /// the result unboxed as int to pValue and returns 1. Any other id returns 0 and touches neither
  /// pointer. With no client bound, or a non-int result, this throws instead of returning.
  /// </summary>
  internal unsafe static int GetPropertyValue(
    HslAppPropertySiteProxy* _this,
    uint uID,
    void* pInput,
    void* pValue)
  {
    if (uID != 15u)
      return 0;
    int input = *(int*)pInput;
    object value = GetPropertySiteClient((PropertySiteHandle*)((byte*)_this + 4)).GetProperty(15, input);
    *(int*)pValue = (int)value;
    return 1;
  }

  internal unsafe static void WriteRegistryValue(
    HslAppPropertySiteProxy* _this)
  {
    // Forwards straight to the UI's RegWriteValue.
    GetPropertySiteClient((PropertySiteHandle*)((byte*)_this + 4)).RegWriteValue();
  }

  /// <summary>
  /// Destroys and frees the font whose pointer is at byte offset 8 of the property site proxy, then
  /// zeroes it. A second call therefore finds nothing to release.
  /// </summary>
  internal unsafe static void ReleaseFontHandle(HslAppPropertySiteProxy* _this)
  {
    CHncFont* font;

    uint address = (uint)(*(int*)((byte*)_this + 8));
    if (address != 0u)
    {
      font = (CHncFont*)address;
      DestroyFont(font);
      delete(font);
      *(int*)((byte*)_this + 8) = 0;
    }
  }

  /// <summary>
  /// Makes the same per-slot copy as CopySiteHandle, for a property site slot.
  /// </summary>
  internal static unsafe PropertySiteHandle* CopyPropertySiteHandle(
    PropertySiteHandle* _this,
    PropertySiteHandle* __that)
  {
    IntPtr viewPtr = new IntPtr(*(int*)__that);
    GCHandle objHandle = (GCHandle)viewPtr;
    IntPtr objPtr = (IntPtr)GCHandle.Alloc(objHandle.Target);
    *(int*)_this = objPtr.ToInt32();
    return _this;
  }

  /// <summary>
  /// HslAppProxy calls this after ReleaseFontHandle and before deleting the property site proxy.
  /// </summary>
  [System.Security.SecurityCriticalAttribute]
  [System.Diagnostics.DebuggerStepThroughAttribute]
  internal static unsafe void FreePropertySiteHandle(
    PropertySiteHandle* _this)
  {
    IntPtr viewPtr = new IntPtr(*(int*)_this);
    GCHandle objHandle = (GCHandle)viewPtr;
    objHandle.Free();
    *(int*)_this = 0;
  }

  /// <summary>
  /// Retargets the live handle in the property site slot, as SetSiteClient does.
  /// </summary>
  [System.Security.SecurityCriticalAttribute]
  [System.Diagnostics.DebuggerStepThroughAttribute]
  internal static unsafe PropertySiteHandle* SetPropertySiteClient(
    PropertySiteHandle* _this,
    IHslAppPropertySiteCli value)
  {
    IntPtr viewPtr = new IntPtr(*(int*)_this);
    GCHandle objHandle = (GCHandle)viewPtr;
    objHandle.Target = value;
    return _this;
  }

  /// <summary>
  /// GetPropertyValue and WriteRegistryValue call the result without testing it for null.
  /// </summary>
  [System.Security.SecuritySafeCritical()]
  internal static unsafe IHslAppPropertySiteCli GetPropertySiteClient(PropertySiteHandle* _this)
  {
    IntPtr ptr = new IntPtr(*(int*)_this);
    GCHandle objHandle = (GCHandle)ptr;
    return (IHslAppPropertySiteCli)objHandle.Target;
  }
  #endregion

  #region HslFontHelper
  /// <summary>
  /// Destroys and frees the font helper the holder points to, skipping a null pointer.
  /// </summary>
  internal unsafe static void ReleaseFontHelper(
    std.FontHelperHolder* _this)
  {
    CHslFontHelper* helper = (CHslFontHelper*)(*(int*)_this);
    if (helper != null)
    {
      DestroyFontHelper(helper);
      delete(helper);
    }
  }
  #endregion

  #region HslColorEffect
  /// <summary>
  /// Destroys and frees the color effect the holder points to, skipping a null pointer.
  /// </summary>
  internal unsafe static void ReleaseColorEffect(
    std.ColorEffectHolder* _this)
  {
    Hnc.Shape.ColorEffect* effect = (Hnc.Shape.ColorEffect*)(*(int*)_this);
    if (effect != null)
    {
      DestroyColorEffect(effect);
      delete(effect);
    }
  }
  #endregion

  #region HncParam
  internal unsafe static void ReleaseParam(
    CHncParam* _this)
  {
    // Passes the object to DestroyHncParam reinterpreted as a tagHNCPARAM at its first byte.
    DestroyHncParam((tagHNCPARAM*)_this);
  }
  #endregion

  #region Client handles
  /// <summary>
  /// The view, view site, scroll site, view update, zoom site and ruler update slots below use the
  /// same copy and free scheme as the app site slot.
  /// </summary>
  internal static unsafe ViewHandle* CopyViewHandle(ViewHandle* _this, ViewHandle* __that)
  {
    IntPtr viewPtr = new IntPtr(*(int*)__that);
    GCHandle objHandle = (GCHandle)viewPtr;
    IntPtr objPtr = (IntPtr)GCHandle.Alloc(objHandle.Target);
    *(int*)_this = objPtr.ToInt32();
    return _this;
  }

  [System.Security.SecurityCriticalAttribute]
  [System.Diagnostics.DebuggerStepThroughAttribute]
  internal static unsafe void FreeViewHandle(ViewHandle* _this)
  {
    IntPtr viewPtr = new IntPtr(*(int*)_this);
    GCHandle objHandle = (GCHandle)viewPtr;
    objHandle.Free();
    *(int*)_this = 0;
  }

  internal static unsafe ViewSiteHandle* CopyViewSiteHandle(ViewSiteHandle* _this, ViewSiteHandle* __that)
  {
    IntPtr viewPtr = new IntPtr(*(int*)__that);
    GCHandle objHandle = (GCHandle)viewPtr;
    IntPtr objPtr = (IntPtr)GCHandle.Alloc(objHandle.Target);
    *(int*)_this = objPtr.ToInt32();
    return _this;
  }

  [System.Diagnostics.DebuggerStepThroughAttribute]
  [System.Security.SecurityCriticalAttribute]
  internal static unsafe void FreeViewSiteHandle(ViewSiteHandle* _this)
  {
    IntPtr viewPtr = new IntPtr(*(int*)_this);
    GCHandle objHandle = (GCHandle)viewPtr;
    objHandle.Free();
    *(int*)_this = 0;
  }

  internal static unsafe ScrollSiteHandle* CopyScrollSiteHandle(ScrollSiteHandle* _this, ScrollSiteHandle* __that)
  {
    IntPtr viewPtr = new IntPtr(*(int*)__that);
    GCHandle objHandle = (GCHandle)viewPtr;
    IntPtr objPtr = (IntPtr)GCHandle.Alloc(objHandle.Target);
    *(int*)_this = objPtr.ToInt32();
    return _this;
  }

  [System.Diagnostics.DebuggerStepThroughAttribute]
  [System.Security.SecurityCriticalAttribute]
  internal static unsafe void FreeScrollSiteHandle(ScrollSiteHandle* _this)
  {
    IntPtr viewPtr = new IntPtr(*(int*)_this);
    GCHandle objHandle = (GCHandle)viewPtr;
    objHandle.Free();
    *(int*)_this = 0;
  }

  internal static unsafe ViewUpdateHandle* CopyViewUpdateHandle(ViewUpdateHandle* _this, ViewUpdateHandle* __that)
  {
    IntPtr viewPtr = new IntPtr(*(int*)__that);
    GCHandle objHandle = (GCHandle)viewPtr;
    IntPtr objPtr = (IntPtr)GCHandle.Alloc(objHandle.Target);
    *(int*)_this = objPtr.ToInt32();
    return _this;
  }

  [System.Security.SecurityCriticalAttribute]
  [System.Diagnostics.DebuggerStepThroughAttribute]
  internal static unsafe void FreeViewUpdateHandle(ViewUpdateHandle* _this)
  {
    IntPtr viewPtr = new IntPtr(*(int*)_this);
    GCHandle objHandle = (GCHandle)viewPtr;
    objHandle.Free();
    *(int*)_this = 0;
  }

  internal static unsafe ZoomSiteHandle* CopyZoomSiteHandle(ZoomSiteHandle* _this, ZoomSiteHandle* __that)
  {
    IntPtr viewPtr = new IntPtr(*(int*)__that);
    GCHandle objHandle = (GCHandle)viewPtr;
    IntPtr objPtr = (IntPtr)GCHandle.Alloc(objHandle.Target);
    *(int*)_this = objPtr.ToInt32();
    return _this;
  }

  [System.Diagnostics.DebuggerStepThroughAttribute]
  [System.Security.SecurityCriticalAttribute]
  internal static unsafe void FreeZoomSiteHandle(ZoomSiteHandle* _this)
  {
    IntPtr viewPtr = new IntPtr(*(int*)_this);
    GCHandle objHandle = (GCHandle)viewPtr;
    objHandle.Free();
    *(int*)_this = 0;
  }

  internal static unsafe RulerUpdateHandle* CopyRulerUpdateHandle(RulerUpdateHandle* _this, RulerUpdateHandle* __that)
  {
    IntPtr viewPtr = new IntPtr(*(int*)__that);
    GCHandle objHandle = (GCHandle)viewPtr;
    IntPtr objPtr = (IntPtr)GCHandle.Alloc(objHandle.Target);
    *(int*)_this = objPtr.ToInt32();
    return _this;
  }

  [System.Security.SecurityCriticalAttribute]
  [System.Diagnostics.DebuggerStepThroughAttribute]
  internal static unsafe void FreeRulerUpdateHandle(RulerUpdateHandle* _this)
  {
    IntPtr viewPtr = new IntPtr(*(int*)_this);
    GCHandle objHandle = (GCHandle)viewPtr;
    objHandle.Free();
    *(int*)_this = 0;
  }
  #endregion

  #region HslFrameAppView
  /// <summary>
  /// Forwards to OnCreateFrameAppView with the bridge reinterpreted as the frame app view at the
  /// same address. HslAppViewProxy passes the pointer it got from NewFrameAppView.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal unsafe static bool CreateFrameAppView(ViewBridge* _this,
    HWND__* parent,
    HslViewStyle viewStyle,
    tagRECT* rect,
    IHslAppViewSite* site)
  {
    return OnCreateFrameAppView((CHslFrameAppView*)_this, parent, viewStyle, rect, site);
  }

  /// <summary>
  /// Each view bridge member here reads the word at byte offset 4 of the nested view object and
  /// passes it to the matching app view function.
  /// </summary>
  internal unsafe static uint GetViewFlags(
    ViewBridge.XHncOleView* _this)
  {
    return GetAppViewFlags(*(int*)((byte*)_this + 4));
  }

  internal unsafe static uint GetViewState(
    ViewBridge.XHncOleView* _this)
  {
    return GetAppViewState(*(int*)((byte*)_this + 4));
  }

  internal unsafe static int QueryOleViewInterface(
    ViewBridge.XHncOleView* _this, _GUID* iid, void** ppvObj)
  {
    return (int)QueryAppViewInterface(*(int*)((byte*)_this + 4), iid, ppvObj);
  }

  /// <summary>
  /// Returns the OLE frame interface at byte offset 56 of the view's frame, or null when the view
  /// has no frame. GetOleFrameView below computes the same value.
  /// </summary>
  internal unsafe static IHncOleFrame* GetOleFrame(
    ViewBridge.XHncOleView* _this)
  {
    CHncOleFrame* v1;
    IHncOleFrame* v2;

    v1 = (CHncOleFrame*)GetAppViewFrame(*(int*)((byte*)_this + 4));
    if (v1 == null)
      v2 = null;
    else
      v2 = (IHncOleFrame*)((byte*)v1 + 56);
    return v2;
  }

  internal unsafe static IHncOleFrame* GetOleFrameView(ViewBridge.XHncOleView* _this)
  {
    CHncOleFrame* v1;
    IHncOleFrame* v2;

    v1 = (CHncOleFrame*)GetAppViewFrame(*(int*)((byte*)_this + 4));
    if (v1 == null)
      v2 = null;
    else
      v2 = (IHncOleFrame*)((byte*)v1 + 56);
    return v2;
  }

  internal unsafe static void ReleaseMemoryBlock(Hnc.Memory.MemoryBlock* _this)
  {
    DestroyMemoryBlock(_this);
  }
  #endregion

  #region HslAppProxy
  /// <summary>
  /// Compares two GUIDs as four 32-bit words covering all 16 bytes. Returns 1 when every word
  /// matches, otherwise 0.
  /// </summary>
  internal unsafe static int InlineIsEqualGUID(_GUID* rguid1, _GUID* rguid2)
  {
    return (*(int*)rguid1 == *(int*)rguid2
      && *(int*)((byte*)rguid1 + 4) == *(int*)((byte*)rguid2 + 4)
      && *(int*)((byte*)rguid1 + 8) == *(int*)((byte*)rguid2 + 8)
      && *(int*)((byte*)rguid1 + 12) == *(int*)((byte*)rguid2 + 12)) ? 1 : 0;
  }
  #endregion

  #region HslAudioRecorderSite
  /// <summary>
  /// Forwards the engine's stop notice to the UI's OnNotifyStop, and does nothing when no client is
  /// bound.
  /// </summary>
  internal unsafe static void NotifyAudioRecorderStop(
    CHslAudioRecorderSite* _this)
  {
    AudioRecorderHandle* site = (AudioRecorderHandle*)((byte*)_this + 4);
    if (GetAudioRecorderSite(site) != null)
    {
      GetAudioRecorderSite(site).OnNotifyStop();
    }
  }

  /// <summary>
  /// Makes the same per-slot copy as CopySiteHandle, for an audio recorder slot.
  /// </summary>
  internal static unsafe AudioRecorderHandle* CopyAudioRecorderHandle(
    AudioRecorderHandle* _this,
    AudioRecorderHandle* __that)
  {
    IntPtr viewPtr = new IntPtr(*(int*)__that);
    GCHandle objHandle = (GCHandle)viewPtr;
    IntPtr objPtr = (IntPtr)GCHandle.Alloc(objHandle.Target);
    *(int*)_this = objPtr.ToInt32();
    return _this;
  }

  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.Security.SecurityCriticalAttribute()]
  internal static unsafe void FreeAudioRecorderHandle(
    AudioRecorderHandle* _this)
  {
    IntPtr viewPtr = new IntPtr(*(int*)_this);
    GCHandle objHandle = (GCHandle)viewPtr;
    objHandle.Free();
    *(int*)_this = 0;
  }

  /// <summary>
  /// Retargets the live handle in the audio recorder slot, as SetSiteClient does.
  /// </summary>
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.Security.SecurityCriticalAttribute()]
  internal static unsafe AudioRecorderHandle* SetAudioRecorderSite(
    AudioRecorderHandle* _this,
    IHslAudioRecorderSite value)
  {
    IntPtr viewPtr = new IntPtr(*(int*)_this);
    GCHandle objHandle = (GCHandle)viewPtr;
    objHandle.Target = value;
    return _this;
  }

  [System.Security.SecuritySafeCritical()]
  internal static unsafe IHslAudioRecorderSite GetAudioRecorderSite(
    AudioRecorderHandle* _this)
  {
    IntPtr ptr = new IntPtr(*(int*)_this);
    GCHandle objHandle = (GCHandle)ptr;
    return (IHslAudioRecorderSite)objHandle.Target;
  }
  #endregion

  #region Array buffers
  /// <summary>
  /// Moves _Right's buffer into _this. _this's three words are zeroed and the container bases
  /// swapped. First, last and end are then copied over and _Right's are zeroed, leaving _Right
  /// empty.
  /// </summary>
  internal unsafe static std.ArrayBuffer* MoveAssignBuffer(
    std.ArrayBuffer* _this,
    std.ArrayBuffer* _Right)
  {
    *(int*)_this = 0;
    *(int*)((byte*)_this + 4) = 0;
    *(int*)((byte*)_this + 8) = 0;
    SwapContainerBase((std._Container_base0*)_this, (std._Container_base0*)_Right);
    *(int*)_this = *(int*)_Right;
    *(int*)((byte*)_this + 4) = *(int*)((byte*)_Right + 4);
    *(int*)((byte*)_this + 8) = *(int*)((byte*)_Right + 8);
    *(int*)_Right = 0;
    *(int*)((byte*)_Right + 4) = 0;
    *(int*)((byte*)_Right + 8) = 0;
    return _this;
  }

  /// <summary>
  /// Frees the buffer and zeroes all three words, as ClearPointerVector does. Nothing happens when
  /// first is already zero.
  /// </summary>
  internal unsafe static void ClearArrayBuffer(std.ArrayBuffer* _this)
  {
    if (*(int*)_this != 0)
    {
      OrphanAllIterators((std._Container_base0*)_this);
      delete((void*)(*(int*)_this));
      *(int*)_this = 0;
      *(int*)((byte*)_this + 4) = 0;
      *(int*)((byte*)_this + 8) = 0;
    }
  }

  internal unsafe static void ReleaseArrayBuffer(std.ArrayBuffer* _this)
  {
    ClearArrayBuffer(_this);
  }
  #endregion

  #region HslParameterSet
  /// <summary>
  /// The iterator is a single word holding the element pointer _Parg.
  /// </summary>
  internal unsafe static std.StringIterator* InitStringIterator(
    std.StringIterator* _this,
    CHncStringW* _Parg,
    std._Container_base0* _Pvector)
  {
    *(int*)_this = (int)_Parg;
    return _this;
  }

  /// <summary>
  /// Destroys each string in [_First, _Last), stepping 4 bytes per string, and an empty range
  /// destroys nothing. Example: a 12-byte range destroys three strings.
  /// </summary>
  internal unsafe static void DestroyStringRange(std.StringVector* _this, CHncStringW* _First, CHncStringW* _Last)
  {
    CHncStringW* current = _First;
    if (_First != _Last)
    {
      do
      {
        DestroyString(current);
        current = (CHncStringW*)((byte*)current + 4);
      } while (current != _Last);
    }
  }

  /// <summary>
  /// The strings between first and last are destroyed before the buffer is freed, and then all
  /// three words are zeroed.
  /// </summary>
  internal unsafe static void ClearStringVector(std.StringVector* _this)
  {
    if (*(int*)_this != 0)
    {
      OrphanAllIterators((std._Container_base0*)_this);
      DestroyStringRange(_this, (CHncStringW*)(*(int*)_this), (CHncStringW*)(*(int*)((byte*)_this + 4)));
      delete((void*)(*(int*)_this));
      *(int*)_this = 0;
      *(int*)((byte*)_this + 4) = 0;
      *(int*)((byte*)_this + 8) = 0;
    }
  }

  internal unsafe static void ReleaseStringVector(std.StringVector* _this)
  {
    ClearStringVector(_this);
  }

  /// <summary>
  /// The first and last iterators are simply the vector's first and last words, so last points one
  /// past the final string.
  /// </summary>
  internal unsafe static std.StringIterator* GetIteratorFirst(
    std.StringVector* _this,
    std.StringIterator* result)
  {
    *(int*)result = *(int*)_this;
    return result;
  }

  internal unsafe static std.StringIterator* GetIteratorLast(
    std.StringVector* _this,
    std.StringIterator* result)
  {
    *(int*)result = *(int*)((byte*)_this + 4);
    return result;
  }
  #endregion

  #region HslDesignAppProxy
  internal unsafe static void ReleaseDesignVector(std.DesignVector* _this)
  {
    ClearDesignVector(_this);
  }

  /// <summary>
  /// Counts 32-byte design records as (last - first) &gt;&gt; 5. Example: 96 bytes between them
  /// give 3.
  /// </summary>
  internal unsafe static uint GetDesignVectorSize(std.DesignVector* _this)
  {
    return (uint)((*(int*)((byte*)_this + 4) - *(int*)_this) >> 5);
  }

  internal unsafe static void ReleaseElementVector(std.ElementVector* _this)
  {
    ClearElementVector(_this);
  }

  /// <summary>
  /// Counts 24-byte items. Example: 72 bytes between first and last give 3.
  /// </summary>
  internal unsafe static uint GetElementCount(std.ElementVector* _this)
  {
    return (uint)((*(int*)((byte*)_this + 4) - *(int*)_this) / 24);
  }

  /// <summary>
  /// Destroys every 32-byte record through DestroyDesignRange, frees the buffer and zeroes the
  /// three words. A vector whose first is zero is left as is.
  /// </summary>
  internal unsafe static void ClearDesignVector(std.DesignVector* _this)
  {
    if (*(int*)_this != 0)
    {
      OrphanAllIterators((std._Container_base0*)_this);
      DestroyDesignRange(_this, (CHslDesignData*)(*(int*)_this), (CHslDesignData*)(*(int*)((byte*)_this + 4)));
      delete((void*)(*(int*)_this));
      *(int*)_this = 0;
      *(int*)((byte*)_this + 4) = 0;
      *(int*)((byte*)_this + 8) = 0;
    }
  }

  internal unsafe static void ClearElementVector(std.ElementVector* _this)
  {
    if (*(int*)_this != 0)
    {
      OrphanAllIterators((std._Container_base0*)_this);
      std.ElementItem* current;
      // Each item is 24 bytes and the loop stops at last, so an empty range destroys nothing.
      // Every item gets DestroyElementItem with flag 0.
      std.ElementItem* last = (std.ElementItem*)(*(int*)((byte*)_this + 4));
      current = (std.ElementItem*)(*(int*)_this);
      if (current != last)
      {
        do
        {
          DestroyElementItem(current, 0u);
          current = (std.ElementItem*)((byte*)current + 24);
        } while (current != last);
      }
      delete((void*)(*(int*)_this));
      *(int*)_this = 0;
      *(int*)((byte*)_this + 4) = 0;
      *(int*)((byte*)_this + 8) = 0;
    }
  }

  internal unsafe static void DestroyDesignRange(
    std.DesignVector* _this,
    CHslDesignData* _First,
    CHslDesignData* _Last)
  {
    // The 32-byte stride here matches the shift by 5 in GetDesignVectorSize.
    CHslDesignData* current = _First;
    if (_First != _Last)
    {
      do
      {
        DestroyDesignData(current);
        current = (CHslDesignData*)((byte*)current + 32);
      } while (current != _Last);
    }
  }
  #endregion

  #region HslFrameSiteProxy
  /// <summary>
  /// Frame site and frame automation site slots use the same copy and free scheme as the app site
  /// slot.
  /// </summary>
  internal static unsafe FrameSiteHandle* CopyFrameSiteHandle(FrameSiteHandle* _this, FrameSiteHandle* __that)
  {
    IntPtr viewPtr = new IntPtr(*(int*)__that);
    GCHandle objHandle = (GCHandle)viewPtr;
    IntPtr objPtr = (IntPtr)GCHandle.Alloc(objHandle.Target);
    *(int*)_this = objPtr.ToInt32();
    return _this;
  }

  [System.Security.SecurityCriticalAttribute]
  [System.Diagnostics.DebuggerStepThroughAttribute]
  internal static unsafe void FreeFrameSiteHandle(FrameSiteHandle* _this)
  {
    IntPtr viewPtr = new IntPtr(*(int*)_this);
    GCHandle objHandle = (GCHandle)viewPtr;
    objHandle.Free();
    *(int*)_this = 0;
  }

  internal static unsafe FrameAutomationSiteHandle* CopyFrameAutomationSiteHandle(FrameAutomationSiteHandle* _this, FrameAutomationSiteHandle* __that)
  {
    IntPtr viewPtr = new IntPtr(*(int*)__that);
    GCHandle objHandle = (GCHandle)viewPtr;
    IntPtr objPtr = (IntPtr)GCHandle.Alloc(objHandle.Target);
    *(int*)_this = objPtr.ToInt32();
    return _this;
  }

  [System.Diagnostics.DebuggerStepThroughAttribute]
  [System.Security.SecurityCriticalAttribute]
  internal static unsafe void FreeFrameAutomationSiteHandle(FrameAutomationSiteHandle* _this)
  {
    IntPtr viewPtr = new IntPtr(*(int*)_this);
    GCHandle objHandle = (GCHandle)viewPtr;
    objHandle.Free();
    *(int*)_this = 0;
  }

  /// <summary>
  /// Frees the buffer without destroying any element, then zeroes all three words. A vector whose
  /// first is zero is left as is.
  /// </summary>
  internal unsafe static void ClearListBuffer(std.ObjectVector* _this)
  {
    if (*(int*)_this != 0)
    {
      OrphanAllIterators((std._Container_base0*)_this);
      delete((void*)(*(int*)_this));
      *(int*)_this = 0;
      *(int*)((byte*)_this + 4) = 0;
      *(int*)((byte*)_this + 8) = 0;
    }
  }

  internal unsafe static void ReleaseListBuffer(std.ObjectVector* _this)
  {
    ClearListBuffer(_this);
  }

  /// <summary>
  /// Like the other frame site dispatchers below, this reads the UI frame client from the slot at
  /// byte offset 4 and does nothing when none is bound.
  /// </summary>
  internal unsafe static void ShowFrame(HslFrameSiteProxy* _this, [MarshalAs(UnmanagedType.U1)] bool isShow)
  {
    FrameSiteHandle* site = (FrameSiteHandle*)((byte*)_this + 4);
    if (ResolveFrameSiteClient(site) != null)
    {
      ResolveFrameSiteClient(site).ShowWindow(isShow);
    }
  }

  internal unsafe static void ActivateFrame(HslFrameSiteProxy* _this)
  {
    FrameSiteHandle* site = (FrameSiteHandle*)((byte*)_this + 4);
    if (ResolveFrameSiteClient(site) != null)
    {
      ResolveFrameSiteClient(site).Activate();
    }
  }

  internal unsafe static void DestroyFrame(HslFrameSiteProxy* _this)
  {
    FrameSiteHandle* site = (FrameSiteHandle*)((byte*)_this + 4);
    if (ResolveFrameSiteClient(site) != null)
    {
      ResolveFrameSiteClient(site).Destroy();
    }
  }

  /// <summary>
  /// Returns the client's answer, or false with no client bound. The bool is marshalled as a single
  /// byte for the native caller.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal unsafe static bool InitFrameLayout(HslFrameSiteProxy* _this, int layoutType, [MarshalAs(UnmanagedType.U1)] bool isAttach)
  {
    FrameSiteHandle* site = (FrameSiteHandle*)((byte*)_this + 4);
    if (GetFrameSiteClient(site) != null)
    {
      return ResolveFrameSiteClient(site).InitLayout(layoutType, isAttach);
    }
    return false;
  }

  internal unsafe static void SetActiveFrameLayout(HslFrameSiteProxy* _this, int layoutType, [MarshalAs(UnmanagedType.U1)] bool isRTLView)
  {
    FrameSiteHandle* site = (FrameSiteHandle*)((byte*)_this + 4);
    if (GetFrameSiteClient(site) != null)
    {
      ResolveFrameSiteClient(site).SetActiveLayout(layoutType, isRTLView);
    }
  }

  internal unsafe static void UpdateFrameLayout(HslFrameSiteProxy* _this, int layoutType, [MarshalAs(UnmanagedType.U1)] bool isRTLView)
  {
    FrameSiteHandle* site = (FrameSiteHandle*)((byte*)_this + 4);
    if (GetFrameSiteClient(site) != null)
    {
      ResolveFrameSiteClient(site).UpdateLayout(layoutType, isRTLView);
    }
  }

  internal unsafe static void SetActiveShowView2(HslFrameSiteProxy* _this)
  {
    FrameSiteHandle* site = (FrameSiteHandle*)((byte*)_this + 4);
    if (ResolveFrameSiteClient(site) != null)
    {
      ResolveFrameSiteClient(site).SetActiveShowView();
    }
  }

  internal unsafe static void SetThumbnailWidth(HslFrameSiteProxy* _this, int layoutType, int width)
  {
    FrameSiteHandle* site = (FrameSiteHandle*)((byte*)_this + 4);
    if (GetFrameSiteClient(site) != null)
    {
      ResolveFrameSiteClient(site).SetThumbnailViewWidth(layoutType, width);
    }
  }

  internal unsafe static void SerializeFrameLayout(HslFrameSiteProxy* _this, [MarshalAs(UnmanagedType.U1)] bool isSave)
  {
    FrameSiteHandle* site = (FrameSiteHandle*)((byte*)_this + 4);
    if (GetFrameSiteClient(site) != null)
    {
      ResolveFrameSiteClient(site).SerializeLayout(isSave);
    }
  }

  /// <summary>
  /// Returns false when no client is bound, otherwise the client's answer.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal unsafe static bool IsRestoreLayout(HslFrameSiteProxy* _this, int layoutType)
  {
    FrameSiteHandle* site = (FrameSiteHandle*)((byte*)_this + 4);
    if (GetFrameSiteClient(site) != null)
    {
      return ResolveFrameSiteClient(site).IsRestoreLayout(layoutType);
    }
    return false;
  }

  internal unsafe static void RestoreFrameLayout(HslFrameSiteProxy* _this, int layoutType)
  {
    FrameSiteHandle* site = (FrameSiteHandle*)((byte*)_this + 4);
    if (GetFrameSiteClient(site) != null)
    {
      ResolveFrameSiteClient(site).RestoreLayout(layoutType);
    }
  }

  internal unsafe static void ResetFrameLayout(HslFrameSiteProxy* _this, [MarshalAs(UnmanagedType.U1)] bool isInit)
  {
    FrameSiteHandle* site = (FrameSiteHandle*)((byte*)_this + 4);
    if (GetFrameSiteClient(site) != null)
    {
      ResolveFrameSiteClient(site).ResetLayout(isInit);
    }
  }

  /// <summary>
  /// Returns false when no client is bound. Both flags reach the client unchanged.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal unsafe static bool ShowRehearsalToolbar(HslFrameSiteProxy* _this, [MarshalAs(UnmanagedType.U1)] bool isShow, [MarshalAs(UnmanagedType.U1)] bool isRehearsal)
  {
    FrameSiteHandle* site = (FrameSiteHandle*)((byte*)_this + 4);
    if (GetFrameSiteClient(site) != null)
    {
      return ResolveFrameSiteClient(site).ShowRehearsalToolbar(isShow, isRehearsal);
    }
    return false;
  }
  #endregion
}
