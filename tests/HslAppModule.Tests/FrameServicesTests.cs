/*
 * Tests the frame-level managed services against their native counterparts: the UI helper, the
 * translate manager, the workspace manager and the image manager. Each test gets one app and one
 * frame. Tests either write native fields or parameter sets and check what the managed wrapper
 * reports, or call a managed method and read the native state back. WorkspaceSite records each
 * workspace callback and returns true from every bool query, so forwarded calls can be matched in
 * order. Wrappers built over a frame proxy made straight from the app are expected to give neutral
 * defaults.
 */
using System;
using System.Collections.Generic;
using HncParameterSetModule;
using Xunit;

namespace HslAppModule.Tests
{
    /// <summary>
    /// Log always returns true, which is also what IsVisible and OnEndAnimationProgress hand back.
    /// </summary>
    internal class WorkspaceSite : IHslWorkspaceSite
    {
        public readonly List<string> Calls = new List<string>();

        private bool Log(string call)
        {
            Calls.Add(call);
            return true;
        }

        public void Update(int id, bool bViewUpdate) => Log($"Update {id} {bViewUpdate}");
        public void UpdateAll(bool bViewUpdate) => Log($"UpdateAll {bViewUpdate}");
        public void UpdateChangeShapeSelection() => Log("UpdateChangeShapeSelection");
        public void NotifyTranslateProgressChanged() => Log("NotifyTranslateProgressChanged");
        public void Show(int id, bool isShow) => Log($"Show {id} {isShow}");
        public bool IsVisible(int id) => Log($"IsVisible {id}");
        /// <summary>
        /// Returns no list; the selection queries are not exercised here.
        /// </summary>
        public List<KeyValuePair<int, int>> GetSelectIndex() => null;
        public void SetSelectIndex(List<KeyValuePair<int, int>> items) => Log("SetSelectIndex");
        public void AddSelectItem(int index) => Log($"AddSelectItem {index}");
        public void AddDirectSelectItem(int index) => Log($"AddDirectSelectItem {index}");
        public void OnAnimationProgress(int nPlayedMsec) => Log($"OnAnimationProgress {nPlayedMsec}");
        public void OnStartAnimationProgress(int index) => Log($"OnStartAnimationProgress {index}");
        public bool OnEndAnimationProgress() => Log("OnEndAnimationProgress");
    }

    public unsafe class FrameServicesTests : IDisposable
    {
        private readonly HslAppProxy m_App = new HslAppProxy(null, null, null);
        private readonly HslFrameProxy m_Frame;
        private readonly HslUIHelper m_Helper;
        /// <summary>
        /// The native helper behind m_Helper, used to plant engine state that the managed helper
        /// should then report.
        /// </summary>
        private readonly CHslUIHelper* m_NativeHelper;

        public FrameServicesTests()
        {
            m_Frame = m_App.CreateFrame();
            m_Helper = m_Frame.GetUIHelper();
            m_NativeHelper = m_Frame.GetNativeFrame()->GetUIHelper();
        }

        /// <summary>
        /// Only the app is disposed here; the frame and its services are obtained from it and are
        /// not disposed separately.
        /// </summary>
        public void Dispose() => m_App.Dispose();

        /// <summary>
        /// Stores value under itemId as an int item. The trailing null is the nested-set argument,
        /// which an int item does not use.
        /// </summary>
        private static void SetInt(CHncParameterSet* set, int itemId, int value) => set->Set(itemId, CHncParameterSet.IntItem, value, null);

        /// <summary>A new set nested in set under itemId.</summary>
        private static CHncParameterSet* NewItemSet(CHncParameterSet* set, int itemId)
        {
            CHncParameterSet* item = CHncParameterSet.Create();
            // The child set is attached as a set item, and its pointer is returned so the caller
            // can fill it after attaching.
            set->Set(itemId, CHncParameterSet.SetItem, 0, item);
            return item;
        }

        [Fact]
        public void UIHelperReportsTheEngineState()
        {
            // Native fields are written directly, then read back through the managed helper, one
            // getter per field.
            m_NativeHelper->m_ThemeCount = 12;
            m_NativeHelper->m_Zoom = 150;
            m_NativeHelper->m_FirstShapeWidth = 2.5f;
            m_NativeHelper->m_IsTable = true;
            m_NativeHelper->m_IsSupportedBevel = false;
            m_NativeHelper->m_ChartSeriesCount = 3;
            Assert.Equal(12, m_Helper.GetThemeCount(0));
            Assert.Equal(150, m_Helper.GetZoom());
            Assert.Equal(2.5f, m_Helper.GetFirstShapeWidth());
            Assert.True(m_Helper.IsTable());
            Assert.False(m_Helper.IsSupportedBevel());
            Assert.Equal(3, m_Helper.GetChartSeriesCount());
            // A round trip through the managed helper alone.
            m_Helper.SetMonitorSelectInfo(2);
            Assert.Equal(2, m_Helper.GetMonitorSelectInfo());

            // A frame proxy made straight from the app instead of through CreateFrame. Its helper
            // gives defaults: 0 for counts, -1 for type and style queries, false for table and
            // true for bevel support.
            var detached = new HslUIHelper(new HslFrameProxy(m_App));
            Assert.Equal(0, detached.GetThemeCount(0));
            Assert.Equal(-1, detached.GetGeometryShapeType(0, 0));
            Assert.False(detached.IsTable());
            Assert.True(detached.IsSupportedBevel());
            Assert.Equal(0, detached.GetChartSeriesCount());
            Assert.Equal(-1, detached.GetBrushType());
            Assert.Equal(-1, detached.GetGradientStyle(false));
        }

        /// <summary>
        /// Each case pairs the engine brush type stored in item 40962 with the managed type
        /// expected: 3 and 4 swap, 5 and 6 both give 5, 7 gives 6, and 1 stays 1.
        /// </summary>
        [Theory]
        [InlineData(3, 4)]
        [InlineData(4, 3)]
        [InlineData(5, 5)]
        [InlineData(6, 5)]
        [InlineData(7, 6)]
        [InlineData(1, 1)]
        public void BrushTypeMapsTheEngineType(int engineType, int brushType)
        {
            // Written to the brush set fetched with false, which is the set GetBrushType reads.
            SetInt(m_NativeHelper->GetBrushSet(false), 40962, engineType);
            Assert.Equal(brushType, m_Helper.GetBrushType());
        }

        [Fact]
        public void BrushAndGradientStateComesFromTheParameterSets()
        {
            // Before any value is set, each query reports -1.
            Assert.Equal(-1, m_Helper.GetBrushType());
            Assert.Equal(-1, m_Helper.GetPenBrushType());
            Assert.Equal(-1, m_Helper.GetGradientStyle(false));
            // The assertions below show that the set from GetBrushSet(true) feeds the pen brush
            // type and the ink set feeds the ink type. Both values, 2 and 8, come back unchanged.
            SetInt(m_NativeHelper->GetBrushSet(true), 40962, 2);
            SetInt(m_NativeHelper->GetInkBrushSet(true), 40962, 8);
            CHncParameterSet* brush = m_NativeHelper->GetBrushSet(false);
            SetInt(brush, 40962, 3);
            // A brush type alone is not enough: with no set nested under 40964, the gradient style
            // is still -1.
            Assert.Equal(-1, m_Helper.GetGradientStyle(false));
            // The gradient style is read from item 40961 of the set nested under 40964.
            SetInt(NewItemSet(brush, 40964), 40961, 9);
            SetInt(NewItemSet(m_NativeHelper->GetTextBrushSet(true), 40964), 40961, 11);
            Assert.Equal(2, m_Helper.GetPenBrushType());
            Assert.Equal(8, m_Helper.GetInkBrushType());
            Assert.Equal(9, m_Helper.GetGradientStyle(false));
            Assert.Equal(11, m_Helper.GetTextGradientStyle(true));
            // Only the text set fetched with true was given a gradient, so the false variant still
            // reports -1.
            Assert.Equal(-1, m_Helper.GetTextGradientStyle(false));

            // The recent brush set afterwards holds the raw type 3, not the mapped 4.
            m_Helper.SetRecentBrush(false);
            Assert.Equal(3, new HncParameterSet(m_NativeHelper->m_pRecentBrushSet).GetInt(40962));
            // Passing a set with true makes it the recent pen brush, which holds the type 2
            // written earlier.
            m_Helper.SetRecentBrush(new HncParameterSet(m_NativeHelper->GetBrushSet(true)), true);
            Assert.Equal(2, new HncParameterSet(m_NativeHelper->m_pRecentPenBrushSet).GetInt(40962));
            m_NativeHelper->m_IsSepia = true;
            m_NativeHelper->m_GradientFaceDirectionIndex = 4;
            // Both answers come from the native fields; the empty parameter sets passed in do not
            // change them.
            Assert.True(m_Helper.IsSepia(new HncParameterSet()));
            Assert.Equal(4, m_Helper.GetGradientFaceDirectionIndex(new HncParameterSet()));

            // Swapping the native brush set shows caching. The helper still reports 4, mapped from
            // the earlier 3, until ResetCachedParameterSet makes it read 7 and map it to 6.
            CHncParameterSet* replaced = CHncParameterSet.Create();
            SetInt(replaced, 40962, 7);
            CHncParameterSet* original = m_NativeHelper->m_pBrushSet;
            m_NativeHelper->m_pBrushSet = replaced;
            Assert.Equal(4, m_Helper.GetBrushType());
            m_Helper.ResetCachedParameterSet();
            Assert.Equal(6, m_Helper.GetBrushType());
            // Restores the original set before destroying the replacement, so the native helper is
            // not left pointing at a destroyed set.
            m_NativeHelper->m_pBrushSet = original;
            CHncParameterSet.Destroy(replaced);
        }

        [Fact]
        public void TranslateManagerDrivesTheEngineTranslation()
        {
            HslTranslateManager translate = m_Frame.GetTranslateManager();
            CHslTranslateManager* native = m_Frame.GetNativeFrame()->GetTranslateManager();
            translate.OnTranslateLanguageStart();
            translate.SetDocumentLanguageCode(1042);
            // With only the document language set, the pair check fails. It passes once the target
            // language is set as well.
            Assert.False(translate.CheckSelectedLanguagePair());
            translate.SetTranslateLanguageCode(1033);
            Assert.True(translate.CheckSelectedLanguagePair());
            translate.OnTranslateReady();
            Assert.Equal(CHslTranslateManager.StateReady, translate.GetTranslateState());
            translate.OnTranslateStart();
            Assert.Equal(CHslTranslateManager.StateTranslating, translate.GetTranslateState());
            translate.OnTranslateType(2);
            // The type passed to OnTranslateType ends up in nTranslatedPer.
            Assert.Equal(2, native->m_transStatus.nTranslatedPer);
            native->m_transStatus.m_percent = 0.5;
            native->m_transStatus.m_nTotalAmount = 1000;
            native->m_transStatus.m_nRemainAmount = 400;
            native->m_amountStatus.m_nMonthCharged = 5000;
            native->m_nItemCount = 2;
            native->m_nLastErrorCode = 17;
            Assert.Equal(0.5, translate.GetProgressValue());
            Assert.Equal(1000, translate.GetTranslateTotalAmount());
            Assert.Equal(400, translate.GetTranslateRemainAmount());
            translate.RefreshPaidRemainAmount();
            Assert.Equal(5000, translate.GetTranslateTotalChargedAmount());
            // 4400 equals the 5000 monthly charge less the 600 already used (1000 total minus 400
            // remaining).
            Assert.Equal(4400, translate.GetTranslateRemainChargedAmount());
            Assert.False(translate.IsUpdateResult());
            // Index 5 is past the two items, so no result update is flagged. Index 1 is in range,
            // and removing it flags one.
            translate.RemoveTranslateItemAt(5);
            Assert.False(translate.IsUpdateResult());
            translate.RemoveTranslateItemAt(1);
            Assert.True(translate.IsUpdateResult());
            // After the flag is reset, OnTranslateAction on its own sets it again.
            translate.ResetUpdateResult();
            translate.OnTranslateAction();
            Assert.True(translate.IsUpdateResult());
            translate.SetErrorState(true);
            Assert.True(translate.IsErrorState());
            Assert.Equal(17, translate.GetLastErrorCode());
            translate.OnTranslateHelp();
            translate.OnTranslateStop();
            Assert.Equal(CHslTranslateManager.StateStopped, translate.GetTranslateState());
            translate.OnTranslateReset();
            // After the reset the item count is 0, while one help request and the started flag
            // remain recorded.
            Assert.Equal(new[] { 0, 1, 1 }, new[] { native->m_nItemCount, native->m_nHelpRequests, native->m_bStarted });

            // Wide strings made natively. TranslateData turns them into managed strings, including
            // non-ASCII text.
            ushort* shape = Module1.NewWideString("Title 1");
            ushort* text = Module1.NewWideString("안녕");
            ushort* translated = Module1.NewWideString("Hello");
            var data = new TranslateData(3, shape, text, translated, 0, 2);
            Assert.Equal(new[] { "Title 1", "안녕", "Hello" }, new[] { data.shapeName, data.strText, data.strTranslatedText });
        }

        [Fact]
        public void TranslateManagerWithoutEngineManagerGivesNeutralValues()
        {
            // Detaches the native translate manager to check the wrapper's defaults, then puts it
            // back afterwards.
            CHslFrame* frame = m_Frame.GetNativeFrame();
            CHslTranslateManager* native = frame->m_pTranslateManager;
            frame->m_pTranslateManager = null;
            HslTranslateManager translate = m_Frame.GetTranslateManager();
            Assert.False(translate.IsUpdateResult());
            Assert.False(translate.IsErrorState());
            Assert.False(translate.CheckSelectedLanguagePair());
            Assert.Equal(-1, translate.GetLastErrorCode());
            translate.SetErrorState(true);
            frame->m_pTranslateManager = native;
            // The error state set while detached never reached the native manager, so it reads
            // false once reattached.
            Assert.False(translate.IsErrorState());
        }

        [Fact]
        public void WorkspaceManagerHandsOutItsBasesAndReachesItsSite()
        {
            HslWorkspaceManager workspace = m_Frame.GetWorkspaceManager();
            CHslWorkspaceManager* native = m_Frame.GetNativeFrame()->m_pWorkspaceManager;
            // Each base wrapper points at the matching member embedded in the native workspace
            // manager.
            Assert.True(workspace.GetTransitionBase().m_Native == &native->m_transitionBase);
            Assert.True(workspace.GetAnimationBase().m_Native == &native->m_animationBase);
            Assert.True(workspace.GetUserCatalog().m_Native == &native->m_userCatalog);
            Assert.True(workspace.GetSelectObjectBase().m_Native == &native->m_selectObjectBase);

            var site = new WorkspaceSite();
            // Installing the managed site gives the native manager a UI site, and the calls below
            // are forwarded through it in order.
            workspace.SetWorkspaceSite(site);
            CHslWorkspaceUISite* uiSite = native->m_pSite;
            Module1.UpdateWorkspaceItem(uiSite, 1, true);
            Module1.UpdateAllWorkspaceItems(uiSite, false);
            Module1.NotifyShapeSelectionChanged(uiSite);
            Module1.NotifyTranslateProgress(uiSite);
            Module1.ShowWorkspaceItem(uiSite, 2, true);
            Assert.True(Module1.IsWorkspaceItemVisible(uiSite, 2));
            Module1.AddSelectItemAt(uiSite, 3);
            Module1.AddDirectSelectItemAt(uiSite, 4);
            Module1.OnStartAnimationProgressAt(uiSite, 5);
            Module1.OnAnimationProgressAt(uiSite, 600);
            Assert.True(Module1.OnEndAnimationProgressAt(uiSite));
            Assert.Equal(new[] { "Update 1 True", "UpdateAll False", "UpdateChangeShapeSelection", "NotifyTranslateProgressChanged", "Show 2 True",
                "IsVisible 2", "AddSelectItem 3", "AddDirectSelectItem 4", "OnStartAnimationProgress 5", "OnAnimationProgress 600", "OnEndAnimationProgress" }, site.Calls);
            // Dispose clears the native site pointer, and the wrapper then hands out no bases.
            workspace.Dispose();
            Assert.True(native->m_pSite == null);
            Assert.Null(workspace.GetTransitionBase());
        }

        [Fact]
        public void ImageManagerMakesThumbnailBitmaps()
        {
            HslUIImageManager images = m_Frame.GetUIImageManager();
            // The returned handle is a native bitmap that records kind, index, width and height.
            var page = (CHslBitmap*)images.GetPageThumbnail(2, 160, 90, true).ToPointer();
            Assert.Equal(new[] { CHslUIImageManager.PageThumbnail, 2, 160, 90 }, new[] { page->m_nKind, page->m_nIndex, page->m_nWidth, page->m_nHeight });
            Assert.NotEqual(IntPtr.Zero, images.GetHeaderFooterThumbnail(1, 80, 60, true, false, true, false));
            Assert.NotEqual(IntPtr.Zero, images.GetBulletImagePtr(16, 16));
            // A zero width yields no bitmap.
            Assert.Equal(IntPtr.Zero, images.GetBulletImagePtr(0, 16));
            // The caller frees the bitmap with Module1.delete.
            Module1.delete(page);
            // An image manager over a frame proxy made straight from the app gives no thumbnail.
            Assert.Equal(IntPtr.Zero, new HslUIImageManager(new HslFrameProxy(m_App)).GetPageThumbnail(0, 10, 10, false));
        }
    }
}
