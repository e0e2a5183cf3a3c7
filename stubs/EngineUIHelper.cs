/*
 * Stand-in for the engine's UI helper: each query reports the field that the engine (or a test
 * playing it) set, and the brush, ink, text and image-effect parameter sets are kept as the
 * current sets of the selection.
 */
internal unsafe struct CHslUIHelper
{
    internal CHncParameterSet* m_pBrushSet, m_pPenBrushSet, m_pInkBrushSet, m_pInkPenBrushSet;
    internal CHncParameterSet* m_pTextBrushSet, m_pTextPenBrushSet, m_pImageEffectSet;
    internal CHncParameterSet* m_pRecentBrushSet, m_pRecentPenBrushSet;
    internal int m_nUserCatalogOpenGroup, m_bUserCatalogOpen;

    internal static CHslUIHelper* Create()
    {
        // Module1.@new takes zeroed memory from calloc, so every queried field reads 0, false or
        // null until the engine or a test sets it.
        CHslUIHelper* helper = (CHslUIHelper*)Module1.@new((uint)sizeof(CHslUIHelper));
        // The nine pointer fields from m_pBrushSet to m_pRecentPenBrushSet are walked as one
        // array, so Create and Destroy depend on their declaration order and count; adding,
        // removing or reordering a field among them breaks both loops.
        CHncParameterSet** sets = &helper->m_pBrushSet;
        for (int i = 0; i < 9; i++)
            sets[i] = CHncParameterSet.Create();
        return helper;
    }

    internal static void Destroy(CHslUIHelper* helper)
    {
        CHncParameterSet** sets = &helper->m_pBrushSet;
        for (int i = 0; i < 9; i++)
            CHncParameterSet.Destroy(sets[i]);
        Module1.delete(helper);
    }

    internal CHncParameterSet* GetBrushSet(bool isPen) => isPen ? m_pPenBrushSet : m_pBrushSet;
    internal CHncParameterSet* GetInkBrushSet(bool isPen) => isPen ? m_pInkPenBrushSet : m_pInkBrushSet;
    internal CHncParameterSet* GetTextBrushSet(bool isPen) => isPen ? m_pTextPenBrushSet : m_pTextBrushSet;
    internal CHncParameterSet* GetImageEffectSet() => m_pImageEffectSet;

    internal void SetRecentBrush(bool isPen) => SetRecentBrush(GetBrushSet(isPen), isPen);

    internal void SetRecentBrush(CHncParameterSet* set, bool isPen)
    {
        CHncParameterSet* recent = isPen ? m_pRecentPenBrushSet : m_pRecentBrushSet;
        recent->Clear();
        set->CopyTo(recent);
    }

    internal int m_GradientFaceDirectionIndex;
    internal int GetGradientFaceDirectionIndex(CHncParameterSet* set) => m_GradientFaceDirectionIndex;
    internal bool m_IsSepia;
    internal bool IsSepia(CHncParameterSet* duotoneSet) => m_IsSepia;
    internal void SetLasterSlideMasterLayoutObject(int actionID) => m_LasterSlideMasterLayoutObject = actionID;
    internal void SetMonitorSelectInfo(int monitor) => m_MonitorSelectInfo = monitor;
    internal void ReloadUserCatalogComplete() => m_IsReloadUserCatalog = false;

    internal void SetUserCatalogOpenStatus(int groupIndex, bool open)
    {
        m_nUserCatalogOpenGroup = groupIndex;
        m_bUserCatalogOpen = open ? 1 : 0;
    }

    internal bool m_CheckedAction;
    internal bool CheckedAction(int actionId) => m_CheckedAction;
    internal bool m_ContainsInnerShadow;
    internal bool ContainsInnerShadow() => m_ContainsInnerShadow;
    internal int m_ConvertBulletCode;
    internal int ConvertBulletCode(int bulletCode, int faceCode) => m_ConvertBulletCode;
    internal int m_ArrowInfoIndex;
    internal int GetArrowInfoIndex() => m_ArrowInfoIndex;
    internal int m_BackgroundHatchBrushIndex;
    internal int GetBackgroundHatchBrushIndex() => m_BackgroundHatchBrushIndex;
    internal int m_BackgroundStyleIndex;
    internal int GetBackgroundStyleIndex() => m_BackgroundStyleIndex;
    internal int m_BulletListIndex;
    internal int GetBulletListIndex(int actionID) => m_BulletListIndex;
    internal int m_CameraType;
    internal int GetCameraType() => m_CameraType;
    internal int m_CellMarginIndex;
    internal int GetCellMarginIndex() => m_CellMarginIndex;
    internal int m_ChartCategoryCount;
    internal int GetChartCategoryCount() => m_ChartCategoryCount;
    internal int m_ChartLayoutCount;
    internal int GetChartLayoutCount() => m_ChartLayoutCount;
    internal int m_ChartLayoutGroupIndex;
    internal int GetChartLayoutGroupIndex() => m_ChartLayoutGroupIndex;
    internal int m_ChartMarkerGradientStyle;
    internal int GetChartMarkerGradientStyle(bool isPen) => m_ChartMarkerGradientStyle;
    internal int m_ChartSeriesCount;
    internal int GetChartSeriesCount() => m_ChartSeriesCount;
    internal int m_ChartStyleCount;
    internal int GetChartStyleCount() => m_ChartStyleCount;
    internal int m_ChartStyleIndex;
    internal int GetChartStyleIndex() => m_ChartStyleIndex;
    internal int m_ColorSchemeCount;
    internal int GetColorSchemeCount(int type) => m_ColorSchemeCount;
    internal int m_CommentBGAlphaIndex;
    internal int GetCommentBGAlphaIndex() => m_CommentBGAlphaIndex;
    internal int m_CommentBGColorIndex;
    internal int GetCommentBGColorIndex() => m_CommentBGColorIndex;
    internal int m_CurrentThemeIndex;
    internal int GetCurrentThemeIndex(bool isSlidePage) => m_CurrentThemeIndex;
    internal int m_DashStyleIndex;
    internal int GetDashStyleIndex() => m_DashStyleIndex;
    internal int m_EmphasisColor;
    internal int GetEmphasisColor() => m_EmphasisColor;
    internal int m_FillOverlayCount;
    internal int GetFillOverlayCount(int groupIndex) => m_FillOverlayCount;
    internal float m_FirstInkHeight;
    internal float GetFirstInkHeight() => m_FirstInkHeight;
    internal float m_FirstInkWidth;
    internal float GetFirstInkWidth() => m_FirstInkWidth;
    internal float m_FirstShapeHeight;
    internal float GetFirstShapeHeight() => m_FirstShapeHeight;
    internal float m_FirstShapeWidth;
    internal float GetFirstShapeWidth() => m_FirstShapeWidth;
    internal int m_FlashScaleMode;
    internal int GetFlashScaleMode() => m_FlashScaleMode;
    internal int m_FontSchemeCount;
    internal int GetFontSchemeCount(int type) => m_FontSchemeCount;
    internal int m_FormatSchemeCount;
    internal int GetFormatSchemeCount(int type) => m_FormatSchemeCount;
    internal int m_GeometryShapeType;
    internal int GetGeometryShapeType(int groupIndex, int itemIndex) => m_GeometryShapeType;
    internal int m_GradientBrushCount;
    internal int GetGradientBrushCount() => m_GradientBrushCount;
    internal int m_GradientGroupType;
    internal int GetGradientGroupType() => m_GradientGroupType;
    internal int m_GradientLinearDirectionIndex;
    internal int GetGradientLinearDirectionIndex(float angle) => m_GradientLinearDirectionIndex;
    internal int m_HatchBrushIndex;
    internal int GetHatchBrushIndex() => m_HatchBrushIndex;
    internal int m_LasterSlideMasterLayoutObject;
    internal int GetLasterSlideMasterLayoutObject() => m_LasterSlideMasterLayoutObject;
    internal int m_MarkerHatchBrushIndex;
    internal int GetMarkerHatchBrushIndex() => m_MarkerHatchBrushIndex;
    internal int m_MonitorSelectInfo;
    internal int GetMonitorSelectInfo() => m_MonitorSelectInfo;
    internal void* m_OleUIAddVerbMenu;
    internal void* GetOleUIAddVerbMenu() => m_OleUIAddVerbMenu;
    internal int m_PictrueArtEffectIndex;
    internal int GetPictrueArtEffectIndex() => m_PictrueArtEffectIndex;
    internal int m_SelectedChartForm;
    internal int GetSelectedChartForm() => m_SelectedChartForm;
    internal int m_SelectionMode;
    internal int GetSelectionMode() => m_SelectionMode;
    internal int m_ShapeEffectUIIndex;
    internal int GetShapeEffectUIIndex(uint actionID) => m_ShapeEffectUIIndex;
    internal int m_ShapeStyleIndex;
    internal int GetShapeStyleIndex() => m_ShapeStyleIndex;
    internal int m_ShowPreviewViewState;
    internal int GetShowPreviewViewState() => m_ShowPreviewViewState;
    internal int m_StampIndex;
    internal int GetStampIndex(int actionID) => m_StampIndex;
    internal int m_TableDashStyleIndex;
    internal int GetTableDashStyleIndex() => m_TableDashStyleIndex;
    internal int m_TablePenWidthStyleIndex;
    internal int GetTablePenWidthStyleIndex() => m_TablePenWidthStyleIndex;
    internal int m_TextBoxAutoFit;
    internal int GetTextBoxAutoFit() => m_TextBoxAutoFit;
    internal int m_TextBrushType;
    internal int GetTextBrushType(bool isPen) => m_TextBrushType;
    internal int m_TextDashStyleIndex;
    internal int GetTextDashStyleIndex() => m_TextDashStyleIndex;
    internal int m_TextDirection;
    internal int GetTextDirection() => m_TextDirection;
    internal int m_TextEffectUIIndex;
    internal int GetTextEffectUIIndex(uint actionID) => m_TextEffectUIIndex;
    internal int m_TextGradientGroupType;
    internal int GetTextGradientGroupType(bool isOutline) => m_TextGradientGroupType;
    internal int m_TextHatchBrushIndex;
    internal int GetTextHatchBrushIndex() => m_TextHatchBrushIndex;
    internal int m_TextStyleIndex;
    internal int GetTextStyleIndex() => m_TextStyleIndex;
    internal int m_TextThicknessIndex;
    internal int GetTextThicknessIndex() => m_TextThicknessIndex;
    internal int m_ThemeCount;
    internal int GetThemeCount(int type) => m_ThemeCount;
    internal int m_ThemeShowType;
    internal int GetThemeShowType() => m_ThemeShowType;
    internal int m_ThicknessIndex;
    internal int GetThicknessIndex() => m_ThicknessIndex;
    internal int m_UserCatalogCount;
    internal int GetUserCatalogCount(int groupIndex) => m_UserCatalogCount;
    internal int m_UserCatalogGroupCount;
    internal int GetUserCatalogGroupCount(bool reLoad) => m_UserCatalogGroupCount;
    internal int m_UserCatalogThumbType;
    internal int GetUserCatalogThumbType(int groupIndex) => m_UserCatalogThumbType;
    internal int m_Zoom;
    internal int GetZoom() => m_Zoom;
    internal bool m_Is3DChart;
    internal bool Is3DChart() => m_Is3DChart;
    internal bool m_IsAutoCorrect;
    internal bool IsAutoCorrect() => m_IsAutoCorrect;
    internal bool m_IsAxisHasTextData;
    internal bool IsAxisHasTextData() => m_IsAxisHasTextData;
    internal bool m_IsCheckedSegmentEdtPoint;
    internal bool IsCheckedSegmentEdtPoint(int actionId) => m_IsCheckedSegmentEdtPoint;
    internal bool m_IsCheckedTextVAlignAnchorCenter;
    internal bool IsCheckedTextVAlignAnchorCenter() => m_IsCheckedTextVAlignAnchorCenter;
    internal bool m_IsEmptyShape3DSet;
    internal bool IsEmptyShape3DSet() => m_IsEmptyShape3DSet;
    internal bool m_IsEnable3DEngine;
    internal bool IsEnable3DEngine() => m_IsEnable3DEngine;
    internal bool m_IsEnableFillOverlay;
    internal bool IsEnableFillOverlay() => m_IsEnableFillOverlay;
    internal bool m_IsEnableMathEditor;
    internal bool IsEnableMathEditor() => m_IsEnableMathEditor;
    internal bool m_IsEnableOutlineEditor;
    internal bool IsEnableOutlineEditor(int actionID) => m_IsEnableOutlineEditor;
    internal bool m_IsEnableSp3D;
    internal bool IsEnableSp3D() => m_IsEnableSp3D;
    internal bool m_IsFitZoom;
    internal bool IsFitZoom() => m_IsFitZoom;
    internal bool m_IsMediaAutoPlay;
    internal bool IsMediaAutoPlay() => m_IsMediaAutoPlay;
    internal bool m_IsObjectSelected;
    internal bool IsObjectSelected(int checkingType) => m_IsObjectSelected;
    internal bool m_IsPlayMedia;
    internal bool IsPlayMedia() => m_IsPlayMedia;
    internal bool m_IsReloadColorScheme;
    internal bool IsReloadColorScheme() => m_IsReloadColorScheme;
    internal bool m_IsReloadUserCatalog;
    internal bool IsReloadUserCatalog() => m_IsReloadUserCatalog;
    internal bool m_IsSelectedPictures;
    internal bool IsSelectedPictures() => m_IsSelectedPictures;
    internal bool m_IsShowAutoTransition;
    internal bool IsShowAutoTransition() => m_IsShowAutoTransition;
    internal bool m_IsShowMediaCtrls;
    internal bool IsShowMediaCtrls() => m_IsShowMediaCtrls;
    internal bool m_IsSlideTranslate;
    internal bool IsSlideTranslate() => m_IsSlideTranslate;
    internal bool m_IsSupportedBevel;
    internal bool IsSupportedBevel() => m_IsSupportedBevel;
    internal bool m_IsTable;
    internal bool IsTable() => m_IsTable;
    internal bool m_IsViewSoftKeyboard;
    internal bool IsViewSoftKeyboard() => m_IsViewSoftKeyboard;
    internal bool m_IsVtChart;
    internal bool IsVtChart() => m_IsVtChart;
    internal bool m_LoadFontSchemes;
    internal bool LoadFontSchemes() => m_LoadFontSchemes;
    internal bool m_LoadFormatSchemes;
    internal bool LoadFormatSchemes() => m_LoadFormatSchemes;
    internal bool m_ReloadColorScheme;
    internal bool ReloadColorScheme() => m_ReloadColorScheme;
    internal bool m_ReloadTheme;
    internal bool ReloadTheme() => m_ReloadTheme;
    internal int m_ToBorderIndex;
    internal int ToBorderIndex(int borderStyle) => m_ToBorderIndex;
    internal int m_ToBorderStyle;
    internal int ToBorderStyle(int index) => m_ToBorderStyle;
}
