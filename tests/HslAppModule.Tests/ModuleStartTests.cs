/*
 * Tests the module start-up and shutdown machinery exposed by Module1: registered clipboard
 * formats, the app-domain exit list, process-unload handling, and the exception raised when native
 * initialization fails. Exit callbacks are registered as encoded function pointers through
 * _atexit_helper. Each callback appends one character to a shared static list, so every test that
 * uses the list clears it first. The failure test saves the global start-up state and restores it
 * afterwards so later loads are unaffected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using HslAppModule;
using Xunit;

namespace HslAppModule.Tests
{
    public unsafe class ModuleStartTests
    {
        /// <summary>
        /// Static, because the exit callbacks are static function pointers with no instance to
        /// write to.
        /// </summary>
        private static readonly List<char> s_Calls = new List<char>();
        private static void A() => s_Calls.Add('a');
        private static void B() => s_Calls.Add('b');
        private static void C() => s_Calls.Add('c');

        private static void RegisterAppDomainExit(delegate*<void> func)
        {
            // The size and bounds fields are pinned so _atexit_helper can grow the list and update
            // them in place; a return of 0 means the entry was added.
            fixed (uint* size = &Module1.__exit_list_size_app_domain)
            fixed (void** end = &Module1.__onexitend_app_domain)
            fixed (void** begin = &Module1.__onexitbegin_app_domain)
                Assert.Equal(0, Module1._atexit_helper((delegate*<void>)Module1.EncodePointer((void*)func), size, end, begin));
        }

        [Fact]
        public void ClipboardFormatsAreRegisteredOnceEach()
        {
            uint[] ids = Enum.GetValues(typeof(ClipboardFormatType)).Cast<ClipboardFormatType>()
                .Select(HslClipboardFormat.GetClipboardFormat).ToArray();
            // Registered clipboard format ids lie in the Windows range that starts at 0xC000.
            Assert.All(ids, id => Assert.True(id >= 0xC000u));
            Assert.Equal(ids.Length, ids.Distinct().Count());
            // Looking up Slide again gives the id already found for it, so each format is
            // registered once; an undefined enum value gives 0.
            Assert.Equal(ids[0], HslClipboardFormat.GetClipboardFormat(ClipboardFormatType.Slide));
            Assert.Equal(0u, HslClipboardFormat.GetClipboardFormat((ClipboardFormatType)99));
        }

        [Fact]
        public void ExitListRunsEveryEntryOnceInReverseOrderPastItsFirstCapacity()
        {
            s_Calls.Clear();
            var expected = new List<char>();
            // Forty registrations cycle through a, b and c; each expected character is inserted at
            // the front because the exit list runs the last registration first.
            for (int i = 0; i < 40; i++)
            {
                RegisterAppDomainExit(i % 3 == 0 ? &A : i % 3 == 1 ? &B : &C);
                expected.Insert(0, "abc"[i % 3]);
            }
            // More than 32 entries shows the list grew past its first capacity.
            Assert.True(Module1.__exit_list_size_app_domain > 32u);
            Module1._app_exit_callback();
            // The second call must run nothing, so each entry runs exactly once.
            Module1._app_exit_callback();
            Assert.Equal(expected, s_Calls);
        }

        [Fact]
        public void ProcessUnloadRunsTheExitListOnce()
        {
            s_Calls.Clear();
            RegisterAppDomainExit(&A);
            // LoadCount is raised so OnProcessUnload has a load to undo; the second call must not
            // run the list again.
            Interlocked.Increment(ref Module1.LoadCount);
            Module1.OnProcessUnload(null, EventArgs.Empty);
            Module1.OnProcessUnload(null, EventArgs.Empty);
            // Domain state is reset so later tests can initialize again.
            Module1.ResetDomainUninitialized();
            Assert.Equal(new[] { 'a' }, s_Calls);
        }

        [Fact]
        public void FailingStartStepGivesModuleLoadExceptionWithItsMessage()
        {
            int loads = Module1.LoadCount;
            // The global start-up state is saved here and restored in finally, so the forced
            // failure does not carry into other tests.
            bool defaultDomainDone = Module1.DefaultDomainNativeInitialized, otherDomainDone = Module1.OtherDomainNativeInitialized;
            var state = Module1.__native_startup_state;
            CrtImplementationDetails.LanguageSupport support;
            CrtImplementationDetails.LanguageSupport* n = Module1.CreateNativeHandle(&support);
            Module1.DefaultDomainNativeInitialized = Module1.OtherDomainNativeInitialized = false;
            // Marking native start-up as already in progress makes LoadNativeModule fail.
            Module1.__native_startup_state = CrtImplementationDetails.__enative_startup_state.__initializing;
            try
            {
                var error = Assert.Throws<CrtImplementationDetails.ModuleLoadException>(() => Module1.LoadNativeModule(n));
                Assert.Equal("The C++ module failed to load during native initialization.\n", error.Message);
            }
            finally
            {
                Module1.DefaultDomainNativeInitialized = defaultDomainDone;
                Module1.OtherDomainNativeInitialized = otherDomainDone;
                Module1.__native_startup_state = state;
                Module1.FreeNativeHandle(n);
            }
            // A failed load must leave LoadCount unchanged.
            Assert.Equal(loads, Module1.LoadCount);
        }
    }
}
