/*
 * Wraps a native CHslFrame pointer and forwards frame operations to native Module1 calls. Most
 * methods skip the call, or return false or -1, while no frame is set. The pointer starts null and
 * only InitNative supplies it, so create, document and layout calls do real work only after
 * InitNative. Create methods wrap each new native object in a fresh managed proxy, while the
 * matching Destroy methods take no argument and act through the frame. Some helpers are built in
 * the constructor and the workspace manager on first request. Dispose(true) disposes the helpers
 * it holds and drops the site and app references.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace HslAppModule
{
    public partial class HslFrameProxy : IDisposable
    {
        /// <summary>
        /// Native frame every forwarding call uses; null until InitNative, and the null-checked
        /// methods fall back while it is null.
        /// </summary>
        unsafe private CHslFrame* m_Native;
        
        /// <summary>
        /// Returned as is by GetFrameSite; the constructor leaves it null and disposal clears it
        /// again.
        /// </summary>
        private IHslFrameSiteCli m_Site;
        
        unsafe private HslFrameSiteProxy* m_NativeSite;
        
        private HslAppProxy m_App;
        
        /// <summary>
        /// Left null by the constructor, so GetTextFontHelper can return null and callers must
        /// allow for that.
        /// </summary>
        private HslTextFontHelper m_HslTextFontHelper;

        private HslTranslateManager m_HslTranslateManager;
		
        /// <summary>
        /// Null from construction, so GetMarker can return null; disposal disposes it only if it
        /// was set.
        /// </summary>
        private HslMarker m_Marker;
		
        /// <summary>
        /// Built on the first GetWorkspaceManager call and cached until disposal.
        /// </summary>
        private HslWorkspaceManager m_WorkspaceManager;
		
        private HslUIImageManager m_UIImageManager;
		
        private HslUIHelper m_UIHelper;

        /// <summary>
        /// Starts null; SetCommCtrlSite forwards a site to it only when it exists, and disposal
        /// disposes it.
        /// </summary>
        private HncOfficeModule.CommCtrlProxy m_CommCtrl;

        private HncOfficeModule.ICommCtrlSiteCli m_CommCtrlSite;

        /// <summary>
        /// Only the translate manager, image manager and UI helper are built here, each given this
        /// proxy; the native frame is not known yet.
        /// </summary>
        public unsafe HslFrameProxy(HslAppProxy app)
        {
            m_Native = null;
            m_Site = null;
            m_NativeSite = null;
            m_App = app;
            m_HslTextFontHelper = null;
            m_HslTranslateManager = new HslTranslateManager(this);
            m_Marker = null;
            m_WorkspaceManager = null;
            m_UIImageManager = new HslUIImageManager(this);
            m_UIHelper = new HslUIHelper(this);
            m_CommCtrl = null;
            m_CommCtrlSite = null;
        }
        
        private void ReleaseAllResources()
        {
            FreeManagedResource();
            FreeUnManagedResource();
        }

        private void ReleaseUnmanagedResources()
        {
            FreeUnManagedResource();
        }

        public IHslFrameSiteCli GetFrameSite()
        {
            return m_Site;
        }

        /// <summary>
        /// Keeps the site, wraps it in a new native frame site proxy and hands that to the frame.
        /// </summary>
        public unsafe void SetFrameSite(IHslFrameSiteCli site)
        {
            FreeUnManagedResource();
            m_Site = site;
            m_NativeSite = Module1.NewSiteProxy<HslFrameSiteProxy>();
            Module1.BindFrameSiteClient((FrameSiteHandle*)((byte*)m_NativeSite + 4), site);
            if (m_Native != null)
            {
                m_Native->SetSite(m_NativeSite);
            }
        }

        /// <summary>
        /// Takes the site proxy back from the frame and frees it; a second call does nothing.
        /// </summary>
        private unsafe void FreeUnManagedResource()
        {
            HslFrameSiteProxy* nativeSite = m_NativeSite;
            if (nativeSite == null)
            {
                return;
            }
            if (m_Native != null)
            {
                m_Native->SetSite(null);
            }
            Module1.FreeFrameSiteHandle((FrameSiteHandle*)((byte*)nativeSite + 4));
            Module1.delete(nativeSite);
            m_NativeSite = null;
        }
        
        public unsafe CHslFrame* GetNativeFrame()
        {
            return m_Native;
        }
        
        public unsafe void InitNative(CHslFrame* native)
        {
            m_Native = native;
        }
        
        /// <summary>
        /// Uses fixed arguments and never touches the native frame, so it works before InitNative.
        /// </summary>
        public unsafe void ResultHImm()
        {
            Module1.HimControl(0, 5128u, 67584u, 0);
        }
        
        /// <summary>
        /// Passes m_Native without a null check, so it must follow InitNative; the new proxy is
        /// initialised with whatever pointer CreateShowPreview returns.
        /// </summary>
        public unsafe HslShowPreviewProxy CreateNativeShowPreview([MarshalAs(UnmanagedType.U1)] bool isRTL)
        {
            CHslShowPagePreviewFrame* nativePreview = Module1.CreateShowPreview(m_Native, isRTL);
            HslShowPreviewProxy preview = new HslShowPreviewProxy();
            preview.InitNative(nativePreview);
            return preview;
        }

        /// <summary>
        /// Takes no proxy argument; the native call works through the frame alone and is skipped
        /// when no frame is set.
        /// </summary>
        public unsafe void DestroyShowPreview()
        {
            if (m_Native != null)
            {
                Module1.DestroyShowPreview(m_Native);
            }
        }

        /// <summary>
        /// Same pattern as CreateNativeShowPreview: no frame check, and the proxy wraps whatever
        /// CreatePresentator returns.
        /// </summary>
        public unsafe HslPresenterProxy CreateNativePresentator()
        {
            CHslFramePresentator* nativePresentator = Module1.CreatePresentator(m_Native);
            HslPresenterProxy presenter = new HslPresenterProxy();
            presenter.InitNative(nativePresentator);
            return presenter;
        }

        public unsafe void DestroyPresentator()
        {
            if (m_Native != null)
            {
                Module1.DestroyPresentator(m_Native);
            }
        }

        /// <summary>
        /// Same pattern again: requires InitNative first and wraps the pointer CreateShowControlManager
        /// returns without checking it.
        /// </summary>
        public unsafe HslShowControlManagerProxy CreateNativeShowControlManager()
        {
            CHslShowControlManager* nativeManager = Module1.CreateShowControlManager(m_Native);
            HslShowControlManagerProxy manager = new HslShowControlManagerProxy();
            manager.InitNative(nativeManager);
            return manager;
        }

        public unsafe void DestroyShowControlManager()
        {
            if (m_Native != null)
            {
                Module1.DestroyShowControlManager(m_Native);
            }
        }
        
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsSlideHide(int pageIndex)
        {
            if (m_Native != null)
            {
                return Module1.IsSlideHide(m_Native, pageIndex);
            }
            return false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsFocusCommentView()
        {
            if (m_Native == null) return false;

            bool isFocused;
            // Turns the native integer into bool: zero gives false and any other value gives true,
            // so a result of 2 also means focused.
            if (Module1.IsFocusCommentView(m_Native) == 0) isFocused = false;
            else isFocused = true;

            return isFocused;
        }

        public unsafe int NewDocument()
        {
            // -1 means no frame was set; otherwise the native result is passed through unchanged.
            if (m_Native == null) return -1;

            return Module1.NewDocument(m_Native);
        }

        public unsafe int NewDocumentDramezaTheme()
        {
            // Uses the same -1 result for a missing frame as NewDocument.
            if (m_Native == null) return -1;

            return Module1.NewDocumentDramezaTheme(m_Native);
        }

        public unsafe void CloseDocument()
        {
            if (m_Native != null)
            {
                Module1.CloseDocument(m_Native);
            }
        }
        
        public unsafe void SetWindowHandle(IntPtr handle)
        {
            if (m_Native != null)
            {
                // The IntPtr is passed as a raw HWND pointer, so IntPtr.Zero reaches the native
                // call as a null window.
                Module1.SetWindowHandle(m_Native, (HWND__*)handle.ToPointer());
            }
        }
        
        public unsafe void SetLoaded([MarshalAs(UnmanagedType.U1)] bool isLoaded)
        {
            if (m_Native != null)
            {
                Module1.SetLoaded(m_Native, isLoaded);
            }
        }

        public unsafe void UpdatePresenterLayout()
        {
            if (m_Native != null)
            {
                Module1.UpdatePresenterLayout(m_Native);
            }
        }

        public unsafe void OnIdle()
        {
            if (m_Native != null)
            {
                Module1.OnIdle(m_Native);
            }
        }

        public unsafe IntPtr ExcuteRunShow(int showMode, IntPtr hParent, int nTitleBarSize)
        {
            // IntPtr.Zero is returned both when no frame is set and when the native call gives
            // back no window; only a non-null HWND is wrapped.
            IntPtr result = IntPtr.Zero;
            if (m_Native != null)
            {
                HWND__* hReturnedWnd = Module1.RunShow(m_Native, (HWND__*)hParent.ToPointer(), showMode, nTitleBarSize);
                if (hReturnedWnd != null)
                {
                    IntPtr returnedHandle = new IntPtr(hReturnedWnd);
                    result = returnedHandle;
                }
            }
            return result;
        }

        public HslUIHelper GetUIHelper()
        {
            return m_UIHelper;
        }
        
        public HslUIImageManager GetUIImageManager()
        {
            return m_UIImageManager;
        }
        
        public HslMarker GetMarker()
        {
            return m_Marker;
        }
        
        public unsafe HslWorkspaceManager GetWorkspaceManager()
        {
            // m_Native is passed without a check here, so the first call must come after
            // InitNative; later calls return the cached wrapper.
            if (m_WorkspaceManager == null)
            {
                CHslWorkspaceManager* nativeWorkspaceManager = Module1.GetWorkspaceManager(m_Native);
                m_WorkspaceManager = new HslWorkspaceManager(nativeWorkspaceManager);
            }
            return m_WorkspaceManager;
        }
        
        public HslTextFontHelper GetTextFontHelper()
        {
            return m_HslTextFontHelper;
        }

        public HslTranslateManager GetTranslateManager()
        {
            return m_HslTranslateManager;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool GetNormalViewProperty(HncParameterSetModule.HncParameterSet set)
        {
            if (m_Native == null) return false;

            // The layout manager is looked up again on every call. A missing frame or layout
            // manager gives false before set is touched; past those checks, a null set throws when
            // GetNative is called.
            CHslLayoutManager* layoutManager = Module1.GetLayoutManager(m_Native);
            if (layoutManager == null) return false;
            CHncParameterSet* param = (CHncParameterSet*)set.GetNative();

            return Module1.GetNormalViewProperty(layoutManager, param);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool SetNormalViewProperty(HncParameterSetModule.HncParameterSet set)
        {
            if (m_Native == null) return false;

            // Same lookup and fallbacks as GetNormalViewProperty, but hands the parameter set to
            // SetNormalViewProperty.
            CHslLayoutManager* layoutManager = Module1.GetLayoutManager(m_Native);
            if (layoutManager == null) return false;
            CHncParameterSet* param = (CHncParameterSet*)set.GetNative();

            return Module1.SetNormalViewProperty(layoutManager, param);
        }

        public unsafe int GetShortCutMode()
        {
            // -1 means no frame was set.
            if (m_Native == null) return -1;

            return Module1.GetShortCutMode(m_Native);
        }

        public void SetCommCtrlSite(HncOfficeModule.ICommCtrlSiteCli commCtrlSite)
        {
            // The site is kept even when no CommCtrlProxy exists yet, and it is forwarded right
            // away only when one does.
            m_CommCtrlSite = commCtrlSite;

            if (m_CommCtrl != null)
            {
                m_CommCtrl.SetUISite(commCtrlSite);
            }
        }

        public unsafe void ChangedTheme()
        {
            if (m_Native != null)
            {
                Module1.ChangedTheme(m_Native);
            }
        }

        public unsafe void CreateFontList()
        {
            // Uses neither the frame nor this instance's fields, so it can run before InitNative.
            Module1.CreateFontList((CHslTextFontNames*)Module1.GetTextFontNames());
        }
        
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsAvailableInsertObject()
        {
            if (m_Native == null) return false;
            return Module1.IsAvailableInsertObject(m_Native);
        }
        
        public unsafe void UpdateChangedSize()
        {
            if (m_Native != null)
            {
                Module1.UpdateChangedSize(m_Native);
            }
        }

        public unsafe void UpdateChangedPosition()
        {
            if (m_Native != null)
            {
                Module1.UpdateChangedPosition(m_Native);
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool RegisterStartPluginActionModule()
        {
            // False also covers a missing frame, so false does not always mean the native
            // registration refused.
            if (m_Native == null) return false;
            return Module1.RegisterStartPluginActionModule(m_Native);
        }
        
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool RegisterStartPluginWorkspaceModule()
        {
            // False also covers a missing frame here.
            if (m_Native == null) return false;
            return Module1.RegisterStartPluginWorkspaceModule(m_Native);
        }

        public unsafe void OnMenuTabChanged()
        {
            if (m_Native != null)
            {
                Module1.OnMenuTabChanged(m_Native);
            }
        }

        public unsafe void OnAnimationWorkspaceVisibleChanged()
        {
            if (m_Native != null)
            {
                Module1.OnAnimationWorkspaceVisibleChanged(m_Native);
            }
        }

        private void FreeManagedResource()
        {
            // Each helper is copied to a local, disposed and then its field cleared, so a second
            // call finds nulls and does nothing more.
            HslMarker marker = m_Marker;
            if (marker != null)
            {
                ((IDisposable)marker).Dispose();
                m_Marker = null;
            }
            HslWorkspaceManager workspaceManager = m_WorkspaceManager;
            if (workspaceManager != null)
            {
                ((IDisposable)workspaceManager).Dispose();
                m_WorkspaceManager = null;
            }
            HslUIImageManager imageManager = m_UIImageManager;
            if (imageManager != null)
            {
                ((IDisposable)imageManager).Dispose();
                m_UIImageManager = null;
            }
            HslTranslateManager translateManager = m_HslTranslateManager;
            if (translateManager != null)
            {
                ((IDisposable)translateManager).Dispose();
                m_HslTranslateManager = null;
            }
            HslUIHelper uiHelper = m_UIHelper;
            if (uiHelper != null)
            {
                ((IDisposable)uiHelper).Dispose();
                m_UIHelper = null;
            }
            // The site and app references are only dropped here, never disposed.
            m_Site = null;
            m_App = null;
            HncOfficeModule.CommCtrlProxy commCtrl = m_CommCtrl;
            if (commCtrl != null)
            {
                ((IDisposable)commCtrl).Dispose();
                m_CommCtrl = null;
            }

            m_CommCtrlSite = null;
        }
        
        /// <summary>
        /// With disposing true, managed helpers are released as well as unmanaged state. With
        /// false, only the unmanaged part runs, because other managed objects may already be gone
        /// during finalization.
        /// </summary>
        [HandleProcessCorruptedStateExceptions()]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                ReleaseAllResources();
            }
            else
            {
                ReleaseUnmanagedResources();
            }
        }
        
        public void Dispose()
        {
            // Finalization is suppressed because everything has already been released.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
