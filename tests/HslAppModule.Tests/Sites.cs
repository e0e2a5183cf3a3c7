/*
 * Test doubles for the engine's site interfaces. RecordingSite answers calls from four site
 * interfaces: most of its methods append a formatted call string to Calls and return the shared
 * Answer flag. A few compute a value from their arguments instead of recording anything. Private
 * builds a small dynamic method at run time to read a non-public pointer member that tests could
 * not otherwise reach.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;

namespace HslAppModule.Tests
{
    /// <summary>UI site objects that record what the engine asked of them.</summary>
    internal class RecordingSite : IHslAppSiteCli, IHslAppPropertySiteCli, IHslAudioRecorderSite, IHslFrameSiteCli
    {
        /// <summary>
        /// Entries are appended in call order and never cleared here, so a test can assert both
        /// which calls were made and their sequence.
        /// </summary>
        public readonly List<string> Calls = new List<string>();
        /// <summary>
        /// CreateFrame forwards straight to this delegate, so a test must set it before CreateFrame
        /// runs, or that call throws NullReferenceException.
        /// </summary>
        public Func<bool, bool, HslFrameProxy> FrameFactory;
        /// <summary>
        /// One flag answers every bool-returning recorded method at once; set it to false to make
        /// the engine see each of them fail.
        /// </summary>
        public bool Answer = true;

        /// <summary>
        /// The void methods discard the result, so only the bool methods pass Answer on. For
        /// example, ProgressStatus(40, "Saving") records "ProgressStatus 40 [Saving]", and the
        /// brackets keep an empty text visible.
        /// </summary>
        private bool Log(string call)
        {
            Calls.Add(call);
            return Answer;
        }

        public HslFrameProxy CreateFrame(bool isShow, bool isNewDoc) => FrameFactory(isShow, isNewDoc);
        /// <summary>
        /// Nothing is recorded here. The id is ignored and the input doubled, so GetProperty(5, 3)
        /// returns a boxed 6.
        /// </summary>
        public object GetProperty(int id, int input) => input * 2;
        public void RegWriteValue() => Log("RegWriteValue");
        public void OnNotifyStop() => Log("OnNotifyStop");

        public void ShowWindow(bool isShow) => Log($"ShowWindow {isShow}");
        public void Activate() => Log("Activate");
        public void Destroy() => Log("Destroy");
        public bool InitLayout(int layoutType, bool isAttach) => Log($"InitLayout {layoutType} {isAttach}");
        public void SetActiveLayout(int layoutType, bool isRTLView) => Log($"SetActiveLayout {layoutType} {isRTLView}");
        public void UpdateLayout(int layoutType, bool isRTLView) => Log($"UpdateLayout {layoutType} {isRTLView}");
        public void SetActiveShowView() => Log("SetActiveShowView");
        public void SetThumbnailViewWidth(int layoutType, int width) => Log($"SetThumbnailViewWidth {layoutType} {width}");
        public void SerializeLayout(bool isSave) => Log($"SerializeLayout {isSave}");
        public bool IsRestoreLayout(int layoutType) => Log($"IsRestoreLayout {layoutType}");
        public void RestoreLayout(int layoutType) => Log($"RestoreLayout {layoutType}");
        public void ResetLayout(bool isInit) => Log($"ResetLayout {isInit}");
        public bool ShowRehearsalToolbar(bool isShow, bool isRehearsal) => Log($"ShowRehearsalToolbar {isShow} {isRehearsal}");
        public bool MoveRehearsalToolbar(int left, int top, bool isRehearsal) => Log($"MoveRehearsalToolbar {left} {top} {isRehearsal}");
        public void NotifyAttachDocTemplate() => Log("NotifyAttachDocTemplate");
        public bool ProcessShortCut(int mode, int nChar) => Log($"ProcessShortCut {mode} {nChar}");
        public bool StartTimer(int timerKey, int period) => Log($"StartTimer {timerKey} {period}");
        public void StopTimer(int timerKey) => Log($"StopTimer {timerKey}");
        public void CreateShowPreview(bool bRTL, bool bFixed) => Log($"CreateShowPreview {bRTL} {bFixed}");
        public void DestroyShowPreview() => Log("DestroyShowPreview");
        public void CreatePresentator(bool isRTLView) => Log($"CreatePresentator {isRTLView}");
        public void DestroyPresentator() => Log("DestroyPresentator");
        /// <summary>
        /// Nothing is recorded here either. The returned handle is the sum of the four edges, so
        /// (10, 20, 110, 220) gives 360 and a test can check the coordinates arrived intact.
        /// </summary>
        public IntPtr ShowPresenterFrame(int left, int top, int right, int bottom) => new IntPtr(left + top + right + bottom);
        public void CreateWebShowFrame(int showMode, int left, int top, int right, int bottom) => Log($"CreateWebShowFrame {showMode} {left} {top} {right} {bottom}");
        public void DestroyWebShowFrame() => Log("DestroyWebShowFrame");
        public void ExecuteShowFinishByDispatcher() => Log("ExecuteShowFinishByDispatcher");
        public void UpdateToolboxObjectTab(int type, int showTabs, bool isSelect) => Log($"UpdateToolboxObjectTab {type} {showTabs} {isSelect}");
        public void SetCaption(string caption) => Log($"SetCaption {caption}");
        public void SetAppCaption(string caption) => Log($"SetAppCaption {caption}");
        public void SetFocusNextView() => Log("SetFocusNextView");
        public void SetFocusPrevView() => Log("SetFocusPrevView");
        public bool IsShowContextMenu() => Log("IsShowContextMenu");
        public bool IsOpenAnimationDialog() => Log("IsOpenAnimationDialog");
        public void ProgressStatus(int value, string text) => Log($"ProgressStatus {value} [{text}]");
        public void UpdateAnimationDlg() => Log("UpdateAnimationDlg");
        public void CloseLastWorkingPopup() => Log("CloseLastWorkingPopup");
    }

    /// <summary>Reads a private pointer field, or calls a private pointer getter, of an object.</summary>
    internal static unsafe class Private
    {
        /// <summary>
        /// GetField and GetMethod only search the target's runtime type, so a private member
        /// declared on a base class is not found. If no field of that name exists the method lookup
        /// is used, and if that also finds nothing, Emit throws.
        /// </summary>
        public static void* ReadPointer(object target, string member)
        {
            const BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance;
            Type type = target.GetType();
            // The method is owned by the target's type and skips visibility checks, which lets it
            // load private fields and call private methods.
            var read = new DynamicMethod(member, typeof(IntPtr), new[] { type }, type, true);
            ILGenerator il = read.GetILGenerator();
            il.Emit(OpCodes.Ldarg_0);
            FieldInfo field = type.GetField(member, flags);
            if (field != null)
                il.Emit(OpCodes.Ldfld, field);
            else
                il.Emit(OpCodes.Call, type.GetMethod(member, flags));
            il.Emit(OpCodes.Ret);
            // The dynamic method is static, so null is passed as the instance and the target is
            // its only argument. The returned IntPtr is then unwrapped into a raw pointer.
            return ((IntPtr)read.Invoke(null, new[] { target })).ToPointer();
        }
    }
}
