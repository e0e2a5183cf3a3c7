/*
 * Stand-in for the engine's entry points that the module calls as Module1 functions, and for the
 * STL string internals and destructors it links against. See Engine.cs for the engine objects.
 */
using System;
using HslAppModule;

internal unsafe partial class Module1
{
    private static T* New<T>() where T : unmanaged => (T*)@new((uint)sizeof(T));

    private static CHslApp* s_App;

    internal static void* GetShowSkinApp() => s_App != null ? s_App : s_App = New<CHslApp>();

    internal static CHslApp* GetApp() => (CHslApp*)GetShowSkinApp();

    internal static void* GetShowSkinDoc(void* app) => &((CHslApp*)app)->m_document;

    internal static CHslDesignList* GetDesignList() => &GetApp()->m_designList;

    internal static void* GetTextFontNames() => &GetApp()->m_fontNames;

    internal static void CreateFontList(CHslTextFontNames* p) => p->m_nFontLists++;

    #region Frame
    internal static CHslFrame* ConstructFrame(CHslFrame* p)
    {
        p->m_pUIHelper = CHslUIHelper.Create();
        p->m_pTranslateManager = New<CHslTranslateManager>();
        p->m_pLayoutManager = New<CHslLayoutManager>();
        p->m_pLayoutManager->m_pNormalViewProperty = CHncParameterSet.Create();
        p->m_pWorkspaceManager = New<CHslWorkspaceManager>();
        p->m_pImageManager = New<CHslUIImageManager>();
        return p;
    }

    internal static void DestroyNativeFrame(CHslFrame* p)
    {
        DestroyShowPreview(p);
        DestroyPresentator(p);
        DestroyShowControlManager(p);
        CHslUIHelper.Destroy(p->m_pUIHelper);
        delete(p->m_pTranslateManager);
        CHncParameterSet.Destroy(p->m_pLayoutManager->m_pNormalViewProperty);
        delete(p->m_pLayoutManager);
        delete(p->m_pWorkspaceManager);
        delete(p->m_pImageManager);
        delete(p);
    }

    internal static int NewDocument(CHslFrame* p) => NewDocument(p, 1);
    internal static int NewDocumentDramezaTheme(CHslFrame* p) => NewDocument(p, 2);

    private static int NewDocument(CHslFrame* p, int kind)
    {
        p->m_nDocumentKind = kind;
        return ++p->m_nDocuments;
    }

    internal static void CloseDocument(CHslFrame* p) => p->m_nDocumentKind = 0;
    internal static void SetWindowHandle(CHslFrame* p, HWND__* hWnd) => p->m_hWnd = hWnd;
    internal static void SetLoaded(CHslFrame* p, bool isLoaded) => p->m_bLoaded = isLoaded ? 1 : 0;
    internal static void UpdatePresenterLayout(CHslFrame* p) => p->m_nPresenterLayoutUpdates++;
    internal static void OnIdle(CHslFrame* p) => p->m_nIdleCount++;
    internal static void ChangedTheme(CHslFrame* p) => p->m_nThemeChanges++;
    internal static void UpdateChangedSize(CHslFrame* p) => p->m_nSizeChanges++;
    internal static void UpdateChangedPosition(CHslFrame* p) => p->m_nPositionChanges++;
    internal static void OnMenuTabChanged(CHslFrame* p) => p->m_nMenuTabChanges++;
    internal static void OnAnimationWorkspaceVisibleChanged(CHslFrame* p) => p->m_nAnimationWorkspaceChanges++;
    internal static bool IsSlideHide(CHslFrame* p, int pageIndex) => ((p->m_nHiddenSlides >> pageIndex) & 1) != 0;
    internal static int IsFocusCommentView(CHslFrame* p) => p->m_bFocusCommentView;
    internal static int GetShortCutMode(CHslFrame* p) => p->m_nShortCutMode;
    internal static bool IsAvailableInsertObject(CHslFrame* p) => p->m_nDocumentKind != 0;
    internal static bool RegisterStartPluginActionModule(CHslFrame* p) => RegisterPlugin(p, 1);
    internal static bool RegisterStartPluginWorkspaceModule(CHslFrame* p) => RegisterPlugin(p, 2);

    /// <summary>Registers a plug-in module once; false when it already is.</summary>
    private static bool RegisterPlugin(CHslFrame* p, int module)
    {
        if ((p->m_nPluginModules & module) != 0)
            return false;
        p->m_nPluginModules |= module;
        return true;
    }

    internal static CHslLayoutManager* GetLayoutManager(CHslFrame* p) => p->m_pLayoutManager;
    internal static bool GetNormalViewProperty(CHslLayoutManager* p, CHncParameterSet* param) => CopyParameterSet(p->m_pNormalViewProperty, param);
    internal static bool SetNormalViewProperty(CHslLayoutManager* p, CHncParameterSet* param) => CopyParameterSet(param, p->m_pNormalViewProperty);

    private static bool CopyParameterSet(CHncParameterSet* source, CHncParameterSet* target)
    {
        if (source == null || target == null)
            return false;
        source->CopyTo(target);
        return true;
    }

    internal static CHslWorkspaceManager* GetWorkspaceManager(CHslFrame* p) => p->m_pWorkspaceManager;
    internal static CHslUIImageManager* GetImageManager(CHslFrame* p) => p->m_pImageManager;

    /// <summary>Runs the slide show of the open document in a new show window; null with no document.</summary>
    internal static HWND__* RunShow(CHslFrame* p, HWND__* hParent, int showMode, int nTitleBarSize)
    {
        if (p->m_nDocumentKind == 0)
            return null;
        CHslShowControlManager* manager = CreateShowControlManager(p);
        if (manager->m_hShowWnd == null)
            manager->m_hShowWnd = New<HWND__>();
        manager->m_bRunning = 1;
        manager->m_nShowMode = showMode;
        manager->m_nTitleBarSize = nTitleBarSize;
        manager->m_nWorkingPage = manager->m_nBeginPage;
        return manager->m_hShowWnd;
    }

    internal static CHslShowControlManager* CreateShowControlManager(CHslFrame* p) => p->m_pShowControlManager != null ? p->m_pShowControlManager : p->m_pShowControlManager = New<CHslShowControlManager>();

    internal static void DestroyShowControlManager(CHslFrame* p)
    {
        if (p->m_pShowControlManager == null)
            return;
        delete(p->m_pShowControlManager->m_hShowWnd);
        delete(p->m_pShowControlManager);
        p->m_pShowControlManager = null;
    }

    internal static CHslFramePresentator* CreatePresentator(CHslFrame* p) => p->m_pPresenter != null ? p->m_pPresenter : p->m_pPresenter = New<CHslFramePresentator>();

    internal static void DestroyPresentator(CHslFrame* p)
    {
        delete(p->m_pPresenter);
        p->m_pPresenter = null;
    }

    internal static CHslShowPagePreviewFrame* CreateShowPreview(CHslFrame* p, bool isRTL)
    {
        if (p->m_pShowPreview == null)
            p->m_pShowPreview = New<CHslShowPagePreviewFrame>();
        p->m_pShowPreview->m_bRTL = isRTL ? 1 : 0;
        return p->m_pShowPreview;
    }

    internal static void DestroyShowPreview(CHslFrame* p)
    {
        delete(p->m_pShowPreview);
        p->m_pShowPreview = null;
    }
    #endregion

    #region Presenter, show control manager, show preview
    // The release calls below detach the managed side; the frame keeps and later frees the object.
    internal static void Destruct(CHslFramePresentator* p, int flags) => p->m_pSite = null;
    internal static void Destruct(CHslShowControlManager* p, int flags) => p->m_pSite = null;
    internal static void Destruct(CHslShowPagePreviewFrame* p, int flags) => p->m_pSite = null;
    internal static void Destruct(CHslWorkspaceManager* p, int flags) => p->m_pSite = null;

    internal static bool IsShowRunning(CHslShowControlManager* p) => p->m_bRunning != 0;
    internal static int GetPageCount(CHslShowControlManager* p) => p->m_nPageCount;
    internal static int GetViewSize(CHslShowControlManager* p, bool isWidth) => isWidth ? p->m_nViewWidth : p->m_nViewHeight;
    internal static int GetWorkingPageIndex(CHslShowControlManager* p) => p->m_nWorkingPage;
    internal static int GetShowBeginIndex(CHslShowControlManager* p) => p->m_nBeginPage;

    internal static void DispatchEvent(CHslShowControlManager* p, int eventType, int x, int y)
    {
        p->m_nLastEvent = eventType;
        p->m_nLastX = x;
        p->m_nLastY = y;
    }

    internal static int GetPageCount(CHslShowPagePreviewFrame* p) => p->m_nPageCount;
    internal static int GetCurrentPageIndex(CHslShowPagePreviewFrame* p) => p->m_nCurrentPage;
    internal static bool IsDelayLoad(CHslShowPagePreviewFrame* p, int pageIndex) => ((p->m_nDelayLoad >> pageIndex) & 1) != 0;
    internal static bool IsHideSlide(CHslShowPagePreviewFrame* p, int pageIndex) => ((p->m_nHidden >> pageIndex) & 1) != 0;
    internal static bool IsAnimationTransition(CHslShowPagePreviewFrame* p, int pageIndex) => ((p->m_nAnimationTransition >> pageIndex) & 1) != 0;
    internal static void SetUIFixedClick(CHslShowPagePreviewFrame* p, bool bFixed) => p->m_bFixedClick = bFixed ? 1 : 0;
    #endregion

    #region Workspace and image managers
    internal static void* GetTransitionBase(CHslWorkspaceManager* p) => &p->m_transitionBase;
    internal static void* GetAnimationBase(CHslWorkspaceManager* p) => &p->m_animationBase;
    internal static void* GetUserCatalog(CHslWorkspaceManager* p) => &p->m_userCatalog;
    internal static void* GetSelectObjectBase(CHslWorkspaceManager* p) => &p->m_selectObjectBase;

    internal static HBITMAP__* GetPageThumbnail(CHslUIImageManager* p, int pageIndex, int width, int height, bool isFrame) => NewBitmap(p, CHslUIImageManager.PageThumbnail, pageIndex, width, height);
    internal static HBITMAP__* GetHeaderFooterThumbnail(CHslUIImageManager* p, int activeIndex, int width, int height, bool isHeader, bool isFooter, bool isSlideNum, bool dateTime) => NewBitmap(p, CHslUIImageManager.HeaderFooterThumbnail, activeIndex, width, height);
    internal static HBITMAP__* GetBulletImage(CHslUIImageManager* p, int width, int height) => NewBitmap(p, CHslUIImageManager.BulletImage, 0, width, height);

    /// <summary>A bitmap of the given size; none for an empty size.</summary>
    private static HBITMAP__* NewBitmap(CHslUIImageManager* p, int kind, int index, int width, int height)
    {
        if (width <= 0 || height <= 0)
            return null;
        CHslBitmap* bitmap = New<CHslBitmap>();
        bitmap->m_nKind = kind;
        bitmap->m_nIndex = index;
        bitmap->m_nWidth = width;
        bitmap->m_nHeight = height;
        p->m_nBitmaps++;
        return (HBITMAP__*)bitmap;
    }
    #endregion

    #region Translate manager
    internal static void hwpl_TransLanguageStart(CHslTranslateManager* p) => p->m_bStarted = 1;
    internal static void hwpl_TransSetDocLangCode(CHslTranslateManager* p, int code) => p->m_nDocLangCode = code;
    internal static void hwpl_TransSetTransLangCode(CHslTranslateManager* p, int code) => p->m_nTransLangCode = code;
    internal static void hwpl_TransReady(CHslTranslateManager* p) => p->m_transStatus.nTransState = CHslTranslateManager.StateReady;
    internal static void hwpl_TransStart(CHslTranslateManager* p) => p->m_transStatus.nTransState = CHslTranslateManager.StateTranslating;
    internal static void hwpl_TransStop(CHslTranslateManager* p) => p->m_transStatus.nTransState = CHslTranslateManager.StateStopped;
    internal static void hwpl_TransHelp(CHslTranslateManager* p) => p->m_nHelpRequests++;
    internal static void hwpl_TransOnTranslateAction(CHslTranslateManager* p) => p->m_bUpdateResult = 1;

    internal static void hwpl_TransReset(CHslTranslateManager* p)
    {
        p->m_nItemCount = 0;
        p->m_transStatus.nTransState = CHslTranslateManager.StateIdle;
        p->m_transStatus.m_percent = 0;
        p->m_bUpdateResult = 1;
    }

    internal static void hwpl_TransRemoveTranslateItemAt(CHslTranslateManager* p, int index)
    {
        if (index < 0 || index >= p->m_nItemCount)
            return;
        p->m_nItemCount--;
        p->m_bUpdateResult = 1;
    }
    #endregion

    #region AX object properties
    internal static CHslAxPropertyContainer* NewAxPropertyContainer()
    {
        CHslAxPropertyContainer* container = New<CHslAxPropertyContainer>();
        container->m_pItems = New<CHslAxAttrItems>();
        container->m_pItems->m_pItems = (tagAX_ATTR_ITEM*)@new((uint)(sizeof(tagAX_ATTR_ITEM) * CHslAxAttrItems.Capacity));
        return container;
    }

    internal static CHslAxAttrItem* AddAxAttrItem(CHslAxPropertyContainer* container, string name, int typeCode)
    {
        CHslAxAttrItems* items = container->m_pItems;
        tagAX_ATTR_ITEM* item = &items->m_pItems[items->m_nCount++];
        item->m_szItemName = NewWideString(name);
        item->m_pData = New<CHslAxAttrItem>();
        item->m_pData->m_nType = typeCode;
        return item->m_pData;
    }

    internal static CHslAxAttrItems* GetAttrItems(CHslAxPropertyContainer* p) => p->m_pItems;

    internal static void Destruct(CHslAxPropertyContainer* p)
    {
        CHslAxAttrItems* items = p->m_pItems;
        for (int i = 0; i < items->m_nCount; i++)
        {
            delete(items->m_pItems[i].m_szItemName);
            delete(items->m_pItems[i].m_pData);
        }
        delete(items->m_pItems);
        delete(items);
        p->m_pItems = null;
    }

    internal static int GetCount(CHslAxAttrItems* p) => p->m_nCount;
    internal static tagAX_ATTR_ITEM* GetAttrItem(CHslAxAttrItems* p, int index) => index >= 0 && index < p->m_nCount ? &p->m_pItems[index] : null;
    internal static int GetItemType(CHslAxAttrItem* p) => p->m_nType;
    internal static void SetNumber(CHslAxAttrItem* p, int value) => p->m_nValue = value;
    internal static void SetBool(CHslAxAttrItem* p, int value) => p->m_nValue = value;
    internal static void SetEnum(CHslAxAttrItem* p, int value) => p->m_nValue = value;
    internal static void SetFloat(CHslAxAttrItem* p, double value) => p->m_dValue = value;
    internal static void SetFont(CHslAxAttrItem* p, void* fontDesc) => p->m_pFont = fontDesc;

    /// <summary>The font chooser applies only to a font item; it reports whether a font is set.</summary>
    internal static bool ApplyChooseFont(CHslAxAttrItem* p, HWND__* hWnd) => p->m_nType == 6 && p->m_pFont != null;
    #endregion

    #region Design list and template manager
    internal static int GetCategoryType(CHslDesignList* p) => p->m_nCategoryType;

    internal static void SetCategoryType(CHslDesignList* p, int type)
    {
        if (p->m_nCategoryType != type)
            p->m_bCategoryChanged = 1;
        p->m_nCategoryType = type;
    }

    internal static int GetSelectedIndex(CHslDesignList* p) => p->m_nSelectedIndex;
    internal static void SetSelectedIndex(CHslDesignList* p, int index) => p->m_nSelectedIndex = index;
    internal static bool IsCategoryChanged(CHslDesignList* p) => p->m_bCategoryChanged != 0;
    internal static void SetCategoryChanged(CHslDesignList* p, bool changed) => p->m_bCategoryChanged = changed ? 1 : 0;
    internal static bool IsUpdateUserCategory(CHslDesignList* p) => p->m_bUpdateUserCategory != 0;
    internal static void ResetUpdateUserCategory(CHslDesignList* p) => p->m_bUpdateUserCategory = 0;

    internal static CHslDrawTemplateMgr* NewDrawTemplateMgr() => New<CHslDrawTemplateMgr>();

    /// <summary>Loads the downloaded contents and returns how many there are.</summary>
    internal static int LoadDownloadContents(CHslCommonTemplateMgr* p)
    {
        p->m_bLoaded = 1;
        return p->m_nDownloadContents;
    }

    internal static void Destruct(CHslCommonTemplateMgr* p) => p->m_bLoaded = 0;
    #endregion

    #region Frame app view
    internal static CHslFrameAppView* NewFrameAppView(CHslFrame* frame)
    {
        CHslFrameAppView* view = New<CHslFrameAppView>();
        view->m_pFrame = frame;
        view->m_verticalRuler.m_nStyle = 1;
        return view;
    }

    internal static bool OnCreateFrameAppView(CHslFrameAppView* p, HWND__* parent, HslViewStyle viewStyle, tagRECT* rect, IHslAppViewSite* site)
    {
        p->m_hParent = parent != null ? parent : p->m_pFrame->m_hWnd;
        p->m_viewStyle = viewStyle;
        if (rect != null)
        {
            int* bounds = (int*)rect;
            p->m_nLeft = bounds[0];
            p->m_nTop = bounds[1];
            p->m_nRight = bounds[2];
            p->m_nBottom = bounds[3];
        }
        p->m_pSite = site;
        return site != null;
    }

    // An OLE view names its app view by a 4-byte cookie from EncodePointer.
    internal static uint GetAppViewFlags(int view) => ((CHslFrameAppView*)DecodePointer(view))->m_nFlags;
    internal static uint GetAppViewState(int view) => ((CHslFrameAppView*)DecodePointer(view))->m_nState;
    internal static void* GetAppViewFrame(int view) => null;

    /// <summary>The stand-in view has no OLE interfaces: E_NOINTERFACE.</summary>
    internal static int QueryAppViewInterface(int view, _GUID* iid, void** ppvObj)
    {
        *ppvObj = null;
        return unchecked((int)0x80004002);
    }
    #endregion

    #region Objects the engine hands in
    internal static CHslPrinter* NewPrinter(string name, string driver, string port, string comment)
    {
        CHslPrinter* printer = New<CHslPrinter>();
        printer->m_ppCHWP_PrnInfo = NewWideString(name);
        printer->m_pCHWP_DrvName = NewWideString(driver);
        printer->m_pCHWP_PortName = NewWideString(port);
        printer->m_pCHWP_Comment = NewWideString(comment);
        return printer;
    }

    internal static CHslUserSoundList* NewUserSoundList() => New<CHslUserSoundList>();
    internal static CSpellCheckSubject* NewSpellCheckSubject() => New<CSpellCheckSubject>();
    internal static IHslMarker* NewMarker() => New<IHslMarker>();
    internal static Show.IHslShowMarker* NewShowMarker() => New<Show.IHslShowMarker>();

    /// <summary>A zero-terminated UTF-16 copy of text, or null.</summary>
    internal static ushort* NewWideString(string text)
    {
        if (text == null)
            return null;
        ushort* copy = (ushort*)@new((uint)(text.Length + 1) * 2);
        for (int i = 0; i < text.Length; i++)
            copy[i] = text[i];
        return copy;
    }
    #endregion

    #region STL strings and destructors
    // A CHncStringW is 4 bytes: it holds the EncodePointer cookie of its zero-terminated buffer.
    internal static void CopyHncString(CHncStringW* destination, CHncStringW* source)
    {
        ushort* text = (ushort*)DecodePointer(*(int*)source);
        *(int*)destination = text == null ? 0 : EncodePointer(NewWideString(new string((char*)text)));
    }

    internal static void DestroyString(CHncStringW* p)
    {
        delete(DecodePointer(*(int*)p));
        *(int*)p = 0;
    }

    // A std::wstring: 16 bytes of inline text (or the heap pointer once capacity reaches 8
    // characters), the size at +16 and the capacity at +20.
    private static ushort* WideStringData(std.ListHolder* s) => *(uint*)((byte*)s + 20) >= 8u ? *(ushort**)s : (ushort*)s;

    internal static void TidyWideString(std.ListHolder* p, bool built, uint newSize)
    {
        if (built && *(uint*)((byte*)p + 20) >= 8u)
        {
            ushort* heap = *(ushort**)p;
            if (newSize > 0u)
                memmove(p, heap, newSize * 2u);
            delete(heap);
        }
        *(uint*)((byte*)p + 20) = 7u;
        *(uint*)((byte*)p + 16) = newSize;
        ((ushort*)p)[newSize] = 0;
    }

    internal static void AssignWideString(std.ListHolder* target, ushort* text, uint length)
    {
        // When the new length exceeds the capacity, this stub allocates room for exactly length
        // characters and records that as the capacity. MSVC's std::wstring assign instead rounds
        // the requested capacity up and grows it by at least half the old capacity, so capacities
        // here can differ from the library's.
        if (length > *(uint*)((byte*)target + 20))
        {
            ushort* heap = (ushort*)@new((length + 1u) * 2u);
            TidyWideString(target, true, 0u);
            *(ushort**)target = heap;
            *(uint*)((byte*)target + 20) = length;
        }
        ushort* data = WideStringData(target);
        memmove(data, text, length * 2u);
        data[length] = 0;
        *(uint*)((byte*)target + 16) = length;
    }

    internal static void AssignWideString(std.ListHolder* target, std.ListHolder* source, uint offset, uint count)
    {
        uint size = *(uint*)((byte*)source + 16);
        // An offset past the size throws ArgumentOutOfRangeException here, where
        // std::wstring::assign throws std::out_of_range. In both, a count that runs past the end
        // is clipped to the characters that remain.
        if (offset > size)
            throw new ArgumentOutOfRangeException(nameof(offset));
        AssignWideString(target, WideStringData(source) + offset, Math.Min(count, size - offset));
    }

    internal static void DestroyElementItem(std.ElementItem* p, uint flags) => TidyWideString((std.ListHolder*)p, true, 0u);

    // The 32-bit vectors below keep their element pointers in 4-byte slots, which no allocation on
    // this 64-bit host fits: growing one fails as std::bad_alloc.
    internal static void ReserveSiteVector(std.SiteVector* vector, uint count) => _Xbad_alloc();
    internal static void GrowIntBuffer(std.ArrayBuffer* buffer, uint count) => _Xbad_alloc();
    internal static void GrowPairMap(std.PairMap* map, uint count) => _Xbad_alloc();

    // Destructors of engine data that owns nothing in this stand-in.
    internal static void DestroyException(std.exception* e) { }
    internal static void DestroySupplementalFont(Hnc.Shape.SupplementalFont* p) { }
    internal static void DestroyColorEffect(Hnc.Shape.ColorEffect* p) { }
    internal static void DestroyDesignData(CHslDesignData* p) { }
    internal static void DestroyEffectStyle(Hnc.Shape.EffectStyle* p) { }
    internal static void DestroyFont(CHncFont* p) { }
    internal static void DestroyFontHelper(CHslFontHelper* p) { }
    internal static void DestroyHncParam(tagHNCPARAM* p) { }
    internal static void DestroyHyNodeData(Hnc.Memory.HyNodeData* p) { }
    internal static void DestroyIbData(Hnc.Memory.IbData* p) { }
    internal static void DestroyImage(Hnc.Shape.Render.Image* p) { }
    internal static void DestroyIvEntry(Hnc.Memory.IvEntry* p) { }
    internal static void DestroyMemoryBlock(Hnc.Memory.MemoryBlock* p) { }
    internal static void DestroyMemoryCell(Hnc.Memory.MemoryCell* p) { }
    internal static void FreeMemoryBlock(Hnc.Memory.MemoryBlock2* p) { }
    internal static void ReleaseIpBlock(Hnc.Memory.IpBlock* p) { }
    #endregion
}
