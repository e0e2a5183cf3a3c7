/*
 * Loads and unloads the native module inside the managed runtime, and adds a few native array
 * helpers. LoadNativeModule raises LoadCount, stores an error message in a GCHandle
 * slot and runs InitializeModule. On failure it unwinds through HandleUnloadFailure and throws
 * ModuleLoadException with that message. OnProcessUnload, registered through RegisterUninitializer,
 * runs the app exit callback once and calls RunProcessExitCallbacks when the count reaches zero.
 * Exit functions from _atexit_helper go into a growable array of encoded pointers, guarded by a
 * monitor on a lazily stored sync object whose open scopes SyncScopeCount counts.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;
using CrtImplementationDetails;

/// <summary>
/// Four-byte value that the GCHandle helpers below treat as a slot holding a GCHandle as an int.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size= 4)]
[NativeCppClass]
unsafe internal struct HandleSlot
{
}

unsafe internal partial class Module1
{
    internal static void FreeNativeObject(std.SupplementalFontHolder* n)
    {
        Hnc.Shape.SupplementalFont* font;
        // The first four bytes of n are read as the object pointer; a null pointer leaves nothing
        // to free, and the slot itself is not cleared.
        font = (Hnc.Shape.SupplementalFont*)*(int*)n;
        if (font != null) {
            DestroySupplementalFont(font);
            delete(font);
        }
    }
    
    internal static void ReleaseJoinArray(std.jo* n, std.JdNode** _Ptr)
    {
    }
    
    internal static void ReleaseGroupArray(std.jq* n, std.JgNode** _Ptr)
    {
    }
    
    internal static unsafe std.JdNode* AllocateJdArray(uint _Count, std.JdNode* unused)
    {
        void* memory;
        // A zero count returns null without allocating.
        if (_Count == 0u) {
            return null;
        }
        // The bound keeps _Count * 20 inside uint: 214748364 * 20 = 4294967280, while 214748365 *
        // 20 would pass 4294967295 and wrap. Larger counts, or a null from new, go on to
        // _Xbad_alloc and a null result.
        if (214748364u >= _Count) {
            memory = @new(_Count * 20u);
            if (memory != null) {
                return (std.JdNode*)memory;
            }
        }
        _Xbad_alloc();
        return null;
    }
    
    internal static unsafe std.JgNode* AllocateJgArray(uint _Count, std.JgNode* unused)
    {
        void* memory;
        if (_Count == 0u) {
            return null;
        }
        // Uses the same zero, overflow and failure handling as AllocateJdArray, also with 20-byte
        // elements.
        if (214748364u >= _Count) {
            memory = @new(_Count * 20u);
            if (memory != null) {
                return (std.JgNode*)memory;
            }
        }
        _Xbad_alloc();
        return null;
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsNativeDllMainUnset()
    {
        // True for uint.MaxValue and for any reason other than 0 and 1; reason 1 gives false and
        // reason 3 gives true.
        if (__native_dllmain_reason == uint.MaxValue) {
            return true;
        }
        return __native_dllmain_reason != 1u && __native_dllmain_reason != 0u;
    }
    
    internal static void ThrowNestedLoadFailure(Exception innerException, Exception nestedException)
    {
        // Carries both the failure that stopped loading and the one raised while cleaning up, so
        // neither is lost.
        throw new ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
    }
    
    internal static void ThrowModuleLoadFailure(string errorMessage)
    {
        throw new ModuleLoadException(errorMessage);
    }
    
    internal static void ThrowModuleLoadFailure(string errorMessage, Exception innerException)
    {
        throw new ModuleLoadException(errorMessage, innerException);
    }
    
    internal static void RegisterUninitializer(EventHandler handler)
    {
        ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
    }
    
    [SecuritySafeCritical]
    internal static unsafe Guid ToManagedGuid(_GUID* guid)
    {
        // Reads the native GUID field by field: four bytes at offset 0, two-byte values at offsets
        // 4 and 6, then single bytes at offsets 8 to 15, in the order the Guid constructor
        // expects.
        Guid managedGuid = new Guid((uint)(*(int*)guid), *(ushort*)((nint)guid + 4), *(ushort*)((nint)guid + 6), *(byte*)((nint)guid + 8), *(byte*)((nint)guid + 9), *(byte*)((nint)guid + 10), *(byte*)((nint)guid + 11), *(byte*)((nint)guid + 12), *(byte*)((nint)guid + 13), *(byte*)((nint)guid + 14), *(byte*)((nint)guid + 15));
        return managedGuid;
    }
    
    [SecuritySafeCritical]
    internal static unsafe int KeepAliveCookie(void* cookie)
    {
        GC.KeepAlive(int.MaxValue);
        return 0;
    }
    
    [SecuritySafeCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ShouldRunStartup()
    {
        // Because && binds tighter than ||, the uninitialized-state test applies only to the second
        // clause. The result is true when IsDefaultDomain holds and DefaultDomainNativeInitialized
        // is false, or when IsNotDefaultDomain holds, OtherDomainNativeInitialized is false and
        // startup is still uninitialized.
        if (IsDefaultDomain() && !DefaultDomainNativeInitialized || IsNotDefaultDomain() && !OtherDomainNativeInitialized && __native_startup_state == __enative_startup_state.__uninitialized) {
            return true;
        }
        return false;
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsInitialized()
    {
        return ModuleInitialized;
    }
    
    internal static void ResetDomainInitialized()
    {
        DomainInitialized = 0;
    }
    
    internal static void ResetDomainUninitialized()
    {
        DomainUninitialized = 0;
    }
    
    internal static void ClearUnloadHandlerRegistered()
    {
        UnloadHandlerRegistered = false;
    }
    
    internal static void ResetNativeProgress()
    {
        NativeProgress = default(Progress.State);
    }
    
    internal static void ResetAppDomainProgress()
    {
        AppDomainProgress = default(Progress.State);
    }
    
    internal static void ResetUnloadEventsProgress()
    {
        UnloadEventsProgress = default(Progress.State);
    }
    
    internal static void ResetModuleProgress()
    {
        ModuleProgress = default(Progress.State);
    }
    
    [SecurityCritical]
    internal static unsafe void InitializeAppDomain(LanguageSupport* support)
    {
        // The message goes into the slot before InitializeAppDomainExitList runs, so any report
        // that reads the slot after a failure in InitializeAppDomainExitList gets this step's text.
        SetHandleMessage((HandleSlot*)support, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
        InitializeAppDomainExitList();
    }
    
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void RegisterUnloadEvents(LanguageSupport* support)
    {
        // Sets this step's message first, then registers OnProcessUnload for the unload
        // notification.
        SetHandleMessage((HandleSlot*)support, "The C++ module failed to load during registration for the unload events.\n");
        RegisterUninitializer(new EventHandler(OnProcessUnload));
    }
    
    [SecurityCritical]
    internal static void RunAppExitCallback()
    {
        _app_exit_callback();
    }
    
    [SecurityCritical]
    internal static unsafe int RunExitCallbacks(void* cookie)
    {
        // Only when NativeInitialized is set does this call _cexit, reset the startup state and
        // clear NativeInitialized. Once OtherDomainNativeInitialized is also cleared, the second
        // clause of ShouldRunStartup can hold again.
        _exit_callback();
        DefaultDomainNativeInitialized = false;
        if (NativeInitialized) {
            _cexit();
            __native_startup_state = __enative_startup_state.__uninitialized;
            NativeInitialized = false;
        }
        OtherDomainNativeInitialized = false;
        return 0;
    }
    
    [PrePrepareMethod]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SecurityCritical]
    internal static void OnProcessUnload(object source, EventArgs arguments)
    {
        // Runs only when DomainInitialized is non-zero, and only for the first caller:
        // Interlocked.Exchange stores 1 in DomainUninitialized and returns the old value, so a
        // later event sees 1 and stops. ResetDomainUninitialized re-arms it.
        if (DomainInitialized != 0 && Interlocked.Exchange(ref DomainUninitialized, 1) == 0) {
            int lastReference;
            // LoadCount is decremented before the callback runs, and RunProcessExitCallbacks
            // follows only at zero: going from 2 to 1 skips RunProcessExitCallbacks, going from 1
            // to 0 calls it.
            if (Interlocked.Decrement(ref LoadCount) == 0) {
                lastReference = 1;
            } else {
                lastReference = 0;
            }
            RunAppExitCallback();
            if (lastReference == 1) {
                RunProcessExitCallbacks();
            }
        }
    }
    
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void HandleUnloadFailure(LanguageSupport* support, Exception innerException)
    {
        // Undoes the load count taken in LoadNativeModule and runs the same exit steps as
        // OnProcessUnload.
        try {
            int lastReference;
            if (Interlocked.Decrement(ref LoadCount) == 0) {
                lastReference = 1;
            } else {
                lastReference = 0;
            }
            RunAppExitCallback();
            if (lastReference == 1) {
                RunProcessExitCallbacks();
            }
        } catch (Exception ex) {
            // A failure while unwinding becomes a nested load failure that still carries the
            // original innerException.
            ThrowNestedLoadFailure(innerException, ex);
        } catch {
            ThrowNestedLoadFailure(innerException, null);
        }
    }

    [SecurityCritical]
    internal static unsafe LanguageSupport* CreateNativeHandle(LanguageSupport* support)
    {
        // Fills the slot in support with a fresh GCHandle for SetHandleMessage; FreeNativeHandle
        // must release it later.
        AllocateGcHandle((HandleSlot*)support);
        return support;
    }
    
    [SecurityCritical]
    internal static unsafe void FreeNativeHandle(LanguageSupport* support)
    {
        FreeGcHandle((HandleSlot*)support);
    }
    
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void LoadNativeModule(LanguageSupport* support)
    {
        bool flag;
        flag = false;
        RuntimeHelpers.PrepareConstrainedRegions();
        try {
            // support must already hold a live handle from CreateNativeHandle, since
            // SetHandleMessage converts the slot to a GCHandle.
            SetHandleMessage((HandleSlot*)support, "The C++ module failed to load.\n");
            RuntimeHelpers.PrepareConstrainedRegions();
            try {
            } finally {
                // The increment sits in the finally of an empty try, which a thread abort cannot
                // interrupt. flag records that the count was taken, so the catch blocks undo it
                // only in that case.
                Interlocked.Increment(ref LoadCount);
                flag = true;
            }
            InitializeModule(support);
        } catch (Exception ex) {
            if (flag) {
                HandleUnloadFailure(support, ex);
            }
            // Every failure ends in ModuleLoadException with whatever message the slot holds at
            // that moment.
            throw new ModuleLoadException(GetHandleMessage((HandleSlot*)support), ex);
        } catch {
            if (flag) {
                HandleUnloadFailure(support, null);
            }
            throw new ModuleLoadException(GetHandleMessage((HandleSlot*)support), null);
        }
    }

    [SecuritySafeCritical]
    [DebuggerStepThrough]
    internal static unsafe HandleSlot* AllocateGcHandle(HandleSlot* slot)
    {
        // Allocates an empty normal GCHandle and keeps its IntPtr cast to int, which matches the
        // four-byte slot.
        IntPtr intPtr = GCHandle.ToIntPtr(GCHandle.Alloc(null));
        *(int*)slot = (int)((void*)intPtr);
        return slot;
    }
    
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeGcHandle(HandleSlot* slot)
    {
        IntPtr intPtr = new IntPtr(*(int*)slot);
        GCHandle gCHandle = (GCHandle)intPtr;
        // After freeing, the slot is zeroed, so later readers see 0 instead of a freed handle.
        gCHandle.Free();
        *(int*)slot = 0;
    }
    
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe HandleSlot* SetHandleMessage(HandleSlot* slot, string message)
    {
        // A zero slot cannot be converted to a GCHandle and throws, so this needs a handle from
        // AllocateGcHandle.
        IntPtr intPtr = new IntPtr(*(int*)slot);
        GCHandle gCHandle = (GCHandle)intPtr;
        gCHandle.Target = message;
        return slot;
    }
    
    [SecuritySafeCritical]
    internal static unsafe string GetHandleMessage(HandleSlot* slot)
    {
        IntPtr intPtr = new IntPtr(*(int*)slot);
        GCHandle gCHandle = (GCHandle)intPtr;
        return (string)gCHandle.Target;
    }
    
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe ValueType GetStoredValue()
    {
        // Null while SyncObjectHandle is null; otherwise a GCHandle is rebuilt from
        // SyncObjectHandle and returned boxed.
        if (SyncObjectHandle != null) {
            IntPtr intPtr = new IntPtr(SyncObjectHandle);
            return (ValueType)GCHandle.FromIntPtr(intPtr);
        }
        return null;
    }
    
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void StoreValue(object value)
    {
        SyncObjectHandle = null;
        SetSyncObject(value);
    }
    
    [DebuggerStepThrough]
    [SecuritySafeCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HasSyncObject()
    {
        if (GetSyncObject() == null) {
            return false;
        }
        return true;
    }
    
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void EnterSyncScope()
    {
        // The first entry with no sync object stores a new object and restarts SyncScopeCount at 0,
        // so the increment below leaves it at 1.
        if (!HasSyncObject()) {
            StoreValue(new object());
            SyncScopeCount = 0;
        }
        SyncScopeCount++;
    }
    
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void ExitSyncScope()
    {
        // FreeSyncObject runs when the count returns to 0, so every EnterSyncScope needs exactly
        // one matching exit.
        SyncScopeCount--;
        if (SyncScopeCount == 0u) {
            FreeSyncObject();
        }
    }
    
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void EnterLock()
    {
        Monitor.Enter(GetSyncObject());
    }
    
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void ExitLock()
    {
        Monitor.Exit(GetSyncObject());
    }
    
    [DebuggerStepThrough]
    [SecurityCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TryEnterLock()
    {
        bool flag;
        flag = false;
        // Locks only when a sync object exists and reports whether it did; TryExitLock should
        // follow only after a true result.
        if (HasSyncObject()) {
            EnterLock();
            flag = true;
        }
        return flag;
    }
    
    [SecurityCritical]
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TryExitLock()
    {
        bool flag;
        flag = false;
        if (HasSyncObject()) {
            ExitLock();
            flag = true;
        }
        return flag;
    }
    
    [DebuggerStepThrough]
    [SecurityCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool EnsureSyncObject()
    {
        // Every call opens a scope and raises SyncScopeCount, so each one needs a matching
        // EndSyncScope, even when it returns false.
        EnterSyncScope();
        return HasSyncObject();
    }
    
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void EndSyncScope()
    {
        ExitSyncScope();
    }
    
    /// <summary>
    /// Appends func to an exit list. The list's begin and end pointers are stored encoded (as
    /// void*, since Mono cannot compile pointers to function pointers), and
    /// __pexit_list_size holds its capacity in four-byte entries. Returns 0 only when the entry was
    /// written; a null func, a missing sync object or an out-of-memory failure give -1.
    /// </summary>
    [SecurityCritical]
    internal static unsafe int _atexit_helper(delegate*<void> func, uint* __pexit_list_size, void** __ponexitend_e, void** __ponexitbegin_e)
    {
        void* onExitEnd;
        void* onExitBegin;
        int usedBytes;
        delegate*<void> registered;
        registered = null;
        if ((void*)func == null) {
            return -1;
        }
        if (TryEnterLock()) {
            try {
                try {
                    onExitBegin = (void*)DecodePointer(*(int*)__ponexitbegin_e);
                    onExitEnd = (void*)DecodePointer(*(int*)__ponexitend_e);
                    usedBytes = (int)((nint)onExitEnd - (nint)onExitBegin);
                    // Grows only when the list is full: with capacity 32, 32 used entries gives 31
                    // < 32 and grows, while 31 entries gives 31 < 31 and does not.
                    if (*__pexit_list_size - 1u < ((uint)usedBytes >> 2)) {
                        try {
                            // The first try doubles the list, capped. A 32-entry list is 128
                            // bytes, so 128 bytes are added and the capacity becomes 64; from 512
                            // entries on, each step adds 2048 bytes, or 512 entries.
                            uint listBytes = *__pexit_list_size * 4u;
                            uint extraBytes = listBytes < 2048u ? listBytes : 2048u;
                            IntPtr grown = Marshal.ReAllocHGlobal(new IntPtr((void*)onExitBegin), new IntPtr((int)(listBytes + extraBytes)));
                            onExitEnd = (void*)((nint)grown.ToPointer() + usedBytes);
                            onExitBegin = (void*)grown.ToPointer();
                            uint listSize = *__pexit_list_size;
                            uint extraEntries = 512u < listSize ? 512u : listSize;
                            *__pexit_list_size = listSize + extraEntries;
                        } catch (OutOfMemoryException) {
                            // If doubling fails, a smaller reallocation of four more entries is
                            // tried; the end pointer is then moved by the same offset as the block.
                            IntPtr grown = Marshal.ReAllocHGlobal(new IntPtr((void*)onExitBegin), new IntPtr(*(int*)__pexit_list_size * 4 + 16));
                            onExitEnd = (void*)((nint)grown.ToPointer() - (nint)onExitBegin + (nint)onExitEnd);
                            onExitBegin = (void*)grown.ToPointer();
                            *__pexit_list_size = *__pexit_list_size + 4u;
                        }
                    }
                    *(int*)onExitEnd = (int)((void*)func);
                    // Advances by one four-byte entry; the begin and end pointers are encoded
                    // again and stored only after the new entry is written.
                    onExitEnd = (void*)((nint)onExitEnd + 4);
                    registered = func;
                    *(int*)__ponexitbegin_e = EncodePointer((void*)onExitBegin);
                    *(int*)__ponexitend_e = EncodePointer((void*)onExitEnd);
                } catch (OutOfMemoryException) {
                }
            } finally {
                // The lock is released even when OutOfMemoryException was swallowed above.
                TryExitLock();
            }
            if ((void*)registered != null) {
                return 0;
            }
        }
        return -1;
    }
    
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe int _initatexit_m()
    {
        int num;
        num = 0;
        if (EnsureSyncObject()) {
            // 128 bytes give room for 32 four-byte entries, and begin equals end, so the list
            // starts empty; the result is 1 on success and 0 without a sync object.
            IntPtr intPtr = Marshal.AllocHGlobal(128);
            __onexitbegin_m = (void*)EncodePointer(intPtr.ToPointer());
            __onexitend_m = __onexitbegin_m;
            __exit_list_size = 32u;
            num = 1;
        }
        return num;
    }
    
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe int _initatexit_app_domain()
    {
        if (EnsureSyncObject()) {
            // Gives the app-domain list the same 128-byte, 32-entry empty start.
            IntPtr intPtr = Marshal.AllocHGlobal(128);
            __onexitbegin_app_domain = (void*)EncodePointer(intPtr.ToPointer());
            __onexitend_app_domain = __onexitbegin_app_domain;
            __exit_list_size_app_domain = 32u;
        }
        return 1;
    }
    
    [DebuggerStepThrough]
    internal static ModuleHandle GetThisModuleHandle()
    {
        return typeof(ThisModule).Module.ModuleHandle;
    }
    
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe delegate*<void*> ResolveFunctionPointer(delegate*<void*> methodToken)
    {
        IntPtr intPtr;
        RuntimeMethodHandle runtimeMethodHandle;
        ModuleHandle moduleHandle;

        // The pointer's value is used as a metadata token in this module and resolved to that
        // method's native entry point.
        moduleHandle = GetThisModuleHandle();
        runtimeMethodHandle = moduleHandle.ResolveMethodHandle((int)((void*)methodToken));
        intPtr = runtimeMethodHandle.GetFunctionPointer();
        return (delegate*<void*>)((void*)intPtr);
    }
    #region Module start
    internal static int DomainUninitialized;
    internal static int DomainInitialized;
    internal static int LoadCount;
    internal static bool UnloadHandlerRegistered;
    internal static bool DefaultDomainNativeInitialized;
    internal static bool ModuleInitialized;
    internal static bool OtherDomainNativeInitialized;
    internal static bool NativeInitialized;
    internal static Progress.State ModuleProgress;
    internal static Progress.State AppDomainProgress;
    internal static Progress.State NativeProgress;
    internal static Progress.State UnloadEventsProgress;
    internal static unsafe void* SyncObjectHandle;
    internal static uint SyncScopeCount;
    internal static uint __exit_list_size;
    internal static unsafe void* __onexitbegin_m;
    internal static unsafe void* __onexitend_m;
    // The exit lists' begin and end pointers are kept as void*, which they are cast to and from.
    internal static uint __exit_list_size_app_domain;
    internal static unsafe void* __onexitbegin_app_domain;
    internal static unsafe void* __onexitend_app_domain;
    internal static __enative_startup_state __native_startup_state;
    /// <summary>uint.MaxValue: the module was not loaded through a native DllMain.</summary>
    internal static uint __native_dllmain_reason = uint.MaxValue;

    /// <summary>Loads the module the first time Module1 is touched.</summary>
    [SecuritySafeCritical]
    static unsafe Module1()
    {
        LanguageSupport languageSupport;
        LanguageSupport* support = CreateNativeHandle(&languageSupport);
        try {
            LoadNativeModule(support);
        } finally {
            FreeNativeHandle(support);
        }
    }

    /// <summary>True in the process's default application domain.</summary>
    internal static bool IsDefaultDomain() => AppDomain.CurrentDomain.IsDefaultAppDomain();

    internal static bool IsNotDefaultDomain() => !IsDefaultDomain();

    /// <summary>Sets up this application domain's exit list.</summary>
    internal static void InitializeAppDomainExitList() => _initatexit_app_domain();

    [SecurityCritical]
    internal static unsafe void InitializeModule(LanguageSupport* support)
    {
        AppDomainProgress = Progress.State.Started;
        InitializeAppDomain(support);
        AppDomainProgress = Progress.State.Finished;
        if (ShouldRunStartup()) {
            NativeProgress = Progress.State.Started;
            SetHandleMessage((HandleSlot*)support, "The C++ module failed to load during native initialization.\n");
            if (__native_startup_state != __enative_startup_state.__uninitialized) {
                throw new InvalidOperationException("The native part of the module is already being initialized.");
            }
            __native_startup_state = __enative_startup_state.__initializing;
            _initatexit_m();
            InitializeClipboardFormats();
            RegisterStaticExitHandler();
            __native_startup_state = __enative_startup_state.__initialized;
            if (IsDefaultDomain()) {
                DefaultDomainNativeInitialized = true;
            } else {
                OtherDomainNativeInitialized = true;
            }
            NativeInitialized = true;
            NativeProgress = Progress.State.Finished;
        }
        UnloadEventsProgress = Progress.State.Started;
        RegisterUnloadEvents(support);
        UnloadEventsProgress = Progress.State.Finished;
        UnloadHandlerRegistered = true;
        DomainInitialized = 1;
        ModuleInitialized = true;
        ModuleProgress = Progress.State.Finished;
    }

    /// <summary>Runs the process exit steps once the last reference to the module is gone.</summary>
    internal static unsafe void RunProcessExitCallbacks() => RunExitCallbacks(null);

    [SecurityCritical]
    internal static unsafe void SetSyncObject(object value)
    {
        SyncObjectHandle = GCHandle.ToIntPtr(GCHandle.Alloc(value)).ToPointer();
    }

    [SecuritySafeCritical]
    internal static unsafe object GetSyncObject() => SyncObjectHandle != null ? GCHandle.FromIntPtr(new IntPtr(SyncObjectHandle)).Target : null;

    /// <summary>Frees the sync object once no scope uses it.</summary>
    [SecurityCritical]
    internal static unsafe void FreeSyncObject()
    {
        if (SyncObjectHandle != null) {
            GCHandle.FromIntPtr(new IntPtr(SyncObjectHandle)).Free();
            SyncObjectHandle = null;
        }
    }

    /// <summary>The native initializer: registers one clipboard format per ClipboardFormatType member.</summary>
    internal static void InitializeClipboardFormats()
    {
        SlideFormat = RegisterClipboardFormat(nameof(HslAppModule.ClipboardFormatType.Slide));
        OutlineFormat = RegisterClipboardFormat(nameof(HslAppModule.ClipboardFormatType.Outline));
        HWPSlidePptSaveFormat = RegisterClipboardFormat(nameof(HslAppModule.ClipboardFormatType.HWPSlidePptSave));
        FromTextBoxFormat = RegisterClipboardFormat(nameof(HslAppModule.ClipboardFormatType.FromTextBox));
        FromHwpFormat = RegisterClipboardFormat(nameof(HslAppModule.ClipboardFormatType.FromHwp));
        EMFFormat = RegisterClipboardFormat(nameof(HslAppModule.ClipboardFormatType.EMF));
        TextHtmlFormat = RegisterClipboardFormat(nameof(HslAppModule.ClipboardFormatType.TextHtml));
        OpenXmlSlideFormat = RegisterClipboardFormat(nameof(HslAppModule.ClipboardFormatType.OpenXmlSlide));
        OpenXmlMultiSlidesFormat = RegisterClipboardFormat(nameof(HslAppModule.ClipboardFormatType.OpenXmlMultiSlides));
        HwpxSlideFormat = RegisterClipboardFormat(nameof(HslAppModule.ClipboardFormatType.HwpxSlide));
        HwpxMultiSlidesFormat = RegisterClipboardFormat(nameof(HslAppModule.ClipboardFormatType.HwpxMultiSlides));
        MasterPageFormat = RegisterClipboardFormat(nameof(HslAppModule.ClipboardFormatType.MasterPage));
        FromInkPenFormat = RegisterClipboardFormat(nameof(HslAppModule.ClipboardFormatType.FromInkPen));
        FromOleAxFormat = RegisterClipboardFormat(nameof(HslAppModule.ClipboardFormatType.FromOleAx));
        FromMoviePlayerFormat = RegisterClipboardFormat(nameof(HslAppModule.ClipboardFormatType.FromMoviePlayer));
        MultiClipFormat = RegisterClipboardFormat(nameof(HslAppModule.ClipboardFormatType.MultiClip));
    }

    internal static uint SlideFormat, OutlineFormat, HWPSlidePptSaveFormat, FromTextBoxFormat, FromHwpFormat,
        EMFFormat, TextHtmlFormat, OpenXmlSlideFormat, OpenXmlMultiSlidesFormat, HwpxSlideFormat,
        HwpxMultiSlidesFormat, MasterPageFormat, FromInkPenFormat, FromOleAxFormat, FromMoviePlayerFormat, MultiClipFormat;

    /// <summary>Undoes the native initializer: the clipboard formats are gone with the module.</summary>
    internal static void OnStaticExit()
    {
        SlideFormat = OutlineFormat = HWPSlidePptSaveFormat = FromTextBoxFormat = FromHwpFormat =
            EMFFormat = TextHtmlFormat = OpenXmlSlideFormat = OpenXmlMultiSlidesFormat = HwpxSlideFormat =
            HwpxMultiSlidesFormat = MasterPageFormat = FromInkPenFormat = FromOleAxFormat = FromMoviePlayerFormat = MultiClipFormat = 0u;
    }
    #endregion
}
