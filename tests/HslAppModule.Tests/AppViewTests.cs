/*
 * Tests that a managed view proxy wires a native view to managed site objects, and that each
 * native entry point reaches the right managed callback. ViewSite records every forwarded call as
 * a formatted string and returns fixed zoom values. Each test drives the engine side through
 * Module1 helpers, then compares the recorded call list, in order, with what the forwarding should
 * produce. The fixture builds one app, one frame with a recording frame site, and one view of
 * style 1. Later tests check neutral answers when sites or the frame are absent, and which native
 * ruler a ruler proxy picks.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Xunit;

namespace HslAppModule.Tests
{
    /// <summary>
    /// One object stands in for five view-side interfaces, so a single ordered Calls list shows how
    /// calls from different engine sites interleave. Each log string puts every argument after the
    /// method name, and the assertions match that format.
    /// </summary>
    internal class ViewSite : IHslViewSiteCli, IHslViewUpdateCli, IHslViewZoomSiteCli, IHslRulerUpdateCli, IHslSmartTagCtrlCli
    {
        /// <summary>
        /// Grows in call order. Tests compare it with whole arrays, so any extra or missing forward
        /// fails.
        /// </summary>
        public readonly List<string> Calls = new List<string>();

        private void Log(string call) => Calls.Add(call);

        public void SetFocusView() => Log("SetFocusView");
        /// <summary>
        /// These queries are not logged and have fixed answers: no item size, and the point
        /// returned unchanged.
        /// </summary>
        public ValueType GetItemSize(int pageIndex) => null;
        public ValueType ClientToScreen(ValueType point) => point;
        public void Update(ViewUpdateState state, int left, int top, int width, int height, bool isErase) => Log($"Update {state} {left} {top} {width} {height} {isErase}");
        public void UpdateResetPage(bool isAsync, bool isNotInvalidate) => Log($"UpdateResetPage {isAsync} {isNotInvalidate}");
        public void UpdateChangePage(bool isReDraw) => Log($"UpdateChangePage {isReDraw}");
        public void UpdateLivePreview() => Log("UpdateLivePreview");
        public void UpdateThumbnailPage(int index) => Log($"UpdateThumbnailPage {index}");
        /// <summary>
        /// Fixed zoom answers that ViewUpdateAndZoomSiteReachTheView reads back: 1.5 for the zoom
        /// and 0.75 for the fit zoom.
        /// </summary>
        public float GetZoom() => 1.5f;
        public float GetFitZoom() => 0.75f;
        public void SetRatioZoom(float zoom) => Log($"SetRatioZoom {zoom}");
        /// <summary>
        /// Width and height both equal the requested zoom.
        /// </summary>
        public Size GetZoomSize(float zoom) => new Size(zoom, zoom);
        public void UpdateRuler(int style, int zoom, int start, int end, int zeroPoint, int dimen, double pageSize, int valueposi) => Log($"UpdateRuler {style} {zoom} {start} {end} {zeroPoint} {dimen} {pageSize} {valueposi}");
        public void UpdateRulerCursor(int style, int pos, bool isShow) => Log($"UpdateRulerCursor {style} {pos} {isShow}");
        public void UpdateRulerPos(int style, int pos) => Log($"UpdateRulerPos {style} {pos}");
        /// <summary>
        /// The overload with a page start logs one more number, so the test can tell the two
        /// ruler-position forwards apart.
        /// </summary>
        public void UpdateRulerPos(int style, int pos, int pageStart) => Log($"UpdateRulerPos {style} {pos} {pageStart}");
        public void InvalidateRect(int style, int left, int top, int right, int bottom) => Log($"InvalidateRect {style} {left} {top} {right} {bottom}");
        public void UpdateWindow(int style) => Log($"UpdateWindow {style}");
        public void StartTabSpaceEdit(int style, int left, int top, int right, int bottom, int nTabCount, int nIndentCount, float nNormalTabSize) => Log($"StartTabSpaceEdit {style} {left} {top} {right} {bottom} {nTabCount} {nIndentCount} {nNormalTabSize}");
        public void EndTabSpaceEdit(int style) => Log($"EndTabSpaceEdit {style}");
        public void SetIndentSpaceStep(int style, int nUsedDepth) => Log($"SetIndentSpaceStep {style} {nUsedDepth}");
        public void SetDefaultTabSize(int style, float size) => Log($"SetDefaultTabSize {style} {size}");
        public void UpdateUserTabStop(int style, int nTabCount) => Log($"UpdateUserTabStop {style} {nTabCount}");
        public void UpdateTabEditSpace(int style, int left, int top, int right, int bottom) => Log($"UpdateTabEditSpace {style} {left} {top} {right} {bottom}");
        public void CancelEditing(int style) => Log($"CancelEditing {style}");
        public void UpdateRevertState(int style, bool isRevert) => Log($"UpdateRevertState {style} {isRevert}");
        public void Create() => Log("Create");
        public void Destroy() => Log("Destroy");
        public void SetData(int pasteOption, bool isContainText) => Log($"SetData {pasteOption} {isContainText}");
        public void Show(int viewStyle, int pageIndex, bool isRTLView) => Log($"Show {viewStyle} {pageIndex} {isRTLView}");
        public void Hide() => Log("Hide");
        /// <summary>
        /// This has the same Update name as the view-update overload but takes two ints. The
        /// smart-tag update forward lands here and logs as "Update 1 4".
        /// </summary>
        public void Update(int viewStyle, int pageIndex) => Log($"Update {viewStyle} {pageIndex}");
    }

    /// <summary>
    /// Marked unsafe because the tests read native structures and pointers returned by the proxies.
    /// xUnit creates a new instance for each test, so every test gets a fresh app, frame and view,
    /// and Dispose runs after each test.
    /// </summary>
    public unsafe class AppViewTests : IDisposable
    {
        private readonly RecordingSite m_FrameSite = new RecordingSite();
        private readonly ViewSite m_Site = new ViewSite();
        private readonly ShowSite m_Scroll = new ShowSite();
        private readonly HslAppProxy m_App = new HslAppProxy(null, null, null);
        private readonly HslFrameProxy m_Frame;
        private readonly HslAppViewProxy m_View;

        public AppViewTests()
        {
            m_Frame = m_App.CreateFrame();
            // Frame-level requests raised through the view site, such as the animation dialog
            // update and closing popups, are recorded on this site, not on m_Site.
            m_Frame.SetFrameSite(m_FrameSite);
            // Uses style 1, puts m_Scroll in the scroll slot, and passes the same ViewSite for the
            // four remaining interface slots. The first assertion below checks that the style
            // reached the native view.
            m_View = new HslAppViewProxy(m_Frame, 1, m_Site, m_Scroll, m_Site, m_Site, m_Site, m_Site);
        }

        public void Dispose()
        {
            // Releases the view before the app, reversing the order of construction.
            m_View.Dispose();
            m_App.Dispose();
        }

        /// <summary>
        /// The view's native site, read from the native view's m_pSite field and cast to the site
        /// type that the Module1 helpers take.
        /// </summary>
        private HslAppViewSite* ViewSite => (HslAppViewSite*)m_View.GetNativeView()->m_pSite;

        [Fact]
        public void ViewSiteHandsTheViewInterfacesToTheEngine()
        {
            Assert.Equal(1, (int)m_View.GetNativeView()->m_viewStyle);
            // These are pointer comparisons: the native site must hand out the same addresses that
            // the proxy exposes.
            Assert.True(Module1.GetViewScrollPointer(ViewSite) == m_View.GetViewScroll());
            Assert.True(Module1.GetTooltipCtrlPointer(ViewSite) == m_View.GetTooltipCtrl());
            Assert.True(Module1.GetViewUpdatePointer(ViewSite) == m_View.GetViewUpdate());
            Assert.True(Module1.GetViewZoomSitePointer(ViewSite) == m_View.GetViewZoomSite());
            Assert.True(Module1.GetRulerUpdatePointer(ViewSite) == m_View.GetRulerUpdate());
            // Only SetFocusView goes to the view site. The other two calls are frame requests and
            // must appear on the frame site instead.
            Module1.SetFocusViewSite(ViewSite);
            Module1.UpdateAnimationDialog(ViewSite);
            Module1.CloseLastWorkingPopup(ViewSite);
            Assert.Equal(new[] { "SetFocusView" }, m_Site.Calls);
            Assert.Equal(new[] { "UpdateAnimationDlg", "CloseLastWorkingPopup" }, m_FrameSite.Calls);
        }

        [Fact]
        public void ScrollSiteAnswersPerBar()
        {
            var scroll = (HslViewScrollSiteProxy*)m_View.GetViewScroll();
            // Each pair of ints is laid out as a tagSIZE, width first: 1000x2000 total and 100x200
            // page, matching the order in the log.
            var total = stackalloc int[] { 1000, 2000 };
            var page = stackalloc int[] { 100, 200 };
            int pos = 7;
            Module1.SetScrollSize(scroll, (tagSIZE*)total, (tagSIZE*)page);
            Module1.ResetScrollSize(scroll, (tagSIZE*)total, (tagSIZE*)page);
            Module1.ResetScrollPosition(scroll);
            // ResetScrollPositionAt logs its bar number (1), while plain ResetScrollPosition logs
            // none, so the two can be told apart.
            Module1.ResetScrollPositionAt(scroll, 1);
            Module1.SetScrollPosition(scroll, 1, &pos);
            Assert.Equal(new[] { "SetScrollSize 1000 2000 100 200", "ResetScrollSize 1000 2000 100 200", "ResetScrollPos", "ResetScrollPos 1", "SetScrollPos 1 7" }, m_Scroll.Calls);
            // The expected answers differ between bar 0 and bar 1, so a swapped or ignored bar
            // index would fail these checks.
            Assert.Equal(640, Module1.GetHorizontalScrollSize(scroll));
            Assert.Equal(480, Module1.GetVerticalScrollSize(scroll));
            Assert.Equal(new[] { 100, 101 }, new[] { Module1.GetScrollLimit(scroll, 0), Module1.GetScrollLimit(scroll, 1) });
            Assert.Equal(new[] { 10, 11 }, new[] { Module1.GetScrollPosition(scroll, 0), Module1.GetScrollPosition(scroll, 1) });
            // These checks return ints (1 and 0), not booleans, at this level.
            Assert.Equal(new[] { 1, 0 }, new[] { Module1.IsScrollbarEnabled(scroll, 0), Module1.IsScrollbarEnabled(scroll, 1) });
            Assert.Equal(new[] { 0, 1 }, new[] { Module1.IsScrollbarVisible(scroll, 0), Module1.IsScrollbarVisible(scroll, 1) });
            Assert.False(Module1.IsAlwaysShowScrollBar(scroll, 0));
            Assert.True(Module1.IsAlwaysShowScrollBar(scroll, 1));
        }

        [Fact]
        public void ViewUpdateAndZoomSiteReachTheView()
        {
            var update = (CHslViewUpdate*)m_View.GetViewUpdate();
            var zoom = (CHslViewZoomSite*)m_View.GetViewZoomSite();
            // The enum is logged by name and the final flag as True.
            Module1.UpdateViewState(update, ViewUpdateState.SelectChanged, 1, 2, 3, 4, true);
            // The ints 1 and 0 reach the managed site as True and False.
            Module1.UpdateResetPage(update, 1, 0);
            Module1.UpdateChangePage(update, 1);
            Module1.UpdateLivePreview(update);
            Module1.UpdateThumbnailPage(update, 5);
            Module1.SetRatioZoom(zoom, 2f);
            // Both zoom getters return the site's fixed values unchanged.
            Assert.Equal(1.5f, Module1.GetZoomRatio(zoom));
            Assert.Equal(0.75f, Module1.GetFitZoomRatio(zoom));
            Assert.Equal(new[] { "Update SelectChanged 1 2 3 4 True", "UpdateResetPage True False", "UpdateChangePage True", "UpdateLivePreview",
                "UpdateThumbnailPage 5", "SetRatioZoom 2" }, m_Site.Calls);
        }

        [Fact]
        public void RulerUpdateAndSmartTagReachTheView()
        {
            var ruler = (CHslRulerUpdate*)m_View.GetRulerUpdate();
            var tag = (CHslSmartTagCtrl*)m_View.GetTooltipCtrl();
            // Four ints used as a tagRECT (left, top, right, bottom), reused for every rectangle
            // argument below.
            var rect = stackalloc int[] { 1, 2, 3, 4 };
            Module1.ForwardUpdateRuler(ruler, 0, 100, 1, 2, 3, 4, 5.5, 6);
            Module1.ForwardUpdateRulerCursor(ruler, 0, 9, true);
            Module1.ForwardUpdateRulerPos(ruler, 1, 8);
            Module1.ForwardUpdateRulerPos(ruler, 1, 8, 2);
            // A null rectangle is expected to reach the site as -1 for all four edges rather than
            // fail.
            Module1.ForwardInvalidateRulerRect(ruler, 0, null);
            Module1.ForwardInvalidateRulerRect(ruler, 0, (tagRECT*)rect);
            Module1.ForwardUpdateRulerWindow(ruler, 1);
            // The rectangle is spread into four ints, followed by tab count 2, indent count 3 and
            // size 12.5.
            Module1.ForwardStartTabSpaceEdit(ruler, 0, (tagRECT*)rect, 2, 3, 12.5f);
            Module1.ForwardEndTabSpaceEdit(ruler, 0);
            Module1.ForwardSetIndentSpaceStep(ruler, 0, 2);
            Module1.ForwardSetDefaultTabSize(ruler, 0, 8f);
            Module1.ForwardUpdateUserTabStop(ruler, 0, 4);
            Module1.ForwardUpdateTabEditSpace(ruler, 0, (tagRECT*)rect);
            Module1.ForwardCancelRulerEditing(ruler, 1);
            Module1.ForwardUpdateRevertState(ruler, 1, true);
            // Creating the smart tag returns null to the engine, yet still logs Create on the
            // site.
            Assert.True(Module1.ForwardCreateSmartTag(tag, null, (tagRECT*)rect, null, 0u, 0u) == null);
            // The unsigned 2 is logged as 2, and the int 1 as True.
            Module1.ForwardSetSmartTagData(tag, 2u, 1);
            // The 0 passed for the right-to-left flag arrives as False.
            Module1.ForwardShowSmartTag(tag, 1, 3, 0);
            Module1.ForwardUpdateSmartTag(tag, 1, 4);
            Module1.ForwardHideSmartTag(tag);
            Module1.ForwardDestroySmartTag(tag);
            // The expected order mirrors the calls above exactly: ruler forwards first, then
            // smart-tag forwards.
            Assert.Equal(new[] { "UpdateRuler 0 100 1 2 3 4 5.5 6", "UpdateRulerCursor 0 9 True", "UpdateRulerPos 1 8", "UpdateRulerPos 1 8 2",
                "InvalidateRect 0 -1 -1 -1 -1", "InvalidateRect 0 1 2 3 4", "UpdateWindow 1", "StartTabSpaceEdit 0 1 2 3 4 2 3 12.5", "EndTabSpaceEdit 0",
                "SetIndentSpaceStep 0 2", "SetDefaultTabSize 0 8", "UpdateUserTabStop 0 4", "UpdateTabEditSpace 0 1 2 3 4", "CancelEditing 1",
                "UpdateRevertState 1 True", "Create", "SetData 2 True", "Show 1 3 False", "Update 1 4", "Hide", "Destroy" }, m_Site.Calls);
        }

        [Fact]
        public void SitesWithoutUIObjectsGiveNeutralValues()
        {
            // A style-0 view with no site objects. Every getter must fall back to a neutral value
            // (zoom 1, scroll size 0, bar not forced), and each forward must return without
            // reaching a site.
            using (var view = new HslAppViewProxy(m_Frame, 0, null, null, null, null, null, null))
            {
                Assert.Equal(1f, Module1.GetZoomRatio((CHslViewZoomSite*)view.GetViewZoomSite()));
                Assert.Equal(0, Module1.GetHorizontalScrollSize((HslViewScrollSiteProxy*)view.GetViewScroll()));
                Assert.False(Module1.IsAlwaysShowScrollBar((HslViewScrollSiteProxy*)view.GetViewScroll(), 0));
                Module1.ForwardInvalidateRulerRect((CHslRulerUpdate*)view.GetRulerUpdate(), 0, null);
                Module1.ForwardHideSmartTag((CHslSmartTagCtrl*)view.GetTooltipCtrl());
                Module1.SetFocusViewSite((HslAppViewSite*)view.GetNativeView()->m_pSite);
            }
            // With no frame, no native view is created and the proxy reports no frame.
            using (var detached = new HslAppViewProxy(null, 0, null, null, null, null, null, null))
            {
                Assert.True(detached.GetNativeView() == null);
                Assert.Null(detached.GetFrame());
            }
        }

        /// <summary>
        /// Reads the proxy's private m_Native field: the native ruler it bound to when constructed.
        /// </summary>
        private static void* RulerOf(HslRulerProxy proxy) => Private.ReadPointer(proxy, "m_Native");

        [Fact]
        public void RulerProxyTakesTheViewsRulerOfItsStyle()
        {
            // Style 1 must give the view's own GetRuler(1). Style 0 gives a different ruler, style
            // 2 gives none, and a null view gives none.
            Assert.Equal((long)m_View.GetNativeView()->GetRuler(1), (long)RulerOf(new HslRulerProxy(m_View, 1)));
            Assert.True(RulerOf(new HslRulerProxy(m_View, 0)) != RulerOf(new HslRulerProxy(m_View, 1)));
            Assert.True(RulerOf(new HslRulerProxy(m_View, 2)) == null);
            Assert.True(RulerOf(new HslRulerProxy(null, 0)) == null);
        }
    }
}
