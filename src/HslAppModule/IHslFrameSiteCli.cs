/*
 * Callbacks a UI frame implements for the engine's native frame site proxy. Module1 forwards
 * ShowWindow, Activate, Destroy, the members from InitLayout through ResetLayout, and
 * ShowRehearsalToolbar to the bound client. Each forward does nothing, or returns false, when no
 * client is bound. Layout types, widths and flags reach the client exactly as the engine passed
 * them.
 */
using System;

namespace HslAppModule
{
    public interface IHslFrameSiteCli
    {
        void ShowWindow( bool isShow );
        void Activate();
        void Destroy();
        /// <summary>
        /// The answers from InitLayout, IsRestoreLayout and ShowRehearsalToolbar reach the engine
        /// as one-byte booleans, since their forwarders marshal them as U1.
        /// </summary>
        bool InitLayout( int layoutType, bool isAttach );
        void SetActiveLayout( int layoutType, bool isRTLView );
        void UpdateLayout( int layoutType, bool isRTLView );
        void SetActiveShowView();
        void SetThumbnailViewWidth( int layoutType, int width );
        void SerializeLayout( bool isSave );
        bool IsRestoreLayout( int layoutType );
        void RestoreLayout( int layoutType );
        void ResetLayout( bool isInit );
        bool ShowRehearsalToolbar( bool isShow, bool isRehearsal );
        bool MoveRehearsalToolbar( int left, int top, bool isRehearsal );
        void NotifyAttachDocTemplate();
        bool ProcessShortCut( int mode, int nChar );
        bool StartTimer( int timerKey, int period );
        void StopTimer( int timerKey );
        void CreateShowPreview( bool bRTL, bool bFixed );
        void DestroyShowPreview();
        void CreatePresentator( bool isRTLView );
        void DestroyPresentator();
        IntPtr ShowPresenterFrame( int left, int top, int right, int bottom );
        void CreateWebShowFrame( int showMode, int left, int top, int right, int bottom );
        void DestroyWebShowFrame();
        void ExecuteShowFinishByDispatcher();
        void UpdateToolboxObjectTab( int type, int showTabs, bool isSelect );
        void SetCaption( string caption );
        void SetAppCaption( string caption );
        void SetFocusNextView();
        void SetFocusPrevView();
        bool IsShowContextMenu();
        bool IsOpenAnimationDialog();
        void ProgressStatus( int value, string text );
        void UpdateAnimationDlg();
        void CloseLastWorkingPopup();
    }
}
