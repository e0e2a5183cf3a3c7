/*
 * Exercises the managed frame and app proxies against the native engine objects they wrap,
 * checking results through the proxy methods and by reading the native structs directly. Each test
 * gets a fresh app, built with one RecordingSite in all three of its site slots, and a frame
 * created from that app; Dispose releases the frame before the app. The frame-site and app-site
 * tests call Module1 entry points the way the engine would, then compare the ordered call strings
 * the test expects the site to have recorded. Other tests cover a frame built without a native
 * frame, which should give neutral defaults, and a round trip of a nested parameter set.
 */
using System;
using System.Globalization;
using HncParameterSetModule;
using Xunit;

namespace HslAppModule.Tests
{
    public unsafe class FrameTests : IDisposable
    {
        /// <summary>
        /// One RecordingSite instance fills every site slot, so calls from all of them land in a
        /// single ordered log.
        /// </summary>
        private readonly RecordingSite m_Site = new RecordingSite();
        private readonly HslAppProxy m_App;
        private readonly HslFrameProxy m_Frame;

        public FrameTests()
        {
            m_App = new HslAppProxy(m_Site, m_Site, m_Site);
            m_Frame = m_App.CreateFrame();
        }

        public void Dispose()
        {
            // The frame is disposed before the app that created it, the reverse of construction
            // order.
            m_Frame.Dispose();
            m_App.Dispose();
        }

        [Fact]
        public void FrameOperationsReachTheEngineFrame()
        {
            // The native pointer is captured once and read after the calls, to confirm the proxy
            // changed engine state.
            CHslFrame* native = m_Frame.GetNativeFrame();
            Assert.False(m_Frame.IsAvailableInsertObject());
            Assert.Equal(1, m_Frame.NewDocument());
            // Per the assertions, NewDocument returns kind 1 and NewDocumentDramezaTheme returns
            // kind 2, which m_nDocumentKind then holds; CloseDocument resets it to 0.
            Assert.Equal(2, m_Frame.NewDocumentDramezaTheme());
            Assert.Equal(2, native->m_nDocumentKind);
            // Insert-object availability follows whether a document is open: it is false before
            // any NewDocument and true after one.
            Assert.True(m_Frame.IsAvailableInsertObject());
            m_Frame.CloseDocument();
            Assert.Equal(0, native->m_nDocumentKind);
            m_Frame.SetWindowHandle(new IntPtr(0x1234));
            Assert.Equal(0x1234L, (long)native->m_hWnd);
            m_Frame.SetLoaded(true);
            m_Frame.UpdatePresenterLayout();
            m_Frame.OnIdle();
            m_Frame.ChangedTheme();
            m_Frame.UpdateChangedSize();
            m_Frame.UpdateChangedPosition();
            m_Frame.OnMenuTabChanged();
            m_Frame.OnAnimationWorkspaceVisibleChanged();
            // Each forwarded notification is expected to raise its native counter or flag by
            // exactly one, so calling any of them twice would break this array.
            Assert.Equal(new[] { 1, 1, 1, 1, 1, 1, 1, 1 }, new[] { native->m_bLoaded, native->m_nPresenterLayoutUpdates, native->m_nIdleCount,
                native->m_nThemeChanges, native->m_nSizeChanges, native->m_nPositionChanges, native->m_nMenuTabChanges, native->m_nAnimationWorkspaceChanges });
            // Hidden slides are a bit mask indexed by slide number: 1 << 2 sets bit 2, so slide 2
            // reads hidden and slide 1 does not.
            native->m_nHiddenSlides = 1 << 2;
            // A nonzero value other than 1 is used, so IsFocusCommentView must treat any nonzero
            // value as true.
            native->m_bFocusCommentView = 2;
            native->m_nShortCutMode = 3;
            Assert.True(m_Frame.IsSlideHide(2));
            Assert.False(m_Frame.IsSlideHide(1));
            Assert.True(m_Frame.IsFocusCommentView());
            Assert.Equal(3, m_Frame.GetShortCutMode());
            // The first registration succeeds and a repeat returns false, so the action module is
            // registered at most once per frame.
            Assert.True(m_Frame.RegisterStartPluginActionModule());
            Assert.False(m_Frame.RegisterStartPluginActionModule());
            Assert.True(m_Frame.RegisterStartPluginWorkspaceModule());
            // The effect of ResultHImm is observed through the IME command that Module1 last
            // recorded.
            m_Frame.ResultHImm();
            Assert.Equal(5128u, Module1.s_ImeCommand);
            // The font list counter is read before and after the call, so the check holds whatever
            // value earlier tests left in the shared text font names object.
            int fontLists = ((CHslTextFontNames*)Module1.GetTextFontNames())->m_nFontLists;
            m_Frame.CreateFontList();
            Assert.Equal(fontLists + 1, ((CHslTextFontNames*)Module1.GetTextFontNames())->m_nFontLists);
        }

        [Fact]
        public void FrameWithoutNativeFrameGivesNeutralValues()
        {
            // Built from the app alone, this frame has no native frame, so each query returns its
            // neutral value (-1, false, IntPtr.Zero) and the void calls must return without
            // throwing.
            var frame = new HslFrameProxy(m_App);
            Assert.Equal(-1, frame.NewDocument());
            Assert.Equal(-1, frame.NewDocumentDramezaTheme());
            Assert.Equal(-1, frame.GetShortCutMode());
            Assert.False(frame.IsSlideHide(0));
            Assert.False(frame.IsFocusCommentView());
            Assert.False(frame.IsAvailableInsertObject());
            Assert.False(frame.RegisterStartPluginActionModule());
            Assert.False(frame.GetNormalViewProperty(new HncParameterSet()));
            Assert.Equal(IntPtr.Zero, frame.ExcuteRunShow(0, IntPtr.Zero, 0));
            frame.CloseDocument();
            // A null site is accepted without throwing.
            frame.SetCommCtrlSite(null);
        }

        [Fact]
        public void NormalViewPropertyGoesThroughTheLayoutManager()
        {
            // Item 8 holds a nested set with a float, so the round trip checks that nested sets
            // pass through the layout manager as well as top-level ints.
            var written = new HncParameterSet();
            var native = (CHncParameterSet*)written.GetNative();
            native->Set(7, CHncParameterSet.IntItem, 42, null);
            CHncParameterSet* nested = CHncParameterSet.Create();
            nested->Set(9, CHncParameterSet.FloatItem, 0.5, null);
            native->Set(8, CHncParameterSet.SetItem, 0, nested);
            Assert.True(m_Frame.SetNormalViewProperty(written));
            var read = new HncParameterSet();
            Assert.True(m_Frame.GetNormalViewProperty(read));
            Assert.Equal(42, read.GetInt(7));
            Assert.Equal(0.5, read.GetItemSet(8).GetFloat(9));
            // An id that was never written must read as absent in the set filled by
            // GetNormalViewProperty.
            Assert.False(read.ItemExist(10));
        }

        [Fact]
        public void FrameSiteHandlersReachTheUI()
        {
            // Installing the managed site leaves a native proxy in m_pSite; the Module1 calls
            // below invoke that proxy as the engine would.
            m_Frame.SetFrameSite(m_Site);
            HslFrameSiteProxy* proxy = m_Frame.GetNativeFrame()->m_pSite;
            // NewWideString allocates native strings, which Module1.delete releases at the end of
            // the test.
            ushort* caption = Module1.NewWideString("Deck");
            ushort* empty = Module1.NewWideString("");
            Module1.ShowFrame(proxy, true);
            Module1.ActivateFrame(proxy);
            Module1.DestroyFrame(proxy);
            Assert.True(Module1.InitFrameLayout(proxy, 2, true));
            Module1.SetActiveFrameLayout(proxy, 1, false);
            Module1.UpdateFrameLayout(proxy, 1, true);
            Module1.SetActiveShowView2(proxy);
            Module1.SetThumbnailWidth(proxy, 1, 120);
            Module1.SerializeFrameLayout(proxy, true);
            Assert.True(Module1.IsRestoreLayout(proxy, 3));
            Module1.RestoreFrameLayout(proxy, 3);
            Module1.ResetFrameLayout(proxy, false);
            Assert.True(Module1.ShowRehearsalToolbar(proxy, true, false));
            Assert.True(Module1.ForwardMoveRehearsalToolbar(proxy, 5, 6, false));
            Module1.ForwardNotifyAttachDocTemplate(proxy);
            Assert.True(Module1.ForwardProcessShortCut(proxy, 1, 65));
            Assert.True(Module1.ForwardStartTimer(proxy, 3, 500));
            Module1.ForwardStopTimer(proxy, 3);
            Module1.ForwardCreateShowPreview(proxy, true, false);
            Module1.ForwardDestroyShowPreview(proxy);
            Module1.ForwardCreatePresentator(proxy, false);
            Module1.ForwardDestroyPresentator(proxy);
            // Per the assertion, the site answers 10 for the presenter frame handle.
            Assert.Equal(10L, (long)Module1.ForwardShowPresenterFrame(proxy, 1, 2, 3, 4));
            Module1.ForwardCreateWebShowFrame(proxy, 1, 2, 3, 4, 5);
            Module1.ForwardDestroyWebShowFrame(proxy);
            Module1.ForwardExecuteShowFinishByDispatcher(proxy);
            Module1.ForwardUpdateToolboxObjectTab(proxy, 2, 7, true);
            Module1.ForwardSetCaption(proxy, caption);
            Module1.ForwardSetAppCaption(proxy, caption);
            Module1.ForwardSetFocusNextView(proxy);
            Module1.ForwardSetFocusPrevView(proxy);
            Assert.True(Module1.ForwardIsShowContextMenu(proxy));
            Assert.True(Module1.ForwardIsOpenAnimationDialog(proxy));
            // A caption, an empty string and a null pointer each reach the site; the empty and
            // null forms both appear as empty brackets in the log.
            Module1.ForwardProgressStatus(proxy, 40, caption);
            Module1.ForwardProgressStatus(proxy, 50, empty);
            Module1.ForwardProgressStatus(proxy, 60, null);
            // The expected log is in call order, so reordering the calls above means reordering
            // this list too.
            Assert.Equal(new[] { "ShowWindow True", "Activate", "Destroy", "InitLayout 2 True", "SetActiveLayout 1 False", "UpdateLayout 1 True",
                "SetActiveShowView", "SetThumbnailViewWidth 1 120", "SerializeLayout True", "IsRestoreLayout 3", "RestoreLayout 3", "ResetLayout False",
                "ShowRehearsalToolbar True False", "MoveRehearsalToolbar 5 6 False", "NotifyAttachDocTemplate", "ProcessShortCut 1 65", "StartTimer 3 500",
                "StopTimer 3", "CreateShowPreview True False", "DestroyShowPreview", "CreatePresentator False", "DestroyPresentator",
                "CreateWebShowFrame 1 2 3 4 5", "DestroyWebShowFrame", "ExecuteShowFinishByDispatcher", "UpdateToolboxObjectTab 2 7 True",
                "SetCaption Deck", "SetAppCaption Deck", "SetFocusNextView", "SetFocusPrevView", "IsShowContextMenu", "IsOpenAnimationDialog",
                "ProgressStatus 40 [Deck]", "ProgressStatus 50 []", "ProgressStatus 60 []" }, m_Site.Calls);
            Module1.delete(caption);
            Module1.delete(empty);
        }

        [Fact]
        public void FrameSiteHandlersWithoutASiteGiveNeutralValues()
        {
            // With the site cleared, the native proxy still exists, but each forwarded query
            // returns false or null and void calls do nothing.
            m_Frame.SetFrameSite(null);
            HslFrameSiteProxy* proxy = m_Frame.GetNativeFrame()->m_pSite;
            Assert.False(Module1.InitFrameLayout(proxy, 1, false));
            Assert.False(Module1.ForwardIsShowContextMenu(proxy));
            Assert.True(Module1.ForwardShowPresenterFrame(proxy, 1, 2, 3, 4) == null);
            Module1.ForwardSetCaption(proxy, null);
        }

        [Fact]
        public void EngineRequestForANewFrameGetsTheUIFrame()
        {
            HslFrameProxy created = null;
            // The factory keeps the frame it creates, so the pointer handed back to the engine can
            // be compared with it.
            m_Site.FrameFactory = (isShow, isNewDoc) => created = m_App.CreateFrame();
            IHslFrame* frame = Module1.CreateFrameFromSite(Module1.GetApp()->m_pSite, true, false);
            // The engine receives an IHslFrame pointer that sits 68 bytes into the native frame,
            // not the frame's base address.
            Assert.True(frame == (byte*)created.GetNativeFrame() + 68);
            // When the factory returns null, the engine gets a null frame pointer.
            m_Site.FrameFactory = (isShow, isNewDoc) => null;
            Assert.True(Module1.CreateFrameFromSite(Module1.GetApp()->m_pSite, true, false) == null);
        }

        [Fact]
        public void AppSiteAnswersLunarDatePropertyAndRecorderNotices()
        {
            CHslApp* app = Module1.GetApp();
            // Eight shorts match the SYSTEMTIME layout; index 0 is the year, 1 the month and 3 the
            // day.
            short* time = stackalloc short[8];
            int leap = Module1.FillKoreanLunarTime(app->m_pSite, (_SYSTEMTIME*)time);
            var calendar = new KoreanLunisolarCalendar();
            DateTime now = DateTime.Now;
            int year = calendar.GetYear(now), month = calendar.GetMonth(now);
            int leapMonth = calendar.GetLeapMonth(year);
            Assert.Equal(year, time[0]);
            // KoreanLunisolarCalendar numbers the months from the leap month onward one higher, so
            // the expected month subtracts 1 there; with leap month 5, calendar month 6 gives 5.
            // The returned flag is 1 only in the leap month itself.
            Assert.Equal(leapMonth > 0 && month >= leapMonth ? month - 1 : month, time[1]);
            Assert.Equal(calendar.GetDayOfMonth(now), time[3]);
            Assert.Equal(leapMonth > 0 && month == leapMonth ? 1 : 0, leap);
            // A null time pointer returns 0.
            Assert.Equal(0, Module1.FillKoreanLunarTime(app->m_pSite, null));

            int input = 21, value = 0;
            // Per the assertions, property 15 returns 1 and gives 42 for an input of 21, while
            // property 16 is not answered and returns 0.
            Assert.Equal(1, Module1.GetPropertyValue(app->m_pPropertySite, 15u, &input, &value));
            Assert.Equal(42, value);
            Assert.Equal(0, Module1.GetPropertyValue(app->m_pPropertySite, 16u, &input, &value));
            Module1.WriteRegistryValue(app->m_pPropertySite);
            Module1.NotifyAudioRecorderStop(app->m_pAudioRecorderSite);
            // Both notices are expected to be logged, in order, by the shared site.
            Assert.Equal(new[] { "RegWriteValue", "OnNotifyStop" }, m_Site.Calls);
        }
    }
}
