/*
 * Tests the slide show, show preview and presenter proxies that a frame creates, along with the
 * native-to-managed site proxies each one installs. ShowSite implements all four site interfaces,
 * logging most calls as strings and answering queries with fixed values. This lets tests check
 * both the order of callbacks and what the engine reads back. Each test uses an app with no sites
 * and one frame, and disposing the app ends it. Tests set native fields directly and read them
 * through the proxies, then dispose each proxy to clear its site before destroying the engine
 * object through the frame.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Xunit;

namespace HslAppModule.Tests
{
    internal class ShowSite : IHslShowControlManagerSiteCli, IHslShowPreviewSiteCli, IHslPresenterSiteCli, IHslViewScrollSiteCli
    {
        /// <summary>
        /// Each entry is the call name followed by its arguments separated by spaces, in call
        /// order.
        /// </summary>
        public readonly List<string> Calls = new List<string>();

        private bool Log(string call)
        {
            Calls.Add(call);
            // Returning true lets void and bool members share one helper, so every logged query
            // answers true.
            return true;
        }

        public void Notification(int state) => Log($"Notification {state}");
        public void StatusChangeNotification(int state, int data) => Log($"StatusChangeNotification {state} {data}");
        public bool IsConnectRemoteService() => Log("IsConnectRemoteService");
        public void ShowView(bool isShow) => Log($"ShowView {isShow}");
        public void SetFixed(bool isFixed) => Log($"SetFixed {isFixed}");
        public void SyncPage(int pageIndex) => Log($"SyncPage {pageIndex}");
        public bool IsShowFrame() => Log("IsShowFrame");
        /// <summary>
        /// The frame rect and scroll queries are not logged.
        /// </summary>
        public Rect GetFrameRect() => Rect.Empty;
        public void SetWindowPos(int left, int top, int width, int height) => Log($"SetWindowPos {left} {top} {width} {height}");
        public void ChangePage(int pageIndex) => Log($"ChangePage {pageIndex}");
        public void UpdateTime() => Log("UpdateTime");
        public void UpdateControl(int width) => Log($"UpdateControl {width}");
        public void UpdateZoomControl() => Log("UpdateZoomControl");
        public void SetFocusMainView() => Log("SetFocusMainView");
        public void SetScrollSize(int totalX, int totalY, int pageX, int pageY) => Log($"SetScrollSize {totalX} {totalY} {pageX} {pageY}");
        public void ResetScrollSize(int totalX, int totalY, int pageX, int pageY) => Log($"ResetScrollSize {totalX} {totalY} {pageX} {pageY}");
        public void ResetScrollPos(int index) => Log($"ResetScrollPos {index}");
        public void ResetScrollPos() => Log("ResetScrollPos");
        /// <summary>
        /// Each scroll answer depends on the bar index, so a test can tell which bar the engine
        /// asked about.
        /// </summary>
        public int GetScrollLimit(int bar) => 100 + bar;
        public bool IsEnableScrollbar(int bar) => bar == 0;
        public void SetScrollPos(int bar, int pos) => Log($"SetScrollPos {bar} {pos}");
        public int GetScrollPos(int bar) => 10 + bar;
        public bool IsVisibleScrollbar(int bar) => bar == 1;
        public int GetScrollSize(int bar) => bar == 0 ? 640 : 480;
        public bool IsAlwaysShowScrollBar(int bar) => bar == 1;
    }

    public unsafe class ShowTests : IDisposable
    {
        private readonly ShowSite m_Site = new ShowSite();
        /// <summary>
        /// The app gets no sites, since these tests use only ShowSite.
        /// </summary>
        private readonly HslAppProxy m_App = new HslAppProxy(null, null, null);
        private readonly HslFrameProxy m_Frame;

        public ShowTests() => m_Frame = m_App.CreateFrame();

        /// <summary>
        /// Only the app is disposed; the frame is not disposed separately here.
        /// </summary>
        public void Dispose() => m_App.Dispose();

        [Fact]
        public void SlideShowRunsThroughTheShowControlManager()
        {
            // Before any document or show control manager exists, running a show returns
            // IntPtr.Zero.
            Assert.Equal(IntPtr.Zero, m_Frame.ExcuteRunShow(0, IntPtr.Zero, 0));
            m_Frame.NewDocument();
            HslShowControlManagerProxy manager = m_Frame.CreateNativeShowControlManager();
            CHslShowControlManager* native = manager.GetNativeShowControlManager();
            native->m_nPageCount = 5;
            native->m_nBeginPage = 2;
            native->m_nViewWidth = 800;
            native->m_nViewHeight = 600;
            Assert.False(manager.IsShowRunning());
            // With a document and a manager in place, the show starts and returns a nonzero window
            // handle.
            IntPtr window = m_Frame.ExcuteRunShow(1, IntPtr.Zero, 20);
            Assert.NotEqual(IntPtr.Zero, window);
            Assert.True(manager.IsShowRunning());
            // Right after the start, both the working page index and the show begin index equal
            // m_nBeginPage, 2.
            Assert.Equal(new[] { 5, 800, 600, 2, 2 }, new[] { manager.GetPageCount(), manager.GetViewSize(true), manager.GetViewSize(false),
                manager.GetWorkingPageIndex(), manager.GetShowBeginIndex() });
            // DispatchEvent passes the event and coordinates unchanged to the native manager.
            manager.DispatchEvent(513, 30, 40);
            Assert.Equal(new[] { 513, 30, 40 }, new[] { native->m_nLastEvent, native->m_nLastX, native->m_nLastY });

            manager.SetShowControlManagerSite(m_Site);
            HslShowControlManagerSiteProxy* site = native->m_pSite;
            Module1.ForwardNotification(site, 3);
            Module1.ForwardStatusChangeNotification(site, 4, 5);
            Assert.True(Module1.ForwardIsConnectRemoteService(site));
            Assert.Equal(new[] { "Notification 3", "StatusChangeNotification 4 5", "IsConnectRemoteService" }, m_Site.Calls);
            // Disposing the manager clears the native site pointer so the engine no longer reaches
            // ShowSite; the engine object is destroyed separately through the frame.
            manager.Dispose();
            Assert.True(native->m_pSite == null);
            m_Frame.DestroyShowControlManager();
        }

        [Fact]
        public void ProxiesWithoutNativeObjectsGiveNeutralValues()
        {
            // Proxies built without a frame have no native object, so queries give neutral values
            // (0, -1, false, zoom 100) and InitNativeView, SetFocus and DispatchEvent return
            // without throwing.
            var manager = new HslShowControlManagerProxy();
            var preview = new HslShowPreviewProxy();
            var presenter = new HslPresenterProxy();
            var view = new HslPresenterViewProxy(presenter, 0);
            var thumbnails = new HslPresenterThumbnailViewProxy(presenter, 0);
            view.InitNativeView(m_Site);
            thumbnails.InitNativeView();
            Assert.False(manager.IsShowRunning());
            Assert.Equal(0, manager.GetPageCount());
            Assert.Equal(0, preview.GetPageCount());
            Assert.Equal(-1, preview.GetCurrentPageIndex());
            Assert.False(preview.IsHideSlide(0));
            Assert.False(view.IsSupportScroll(0));
            Assert.False(view.IsTransitionDelay());
            Assert.Equal(100, view.GetZoomValue());
            Assert.Equal(0, thumbnails.GetPageCount());
            Assert.Equal(-1, thumbnails.GetCurrentPageIndex());
            thumbnails.SetFocus();
            manager.DispatchEvent(1, 2, 3);
        }

        [Fact]
        public void ShowPreviewAnswersFromTheEngineAndReachesItsSite()
        {
            HslShowPreviewProxy preview = m_Frame.CreateNativeShowPreview(true);
            CHslShowPagePreviewFrame* native = preview.GetNativeShowPreview();
            native->m_nPageCount = 4;
            native->m_nCurrentPage = 1;
            // Each per-page flag is a bit mask indexed by page: 1 << 1 marks page 1 as
            // delay-loaded, 1 << 2 marks page 2 hidden, and 1 << 3 gives page 3 an animation
            // transition.
            native->m_nDelayLoad = 1 << 1;
            native->m_nHidden = 1 << 2;
            native->m_nAnimationTransition = 1 << 3;
            Assert.Equal(4, preview.GetPageCount());
            Assert.Equal(1, preview.GetCurrentPageIndex());
            Assert.True(preview.IsDelayLoad(1) && !preview.IsDelayLoad(2));
            Assert.True(preview.IsHideSlide(2) && preview.IsAnimationTransition(3));
            preview.SetUIFixedClick(true);
            Assert.Equal(1, native->m_bFixedClick);

            preview.SetShowPreviewSite(m_Site);
            HslShowPreviewSiteProxy* site = native->m_pSite;
            Module1.ForwardShowView(site, true);
            Module1.ForwardSetFixed(site, false);
            Module1.ForwardSyncPage(site, 2);
            Assert.True(Module1.ForwardIsShowFrame(site));
            Module1.ForwardSetWindowPos(site, 1, 2, 3, 4);
            Assert.Equal(new[] { "ShowView True", "SetFixed False", "SyncPage 2", "IsShowFrame", "SetWindowPos 1 2 3 4" }, m_Site.Calls);
            preview.Dispose();
            m_Frame.DestroyShowPreview();
        }

        [Fact]
        public void PresenterReachesItsSiteAndItsViews()
        {
            HslPresenterProxy presenter = m_Frame.CreateNativePresentator();
            CHslFramePresentator* native = presenter.GetNativePresenter();
            presenter.SetPresenterSite(m_Site);
            Module1.ForwardChangePage(native->m_pSite, 3);
            Module1.ForwardUpdateTime(native->m_pSite);
            Module1.ForwardUpdateControl(native->m_pSite, 200);
            Module1.ForwardUpdateZoomControl(native->m_pSite);
            Module1.ForwardSetFocusMainView(native->m_pSite);
            Assert.Equal(new[] { "ChangePage 3", "UpdateTime", "UpdateControl 200", "UpdateZoomControl", "SetFocusMainView" }, m_Site.Calls);

            // With index 1 the view reads scrolling and zoom from the presenter's note view, but
            // reads transition delay from the main view.
            var view = new HslPresenterViewProxy(presenter, 1);
            view.InitNativeView(m_Site);
            // Scroll support is a bit mask per bar, so 1 << 1 supports bar 1 only.
            native->m_noteView.m_nScrollBars = 1 << 1;
            native->m_noteView.m_fZoom = 75f;
            native->m_mainView.m_bTransitionDelay = 1;
            Assert.False(view.IsSupportScroll(0));
            Assert.True(view.IsSupportScroll(1));
            Assert.True(view.IsTransitionDelay());
            // Zoom is stored as a float and returned as an int, so 75f gives 75.
            Assert.Equal(75, view.GetZoomValue());
            // OnScroll packs a 16-bit code by bar: bar 0 puts the code in the low byte with 0xFF
            // above it, and bar 1 puts it in the high byte with 0xFF below; code 2 gives 0xFF02
            // and 0x02FF.
            view.OnScroll(0, 2, 30);
            Assert.Equal(0xFF02u, native->m_noteView.m_nScrollCode);
            view.OnScroll(1, 2, 30);
            Assert.Equal(0x02FFu, native->m_noteView.m_nScrollCode);
            Assert.Equal(30u, native->m_noteView.m_nScrollPos);
            Assert.True(view.GetNativeMarker() == &native->m_marker);
            Assert.True(view.GetNativeFrameShowManager() == &native->m_showManager);
            // InitNativeView installed a scroll site on the note view, so the engine's vertical
            // size query reaches ShowSite.GetScrollSize with bar 1 and gets 480.
            Assert.Equal(480, Module1.GetVerticalScrollSize(native->m_noteView.m_pScrollSite));
            view.Dispose();
            // Disposing the view clears that scroll site pointer.
            Assert.True(native->m_noteView.m_pScrollSite == null);

            // With index 2 the proxy reads the presenter's thumbnail view.
            var thumbnails = new HslPresenterThumbnailViewProxy(presenter, 2);
            thumbnails.InitNativeView();
            native->m_thumbnailView.m_nPageCount = 6;
            native->m_thumbnailView.m_nCurrentPage = 4;
            // Bit 0 of m_nHidden is set, so slide 0 reads hidden.
            native->m_thumbnailView.m_nHidden = 1;
            native->m_thumbnailView.m_hWnd = (HWND__*)0x10;
            Assert.Equal(6, thumbnails.GetPageCount());
            Assert.Equal(4, thumbnails.GetCurrentPageIndex());
            Assert.True(thumbnails.IsHideSlide(0));
            // SetFocus targets the thumbnail window, but uses m_pCtrlView instead once it is
            // non-null.
            thumbnails.SetFocus();
            Assert.True(Module1.s_FocusWindow == (HWND__*)0x10);
            native->m_thumbnailView.m_pCtrlView = (HWND__*)0x20;
            thumbnails.SetFocus();
            Assert.True(Module1.s_FocusWindow == (HWND__*)0x20);
            thumbnails.Dispose();
            // After Dispose, the thumbnail proxy reads a page count of 0.
            Assert.Equal(0, thumbnails.GetPageCount());
            presenter.Dispose();
            m_Frame.DestroyPresentator();
        }
    }
}
