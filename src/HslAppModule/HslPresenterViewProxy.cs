/*
 * Connects the presenter's native main view and note view, and owns a native scroll site created
 * for the note view. InitNativeView must run before the scroll, zoom and transition queries; until
 * then the view pointers are null and those methods return false, 100 or do nothing. The scroll
 * site is the only resource this class allocates. FreeViewScrollSite detaches it from the note
 * view, closes it and deletes it, and it is called on re-initialization, CleanUp and Dispose
 * alike.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using HncBaseModule;

namespace HslAppModule {
    public class HslPresenterViewProxy : IDisposable {
	    private unsafe CHslPresentatorMainView* m_ShowView;
        private unsafe CHslNewPresentatorNoteView* m_NoteView;
        private int m_ViewStyle;
        private HslPresenterProxy m_Presenter;
        /// <summary>
        /// Owned by this object: it is allocated in InitNativeView and deleted only through
        /// FreeViewScrollSite.
        /// </summary>
        private unsafe HslViewScrollSiteProxy* m_NativeViewScrollSite;
        public unsafe HslPresenterViewProxy(HslPresenterProxy presenter, int viewStyle) {
            m_ShowView = null;
            m_NoteView = null;
            m_ViewStyle = viewStyle;
            m_Presenter = presenter;
            m_NativeViewScrollSite = null;
        }
        /// <summary>
        ///     발표자의 슬라이드 화면과 노트 화면을 연결하고, 노트 화면의 스크롤 사이트를 만든다.
        /// </summary>
        public unsafe void InitNativeView(IHslViewScrollSiteCli scrollSite) {
            CHslFramePresentator* pNative = GetNativePresenter();
            // With no native presenter, the existing views and site are left unchanged.
            if(pNative==null)
                return;
            // This runs before the view pointers are replaced, so the old site is detached from
            // the old note view. Calling InitNativeView twice therefore does not leave a previous
            // site allocated.
            FreeViewScrollSite();
            m_ShowView = pNative->GetMainView();
            m_NoteView = pNative->GetNoteView();
            m_NativeViewScrollSite = Module1.NewSiteProxy<HslViewScrollSiteProxy>();
            // Binds the managed scrollSite into the new native site at a fixed byte offset before
            // the note view receives the site.
            Module1.SetScrollSiteHandle((ScrollSiteHandle*)((byte*)m_NativeViewScrollSite + 4), scrollSite);
            m_NoteView->SetScrollSite(m_NativeViewScrollSite);
        }
        private void CleanUp() {
            m_Presenter = null;
            FreeViewScrollSite();
        }

        private unsafe void FreeViewScrollSite(){
            if(m_NativeViewScrollSite!=null){
                HslViewScrollSiteProxy* nativeSite = m_NativeViewScrollSite;
                // Detaching first keeps the note view from holding a pointer to the site after it
                // is deleted.
                if(m_NoteView!=null)
                    m_NoteView->SetScrollSite(null);
                nativeSite->Close();
                Module1.delete(nativeSite);
                m_NativeViewScrollSite = null;
            }
        }
        public unsafe bool IsSupportScroll(int bar)
	    {
            return (m_NoteView!=null && m_NoteView->ShowScrollBar(bar)!=0);
        }
        public unsafe void OnScroll(int bar, int commandType, int pos) {
            if(m_NoteView!=null){
                // Packs commandType's low byte with 0xFF: for bar 0 the command goes in the low
                // byte, otherwise in the high byte. For example, commandType 5 gives 0xFF05 for
                // bar 0 and 0x05FF for bar 1, and commandType 0x105 is truncated to 5.
                uint wParam = (bar == 0 ? (uint)((byte)commandType | 0xFF00) : (uint)(((byte)commandType << 8) | 0x00FF));
			    m_NoteView->OnScroll(wParam, (uint)pos, 1);
            }
        }

        public unsafe bool IsTransitionDelay()
	    {
            return (m_ShowView!=null && m_ShowView->IsTransitionDelay()!=0);
        }
        public unsafe int GetZoomValue(){
            // Returns 100 when no note view is connected.
            return m_NoteView!=null ? (int)m_NoteView->GetZoomValue() :100;
        }
        public unsafe CHslFramePresentator* GetNativePresenter(){
            return m_Presenter!=null ? m_Presenter.GetNativePresenter() : null;
        }
        public unsafe IHslMarker* GetNativeMarker(){
            HslPresenterProxy presenterProxy = m_Presenter;
            if(presenterProxy!=null){
                CHslFramePresentator* pNative = presenterProxy.GetNativePresenter();
                if(pNative!=null)
                    return pNative->GetMarker();
            }
            return null;
        }
        public unsafe IHslFrameShowManager* GetNativeFrameShowManager(){
            HslPresenterProxy presenterProxy = m_Presenter;
            if(presenterProxy!=null){
                CHslFramePresentator* pNative = presenterProxy.GetNativePresenter();
                if(pNative!=null)
                    return pNative->GetFrameShowManager();
            }
            return null;
        }
        #region standard dispose
        #region Dispose.cs
        
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool disposing){
            // Both paths free the native scroll site, and only the disposing path also drops the
            // presenter reference.
            if(disposing){
                m_Presenter = null;
                FreeViewScrollSite();
            }
            else{
                FreeViewScrollSite();
            }
        }
        public void Dispose(){
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
        #endregion
    }
}
