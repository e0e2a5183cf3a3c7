// Plays the program's UI against the module: an app with its sites, a frame with its site, a new
// document, a few UI helper and translation values, and a slide show.
using System;
using HslAppModule;

/// <summary>
/// One object serves as every UI site the engine is handed here: app, property, audio recorder and
/// frame site. Most members are empty or return a fixed value (false, zero, IntPtr.Zero, or true
/// for InitLayout). Only CreateFrame, GetProperty, OnNotifyStop and SetCaption do anything.
/// </summary>
internal class UISite : IHslAppSiteCli, IHslAppPropertySiteCli, IHslAudioRecorderSite, IHslFrameSiteCli
{
    /// <summary>
    /// Main assigns this only after the app proxy's constructor returns. CreateFrame uses it, so
    /// frames the engine asks for are made through that proxy.
    /// </summary>
    public HslAppProxy App;

    /// <summary>
    /// Both flags are ignored and the call goes to HslAppProxy.CreateFrame. Engine-requested frames
    /// are therefore recorded there and destroyed when the app proxy is disposed.
    /// </summary>
    public HslFrameProxy CreateFrame(bool isShow, bool isNewDoc) => App.CreateFrame();
    /// <summary>
    /// Returns a boxed int because Module1.GetPropertyValue unboxes the result as int. A value of
    /// any other type would fail that cast.
    /// </summary>
    public object GetProperty(int id, int input) => 0;
    public void RegWriteValue() { }
    public void OnNotifyStop() => Console.WriteLine("audio recording stopped");
    public void ShowWindow(bool isShow) { }
    public void Activate() { }
    public void Destroy() { }
    public bool InitLayout(int layoutType, bool isAttach) => true;
    public void SetActiveLayout(int layoutType, bool isRTLView) { }
    public void UpdateLayout(int layoutType, bool isRTLView) { }
    public void SetActiveShowView() { }
    public void SetThumbnailViewWidth(int layoutType, int width) { }
    public void SerializeLayout(bool isSave) { }
    public bool IsRestoreLayout(int layoutType) => false;
    public void RestoreLayout(int layoutType) { }
    public void ResetLayout(bool isInit) { }
    public bool ShowRehearsalToolbar(bool isShow, bool isRehearsal) => false;
    public bool MoveRehearsalToolbar(int left, int top, bool isRehearsal) => false;
    public void NotifyAttachDocTemplate() { }
    public bool ProcessShortCut(int mode, int nChar) => false;
    public bool StartTimer(int timerKey, int period) => false;
    public void StopTimer(int timerKey) { }
    public void CreateShowPreview(bool bRTL, bool bFixed) { }
    public void DestroyShowPreview() { }
    public void CreatePresentator(bool isRTLView) { }
    public void DestroyPresentator() { }
    public IntPtr ShowPresenterFrame(int left, int top, int right, int bottom) => IntPtr.Zero;
    public void CreateWebShowFrame(int showMode, int left, int top, int right, int bottom) { }
    public void DestroyWebShowFrame() { }
    public void ExecuteShowFinishByDispatcher() { }
    public void UpdateToolboxObjectTab(int type, int showTabs, bool isSelect) { }
    public void SetCaption(string caption) => Console.WriteLine($"caption: {caption}");
    public void SetAppCaption(string caption) { }
    public void SetFocusNextView() { }
    public void SetFocusPrevView() { }
    public bool IsShowContextMenu() => false;
    public bool IsOpenAnimationDialog() => false;
    public void ProgressStatus(int value, string text) { }
    public void UpdateAnimationDlg() { }
    public void CloseLastWorkingPopup() { }
}

internal static class Program
{
    private static void Main()
    {
        var site = new UISite();
        // The inner using disposes the frame first and the app proxy last. The app proxy's
        // disposal also tears down every frame it created, this one included.
        using (var app = site.App = new HslAppProxy(site, site, site))
        using (HslFrameProxy frame = app.CreateFrame())
        {
            frame.SetFrameSite(site);
            Console.WriteLine($"slide clipboard format: 0x{HslClipboardFormat.GetClipboardFormat(ClipboardFormatType.Slide):X}");
            // Runs the show before any document exists and prints the returned handle in hex. The
            // same call is repeated below once a document and a show control manager exist.
            Console.WriteLine($"show before a document: 0x{frame.ExcuteRunShow(0, IntPtr.Zero, 0).ToInt64():X}");
            Console.WriteLine($"new document: {frame.NewDocument()}");
            Console.WriteLine($"insert object available: {frame.IsAvailableInsertObject()}");

            HslUIHelper helper = frame.GetUIHelper();
            Console.WriteLine($"zoom: {helper.GetZoom()}, brush type: {helper.GetBrushType()}, bevel supported: {helper.IsSupportedBevel()}");

            HslTranslateManager translate = frame.GetTranslateManager();
            // Both language codes are passed through unchanged before translation starts, and the
            // pair check and state are read only afterwards.
            translate.SetDocumentLanguageCode(1042);
            translate.SetTranslateLanguageCode(1033);
            translate.OnTranslateStart();
            Console.WriteLine($"language pair valid: {translate.CheckSelectedLanguagePair()}, translation state: {translate.GetTranslateState()}");

            HslShowControlManagerProxy show = frame.CreateNativeShowControlManager();
            // Only whether this handle is non-zero is reported, next to the show manager's running
            // flag and working page index.
            IntPtr window = frame.ExcuteRunShow(0, IntPtr.Zero, 24);
            Console.WriteLine($"show window: {(window != IntPtr.Zero ? "created" : "none")}, running: {show.IsShowRunning()}, working page: {show.GetWorkingPageIndex()}");
            // The show control manager is destroyed while the frame still exists, and show is not
            // used after this call.
            frame.DestroyShowControlManager();
        }
    }
}
