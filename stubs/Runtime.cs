/*
 * Stand-in for the Win32 API, the C runtime, the STL internals and the C++/CLI support library
 * that the mixed-mode module was linked against. Memory comes from the system C library; the
 * pointer cookies, clipboard format registry and IME hook are small managed replacements.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace CrtImplementationDetails
{
    /// <summary>Startup state of the native part of the module.</summary>
    internal enum __enative_startup_state { __uninitialized, __initializing, __initialized }

    [StructLayout(LayoutKind.Sequential, Size = 4)]
    internal struct LanguageSupport { }

    internal class ThisModule { }

    internal class Progress
    {
        internal enum State { NotStarted, Started, Finished }
    }

    internal class ModuleLoadException : Exception
    {
        public ModuleLoadException(string message) : base(message) { }
        public ModuleLoadException(string message, Exception innerException) : base(message, innerException) { }
    }

    internal class ModuleLoadExceptionHandlerException : ModuleLoadException
    {
        public Exception NestedException { get; }

        public ModuleLoadExceptionHandlerException(string message, Exception innerException, Exception nestedException)
            : base(message, innerException)
        {
            NestedException = nestedException;
        }
    }

    /// <summary>Calls its handlers once, when the domain unloads or the process exits.</summary>
    internal class ModuleUninitializer
    {
        internal static readonly ModuleUninitializer _ModuleUninitializer = new ModuleUninitializer();
        private readonly List<EventHandler> m_Handlers = new List<EventHandler>();

        private ModuleUninitializer()
        {
            AppDomain.CurrentDomain.DomainUnload += Uninitialize;
            AppDomain.CurrentDomain.ProcessExit += Uninitialize;
        }

        internal void AddHandler(EventHandler handler)
        {
            lock (m_Handlers)
                m_Handlers.Add(handler);
        }

        private void Uninitialize(object source, EventArgs arguments)
        {
            EventHandler[] handlers;
            lock (m_Handlers)
            {
                handlers = m_Handlers.ToArray();
                m_Handlers.Clear();
            }
            for (int i = handlers.Length - 1; i >= 0; i--)
                handlers[i](source, arguments);
        }
    }
}

namespace std
{
    internal struct _Container_base0 { }
    internal struct _Scalar_ptr_iterator_tag { }
    internal struct ArrayBuffer { }
    internal struct ColorEffectHolder { }
    internal struct ContainerAllocator { }
    internal struct DesignVector { }
    internal struct ElementItem { }
    internal struct ElementVector { }
    internal struct ElementVector2 { }
    internal struct exception { }
    internal struct FontHelperHolder { }
    internal struct HwBlock { }
    internal struct invalid_argument { }
    internal struct IuList { }
    internal struct JbTree { }
    internal struct JcList { }
    internal struct JdNode { }
    internal struct JeTree { }
    internal struct JfList { }
    internal struct JgNode { }
    internal struct JhIterator { }
    internal struct JiIterator { }
    internal struct JlBlock { }
    internal struct JmBlock { }
    internal struct jo { }
    internal struct jq { }
    internal struct SupplementalFontHolder { }
    internal struct ListHolder { }
    internal struct logic_error { }
    internal struct ObjectList { }
    internal struct ObjectVector { }
    internal struct out_of_range { }
    internal struct PairEntry { }
    internal struct PairMap { }
    internal struct RawHandle { }
    internal struct runtime_error { }
    internal struct ShapeIdMap { }
    internal struct SiteVector { }
    internal struct StringBuffer { }
    internal struct StringCharSlot { }
    internal struct StringIterator { }
    internal struct StringVector { }
    internal struct VectorAllocTag { }
}

internal struct _GUID { }
internal struct _SYSTEMTIME { }
internal struct HBITMAP__ { }
internal struct HWND__ { }
internal struct tagRECT { }
internal struct tagSCROLLINFO { }
internal struct tagSIZE { }

internal unsafe partial class Module1
{
    [DllImport("libc", EntryPoint = "calloc")]
    private static extern void* calloc(UIntPtr count, UIntPtr size);

    [DllImport("libc", EntryPoint = "memmove")]
    private static extern void* libc_memmove(void* dest, void* src, UIntPtr count);

    /// <summary>operator new: zeroed memory from the C library.</summary>
    internal static void* @new(uint size) => calloc((UIntPtr)1u, (UIntPtr)size);

    internal static void* memmove(void* dest, void* src, uint count) => libc_memmove(dest, src, (UIntPtr)count);

    internal static void GetLocalTime(_SYSTEMTIME* lpSystemTime)
    {
        DateTime now = DateTime.Now;
        short* fields = (short*)lpSystemTime;
        fields[0] = (short)now.Year;
        fields[1] = (short)now.Month;
        fields[2] = (short)now.DayOfWeek;
        fields[3] = (short)now.Day;
        fields[4] = (short)now.Hour;
        fields[5] = (short)now.Minute;
        fields[6] = (short)now.Second;
        fields[7] = (short)now.Millisecond;
    }

    /// <summary>The window that last received the keyboard focus.</summary>
    internal static HWND__* s_FocusWindow;

    internal static HWND__* SetFocus(HWND__* hWnd)
    {
        HWND__* previous = s_FocusWindow;
        s_FocusWindow = hWnd;
        return previous;
    }

    /// <summary>The last IME control request: command, and its parameters.</summary>
    internal static uint s_ImeCommand;
    internal static uint s_ImeData;

    internal static void HimControl(int hImc, uint command, uint data, int reserved)
    {
        s_ImeCommand = command;
        s_ImeData = data;
    }

    private static readonly Dictionary<string, uint> s_ClipboardFormats = new Dictionary<string, uint>();

    /// <summary>A format id from 0xC000 up for each distinct name; the same id for the same name.</summary>
    internal static uint RegisterClipboardFormat(string name)
    {
        lock (s_ClipboardFormats)
        {
            if (!s_ClipboardFormats.TryGetValue(name, out uint id))
                s_ClipboardFormats.Add(name, id = 0xC000u + (uint)s_ClipboardFormats.Count);
            return id;
        }
    }

    private static readonly List<IntPtr> s_EncodedPointers = new List<IntPtr>();

    /// <summary>Hands out a small cookie for a pointer, so that it fits the module's 4-byte slots.</summary>
    internal static int EncodePointer(void* ptr)
    {
        if (ptr == null)
            return 0;
        lock (s_EncodedPointers)
        {
            int index = s_EncodedPointers.IndexOf(new IntPtr(ptr));
            if (index < 0)
            {
                s_EncodedPointers.Add(new IntPtr(ptr));
                index = s_EncodedPointers.Count - 1;
            }
            return index + 1;
        }
    }

    internal static void* DecodePointer(int encoded)
    {
        if (encoded == 0)
            return null;
        lock (s_EncodedPointers)
            return s_EncodedPointers[encoded - 1].ToPointer();
    }

    /// <summary>Registers a process exit function; the list keeps it encoded.</summary>
    internal static void _atexit_m(delegate*<void> func)
    {
        fixed (uint* size = &__exit_list_size)
        fixed (void** end = &__onexitend_m)
        fixed (void** begin = &__onexitbegin_m)
            _atexit_helper((delegate*<void>)EncodePointer((void*)func), size, end, begin);
    }

    /// <summary>Runs an exit list from its last entry to its first, then leaves it empty.</summary>
    private static void RunExitList(void** begin, void** end)
    {
        int* first = (int*)DecodePointer(*(int*)begin);
        int* last = (int*)DecodePointer(*(int*)end);
        if (first == null)
            return;
        *(int*)end = *(int*)begin;
        while (last > first)
        {
            last--;
            delegate*<void> func = (delegate*<void>)DecodePointer(*last);
            if (func != null)
                func();
        }
    }

    internal static void _app_exit_callback()
    {
        fixed (void** begin = &__onexitbegin_app_domain)
        fixed (void** end = &__onexitend_app_domain)
            RunExitList(begin, end);
    }

    internal static void _exit_callback()
    {
        fixed (void** begin = &__onexitbegin_m)
        fixed (void** end = &__onexitend_m)
            RunExitList(begin, end);
    }

    /// <summary>The native atexit table is the process list that _exit_callback runs; this flushes the streams.</summary>
    internal static void _cexit() => Console.Out.Flush();

    /// <summary>Reports a failed allocation, as bad_alloc does.</summary>
    internal static void _Xbad_alloc() => throw new OutOfMemoryException();

    internal static void SwapContainerBase(std._Container_base0* left, std._Container_base0* right)
    {
        // The release STL's _Container_base0 keeps no iterator list, so there is nothing to swap.
    }
}
