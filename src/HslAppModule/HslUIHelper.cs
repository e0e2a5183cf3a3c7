/*
 * Answers UI-state queries (checked actions, gallery indices, counts, chart, media and selection
 * flags) by forwarding each call to the native UI helper owned by the frame that m_Frame wraps.
 * Most methods resolve the native frame, then its UI helper, and return a fixed fallback such as
 * false, -1, 0 or true when either is null. The brush, gradient and image-effect methods instead
 * read managed HncParameterSet wrappers, some kept in cache fields that persist across calls until
 * ResetCachedParameterSet disposes and clears them. Dispose clears the frame and the caches, so no
 * call that dereferences m_Frame may follow it.
 */
using System.Collections.Generic;

namespace HslAppModule
{
    public partial class HslUIHelper : System.IDisposable
    {
        /// <summary>
        /// Source of the native frame for every forwarding call; it is dereferenced without a null
        /// check, so once Dispose sets it to null those calls throw NullReferenceException instead
        /// of returning their fallbacks.
        /// </summary>
        HslFrameProxy m_Frame = null;
        /// <summary>
        /// Each cache slot holds a managed wrapper built on first request and then reused; in this
        /// part the brush, pen-brush, ink-brush and image-effects slots are filled by the private
        /// getters below, and ResetCachedParameterSet disposes and nulls all ten slots.
        /// </summary>
        HncParameterSetModule.HncParameterSet m_CachedBrushSet = null;
        HncParameterSetModule.HncParameterSet m_CachedInkBrushSet = null;
        HncParameterSetModule.HncParameterSet m_CachedPenBrushSet = null;
        HncParameterSetModule.HncParameterSet m_CachedSp3DSet = null;
        HncParameterSetModule.HncParameterSet m_CachedScene3DSet = null;
        HncParameterSetModule.HncParameterSet m_CachedEffectSet = null;
        HncParameterSetModule.HncParameterSet m_CachedImageEffectsSet = null;
        HncParameterSetModule.HncParameterSet m_CachedBackgroundImageEffectsSet = null;
        HncParameterSetModule.HncParameterSet m_CachedTransformSet = null;
        HncParameterSetModule.HncParameterSet m_CachedInkTransformSet = null;

        /// <summary>
        /// The frame is stored without validation and the native frame is looked up again on every
        /// call, so the helper follows whatever native frame the proxy exposes at that moment.
        /// </summary>
        public HslUIHelper(HslFrameProxy frame)
        {
            m_Frame = frame;
            // Starting every cache empty means the first getter call wraps the engine's current
            // set rather than reusing an older object.
            m_CachedBrushSet = null;
            m_CachedInkBrushSet = null;
            m_CachedPenBrushSet = null;
            m_CachedSp3DSet = null;
            m_CachedScene3DSet = null;
            m_CachedEffectSet = null;
            m_CachedImageEffectsSet = null;
            m_CachedBackgroundImageEffectsSet = null;
            m_CachedTransformSet = null;
            m_CachedInkTransformSet = null;
        }

        #region UI UTIL
        /// <summary>
        /// The pattern used throughout: fetch the native frame, assign its UI helper inside the
        /// condition and bail out with a neutral value if either pointer is null, so callers never
        /// see a native null dereference.
        /// </summary>
        public unsafe bool IsCheckedAction(int actionId)
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                // The || short-circuits, so GetUIHelper is only called on a non-null frame; the
                // assignment inside the test is what leaves pUIHelper set for the following line.
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return false;

                // With no frame or helper an action reads as unchecked (false), which callers
                // cannot tell apart from a genuinely unchecked action.
                return pUIHelper->CheckedAction(actionId);
            }
        }

        /// <summary>
        /// Both indices go to the native side unchecked; -1 is returned only when no native helper
        /// is reachable.
        /// </summary>
        public unsafe int GetGeometryShapeType(int groupIndex, int itemIndex)
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return -1;

                return pUIHelper->GetGeometryShapeType(groupIndex, itemIndex);
            }
        }

        /// <summary>
        /// Returns -1 as "no style" when the native helper is missing; otherwise whatever index the
        /// native side reports.
        /// </summary>
        public unsafe int GetBackgroundStyleIndex()
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return -1;

                return pUIHelper->GetBackgroundStyleIndex();
            }
        }

        /// <summary>
        /// A false result covers both a missing native helper and a native reload that reported
        /// false.
        /// </summary>
        public unsafe bool ReloadTheme()
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return false;

                return pUIHelper->ReloadTheme();
            }
        }

        /// <summary>
        /// Same false-on-missing-helper contract as ReloadTheme; the loaded schemes live on the
        /// native side, so nothing is cached here.
        /// </summary>
        public unsafe bool LoadFormatSchemes()
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return false;

                return pUIHelper->LoadFormatSchemes();
            }
        }

        public unsafe bool LoadFontSchemes()
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return false;

                return pUIHelper->LoadFontSchemes();
            }
        }

        /// <summary>
        /// Pairs with IsReloadColorScheme below, which reports the native side's reload state; this
        /// method asks the native helper to perform the reload.
        /// </summary>
        public unsafe bool ReloadColorScheme()
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return false;

                return pUIHelper->ReloadColorScheme();
            }

        }

        /// <summary>
        /// Returns false when the native helper is unreachable, so a caller polling this flag does
        /// nothing in that case.
        /// </summary>
        public unsafe bool IsReloadColorScheme()
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return false;

                return pUIHelper->IsReloadColorScheme();
            }
        }

        /// <summary>
        /// Counts fall back to 0, so a loop such as for (i = 0; i &lt; GetThemeCount(t); i++) runs
        /// zero times when the native helper is missing.
        /// </summary>
        public unsafe int GetThemeCount(int type)
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return 0;

                return pUIHelper->GetThemeCount(type);
            }
        }

        /// <summary>
        /// The type argument is passed through unchanged; only the native helper defines which
        /// values are meaningful.
        /// </summary>
        public unsafe int GetFormatSchemeCount(int type)
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return 0;

                return pUIHelper->GetFormatSchemeCount(type);
            }
        }

        public unsafe int GetFontSchemeCount(int type)
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return 0;

                return pUIHelper->GetFontSchemeCount(type);
            }
        }

        /// <summary>
        /// Zero fallback, matching the other scheme counts above.
        /// </summary>
        public unsafe int GetColorSchemeCount(int type)
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return 0;

                return pUIHelper->GetColorSchemeCount(type);
            }
        }

        /// <summary>
        /// The flag selects which page kind the native helper reports on; -1 comes back when no
        /// helper is reachable.
        /// </summary>
        public unsafe int GetCurrentThemeIndex(bool isSlidePage)
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return -1;

                return pUIHelper->GetCurrentThemeIndex(isSlidePage);
            }
        }
        #endregion

        #region Shape Helper

        /// <summary>
        /// Selection queries in this region return -1 when the native helper is absent, keeping
        /// them distinct from a native index of 0.
        /// </summary>
        public unsafe int GetSelectionMode()
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return -1;

                return pUIHelper->GetSelectionMode();
            }
        }

        public unsafe int GetShapeStyleIndex()
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return -1;

                return pUIHelper->GetShapeStyleIndex();
            }
        }

        /// <summary>
        /// Reads the gradient group of the current shape from the native side; it does not consult
        /// m_CachedBrushSet.
        /// </summary>
        public unsafe int GetGradientGroupType()
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return -1;

                return pUIHelper->GetGradientGroupType();
            }
        }

        /// <summary>
        /// The three hatch-index getters that follow differ only in which native getter they call;
        /// all share the -1 fallback.
        /// </summary>
        public unsafe int GetHatchBrushIndex()
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return -1;

                return pUIHelper->GetHatchBrushIndex();
            }
        }

        public unsafe int GetBackgroundHatchBrushIndex()
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return -1;

                return pUIHelper->GetBackgroundHatchBrushIndex();
            }
        }

        public unsafe int GetMarkerHatchBrushIndex()
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return -1;

                return pUIHelper->GetMarkerHatchBrushIndex();
            }
        }

        /// <summary>
        /// Count query, so it falls back to 0 rather than -1.
        /// </summary>
        public unsafe int GetFillOverlayCount(int groupIndex)
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return 0;

                return pUIHelper->GetFillOverlayCount(groupIndex);
            }
        }

        /// <summary>
        /// The reLoad flag is forwarded untouched; the native helper decides whether to rebuild the
        /// catalog list before counting.
        /// </summary>
        public unsafe int GetUserCatalogGroupCount(bool reLoad)
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return 0;

                return pUIHelper->GetUserCatalogGroupCount(reLoad);
            }
        }

        public unsafe int GetUserCatalogCount(int groupIndex)
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return 0;

                return pUIHelper->GetUserCatalogCount(groupIndex);
            }
        }

        /// <summary>
        /// Returns false when there is no native helper, so a caller waiting on a reload request
        /// sees none pending.
        /// </summary>
        public unsafe bool IsReloadUserCatalog()
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return false;

                return pUIHelper->IsReloadUserCatalog();
            }
        }

        /// <summary>
        /// The native result is converted with an explicit cast before returning; the fallback is
        /// 0, not -1.
        /// </summary>
        public unsafe int GetUserCatalogThumbType(int groupIndex)
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return 0;

                return (int)pUIHelper->GetUserCatalogThumbType(groupIndex);
            }
        }

        /// <summary>
        /// A void forwarder: with no native helper it silently does nothing.
        /// </summary>
        public unsafe void ReloadUserCatalogComplete()
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return;

                pUIHelper->ReloadUserCatalogComplete();
            }
        }

        /// <summary>
        /// The group index and open flag are forwarded unchecked; nothing is stored on the managed
        /// side.
        /// </summary>
        public unsafe void SetUserCatalogOpenStatus(int groupIndex, bool open)
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return;

                pUIHelper->SetUserCatalogOpenStatus(groupIndex, open);
            }
        }

        /// <summary>
        /// Line-style getters in this block all share the -1 fallback.
        /// </summary>
        public unsafe int GetDashStyleIndex()
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return -1;

                return pUIHelper->GetDashStyleIndex();
            }
        }

        public unsafe int GetThicknessIndex()
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return -1;

                return pUIHelper->GetThicknessIndex();
            }
        }

        public unsafe int GetArrowInfoIndex()
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return -1;

                return pUIHelper->GetArrowInfoIndex();
            }
        }

        /// <summary>
        /// The action ID is cast to uint for the native call, so a negative ID such as -1 arrives
        /// as 4294967295 rather than being rejected here.
        /// </summary>
        public unsafe int GetShapeEffectUIIndex(int actionID)
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return -1;

                return pUIHelper->GetShapeEffectUIIndex((uint)actionID);
            }
        }

        public unsafe int GetCameraType()
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return -1;

                return pUIHelper->GetCameraType();
            }
        }

        /// <summary>
        /// Same int-to-uint conversion as GetShapeEffectUIIndex, e.g. -2 becomes 4294967294.
        /// </summary>
        public unsafe int GetTextEffectUIIndex(int actionID)
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return -1;

                return pUIHelper->GetTextEffectUIIndex((uint)actionID);
            }
        }

        /// <summary>
        /// isOutline chooses between the text outline and text fill gradient groups on the native
        /// side.
        /// </summary>
        public unsafe int GetTextGradientGroupType(bool isOutline)
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return -1;

                return pUIHelper->GetTextGradientGroupType(isOutline);
            }
        }

        public unsafe int GetTextStyleIndex()
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return -1;

                return pUIHelper->GetTextStyleIndex();
            }
        }

        public unsafe int GetTextHatchBrushIndex()
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return -1;

                return pUIHelper->GetTextHatchBrushIndex();
            }
        }

        public unsafe int GetTextDashStyleIndex()
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return -1;

                return pUIHelper->GetTextDashStyleIndex();
            }
        }

        public unsafe int GetTextThicknessIndex()
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return -1;

                return pUIHelper->GetTextThicknessIndex();
            }
        }

        /// <summary>
        /// Unlike the other index getters in this region the fallback here is 0, so a missing
        /// helper reads as the first entry.
        /// </summary>
        public unsafe int GetPictrueArtEffectIndex()
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return 0;

                return pUIHelper->GetPictrueArtEffectIndex();
            }
        }
        #endregion

        #region Table Helper

        /// <summary>
        /// Table getters: the two style indices fall back to -1, while the border conversions and
        /// later table queries fall back to 0.
        /// </summary>
        public unsafe int GetTableDashStyleIndex()
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return -1;

                return pUIHelper->GetTableDashStyleIndex();
            }
        }

        public unsafe int GetTablePenWidthStyleIndex()
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return -1;

                return pUIHelper->GetTablePenWidthStyleIndex();
            }
        }

        /// <summary>
        /// Maps a list index to a border style through the native helper; without a helper every
        /// index maps to 0.
        /// </summary>
        public unsafe int ToBorderStyle(int index)
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return 0;

                return pUIHelper->ToBorderStyle(index);
            }
        }

        /// <summary>
        /// The reverse mapping of ToBorderStyle; without a helper every style maps to index 0.
        /// </summary>
        public unsafe int ToBorderIndex(int borderStyle)
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return 0;

                return pUIHelper->ToBorderIndex(borderStyle);
            }
        }

        /// <summary>
        /// The native text direction is cast to int for managed callers; fallback 0.
        /// </summary>
        public unsafe int GetTextDirection()
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return 0;

                return (int)pUIHelper->GetTextDirection();
            }
        }

        public unsafe int GetCellMarginIndex()
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return 0;

                return pUIHelper->GetCellMarginIndex();
            }
        }
        #endregion

        #region Chart Helper

        /// <summary>
        /// Chart count and index getters in this block fall back to 0, including the index getters,
        /// unlike most index getters earlier in the file.
        /// </summary>
        public unsafe int GetChartStyleCount()
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return 0;

                return pUIHelper->GetChartStyleCount();
            }
        }

        public unsafe int GetChartStyleIndex()
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return 0;

                return pUIHelper->GetChartStyleIndex();
            }
        }

        public unsafe int GetChartLayoutCount()
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return 0;

                return pUIHelper->GetChartLayoutCount();
            }
        }

        public unsafe int GetChartLayoutGroupIndex()
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return 0;

                return pUIHelper->GetChartLayoutGroupIndex();
            }
        }

        /// <summary>
        /// Written with the condition inverted (call when both pointers are non-null, else -1); the
        /// behaviour matches the earlier pattern.
        /// </summary>
        public unsafe int GetSelectedChartForm()
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame != null && (pUIHelper = pFrame->GetUIHelper()) != null)
                    return pUIHelper->GetSelectedChartForm();

                return -1;
            }
        }

        /// <summary>
        /// False when no native helper exists, so a missing helper reads as a 2D chart.
        /// </summary>
        public unsafe bool Is3DChart()
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame != null && (pUIHelper = pFrame->GetUIHelper()) != null)
                    return pUIHelper->Is3DChart();

                return false;
            }
        }

        public unsafe bool IsVtChart()
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame != null && (pUIHelper = pFrame->GetUIHelper()) != null)
                    return pUIHelper->IsVtChart();

                return false;
            }
        }
        #endregion

        #region Medi Helper

        /// <summary>
        /// Inverted-condition form again; false when the frame or helper is missing.
        /// </summary>
        public unsafe bool IsTable()
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame != null && (pUIHelper = pFrame->GetUIHelper()) != null)
                    return pUIHelper->IsTable();

                return false;
            }
        }

        /// <summary>
        /// Returns -1 when the native helper is missing, distinct from any native value of 0.
        /// </summary>
        public unsafe int GetThemeShowType()
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return -1;

                return pUIHelper->GetThemeShowType();
            }
        }

        public unsafe bool IsShowMediaCtrls()
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return false;

                return pUIHelper->IsShowMediaCtrls();
            }
        }

        public unsafe bool IsShowAutoTransition()
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return false;

                return pUIHelper->IsShowAutoTransition();
            }
        }

        /// <summary>
        /// Getter half of a pair with SetMonitorSelectInfo; the value is held natively, not in a
        /// managed field.
        /// </summary>
        public unsafe int GetMonitorSelectInfo()
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return -1;

                return pUIHelper->GetMonitorSelectInfo();
            }
        }

        /// <summary>
        /// The monitor value is forwarded without range checks; with no helper the call is dropped.
        /// </summary>
        public unsafe void SetMonitorSelectInfo(int monitor)
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return;

                pUIHelper->SetMonitorSelectInfo(monitor);
            }
        }
        #endregion

        #region Hwp Helper

        public unsafe bool IsCheckedTextVAlignAnchorCenter()
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return false;

                return pUIHelper->IsCheckedTextVAlignAnchorCenter();
            }
        }

        /// <summary>
        /// Without a native helper the bullet code comes back unchanged (identity mapping), so
        /// callers still get a usable code; faceCode is then ignored.
        /// </summary>
        public unsafe int ConvertBulletCode(int bulletCode, int faceCode)
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return bulletCode;

                return pUIHelper->ConvertBulletCode(bulletCode, faceCode);
            }
        }

        /// <summary>
        /// The action ID is passed as int here, unlike the uint conversion in the effect-index
        /// getters.
        /// </summary>
        public unsafe int GetBulletListIndex(int actionID)
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return -1;

                return pUIHelper->GetBulletListIndex(actionID);
            }
        }

        public unsafe int GetCommentBGColorIndex()
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return -1;

                return pUIHelper->GetCommentBGColorIndex();
            }
        }

        public unsafe int GetCommentBGAlphaIndex()
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return -1;

                return pUIHelper->GetCommentBGAlphaIndex();
            }
        }

        /// <summary>
        /// The fallback is the fixed value 34058, not -1, so callers receive that ID when no native
        /// helper exists.
        /// </summary>
        public unsafe int GetLasterSlideMasterLayoutObject()
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return 34058;

                return pUIHelper->GetLasterSlideMasterLayoutObject();
            }
        }

        /// <summary>
        /// Setter counterpart; when no helper exists, the next getter call returns the fixed
        /// fallback above.
        /// </summary>
        public unsafe void SetLasterSlideMasterLayoutObject(int actionID)
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return;

                pUIHelper->SetLasterSlideMasterLayoutObject(actionID);
            }
        }

        public unsafe bool IsPlayMedia()
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return false;

                return pUIHelper->IsPlayMedia();
            }
        }

        public unsafe bool IsMediaAutoPlay()
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return false;

                return pUIHelper->IsMediaAutoPlay();
            }
        }

        public unsafe int GetFlashScaleMode()
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return -1;

                return pUIHelper->GetFlashScaleMode();
            }
        }

        /// <summary>
        /// The angle is passed through as a float; the native helper maps it to a direction index,
        /// and -1 is returned when no helper exists.
        /// </summary>
        public unsafe int GetGradientLinearDirectionIndex(float angle)
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return -1;

                return pUIHelper->GetGradientLinearDirectionIndex(angle);
            }
        }

        /// <summary>
        /// This count falls back to -1, not 0, so a caller looping up to this value must handle a
        /// negative bound.
        /// </summary>
        public unsafe int GetGradientBrushCount()
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return -1;

                return pUIHelper->GetGradientBrushCount();
            }
        }

        /// <summary>
        /// set must be non-null because GetNative is called on it directly; a null wrapper throws
        /// NullReferenceException, while a wrapper around a null native pointer returns -1.
        /// </summary>
        public unsafe int GetGradientFaceDirectionIndex(HncParameterSetModule.HncParameterSet set)
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return -1;

                CHncParameterSet* pSet = (CHncParameterSet*)set.GetNative();
                if (pSet == null)
                    return -1;

                return pUIHelper->GetGradientFaceDirectionIndex(pSet);
            }
        }

        /// <summary>
        /// Reads item 40962 from the cached non-pen brush set and remaps some values: 3 becomes 4,
        /// 4 becomes 3, 6 becomes 5, 7 becomes 6, while 5 and any value outside 3..7 pass through.
        /// For example type 6 gives switch value 3 and returns 5; type 5 hits the break and returns
        /// 5.
        /// </summary>
        public int GetBrushType()
        {
            HncParameterSetModule.HncParameterSet pBrush = this.GetBrushSet(false);
            // A missing helper, an empty set or an absent item all yield -1.
            if (pBrush != null && pBrush.ItemExist(40962))
            {
                int type = pBrush.GetInt(40962);

                switch (type - 3)
                {
                    case 0:
                        return 4;

                    case 1:
                        return 3;

                    // Type 5 leaves the switch via break and is returned unchanged by the line
                    // after it.
                    case 2:
                        break;

                    case 3:
                        return 5;

                    case 4:
                        return 6;
                }
                return type;
            }
            return -1;
        }

        /// <summary>
        /// Passes isPen = true to GetInkBrushSet, whose single cache slot keeps whichever set was
        /// wrapped first until ResetCachedParameterSet clears it.
        /// </summary>
        public int GetInkBrushType()
        {
            HncParameterSetModule.HncParameterSet pInkBrush = this.GetInkBrushSet(true);
            if (pInkBrush != null && pInkBrush.ItemExist(40962))
                return pInkBrush.GetInt(40962);

            return -1;
        }

        /// <summary>
        /// Reads the pen brush through the pen cache slot and returns item 40962 raw, without the
        /// remapping GetBrushType applies.
        /// </summary>
        public int GetPenBrushType()
        {
            HncParameterSetModule.HncParameterSet pPenBrush = this.GetBrushSet(true);
            if (pPenBrush != null && pPenBrush.ItemExist(40962))
                return pPenBrush.GetInt(40962);

            return -1;
        }

        /// <summary>
        /// Answered natively, not from a managed parameter set.
        /// </summary>
        public unsafe int GetTextBrushType(bool isPen)
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return -1;

                return pUIHelper->GetTextBrushType(isPen);
            }
        }

        /// <summary>
        /// Parameterless overload: the native helper takes the recent brush from its own state.
        /// </summary>
        public unsafe void SetRecentBrush(bool isPen)
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return;

                pUIHelper->SetRecentBrush(isPen);
            }
        }

        /// <summary>
        /// set must be non-null for GetNative to be called; a wrapper around a null native pointer
        /// makes the call a no-op, as does a missing frame or helper.
        /// </summary>
        public unsafe void SetRecentBrush(HncParameterSetModule.HncParameterSet set, bool isPen)
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame != null && (pUIHelper = pFrame->GetUIHelper()) != null)
                {
                    CHncParameterSet* pSet = (CHncParameterSet*)set.GetNative();
                    if (pSet != null)
                        pUIHelper->SetRecentBrush(pSet, isPen);
                }
            }
        }

        /// <summary>
        /// Unlike most flags, this falls back to true, so with no native helper the feature reads
        /// as supported.
        /// </summary>
        public unsafe bool IsSupportedBevel()
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return true;

                return pUIHelper->IsSupportedBevel();
            }
        }

        /// <summary>
        /// Also falls back to true when no native helper exists.
        /// </summary>
        public unsafe bool IsEnableSp3D()
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return true;

                return pUIHelper->IsEnableSp3D();
            }
        }

        public unsafe bool IsEnable3DEngine()
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return true;

                return pUIHelper->IsEnable3DEngine();
            }
        }

        /// <summary>
        /// Falls back to true, so a missing helper reads as "no 3D settings present".
        /// </summary>
        public unsafe bool IsEmptyShape3DSet()
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return true;

                return pUIHelper->IsEmptyShape3DSet();
            }
        }

        /// <summary>
        /// Same null rules as GetGradientFaceDirectionIndex: a null wrapper throws, a null native
        /// pointer returns false.
        /// </summary>
        public unsafe bool IsSepia(HncParameterSetModule.HncParameterSet duotoneSet)
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return false;

                CHncParameterSet* pDuotoneSet = (CHncParameterSet*)duotoneSet.GetNative();
                if (pDuotoneSet == null)
                    return false;

                return pUIHelper->IsSepia(pDuotoneSet);
            }
        }

        public unsafe bool ContainsInnerShadow()
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return false;

                return pUIHelper->ContainsInnerShadow();
            }
        }

        /// <summary>
        /// Disposes each cached wrapper and nulls its field, so the next GetBrushSet,
        /// GetInkBrushSet or GetImageEffectSet call wraps the engine's current set anew. Nulling
        /// also makes a second call a no-op instead of disposing the same object twice.
        /// </summary>
        public void ResetCachedParameterSet()
        {
            HncParameterSetModule.HncParameterSet pTransformSet;
            HncParameterSetModule.HncParameterSet pInkTransformSet;
            HncParameterSetModule.HncParameterSet pEffectSet;
            HncParameterSetModule.HncParameterSet pImageEffectsSet;
            HncParameterSetModule.HncParameterSet pBackgroundImageEffectsSet;
            HncParameterSetModule.HncParameterSet pScene3DSet;
            HncParameterSetModule.HncParameterSet pSp3DSet;
            HncParameterSetModule.HncParameterSet pPenBrushSet;
            HncParameterSetModule.HncParameterSet pInkBrushSet;
            HncParameterSetModule.HncParameterSet pBrushSet;
            // Each slot is copied to a local first, and the field is nulled only after Dispose
            // returns.
            HncParameterSetModule.HncParameterSet pCachedBrushSet = this.m_CachedBrushSet;
            if (pCachedBrushSet != null)
            {
                pCachedBrushSet.Dispose();
                this.m_CachedBrushSet = null;
            }
            pInkBrushSet = this.m_CachedInkBrushSet;
            if (pInkBrushSet != null)
            {
                pInkBrushSet.Dispose();
                this.m_CachedInkBrushSet = null;
            }
            pPenBrushSet = this.m_CachedPenBrushSet;
            if (pPenBrushSet != null)
            {
                pPenBrushSet.Dispose();
                this.m_CachedPenBrushSet = null;
            }
            pSp3DSet = this.m_CachedSp3DSet;
            if (pSp3DSet != null)
            {
                pSp3DSet.Dispose();
                this.m_CachedSp3DSet = null;
            }
            pScene3DSet = this.m_CachedScene3DSet;
            if (pScene3DSet != null)
            {
                pScene3DSet.Dispose();
                this.m_CachedScene3DSet = null;
            }
            pEffectSet = this.m_CachedEffectSet;
            if (pEffectSet != null)
            {
                pEffectSet.Dispose();
                this.m_CachedEffectSet = null;
            }
            pImageEffectsSet = this.m_CachedImageEffectsSet;
            if (pImageEffectsSet != null)
            {
                pImageEffectsSet.Dispose();
                this.m_CachedImageEffectsSet = null;
            }
            pBackgroundImageEffectsSet = this.m_CachedBackgroundImageEffectsSet;
            if (pBackgroundImageEffectsSet != null)
            {
                pBackgroundImageEffectsSet.Dispose();
                this.m_CachedBackgroundImageEffectsSet = null;
            }
            pTransformSet = this.m_CachedTransformSet;
            if (pTransformSet != null)
            {
                pTransformSet.Dispose();
                this.m_CachedTransformSet = null;
            }
            pInkTransformSet = this.m_CachedInkTransformSet;
            if (pInkTransformSet != null)
            {
                pInkTransformSet.Dispose();
                this.m_CachedInkTransformSet = null;
            }
        }
        #endregion

        #region SW Helper

        /// <summary>
        /// checkingType is forwarded unchanged; false when there is no native helper.
        /// </summary>
        public unsafe bool IsObjectSelected(int checkingType)
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return false;

                return pUIHelper->IsObjectSelected(checkingType);
            }
        }

        public unsafe bool IsViewSoftKeyboard()
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return false;

                return pUIHelper->IsViewSoftKeyboard();
            }
        }

        public unsafe bool IsAutoCorrect()
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return false;

                return pUIHelper->IsAutoCorrect();
            }
        }

        /// <summary>
        /// Zoom falls back to 0 rather than -1 when the native helper is missing.
        /// </summary>
        public unsafe int GetZoom()
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return 0;

                return pUIHelper->GetZoom();
            }
        }

      
        #endregion

        #region HP Helper
        /// <summary>
        /// False when no native helper exists, so fit-to-window zoom reads as off.
        /// </summary>
        public unsafe bool IsFitZoom()
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return false;

                return pUIHelper->IsFitZoom();
            }
        }

        /// <summary>
        /// Returns 0 when the native helper is missing; otherwise the native value is passed
        /// through uninterpreted.
        /// </summary>
        public unsafe int GetEmphasisColor()
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return 0;

                return pUIHelper->GetEmphasisColor();
            }
        }

        /// <summary>
        /// -1 fallback when no helper is reachable.
        /// </summary>
        public unsafe int GetShowPreviewViewState()
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return -1;

                return pUIHelper->GetShowPreviewViewState();
            }
        }

        public unsafe int GetTextBoxAutoFit()
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return -1;

                return pUIHelper->GetTextBoxAutoFit();
            }
        }

        /// <summary>
        /// actionId is forwarded as int; false if no helper.
        /// </summary>
        public unsafe bool IsCheckedSegmentEdtPoint(int actionId)
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return false;

                return pUIHelper->IsCheckedSegmentEdtPoint(actionId);
            }
        }

        /// <summary>
        /// -1 fallback when no helper is reachable; the action ID goes to the native side as an
        /// int.
        /// </summary>
        public unsafe int GetStampIndex(int actionID)
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return -1;

                return pUIHelper->GetStampIndex(actionID);
            }
        }

        /// <summary>
        /// Wraps the native menu pointer in an IntPtr without taking ownership; IntPtr.Zero signals
        /// that no native helper was reachable.
        /// </summary>
        public unsafe System.IntPtr GetOleUIAddVerbMenu()
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return global::System.IntPtr.Zero;

                // The native return is cast to void* so the IntPtr(void*) constructor can take it.
                global::System.IntPtr result = new System.IntPtr((void*)pUIHelper->GetOleUIAddVerbMenu());
                return result;
            }
        }

        public unsafe bool IsSlideTranslate()
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return false;

                return pUIHelper->IsSlideTranslate();
            }
        }

        /// <summary>
        /// Size getters return 0.0f without a helper, which callers cannot tell apart from a
        /// zero-sized shape.
        /// </summary>
        public unsafe float GetFirstShapeWidth()
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return 0.0f;

                return pUIHelper->GetFirstShapeWidth();
            }
        }

        public unsafe float GetFirstShapeHeight()
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return 0.0f;

                return pUIHelper->GetFirstShapeHeight();
            }
        }

        /// <summary>
        /// Ink counterpart of GetFirstShapeWidth, with the same 0.0f fallback.
        /// </summary>
        public unsafe float GetFirstInkWidth()
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return 0.0f;

                return pUIHelper->GetFirstInkWidth();
            }
        }

        public unsafe float GetFirstInkHeight()
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return 0.0f;

                return pUIHelper->GetFirstInkHeight();
            }
        }

        /// <summary>
        /// False without a native helper, so fill overlay reads as disabled.
        /// </summary>
        public unsafe bool IsEnableFillOverlay()
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return false;

                return pUIHelper->IsEnableFillOverlay();
            }
        }

        /// <summary>
        /// False when no native helper exists.
        /// </summary>
        public unsafe bool IsSelectedPictures()
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return false;

                return pUIHelper->IsSelectedPictures();
            }
        }
        #endregion

        #region Extract Helper
        /// <summary>
        /// Walks brush set, then nested item set 40964, then its item 40961, returning -1 as soon
        /// as any level is missing. isPen selects the pen or fill cache slot through GetBrushSet.
        /// </summary>
        public int GetGradientStyle(bool isPen)
        {
            HncParameterSetModule.HncParameterSet pBrush = this.GetBrushSet(isPen);
            if (pBrush == null)
                return -1;

            if (!pBrush.ItemExist(40964))
                return -1;

            // The nested set is read from the cached brush wrapper; the null check covers a lookup
            // that yields no set even though the item exists.
            HncParameterSetModule.HncParameterSet pGradientSet = pBrush.GetItemSet(40964);

            if (pGradientSet == null)
                return -1;

            if (!pGradientSet.ItemExist(40961))
                return -1;

            return pGradientSet.GetInt(40961);
        }

        /// <summary>
        /// Same walk as GetGradientStyle, but GetTextBrushSet builds a fresh wrapper each call, so
        /// the result reflects the current text brush without needing ResetCachedParameterSet.
        /// </summary>
        public int GetTextGradientStyle(bool isPen)
        {
            HncParameterSetModule.HncParameterSet pBrush = this.GetTextBrushSet(isPen);
            if (pBrush == null)
                return -1;

            if (!pBrush.ItemExist(40964))
                return -1;

            HncParameterSetModule.HncParameterSet pGradientSet = pBrush.GetItemSet(40964);

            if (pGradientSet == null)
                return -1;

            if (!pGradientSet.ItemExist(40961))
                return -1;

            return pGradientSet.GetInt(40961);
        }

        /// <summary>
        /// Chart marker gradients come straight from the native helper instead of walking a
        /// parameter set.
        /// </summary>
        public unsafe int GetChartMarkerGradientStyle(bool isPen)
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return -1;

                return pUIHelper->GetChartMarkerGradientStyle(isPen);
            }
        }

        /// <summary>
        /// Series and category counts fall back to 0.
        /// </summary>
        public unsafe int GetChartSeriesCount()
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return 0;

                return pUIHelper->GetChartSeriesCount();
            }
        }

        public unsafe int GetChartCategoryCount()
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return 0;

                return pUIHelper->GetChartCategoryCount();
            }
        }

        /// <summary>
        /// The action ID is forwarded as int; false when no helper.
        /// </summary>
        public unsafe bool IsEnableOutlineEditor(int actionID)
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return false;

                return pUIHelper->IsEnableOutlineEditor(actionID);
            }
        }

        /// <summary>
        /// False without a native helper.
        /// </summary>
        public unsafe bool IsAxisHasTextData()
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return false;

                return pUIHelper->IsAxisHasTextData();
            }
        }

        public unsafe bool IsEnableMathEditor()
        {
            unsafe
            {
                CHslUIHelper* pUIHelper;

                CHslFrame* pFrame = m_Frame.GetNativeFrame();
                if (pFrame == null || (pUIHelper = pFrame->GetUIHelper()) == null)
                    return false;

                return pUIHelper->IsEnableMathEditor();
            }
        }

        /// <summary>
        /// Returns a (found, value) pair from item itemSet inside sub-set imageEffectsSetId of the
        /// cached image-effects set. No effects set gives (false, 0); a missing or null sub-set
        /// gives (true, 0); a sub-set lacking the item gives (false, 0). Float items are scaled by
        /// 100, so 0.25 yields (true, 25); int items are widened, so 40 yields (true, 40).
        /// </summary>
        private KeyValuePair<bool, float> GetColorImageSet(int imageEffectsSetId, int itemSet, bool isFloat)
        {

            HncParameterSetModule.HncParameterSet pImageEffectsSet = this.GetImageEffectSet();
            if (pImageEffectsSet == null)
            {
                return new KeyValuePair<bool, float>(false, 0.0f);
            }
            if (!pImageEffectsSet.ItemExist(imageEffectsSetId))
            {
                return new KeyValuePair<bool, float>(true, 0.0f);
            }
            HncParameterSetModule.HncParameterSet pSet = pImageEffectsSet.GetItemSet(imageEffectsSetId);
            if (pSet == null)
            {
                return new KeyValuePair<bool, float>(true, 0.0f);
            }
            if (!pSet.ItemExist(itemSet))
            {
                return new KeyValuePair<bool, float>(false, 0.0f);
            }

            float lum = 0.0f;
            if (isFloat)
            {
                // The product is computed on GetFloat's result before the float cast, turning a
                // fraction into a percentage-style value.
                lum = (float)(pSet.GetFloat(itemSet) * 100);
            }
            else
            {
                lum = pSet.GetInt(itemSet);
            }

            return new KeyValuePair<bool, float>(true, lum);
        }
        #endregion

        /// <summary>
        /// Lazy cache: the first call per isPen value wraps the native set, later calls return the
        /// same object until ResetCachedParameterSet. The native check comes first, so with no
        /// helper null is returned even when a cached wrapper exists.
        /// </summary>
        private unsafe HncParameterSetModule.HncParameterSet GetBrushSet(bool isPen)
        {
            CHslUIHelper* pUIHelper = GetNative();
            if (pUIHelper == null)
                return null;
            if (isPen)
                return m_CachedPenBrushSet ?? (m_CachedPenBrushSet = new HncParameterSetModule.HncParameterSet(pUIHelper->GetBrushSet(true)));
            return m_CachedBrushSet ?? (m_CachedBrushSet = new HncParameterSetModule.HncParameterSet(pUIHelper->GetBrushSet(false)));
        }

        /// <summary>
        /// One cache slot serves both isPen values, so after GetInkBrushSet(true) a later
        /// GetInkBrushSet(false) returns the same wrapper until a reset.
        /// </summary>
        private unsafe HncParameterSetModule.HncParameterSet GetInkBrushSet(bool isPen)
        {
            CHslUIHelper* pUIHelper = GetNative();
            if (pUIHelper == null)
                return null;
            return m_CachedInkBrushSet ?? (m_CachedInkBrushSet = new HncParameterSetModule.HncParameterSet(pUIHelper->GetInkBrushSet(isPen)));
        }

        /// <summary>
        /// The text brush has no cache field, so each call wraps the engine's current set anew.
        /// </summary>
        private unsafe HncParameterSetModule.HncParameterSet GetTextBrushSet(bool isPen)
        {
            CHslUIHelper* pUIHelper = GetNative();
            if (pUIHelper == null)
                return null;
            return new HncParameterSetModule.HncParameterSet(pUIHelper->GetTextBrushSet(isPen));
        }

        /// <summary>
        /// Cached like the brush sets; GetColorImageSet reads through this slot.
        /// </summary>
        private unsafe HncParameterSetModule.HncParameterSet GetImageEffectSet()
        {
            CHslUIHelper* pUIHelper = GetNative();
            if (pUIHelper == null)
                return null;
            return m_CachedImageEffectsSet ?? (m_CachedImageEffectsSet = new HncParameterSetModule.HncParameterSet(pUIHelper->GetImageEffectSet()));
        }

        /// <summary>
        /// Shared lookup used by the private getters; returns null when either the frame or its UI
        /// helper is null.
        /// </summary>
        private unsafe CHslUIHelper* GetNative()
        {
            CHslFrame* pFrame = m_Frame.GetNativeFrame();
            if (pFrame == null)
                return null;

            return pFrame->GetUIHelper();
        }

        #region Dispose
        /// <summary>
        /// Both branches do the same work: drop the frame reference and dispose the cached
        /// wrappers. Clearing m_Frame first is harmless because ResetCachedParameterSet only
        /// touches the cache fields.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            unsafe
            {
                if (disposing)
                {
                    m_Frame = null;
                    ResetCachedParameterSet();
                }
                else
                {
                    m_Frame = null;
                    ResetCachedParameterSet();
                }
            }
        }

        /// <summary>
        /// Calling Dispose again finds every cache slot already null, so nothing is disposed twice;
        /// SuppressFinalize tells the runtime to skip any finalizer for this object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
        #endregion
    }
}
