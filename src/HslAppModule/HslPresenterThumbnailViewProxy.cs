/*
 * Wraps the presenter's native thumbnail view behind the thumbnail site interface, holding a raw
 * pointer that stays null until InitNativeView fetches it from the presenter proxy's native
 * presenter. Every query checks that pointer and falls back to a fixed value (false, 0 or -1) when
 * it is null, so calls made before initialization or after disposal do not dereference it. Many
 * interface members are virtual stubs that return empty results unless a subclass overrides them.
 * Dispose and CleanUp only clear references, and the native view is never freed here.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using HncBaseModule;

namespace HslAppModule{
public partial class HslPresenterThumbnailViewProxy : IHslUpdateThumbnailSiteCli, IDisposable {
    /// <summary>
    /// Borrowed from the native presenter. It is null until InitNativeView runs and becomes null
    /// again after Destroy.
    /// </summary>
    private unsafe CHslPresentatorThumbnailView* m_NativeView;
    private int m_ViewStyle;
    private HslPresenterProxy m_Presenter;
    public unsafe HslPresenterThumbnailViewProxy(HslPresenterProxy presenter, int viewStyle) {
        m_NativeView  = null;
        m_ViewStyle = viewStyle;
        m_Presenter = presenter;
    }
    #region implements IHslUpdateThumbnailSiteCli
    /// <summary>
    /// Virtual stub that returns -1 for any guid. The other stubs in this region return an empty
    /// string, false or IntPtr.Zero unless overridden.
    /// </summary>
    public virtual int GetMasterPageIndex(string pageGuid) {
        return -1;
    }
    /// <summary>
    /// The short-circuit reports false when there is no native view instead of dereferencing null.
    /// The next two queries follow the same pattern.
    /// </summary>
    public virtual bool IsDelayLoad(int pageIndex){
        unsafe{
            return m_NativeView!=null && m_NativeView->IsDelayLoad(pageIndex);
        }
    }
    public virtual bool IsHideSlide(int pageIndex){
        unsafe{
            return m_NativeView!=null && m_NativeView->IsHideSlide(pageIndex);
        }
    }
    public virtual bool IsAnimationTransition(int pageIndex){
        unsafe{
            return m_NativeView!=null && m_NativeView->IsAnimationTransition(pageIndex);
        }
    }
    public virtual string GetAutoTransitionTime(int pageIndex){
        return "";
    }
    public virtual string GetThumbnailImagePath(int pageIndex){
        return "";
    }
    public virtual bool IsPreserveMaster(int pageIndex) {
        return false;
    }
    public virtual int GetPageIndex(string pageGuid) {
        return -1;
    }
    public virtual string GetThumbnailTooltip(int pageIndex){
        return "";
    }
    public virtual IntPtr GetThumbnailImage(int pageIndex, ValueType size){
        return IntPtr.Zero;
    }
    public virtual IntPtr GetThumbnailImage(int pageIndex){
        return IntPtr.Zero;
    }
    public virtual IntPtr GetCacheThumbnailImage(int pageIndex){
        return IntPtr.Zero;
    }
    #endregion implements IHslUpdateThumbnailSiteCli
    /// <summary>
    ///     발표자의 썸네일 화면을 연결한다.
    /// </summary>
    public unsafe void InitNativeView(){
        CHslFramePresentator* pNative = GetNativePresenter();
        // When the presenter proxy or its native presenter is missing, the pointer is reset to
        // null rather than kept. The null checks elsewhere then turn the queries into their
        // fallback values.
        m_NativeView = pNative!=null ? pNative->GetThumbnailView() : null;
    }
    private unsafe void Destroy(){
        m_NativeView = null;
    }
    public unsafe void SetFocus() {
        // Focus goes to the embedded control view when one exists, otherwise to the view's own
        // window handle. Nothing happens before InitNativeView.
        if(m_NativeView!=null)
        {
            if(m_NativeView->m_pCtrlView == null )
            {
                Module1.SetFocus(m_NativeView->m_hWnd);
            }
            else
            {
                Module1.SetFocus(m_NativeView->m_pCtrlView);
            }
        }
    }
    public unsafe int GetPageCount(){
        return m_NativeView!=null ? m_NativeView->GetPageCount() : 0;
    }
    public unsafe int GetCurrentPageIndex(){
        // Returns -1 for the current page when uninitialized, while GetPageCount reports 0.
        return m_NativeView!=null ? m_NativeView->GetCurrentPageIndex() :-1;
    }
    // managed functions
    private unsafe CHslFramePresentator* GetNativePresenter() {
        HslPresenterProxy presenterProxy = m_Presenter;
        // A null presenter proxy yields a null native presenter, which InitNativeView turns into a
        // null view.
        return presenterProxy!=null ? presenterProxy.GetNativePresenter() : null;
        
    }
    private unsafe IHslMarker* GetNativeMarker(){
        HslPresenterProxy presenterProxy = m_Presenter;
        if(presenterProxy!=null){
            CHslFramePresentator* pNative = presenterProxy.GetNativePresenter();
            if(pNative!=null)
                return pNative->GetMarker();
        }
        return null;
    }
    private unsafe IHslFrameShowManager* GetNativeFrameShowManager(){
        HslPresenterProxy presenterProxy = m_Presenter;
        if(presenterProxy!=null){
            CHslFramePresentator* pNative = presenterProxy.GetNativePresenter();
            if(pNative!=null)
                return pNative->GetFrameShowManager();
        }
        return null;
    }
    /// <summary>
    /// Drops the presenter reference as well as the view pointer, matching Dispose(true).
    /// </summary>
    private void CleanUp() {
        m_Presenter = null;
        Destroy();
    }
    #region standard dispose
    #region Dispose.cs
    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose(bool disposing){
        // Both paths clear the view pointer, and only the disposing path also drops the managed
        // presenter reference. No native memory is released.
        if(disposing){
            m_Presenter = null;
            Destroy();
        }else{
            Destroy();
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
