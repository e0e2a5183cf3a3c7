/*
 * Provides managed proxies over native presentation-engine objects: clipboard format lookup,
 * design list state, the template manager, presenter view, slide show control, show preview, the
 * text font helper, workspace items and thumbnail bitmaps. Each proxy keeps a raw native pointer
 * and forwards calls through Module1. When the pointer is null, it returns a neutral value such as
 * 0, -1, false, null or IntPtr.Zero. The presenter, show control and preview proxies share one
 * shape. InitNative attaches the engine object. ReleaseNative first frees the native site proxy,
 * then passes the engine object to a Module1 call and clears it. Explicit disposal runs Destruct,
 * and finalization runs ReleaseNative.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using HncBaseModule;
using HncOfficeModule;
using HncParameterSetModule;

#nullable disable
namespace HslAppModule;

public class HslBasePath
{
}

public enum ClipboardFormatType
{
  Slide,
  Outline,
  HWPSlidePptSave,
  FromTextBox,
  FromHwp,
  EMF,
  TextHtml,
  OpenXmlSlide,
  OpenXmlMultiSlides,
  HwpxSlide,
  HwpxMultiSlides,
  MasterPage,
  FromInkPen,
  FromOleAx,
  FromMoviePlayer,
  MultiClip
}

/// <summary>
/// Maps a ClipboardFormatType to the format value held in a Module1 field.
/// </summary>
public class HslClipboardFormat
{
  public static unsafe uint GetClipboardFormat(ClipboardFormatType type)
  {
    switch (type)
    {
      case ClipboardFormatType.Slide:
        return Module1.SlideFormat;
      case ClipboardFormatType.Outline:
        return Module1.OutlineFormat;
      case ClipboardFormatType.HWPSlidePptSave:
        return Module1.HWPSlidePptSaveFormat;
      case ClipboardFormatType.FromTextBox:
        return Module1.FromTextBoxFormat;
      case ClipboardFormatType.FromHwp:
        return Module1.FromHwpFormat;
      case ClipboardFormatType.EMF:
        return Module1.EMFFormat;
      case ClipboardFormatType.TextHtml:
        return Module1.TextHtmlFormat;
      case ClipboardFormatType.OpenXmlSlide:
        return Module1.OpenXmlSlideFormat;
      case ClipboardFormatType.OpenXmlMultiSlides:
        return Module1.OpenXmlMultiSlidesFormat;
      case ClipboardFormatType.HwpxSlide:
        return Module1.HwpxSlideFormat;
      case ClipboardFormatType.HwpxMultiSlides:
        return Module1.HwpxMultiSlidesFormat;
      case ClipboardFormatType.MasterPage:
        return Module1.MasterPageFormat;
      case ClipboardFormatType.FromInkPen:
        return Module1.FromInkPenFormat;
      case ClipboardFormatType.FromOleAx:
        return Module1.FromOleAxFormat;
      case ClipboardFormatType.FromMoviePlayer:
        return Module1.FromMoviePlayerFormat;
      case ClipboardFormatType.MultiClip:
        return Module1.MultiClipFormat;
      // Any other enum value yields 0.
      default:
        return 0;
    }
  }
}

public class HslDateTimeManager : DateTimeManager
{
}

/// <summary>
/// Plain data for one design template entry. Dispose and its helpers hold no resources and do
/// nothing.
/// </summary>
public class HslDesignListData : IDisposable
{
  public string m_ImagePath;
  public string m_FilePath;
  public string m_FileName;
  public string[] m_Keywords;
  public bool m_IsUser = false;

  private void Destruct()
  {
  }

  private void ReleaseNative()
  {
  }

  [HandleProcessCorruptedStateExceptions]
  protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
  {
  }

  /// <summary>
  /// Compares the user flag first, then image path, file path and file name with ordinal string
  /// equality, then the keywords pairwise; a missing keyword array equals only another missing
  /// one. It stops at the first difference.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  public bool Equals(HslDesignListData other)
  {
    if (other == null)
      return false;
    if (this.m_IsUser != other.m_IsUser)
      return false;
    
    if (this.m_ImagePath != other.m_ImagePath)
      return false;
    if (this.m_FilePath != other.m_FilePath)
      return false;
    if (this.m_FileName != other.m_FileName)
      return false;
    
    string[] keywords = this.m_Keywords;
    if (keywords == null || other.m_Keywords == null)
      return keywords == other.m_Keywords;
    // Keyword arrays must have equal length and matching entries at each position. For example,
    // {"a","b"} and {"b","a"} make the objects unequal.
    if (keywords.Length != other.m_Keywords.Length)
      return false;

    for (int index = 0; index < keywords.Length; ++index)
    {
      // string.Compare here uses the current culture, unlike the != checks above, which compare
      // ordinally.
      if (string.Compare(keywords[index], other.m_Keywords[index]) != 0)
        return false;
    }

    return true;
  }

  public void Dispose()
  {
    this.Dispose(true);
    GC.SuppressFinalize(this);
  }
}

public partial class HslDesignList : IDisposable
{
  /// <summary>
  /// Starts null in the constructor. Each accessor below fetches the native list through GetNative
  /// and falls back to a default when it is null.
  /// </summary>
  private unsafe CHslDesignList* m_Impl;

  public unsafe HslDesignList()
  {
    this.m_Impl = null;
  }

  private unsafe void Destruct()
  {
    this.m_Impl = null;
  }

  private unsafe void ReleaseNative()
  {
    this.m_Impl = null;
  }

  /// <summary>
  /// The engine app's design list, fetched on first use.
  /// </summary>
  private unsafe CHslDesignList* GetNative()
  {
    if (this.m_Impl == null)
      this.m_Impl = Module1.GetDesignList();
    return this.m_Impl;
  }

  public unsafe int GetCategoryType()
  {
    CHslDesignList* native = this.GetNative();
    // Returns -1 when no native list is available; GetSelectedIndex does the same.
    return native != null ? Module1.GetCategoryType(native) : -1;
  }

  public unsafe void SetCategoryType(int type)
  {
    CHslDesignList* native = this.GetNative();
    if (native == null)
      return;
    Module1.SetCategoryType(native, type);
  }

  public unsafe int GetSelectedIndex()
  {
    CHslDesignList* native = this.GetNative();
    return native != null ? Module1.GetSelectedIndex(native) : -1;
  }

  public unsafe void SetSelectedIndex(int index)
  {
    CHslDesignList* native = this.GetNative();
    if (native == null)
      return;
    Module1.SetSelectedIndex(native, index);
  }

  [return: MarshalAs(UnmanagedType.U1)]
  public unsafe bool IsCategoryChanged()
  {
    CHslDesignList* native = this.GetNative();
    // False when no native list is available.
    return native != null && Module1.IsCategoryChanged(native);
  }

  public unsafe void SetCategoryChanged([MarshalAs(UnmanagedType.U1)] bool isChanged)
  {
    CHslDesignList* native = this.GetNative();
    if (native == null)
      return;
    Module1.SetCategoryChanged(native, isChanged);
  }

  [return: MarshalAs(UnmanagedType.U1)]
  public unsafe bool IsUpdateUserCategory()
  {
    CHslDesignList* native = this.GetNative();
    return native != null && Module1.IsUpdateUserCategory(native);
  }

  public unsafe void ResetUpdateUserCategory()
  {
    CHslDesignList* native = this.GetNative();
    if (native == null)
      return;
    // Does nothing without a native list.
    Module1.ResetUpdateUserCategory(native);
  }

  /// <summary>
  /// Both branches only clear m_Impl; this class releases no native memory.
  /// </summary>
  [HandleProcessCorruptedStateExceptions]
  protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
  {
    if (disposing)
    {
      this.m_Impl = null;
    }
    else
    {
      this.m_Impl = null;
    }
  }

  public void Dispose()
  {
    this.Dispose(true);
    GC.SuppressFinalize(this);
  }
}


public partial class HslDrawTemplateMgr : IDisposable
{
  /// <summary>
  /// Owned native template manager; it starts null and is freed by ReleaseNative.
  /// </summary>
  private unsafe CHslDrawTemplateMgr* m_Native;

  public unsafe HslDrawTemplateMgr() => this.m_Native = null;

  private unsafe void ReleaseNative()
  {
    CHslDrawTemplateMgr* pNative = this.m_Native;
    if (pNative == null)
      return;
    // Cast to CHslCommonTemplateMgr for the cleanup call. The object is then deleted and the field
    // cleared, so later calls return early.
    Module1.Destruct((CHslCommonTemplateMgr*)pNative);
    Module1.delete(pNative);
    this.m_Native = null;
  }

  private void Destruct()
  {
    this.ReleaseNative();
  }

  /// <summary>
  /// Creates the owned native manager on first use.
  /// </summary>
  private unsafe CHslDrawTemplateMgr* GetNative()
  {
    if (this.m_Native == null)
      this.m_Native = Module1.NewDrawTemplateMgr();
    return this.m_Native;
  }

  /// <summary>
  /// True only when the native call returns exactly 1; any other result, such as 0 or 2, gives
  /// false.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  public unsafe bool LoadDownloadContents() => Module1.LoadDownloadContents((CHslCommonTemplateMgr*)this.GetNative()) == 1;

  /// <summary>
  /// Both paths call ReleaseNative because there is no managed state to drop.
  /// </summary>
  [HandleProcessCorruptedStateExceptions]
  protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
  {
    if (disposing)
    {
      this.ReleaseNative();
    }
    else
    {
      this.ReleaseNative();
    }
  }

  public void Dispose()
  {
    this.Dispose(true);
    GC.SuppressFinalize(this);
  }
}

public class HslEnableUtilHelper
{
}

/// <summary>
/// Pairs a native presenter frame with an owned native site proxy and a managed site interface.
/// </summary>
public class HslPresenterProxy : IDisposable
{
  private unsafe CHslFramePresentator* m_Native;
  private IHslPresenterSiteCli m_Site;
  /// <summary>
  /// Native site proxy owned by this object and torn down by FreeUnManagedResource.
  /// </summary>
  private unsafe HslPresenterSiteProxy* m_NativeSite;
  private HslFrameProxy m_Frame;

  public unsafe HslPresenterProxy()
  {
    this.m_Native = null;
    this.m_Site = null;
    this.m_NativeSite = null;
  }

  private void Destruct()
  {
    this.m_Site = null;
    this.ReleaseNative();
  }

  private unsafe void ReleaseNative()
  {
    // The site proxy is freed before the presenter is released. It is freed even when m_Native is
    // already null.
    this.FreeUnManagedResource();
    CHslFramePresentator* native = this.m_Native;
    if (native == null)
      return;
    Module1.Destruct(native, 0);
    // Cleared after the Module1 call, so repeated calls do nothing.
    this.m_Native = null;
  }

  public unsafe CHslFramePresentator* GetNativePresenter() => this.m_Native;

  /// <summary>
  /// Attaches an engine object without releasing any earlier one. ReleaseNative later passes
  /// whichever pointer is current to Module1.Destruct.
  /// </summary>
  public unsafe void InitNative(CHslFramePresentator* native) => this.m_Native = native;

  public IHslPresenterSiteCli GetPresenterSite() => this.m_Site;

  /// <summary>
  /// Keeps the site, wraps it in a new native site proxy and hands that to the presenter.
  /// </summary>
  public unsafe void SetPresenterSite(IHslPresenterSiteCli site)
  {
    this.FreeUnManagedResource();
    this.m_Site = site;
    this.m_NativeSite = Module1.NewSiteProxy<HslPresenterSiteProxy>();
    Module1.BindPresenterSiteClient((PresenterSiteHandle*)((byte*)this.m_NativeSite + 4), site);
    if (this.m_Native != null)
      this.m_Native->SetSite(this.m_NativeSite);
  }

  /// <summary>
  /// Only drops the managed site; native objects are untouched.
  /// </summary>
  public void FreeManagedResource() => this.m_Site = null;

  /// <summary>
  /// Runs Module1.Destruct on the site proxy, deletes it and clears the field. A null field returns at
  /// once, so the method can be called more than once.
  /// </summary>
  public unsafe void FreeUnManagedResource()
  {
    HslPresenterSiteProxy* pNativeSite = this.m_NativeSite;
    if (pNativeSite == null)
      return;
    Module1.Destruct(pNativeSite);
    Module1.delete(pNativeSite);
    this.m_NativeSite = null;
  }

  /// <summary>
  /// Explicit disposal also drops the managed site, while finalization only releases the native
  /// objects.
  /// </summary>
  [HandleProcessCorruptedStateExceptions]
  protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
  {
    if (disposing)
    {
      this.Destruct();
    }
    else
    {
      this.ReleaseNative();
    }
  }

  public void Dispose()
  {
    this.Dispose(true);
    GC.SuppressFinalize(this);
  }
}

/// <summary>
/// Same lifecycle as HslPresenterProxy, built around the slide show control manager, plus queries
/// and event forwarding.
/// </summary>
public class HslShowControlManagerProxy : IDisposable
{
  private unsafe CHslShowControlManager* m_Native;
  private IHslShowControlManagerSiteCli m_Site;
  private unsafe HslShowControlManagerSiteProxy* m_NativeSite;
  private HslFrameProxy m_Frame;

  public unsafe HslShowControlManagerProxy()
  {
    this.m_Native = null;
    this.m_Site = null;
    this.m_NativeSite = null;
  }

  private void Destruct()
  {
    this.m_Site = null;
    this.ReleaseNative();
  }

  private unsafe void ReleaseNative()
  {
    // Frees the site proxy first, then passes the manager to Module1.Destruct; both fields end
    // null.
    this.FreeUnManagedResource();
    CHslShowControlManager* native = this.m_Native;
    if (native == null)
      return;
    Module1.Destruct(native, 0);
    this.m_Native = null;
  }

  public unsafe CHslShowControlManager* GetNativeShowControlManager() => this.m_Native;
  public unsafe void InitNative(CHslShowControlManager* native) => this.m_Native = native;
  public IHslShowControlManagerSiteCli GetShowControlManagerSite() => this.m_Site;

  public unsafe void SetShowControlManagerSite(IHslShowControlManagerSiteCli site)
  {
    this.FreeUnManagedResource();
    this.m_Site = site;
    this.m_NativeSite = Module1.NewSiteProxy<HslShowControlManagerSiteProxy>();
    Module1.BindShowControlManagerClient((ShowControlManagerSiteHandle*)((byte*)this.m_NativeSite + 4), site);
    if (this.m_Native != null)
      this.m_Native->SetSite(this.m_NativeSite);
  }
  public void FreeManagedResource() => this.m_Site = null;

  public unsafe void FreeUnManagedResource()
  {
    HslShowControlManagerSiteProxy* pNativeSite = this.m_NativeSite;
    if (pNativeSite == null)
      return;
    Module1.Destruct(pNativeSite);
    Module1.delete(pNativeSite);
    this.m_NativeSite = null;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  public unsafe bool IsShowRunning()
  {
    CHslShowControlManager* native = this.m_Native;
    // False with no native manager, so a detached proxy reports that no show is running.
    return native != null && Module1.IsShowRunning(native);
  }

  /// <summary>
  /// This query and the index queries below return 0 without a native manager. That is the same
  /// value a real first index would have.
  /// </summary>
  public unsafe int GetPageCount()
  {
    CHslShowControlManager* native = this.m_Native;
    return native != null ? Module1.GetPageCount(native) : 0;
  }

  public unsafe int GetViewSize([MarshalAs(UnmanagedType.U1)] bool isWidth)
  {
    CHslShowControlManager* native = this.m_Native;
    // The flag is passed unchanged to Module1.GetViewSize.
    return native != null ? Module1.GetViewSize(native, isWidth) : 0;
  }

  public unsafe int GetWorkingPageIndex()
  {
    CHslShowControlManager* native = this.m_Native;
    return native != null ? Module1.GetWorkingPageIndex(native) : 0;
  }

  public unsafe int GetShowBeginIndex()
  {
    CHslShowControlManager* native = this.m_Native;
    return native != null ? Module1.GetShowBeginIndex(native) : 0;
  }

  /// <summary>
  /// The event type and coordinates are forwarded unchanged. With no native manager the event is
  /// dropped.
  /// </summary>
  public unsafe void DispatchEvent(int eventType, int x, int y)
  {
    CHslShowControlManager* native = this.m_Native;
    if (native == null)
      return;
    Module1.DispatchEvent(native, eventType, x, y);
  }

  [HandleProcessCorruptedStateExceptions]
  protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
  {
    if (disposing)
    {
      this.Destruct();
    }
    else
    {
      this.ReleaseNative();
    }
  }

  public void Dispose()
  {
    this.Dispose(true);
    GC.SuppressFinalize(this);
  }
}

/// <summary>
/// Show preview frame proxy that also acts as an IHslUpdateThumbnailSiteCli. Its virtual queries
/// answer from the native frame when one is attached and return fixed defaults otherwise.
/// </summary>
public class HslShowPreviewProxy : IHslUpdateThumbnailSiteCli, IDisposable
{
  private unsafe CHslShowPagePreviewFrame* m_Native;
  private IHslShowPreviewSiteCli m_Site;
  private unsafe HslShowPreviewSiteProxy* m_NativeSite;
  private HslFrameProxy m_Frame;

  public unsafe HslShowPreviewProxy()
  {
    this.m_Native = null;
    this.m_Site = null;
    this.m_NativeSite = null;
  }

  private void Destruct()
  {
    this.m_Site = null;
    this.ReleaseNative();
  }

  private unsafe void ReleaseNative()
  {
    // Destructs the site proxy first, then the preview frame, and clears it.
    this.FreeUnManagedResource();
    CHslShowPagePreviewFrame* native = this.m_Native;
    if (native == null)
      return;
    Module1.Destruct(native, 0);
    this.m_Native = null;
  }

  /// <summary>
  /// Virtual default of -1; the empty strings and false below are also defaults that a subclass can
  /// override.
  /// </summary>
  public virtual int GetMasterPageIndex(string pageGuid) => -1;

  /// <summary>
  /// This query, like the hidden-slide and animation queries, passes the page index to the native
  /// frame. Each reports false when no frame is attached.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  public virtual unsafe bool IsDelayLoad(int pageIndex)
  {
    CHslShowPagePreviewFrame* native = this.m_Native;
    return native != null && Module1.IsDelayLoad(native, pageIndex);
  }

  [return: MarshalAs(UnmanagedType.U1)]
  public virtual unsafe bool IsHideSlide(int pageIndex)
  {
    CHslShowPagePreviewFrame* native = this.m_Native;
    return native != null && Module1.IsHideSlide(native, pageIndex);
  }

  [return: MarshalAs(UnmanagedType.U1)]
  public virtual unsafe bool IsAnimationTransition(int pageIndex)
  {
    CHslShowPagePreviewFrame* native = this.m_Native;
    return native != null && Module1.IsAnimationTransition(native, pageIndex);
  }

  public virtual string GetAutoTransitionTime(int pageIndex) => "";

  public virtual string GetThumbnailImagePath(int pageIndex) => "";

  [return: MarshalAs(UnmanagedType.U1)]
  public virtual bool IsPreserveMaster(int pageIndex) => false;

  public virtual int GetPageIndex(string pageGuid) => -1;

  public virtual string GetThumbnailTooltip(int pageIndex) => "";

  public virtual IntPtr GetThumbnailImage(int pageIndex, ValueType size) => IntPtr.Zero;

  public virtual IntPtr GetThumbnailImage(int pageIndex) => IntPtr.Zero;

  public virtual IntPtr GetCacheThumbnailImage(int pageIndex) => IntPtr.Zero;

  public unsafe CHslShowPagePreviewFrame* GetNativeShowPreview() => this.m_Native;

  public unsafe void InitNative(CHslShowPagePreviewFrame* native) => this.m_Native = native;
  public IHslShowPreviewSiteCli GetShowPreviewSite() => this.m_Site;

  public unsafe void SetShowPreviewSite(IHslShowPreviewSiteCli site)
  {
    this.FreeUnManagedResource();
    this.m_Site = site;
    this.m_NativeSite = Module1.NewSiteProxy<HslShowPreviewSiteProxy>();
    Module1.BindShowPreviewClient((ShowPreviewSiteHandle*)((byte*)this.m_NativeSite + 4), site);
    if (this.m_Native != null)
      this.m_Native->SetSite(this.m_NativeSite);
  }
  public void FreeManagedResource() => this.m_Site = null;

  public unsafe void FreeUnManagedResource()
  {
    HslShowPreviewSiteProxy* pNativeSite = this.m_NativeSite;
    if (pNativeSite == null)
      return;
    Module1.Destruct(pNativeSite);
    Module1.delete(pNativeSite);
    this.m_NativeSite = null;
  }

  public unsafe int GetPageCount()
  {
    CHslShowPagePreviewFrame* native = this.m_Native;
    // Zero pages when no frame is attached.
    return native != null ? Module1.GetPageCount(native) : 0;
  }

  public unsafe int GetCurrentPageIndex()
  {
    CHslShowPagePreviewFrame* native = this.m_Native;
    // Unlike GetPageCount, this returns -1 rather than 0 when no frame is attached, so 0 remains a
    // real page index.
    return native != null ? Module1.GetCurrentPageIndex(native) : -1;
  }

  public unsafe void SetUIFixedClick([MarshalAs(UnmanagedType.U1)] bool bFixed)
  {
    CHslShowPagePreviewFrame* native = this.m_Native;
    if (native == null)
      return;
    // The flag is forwarded to Module1.SetUIFixedClick; it is ignored when no frame is attached.
    Module1.SetUIFixedClick(native, bFixed);
  }

  [HandleProcessCorruptedStateExceptions]
  protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
  {
    if (disposing)
    {
      this.Destruct();
    }
    else
    {
      this.ReleaseNative();
    }
  }

  public void Dispose()
  {
    this.Dispose(true);
    GC.SuppressFinalize(this);
  }
}

public partial class HslTextFontHelper : IDisposable
{
  /// <summary>
  /// Native helper pointer and a managed marker; ReleaseNative handles the native side.
  /// </summary>
  private unsafe CHslTextFontHelper* m_NativeTextFontHelper;
  private HslMarker m_Marker;

  /// <summary>
  /// Releases the native helper; later calls find it null.
  /// </summary>
  private unsafe void ReleaseNative()
  {
    if (this.m_NativeTextFontHelper == null)
      return;
    Module1.delete(this.m_NativeTextFontHelper);
    this.m_NativeTextFontHelper = null;
  }

  private void Destruct()
  {
    // Drops the marker reference before calling ReleaseNative.
    this.m_Marker = null;
    this.ReleaseNative();
  }

  /// <summary>
  /// Explicit disposal drops the marker and calls ReleaseNative, while finalization calls it only.
  /// </summary>
  [HandleProcessCorruptedStateExceptions]
  protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
  {
    if (disposing)
    {
      this.Destruct();
    }
    else
    {
      this.ReleaseNative();
    }
  }

  public void Dispose()
  {
    this.Dispose(true);
    GC.SuppressFinalize(this);
  }
}

/// <summary>
/// Owns the native workspace manager passed to the constructor and an optional native UI site. Each
/// getter wraps its result in a new HslWSItem.
/// </summary>
public class HslWorkspaceManager : IDisposable
{
  private unsafe CHslWorkspaceManager* m_Native;
  private unsafe CHslWorkspaceUISite* m_NativeSite;
  private IHslWorkspaceSite m_Site;

  public unsafe HslWorkspaceManager(CHslWorkspaceManager* native)
  {
    this.m_Native = native;
    this.m_NativeSite = null;
    this.m_Site = null;
  }

  private void Destruct()
  {
    this.m_Site = null;
    this.ReleaseNative();
  }

  private unsafe void ReleaseNative()
  {
    // Destructs the manager, then destructs and deletes the UI site. Each is
    // checked for null separately, so a missing manager does not stop the site from being freed.
    CHslWorkspaceManager* manager = this.m_Native;
    if (manager != null)
    {
      Module1.Destruct(manager, 0);
      this.m_Native = null;
    }
    CHslWorkspaceUISite* site = this.m_NativeSite;
    if (site == null)
      return;
    Module1.Destruct(site);
    Module1.delete(site);
    this.m_NativeSite = null;
  }

  /// <summary>
  /// Keeps the site, wraps it in a new native UI site and hands that to the workspace manager.
  /// </summary>
  public unsafe void SetWorkspaceSite(IHslWorkspaceSite site)
  {
    CHslWorkspaceUISite* previous = this.m_NativeSite;
    if (previous != null)
    {
      Module1.Destruct(previous);
      Module1.delete(previous);
    }
    this.m_Site = site;
    this.m_NativeSite = Module1.NewSiteProxy<CHslWorkspaceUISite>();
    Module1.SetWorkspaceSiteHandle((WorkspaceSiteHandle*)((byte*)this.m_NativeSite + 4), site);
    if (this.m_Native != null)
      this.m_Native->SetSite(this.m_NativeSite);
  }

  public unsafe HslWSItem GetTransitionBase()
  {
    CHslWorkspaceManager* native = this.m_Native;
    // A new HslWSItem is created on every call. Null is returned only when no manager is attached;
    // a null result from the native call is still wrapped.
    return native != null ? new HslWSItem(Module1.GetTransitionBase(native)) : (HslWSItem) null;
  }

  public unsafe HslWSItem GetAnimationBase()
  {
    CHslWorkspaceManager* native = this.m_Native;
    return native != null ? new HslWSItem(Module1.GetAnimationBase(native)) : (HslWSItem) null;
  }

  public unsafe HslWSItem GetUserCatalog()
  {
    CHslWorkspaceManager* native = this.m_Native;
    return native != null ? new HslWSItem(Module1.GetUserCatalog(native)) : (HslWSItem) null;
  }

  public unsafe HslWSItem GetSelectObjectBase()
  {
    CHslWorkspaceManager* native = this.m_Native;
    return native != null ? new HslWSItem(Module1.GetSelectObjectBase(native)) : (HslWSItem) null;
  }

  [HandleProcessCorruptedStateExceptions]
  protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
  {
    if (disposing)
    {
      this.Destruct();
    }
    else
    {
      this.ReleaseNative();
    }
  }

  public void Dispose()
  {
    this.Dispose(true);
    GC.SuppressFinalize(this);
  }
}

/// <summary>
/// One item of the workspace manager, over its native object.
/// </summary>
public class HslWSItem
{
  internal unsafe void* m_Native;

  internal unsafe HslWSItem(void* native) => this.m_Native = native;
}

/// <summary>
/// Holds no native pointer. Each call reaches the image manager through the frame proxy, so it
/// always uses whatever native frame the proxy has at that moment.
/// </summary>
public class HslUIImageManager : IDisposable
{
  private HslFrameProxy m_Frame;

  public HslUIImageManager(HslFrameProxy frame) => this.m_Frame = frame;

  private void Destruct()
  {
    this.m_Frame = null;
  }

  private void ReleaseNative()
  {
  }

  /// <summary>
  /// Returns the native HBITMAP as an IntPtr. IntPtr.Zero comes back when no image manager is
  /// reachable or the native call yields no bitmap.
  /// </summary>
  public unsafe IntPtr GetPageThumbnail(
    int pageIndex,
    int width,
    int height,
    [MarshalAs(UnmanagedType.U1)] bool isFrame)
  {
    CHslUIImageManager* native = this.GetNative();
    if (native == null)
      return IntPtr.Zero;
    HBITMAP__* pageThumbnail = Module1.GetPageThumbnail(native, pageIndex, width, height, isFrame);
    return pageThumbnail == null ? IntPtr.Zero : new IntPtr((void*)pageThumbnail);
  }

  public unsafe IntPtr GetHeaderFooterThumbnail(
    int activeIndex,
    int width,
    int height,
    [MarshalAs(UnmanagedType.U1)] bool isHeader,
    [MarshalAs(UnmanagedType.U1)] bool isFooter,
    [MarshalAs(UnmanagedType.U1)] bool isSlideNum,
    [MarshalAs(UnmanagedType.U1)] bool dateTime)
  {
    CHslUIImageManager* native = this.GetNative();
    if (native == null)
      return IntPtr.Zero;
    // The four flags are passed to Module1.GetHeaderFooterThumbnail unchanged and in order.
    HBITMAP__* hbitmap = Module1.GetHeaderFooterThumbnail(native, activeIndex, width, height, isHeader, isFooter, isSlideNum, dateTime);
    return hbitmap == null ? IntPtr.Zero : new IntPtr((void*)hbitmap);
  }

  public unsafe IntPtr GetBulletImagePtr(int width, int height)
  {
    CHslUIImageManager* native = this.GetNative();
    if (native == null)
      return IntPtr.Zero;
    HBITMAP__* bulletImagePtr = Module1.GetBulletImage(native, width, height);
    return bulletImagePtr == null ? IntPtr.Zero : new IntPtr((void*)bulletImagePtr);
  }

  /// <summary>
  /// Null when the frame proxy is missing or has no native frame; otherwise Module1.GetImageManager
  /// supplies the manager from that frame.
  /// </summary>
  private unsafe CHslUIImageManager* GetNative()
  {
    CHslFrame* nativeFrame;
    if (this.m_Frame == null || (nativeFrame = this.m_Frame.GetNativeFrame()) == null)
      return null;
    return Module1.GetImageManager(nativeFrame);
  }

  /// <summary>
  /// Explicit disposal drops the frame reference; ReleaseNative has nothing to free.
  /// </summary>
  [HandleProcessCorruptedStateExceptions]
  protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
  {
    if (disposing)
    {
      this.Destruct();
    }
    else
    {
      this.ReleaseNative();
    }
  }

  public void Dispose()
  {
    this.Dispose(true);
    GC.SuppressFinalize(this);
  }
}
