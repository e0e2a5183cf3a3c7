/*
 * The UI view's handle on a native frame app view. It creates the native site proxies through
 * which the engine reaches the view (view site, scroll site, view update, zoom site, ruler update
 * and smart tag), creates the native view with them, and frees them when disposed.
 */
using System;
using System.Runtime.ExceptionServices;
using HslAppModule;

/// <summary>The style of a frame app view, passed to the engine unchanged.</summary>
internal enum HslViewStyle { }

namespace HslAppModule
{
    /// <summary>
    /// Owns the native view and six native site proxies that connect the engine's view to the UI's
    /// view callbacks. Disposal frees all of them, and a second disposal returns early because
    /// m_NativeViewSite is then null.
    /// </summary>
    public class HslAppViewProxy : IDisposable
    {
        private HslFrameProxy m_Frame;
        private unsafe CHslFrameAppView* m_NativeView;
        /// <summary>
        /// This proxy has two handle slots. Offset 4 refers back to this managed proxy and offset 8
        /// to the UI view site.
        /// </summary>
        private unsafe HslAppViewSite* m_NativeViewSite;
        private unsafe HslViewScrollSiteProxy* m_NativeViewScroll;
        private unsafe CHslViewUpdate* m_NativeViewUpdate;
        private unsafe CHslViewZoomSite* m_NativeViewZoomSite;
        private unsafe CHslRulerUpdate* m_NativeRulerUpdate;
        private unsafe CHslSmartTagCtrl* m_NativeSmartTag;

        public unsafe HslAppViewProxy(HslFrameProxy frame, int viewStyle, IHslViewSiteCli viewSite, IHslViewScrollSiteCli viewScrollSite,
            IHslViewUpdateCli viewUpdate, IHslViewZoomSiteCli viewZoomSite, IHslRulerUpdateCli rulerUpdate, IHslSmartTagCtrlCli smartTag)
        {
            m_Frame = frame;
            m_NativeViewSite = Module1.NewSiteProxy<HslAppViewSite>();
            // Slot 4 is bound to this proxy rather than to a UI object, so the native side can
            // reach the managed view proxy itself.
            Module1.SetViewProxyHandle((ViewHandle*)((byte*)m_NativeViewSite + 4), this);
            // Slot 8 gets a freshly allocated GC handle before the UI view site is bound into it.
            Module1.AllocateGcHandle((HandleSlot*)((byte*)m_NativeViewSite + 8));
            Module1.SetViewSiteHandle((ViewSiteHandle*)((byte*)m_NativeViewSite + 8), viewSite);
            m_NativeViewScroll = Module1.NewSiteProxy<HslViewScrollSiteProxy>();
            Module1.SetScrollSiteHandle((ScrollSiteHandle*)((byte*)m_NativeViewScroll + 4), viewScrollSite);
            m_NativeViewUpdate = Module1.NewSiteProxy<CHslViewUpdate>();
            Module1.SetViewUpdateHandle((ViewUpdateHandle*)((byte*)m_NativeViewUpdate + 4), viewUpdate);
            m_NativeViewZoomSite = Module1.NewSiteProxy<CHslViewZoomSite>();
            Module1.SetZoomSiteHandle((ZoomSiteHandle*)((byte*)m_NativeViewZoomSite + 4), viewZoomSite);
            m_NativeRulerUpdate = Module1.NewSiteProxy<CHslRulerUpdate>();
            Module1.BindRulerUpdateClient((RulerUpdateHandle*)((byte*)m_NativeRulerUpdate + 4), rulerUpdate);
            m_NativeSmartTag = Module1.NewSiteProxy<CHslSmartTagCtrl>();
            Module1.BindSmartTagControlClient((SmartTagHandle*)((byte*)m_NativeSmartTag + 4), smartTag);
            // The native view is created only when the frame has a native frame. Otherwise
            // m_NativeView stays null, yet the site proxies still exist and the getters below
            // still return them.
            CHslFrame* nativeFrame = frame != null ? frame.GetNativeFrame() : null;
            if (nativeFrame != null)
            {
                m_NativeView = Module1.NewFrameAppView(nativeFrame);
                // The engine view is created with no parent, no rectangle, and the view site proxy
                // as its site.
                Module1.CreateFrameAppView((ViewBridge*)m_NativeView, null, (HslViewStyle)viewStyle, null, (IHslAppViewSite*)m_NativeViewSite);
            }
        }

        public HslFrameProxy GetFrame() => m_Frame;

        internal unsafe CHslFrameAppView* GetNativeView() => m_NativeView;

        /// <summary>
        /// These getters reinterpret each proxy pointer as an engine interface with no offset, so
        /// each interface starts at the proxy's first byte. The smart tag proxy also serves as the
        /// tooltip control.
        /// </summary>
        internal unsafe IHslViewScroll* GetViewScroll() => (IHslViewScroll*)m_NativeViewScroll;

        internal unsafe IHslToolTipCtrl* GetTooltipCtrl() => (IHslToolTipCtrl*)m_NativeSmartTag;

        internal unsafe IHslViewUpdate* GetViewUpdate() => (IHslViewUpdate*)m_NativeViewUpdate;

        internal unsafe IHslViewZoomSite* GetViewZoomSite() => (IHslViewZoomSite*)m_NativeViewZoomSite;

        internal unsafe IHslRulerUpdate* GetRulerUpdate() => (IHslRulerUpdate*)m_NativeRulerUpdate;

        private unsafe void ReleaseNative()
        {
            if (m_NativeViewSite == null)
                return;
            // The native view is deleted first, while the view site it was created with still
            // exists.
            Module1.delete(m_NativeView);
            m_NativeView = null;
            // Both slots of the view site proxy are freed before the proxy is deleted.
            Module1.FreeViewHandle((ViewHandle*)((byte*)m_NativeViewSite + 4));
            Module1.FreeViewSiteHandle((ViewSiteHandle*)((byte*)m_NativeViewSite + 8));
            Module1.delete(m_NativeViewSite);
            m_NativeViewSite = null;
            // The scroll proxy is closed before it is deleted.
            m_NativeViewScroll->Close();
            Module1.delete(m_NativeViewScroll);
            m_NativeViewScroll = null;
            Module1.FreeViewUpdateHandle((ViewUpdateHandle*)((byte*)m_NativeViewUpdate + 4));
            Module1.delete(m_NativeViewUpdate);
            m_NativeViewUpdate = null;
            Module1.FreeZoomSiteHandle((ZoomSiteHandle*)((byte*)m_NativeViewZoomSite + 4));
            Module1.delete(m_NativeViewZoomSite);
            m_NativeViewZoomSite = null;
            Module1.FreeRulerUpdateHandle((RulerUpdateHandle*)((byte*)m_NativeRulerUpdate + 4));
            Module1.delete(m_NativeRulerUpdate);
            m_NativeRulerUpdate = null;
            Module1.FreeSmartTagHandle((SmartTagHandle*)((byte*)m_NativeSmartTag + 4));
            Module1.delete(m_NativeSmartTag);
            m_NativeSmartTag = null;
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool disposing)
        {
            // Only an explicit Dispose drops the frame reference, but native memory is released
            // either way.
            if (disposing)
                m_Frame = null;
            ReleaseNative();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
