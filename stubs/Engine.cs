/*
 * Stand-in for the native presentation engine. The engine itself is not rebuilt: its objects are
 * plain structs whose fields hold the state that their methods report and their setters store.
 * Objects are allocated with Module1.@new (zeroed) and freed with Module1.delete. The frame that
 * ConstructFrame builds owns its UI helper, translate manager, layout manager, workspace manager
 * and image manager, and creates its show preview, presenter and show control manager on request.
 * Objects that the module's API takes by pointer but never makes (printer, user sound list, AX
 * property container, markers, spell-check subject) each have one creation helper in Module1.
 */
using System;
using System.Runtime.InteropServices;
using HslAppModule;

/// <summary>The engine's parameter set: items by id, each an int, a float or a nested set.</summary>
internal unsafe struct CHncParameterSet
{
    internal const int IntItem = 1, FloatItem = 2, SetItem = 3, Capacity = 16;
    internal int m_count;
    internal fixed int m_ids[Capacity];
    internal fixed int m_kinds[Capacity];
    internal fixed double m_values[Capacity];
    internal fixed long m_sets[Capacity];

    internal static CHncParameterSet* Create() => (CHncParameterSet*)Module1.@new((uint)sizeof(CHncParameterSet));

    internal static void Destroy(CHncParameterSet* set)
    {
        set->Clear();
        Module1.delete(set);
    }

    internal int Find(int id)
    {
        for (int i = 0; i < m_count; i++)
            if (m_ids[i] == id)
                return i;
        return -1;
    }

    internal CHncParameterSet* GetSet(int index) => m_kinds[index] == SetItem ? (CHncParameterSet*)m_sets[index] : null;

    /// <summary>Stores an item; a nested set passed in is owned by this set from then on.</summary>
    internal void Set(int id, int kind, double value, CHncParameterSet* set)
    {
        int i = Find(id);
        if (i < 0)
        {
            if (m_count == Capacity)
                throw new InvalidOperationException("The parameter set is full.");
            i = m_count++;
            m_ids[i] = id;
        }
        else if (m_kinds[i] == SetItem)
            Destroy((CHncParameterSet*)m_sets[i]);
        m_kinds[i] = kind;
        m_values[i] = value;
        m_sets[i] = (long)set;
    }

    internal void Clear()
    {
        for (int i = 0; i < m_count; i++)
            if (m_kinds[i] == SetItem)
                Destroy((CHncParameterSet*)m_sets[i]);
        m_count = 0;
    }

    internal void CopyTo(CHncParameterSet* target)
    {
        for (int i = 0; i < m_count; i++)
        {
            CHncParameterSet* copy = null;
            if (m_kinds[i] == SetItem)
            {
                copy = Create();
                ((CHncParameterSet*)m_sets[i])->CopyTo(copy);
            }
            target->Set(m_ids[i], m_kinds[i], m_values[i], copy);
        }
    }
}

/// <summary>The engine application: the app-level sites, the design list, the document and the font names.</summary>
internal unsafe struct CHslApp
{
    internal HslAppSiteProxy* m_pSite;
    internal HslAppPropertySiteProxy* m_pPropertySite;
    internal CHslAudioRecorderSite* m_pAudioRecorderSite;
    internal CHslDesignList m_designList;
    internal IHslShowSkinDoc m_document;
    internal CHslTextFontNames m_fontNames;

    internal void SetSites(HslAppSiteProxy* site, HslAppPropertySiteProxy* propertySite, CHslAudioRecorderSite* audioRecorderSite)
    {
        m_pSite = site;
        m_pPropertySite = propertySite;
        m_pAudioRecorderSite = audioRecorderSite;
    }
}

public unsafe struct CHslFrame
{
    internal CHslUIHelper* m_pUIHelper;
    internal CHslTranslateManager* m_pTranslateManager;
    internal CHslLayoutManager* m_pLayoutManager;
    internal CHslWorkspaceManager* m_pWorkspaceManager;
    internal CHslUIImageManager* m_pImageManager;
    internal CHslShowPagePreviewFrame* m_pShowPreview;
    internal CHslFramePresentator* m_pPresenter;
    internal CHslShowControlManager* m_pShowControlManager;
    internal HslFrameSiteProxy* m_pSite;
    internal HWND__* m_hWnd;
    internal int m_nDocuments;
    /// <summary>0: no document; 1: a new document; 2: a new document with the default theme.</summary>
    internal int m_nDocumentKind;
    internal int m_bLoaded;
    internal int m_nPresenterLayoutUpdates;
    internal int m_nIdleCount;
    internal int m_nThemeChanges;
    internal int m_nSizeChanges;
    internal int m_nPositionChanges;
    /// <summary>Bit n set: slide n is hidden.</summary>
    internal int m_nHiddenSlides;
    internal int m_bFocusCommentView;
    internal int m_nShortCutMode;
    /// <summary>Bit 0: the action plug-in module is registered; bit 1: the workspace plug-in module.</summary>
    internal int m_nPluginModules;
    internal int m_nMenuTabChanges;
    internal int m_nAnimationWorkspaceChanges;

    internal CHslUIHelper* GetUIHelper() => m_pUIHelper;
    internal CHslTranslateManager* GetTranslateManager() => m_pTranslateManager;
    internal void SetSite(HslFrameSiteProxy* site) => m_pSite = site;
}

internal struct CHslLayoutManager
{
    internal unsafe CHncParameterSet* m_pNormalViewProperty;
}

internal struct CHslWorkspaceItem
{
    internal int m_nKind;
}

public unsafe struct CHslWorkspaceManager
{
    internal CHslWorkspaceUISite* m_pSite;
    internal CHslWorkspaceItem m_transitionBase, m_animationBase, m_userCatalog, m_selectObjectBase;

    internal void SetSite(CHslWorkspaceUISite* site) => m_pSite = site;
}

/// <summary>A bitmap that the image manager draws: its size, what it shows and for which page.</summary>
internal struct CHslBitmap
{
    internal int m_nWidth, m_nHeight, m_nKind, m_nIndex;
}

internal struct CHslUIImageManager
{
    internal const int PageThumbnail = 1, HeaderFooterThumbnail = 2, BulletImage = 3;
    internal int m_nBitmaps;
}

internal struct TransStatus
{
    internal int nTranslatedPer;
    internal int nTransState;
    internal double m_percent;
    internal int m_nTotalAmount;
    internal int m_nRemainAmount;
}

internal struct AmountStatus
{
    internal int m_nMonthCharged;
    internal int m_nMonthRemain;
}

internal struct CHslTranslateManager
{
    internal const int StateIdle = 0, StateReady = 1, StateTranslating = 2, StateStopped = 3;
    internal TransStatus m_transStatus;
    internal AmountStatus m_amountStatus;
    internal int m_nLastErrorCode;
    internal int m_nDocLangCode, m_nTransLangCode;
    internal int m_bUpdateResult, m_bError, m_nItemCount, m_nHelpRequests, m_bStarted;

    internal bool IsUpdateResult() => m_bUpdateResult != 0;
    internal void ResetUpdateResult() => m_bUpdateResult = 0;
    internal void RefreshPaidRemainAmount() => m_amountStatus.m_nMonthRemain = m_amountStatus.m_nMonthCharged - (m_transStatus.m_nTotalAmount - m_transStatus.m_nRemainAmount);
    internal void SetErrorState(int isError) => m_bError = isError;
    internal int IsErrorState() => m_bError;
    internal int CheckSelectedLanguagePair() => m_nDocLangCode != 0 && m_nTransLangCode != 0 && m_nDocLangCode != m_nTransLangCode ? 1 : 0;
}

public struct CHslShowControlManager
{
    internal unsafe HslShowControlManagerSiteProxy* m_pSite;
    internal unsafe HWND__* m_hShowWnd;
    internal int m_bRunning, m_nShowMode, m_nTitleBarSize, m_nPageCount, m_nViewWidth, m_nViewHeight, m_nWorkingPage, m_nBeginPage;
    internal int m_nLastEvent, m_nLastX, m_nLastY;

    internal unsafe void SetSite(HslShowControlManagerSiteProxy* site) => m_pSite = site;
}

public struct CHslShowPagePreviewFrame
{
    internal unsafe HslShowPreviewSiteProxy* m_pSite;
    internal int m_bRTL, m_nPageCount, m_nCurrentPage, m_bFixedClick;
    /// <summary>Bit n set: page n is loaded late, hidden, or has an animated transition.</summary>
    internal int m_nDelayLoad, m_nHidden, m_nAnimationTransition;

    internal unsafe void SetSite(HslShowPreviewSiteProxy* site) => m_pSite = site;
}

public struct IHslFrameShowManager
{
    internal int m_nShowMode;
}

public struct IHslMarker
{
    internal int m_nColor;
}

public unsafe struct CHslFramePresentator
{
    internal HslPresenterSiteProxy* m_pSite;
    internal IHslMarker m_marker;
    internal IHslFrameShowManager m_showManager;
    internal CHslPresentatorMainView m_mainView;
    internal CHslNewPresentatorNoteView m_noteView;
    internal CHslPresentatorThumbnailView m_thumbnailView;

    internal IHslFrameShowManager* GetFrameShowManager()
    {
        fixed (IHslFrameShowManager* p = &m_showManager) return p;
    }

    internal IHslMarker* GetMarker()
    {
        fixed (IHslMarker* p = &m_marker) return p;
    }

    internal CHslPresentatorMainView* GetMainView()
    {
        fixed (CHslPresentatorMainView* p = &m_mainView) return p;
    }

    internal CHslNewPresentatorNoteView* GetNoteView()
    {
        fixed (CHslNewPresentatorNoteView* p = &m_noteView) return p;
    }

    internal CHslPresentatorThumbnailView* GetThumbnailView()
    {
        fixed (CHslPresentatorThumbnailView* p = &m_thumbnailView) return p;
    }

    internal void SetSite(HslPresenterSiteProxy* site) => m_pSite = site;
}

internal struct CHslPresentatorMainView
{
    internal int m_bTransitionDelay;

    internal int IsTransitionDelay() => m_bTransitionDelay;
}

internal unsafe struct CHslNewPresentatorNoteView
{
    internal HslViewScrollSiteProxy* m_pScrollSite;
    /// <summary>Bit n set: scroll bar n is shown.</summary>
    internal int m_nScrollBars;
    internal float m_fZoom;
    internal uint m_nScrollCode, m_nScrollPos;

    internal int ShowScrollBar(int bar) => (m_nScrollBars >> bar) & 1;

    internal void OnScroll(uint wParam, uint pos, int p3)
    {
        m_nScrollCode = wParam;
        m_nScrollPos = pos;
    }

    internal float GetZoomValue() => m_fZoom;

    internal void SetScrollSite(HslViewScrollSiteProxy* site) => m_pScrollSite = site;
}

internal unsafe struct CHslPresentatorThumbnailView
{
    internal HWND__* m_hWnd;
    internal HWND__* m_pCtrlView;
    internal int m_nPageCount, m_nCurrentPage;
    /// <summary>Bit n set: page n is loaded late, hidden, or has an animated transition.</summary>
    internal int m_nDelayLoad, m_nHidden, m_nAnimationTransition;
    internal int m_bAttached;

    internal int GetPageCount() => m_nPageCount;
    internal int GetCurrentPageIndex() => m_nCurrentPage;
    internal bool IsDelayLoad(int pageIndex) => ((m_nDelayLoad >> pageIndex) & 1) != 0;
    internal bool IsHideSlide(int pageIndex) => ((m_nHidden >> pageIndex) & 1) != 0;
    internal bool IsAnimationTransition(int pageIndex) => ((m_nAnimationTransition >> pageIndex) & 1) != 0;
}

internal struct CHslDesignList
{
    internal int m_nCategoryType, m_nSelectedIndex, m_bCategoryChanged, m_bUpdateUserCategory;
}

internal struct CHslCommonTemplateMgr
{
    internal int m_nDownloadContents, m_bLoaded;
}

internal struct CHslDrawTemplateMgr
{
    internal CHslCommonTemplateMgr m_base;
}

internal struct CHslTextFontHelper { }

internal struct CHslTextFontNames
{
    internal int m_nFontLists;
}

public unsafe struct CHslAxAttrItem
{
    /// <summary>1 int, 2 bool, 3 string, 4 and 9 color, 5 enum, 6 font, 7 float, 8 picture.</summary>
    internal int m_nType;
    internal int m_nValue;
    internal double m_dValue;
    internal void* m_pFont;
}

public unsafe struct tagAX_ATTR_ITEM
{
    internal CHslAxAttrItem* m_pData;
    internal ushort* m_szItemName;
}

public unsafe struct CHslAxAttrItems
{
    internal const int Capacity = 16;
    internal int m_nCount;
    internal tagAX_ATTR_ITEM* m_pItems;
}

public unsafe struct CHslAxPropertyContainer
{
    internal CHslAxAttrItems* m_pItems;
}

public struct IHslAxObjectManager { }

public unsafe struct CHslPrinter
{
    internal ushort* m_ppCHWP_PrnInfo;
    internal ushort* m_pCHWP_DrvName;
    internal ushort* m_pCHWP_PortName;
    internal ushort* m_pCHWP_Comment;
    internal uint m_dwCHWP_Status;
    internal short m_haedDefaultSource;
    internal short m_getDefaultSource;
    internal int m_nMaxCopies, m_nDialogResult, m_nDevModeCommits;
    internal HWND__* m_hDialogParent;
    internal int m_bVirtual, m_nVirtualIndex, m_bPDF, m_bCollate;
    internal short m_nVirtualDefaultSource, m_nCopies;

    internal int DoPrinterPropertyDlg(HWND__* parent)
    {
        m_hDialogParent = parent;
        return m_nDialogResult;
    }

    internal void SetVirtualPrinter(int isVirtual, int index, short defaultSource)
    {
        m_bVirtual = isVirtual;
        m_nVirtualIndex = index;
        m_nVirtualDefaultSource = defaultSource;
    }

    internal int GetMaxCopies() => m_nMaxCopies;
    internal void CommitDevMode() => m_nDevModeCommits++;
    internal void SetPDF(int isPDF) => m_bPDF = isPDF;
    internal void SetCollate(bool isCollate) => m_bCollate = isCollate ? 1 : 0;
    internal void SetCopies(short copies) => m_nCopies = copies;
}

public struct CHslUserSoundList
{
    internal uint m_nUserSoundCount;
    internal int m_bChanged;

    internal uint GetUserSoundCount() => m_nUserSoundCount;
    internal bool IsChangedUserSoundList() => m_bChanged != 0;
    internal void SetChangedUserSoundList(bool isChanged) => m_bChanged = isChanged ? 1 : 0;
}

/// <summary>The document's sound list, a vector of 4-byte entries kept as the offsets of its first and last entry.</summary>
internal struct SoundListInfo
{
    internal int m_first, m_last, m_end;
}

internal struct IHslShowSkinDoc
{
    internal SoundListInfo m_showSoundListInfo;

    internal void AddSound() => m_showSoundListInfo.m_last += 4;
}

public struct CSpellCheckSubject
{
    internal int m_nHelpInfo;

    internal int GetHelpInfo() => m_nHelpInfo;
}

internal unsafe struct CHslFrameAppView
{
    internal IHslAppViewSite* m_pSite;
    internal HWND__* m_hParent;
    internal CHslFrame* m_pFrame;
    internal HslViewStyle m_viewStyle;
    internal int m_nLeft, m_nTop, m_nRight, m_nBottom;
    internal uint m_nFlags, m_nState;
    internal CHslRuler m_horizontalRuler, m_verticalRuler;

    internal IHslRuler* GetRuler(int style)
    {
        fixed (CHslRuler* rulers = &m_horizontalRuler)
            return style == 0 || style == 1 ? (IHslRuler*)(rulers + style) : null;
    }
}

internal struct CHslRuler
{
    internal int m_nStyle;
}

internal struct IHslRuler { }
internal struct IHslAppViewSite { }
internal struct IHslViewScroll { }
internal struct IHslToolTipCtrl { }
internal struct IHslViewUpdate { }
internal struct IHslViewZoomSite { }
internal struct IHslRulerUpdate { }
internal struct IHslFrame { }
internal struct IHncOleFrame { }
internal struct CHncOleFrame { }
internal struct CHncFont { }
internal struct CHncParam { }
internal struct tagHNCPARAM { }
internal struct CHslFontHelper { }
internal struct CHslDesignData { }
internal struct ShapeIdData { }
internal struct IClipboardSite { }

internal struct ViewBridge
{
    internal struct XHncOleView { }
}

namespace Show
{
    public struct IHslShowMarker
    {
        internal int m_nColor;
    }
}

namespace HslAppModule
{
    /// <summary>The engine's external theme manager, reached through one shared native object.</summary>
    internal static unsafe class NativeThemeFunctions
    {
        internal const int Installed = 1, Default = 2, User = 4, Download = 8;
        private static CHslThemeManager* s_Manager;

        internal static CHslThemeManager* GetNativeManager() => s_Manager != null ? s_Manager : s_Manager = (CHslThemeManager*)Module1.@new((uint)sizeof(CHslThemeManager));

        internal static void LoadUserTheme(CHslThemeManager* manager) => manager->m_nChanged |= User;
        internal static void LoadDefaultTheme(CHslThemeManager* manager) => manager->m_nChanged |= Default;
        internal static void LoadDownloadTheme(CHslThemeManager* manager) => manager->m_nChanged |= Download;
        internal static int UpdateInstalledThemeIndexes(CHslThemeManager* manager) => manager->TakeChange(Installed);
        internal static int UpdateDefaultThemeIndexes(CHslThemeManager* manager) => manager->TakeChange(Default);
        internal static int UpdateUserThemeIndexes(CHslThemeManager* manager) => manager->TakeChange(User);
        internal static int UpdateDownloadThemeIndexes(CHslThemeManager* manager) => manager->TakeChange(Download);
        internal static void UpdateExternalThemeIndexes(CHslThemeManager* manager) => manager->m_nExternalUpdates++;
        internal static uint GetDefaultThemeCount(CHslThemeManager* manager) => manager->m_nDefaultCount;
        internal static uint GetUserThemeCount(CHslThemeManager* manager) => manager->m_nUserCount;
        internal static uint GetDownloadThemeCount(CHslThemeManager* manager) => manager->m_nDownloadCount;
        internal static uint GetDefaultThemeParaIndex(CHslThemeManager* manager) => manager->m_nDefaultParaIndex;
    }
}

internal struct CHslThemeManager
{
    internal uint m_nDefaultCount, m_nUserCount, m_nDownloadCount, m_nDefaultParaIndex;
    /// <summary>The index lists that changed since their last update, as NativeThemeFunctions bits.</summary>
    internal int m_nChanged;
    internal int m_nExternalUpdates;

    internal int TakeChange(int list)
    {
        int changed = (m_nChanged & list) != 0 ? 1 : 0;
        m_nChanged &= ~list;
        return changed;
    }
}
