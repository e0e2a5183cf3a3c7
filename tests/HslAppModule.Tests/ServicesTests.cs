/*
 * Checks the managed service wrappers (design list, template manager, theme manager, ActiveX
 * property container, printer, sound list, spelling helper and markers) against native engine
 * objects that the tests create or fetch through Module1. Most tests set native fields and read
 * them back through the wrapper, or call a wrapper setter and read the native field. After
 * Dispose, wrappers are expected to return neutral values such as null, 0, -1 or false.
 */
using System;
using Xunit;

namespace HslAppModule.Tests
{
    public unsafe class ServicesTests
    {
        [Fact]
        public void DesignListKeepsTheEngineCategoryState()
        {
            using (var list = new HslDesignList())
            {
                CHslDesignList* native = Module1.GetDesignList();
                // The changed flag is cleared before each SetCategoryType, so afterwards it shows
                // whether that call changed the type: per the assertions, setting 2 the first time
                // marks it changed and setting 2 again does not.
                list.SetCategoryChanged(false);
                list.SetCategoryType(2);
                Assert.Equal(2, list.GetCategoryType());
                Assert.True(list.IsCategoryChanged());
                list.SetCategoryChanged(false);
                list.SetCategoryType(2);
                Assert.False(list.IsCategoryChanged());
                list.SetSelectedIndex(5);
                Assert.Equal(5, list.GetSelectedIndex());
                // The user-category update flag is set on the native object directly;
                // ResetUpdateUserCategory must then clear it.
                native->m_bUpdateUserCategory = 1;
                Assert.True(list.IsUpdateUserCategory());
                list.ResetUpdateUserCategory();
                Assert.False(list.IsUpdateUserCategory());
            }
        }

        /// <summary>
        /// Only a download contents value of 1 makes LoadDownloadContents return true, yet the
        /// native manager is marked loaded for 0, 1 and 2 alike.
        /// </summary>
        [Theory]
        [InlineData(0, false)]
        [InlineData(1, true)]
        [InlineData(2, false)]
        public void DrawTemplateManagerLoadsDownloadContents(int contents, bool loaded)
        {
            using (var manager = new HslDrawTemplateMgr())
            {
                // The native pointer is read through Private.ReadPointer using the member name
                // GetNative.
                var native = (CHslCommonTemplateMgr*)Private.ReadPointer(manager, "GetNative");
                native->m_nDownloadContents = contents;
                Assert.Equal(loaded, manager.LoadDownloadContents());
                Assert.Equal(1, native->m_bLoaded);
            }
        }

        [Fact]
        public void ExternalThemesLoadCountAndReloadTheirIndexes()
        {
            CHslThemeManager* native = NativeThemeFunctions.GetNativeManager();
            HslExternalThemeManager themes = HslExternalThemeManager.GetInstance();
            // Repeated GetInstance calls return the same object for both managers.
            Assert.Same(themes, HslExternalThemeManager.GetInstance());
            Assert.Same(HslActionManager.GetInstance(), HslActionManager.GetInstance());
            native->m_nDefaultCount = 3;
            native->m_nUserCount = 2;
            native->m_nDownloadCount = 4;
            native->m_nDefaultParaIndex = 1;
            // AllTheme is the sum of default, user and download: 3 + 2 + 4 = 9. CurrentTheme is
            // expected to be 0.
            Assert.Equal(new[] { 9, 0, 2, 3, 4 }, new[] { themes.GetThemeCount(ThemeType.AllTheme), themes.GetThemeCount(ThemeType.CurrentTheme),
                themes.GetThemeCount(ThemeType.UserTheme), themes.GetThemeCount(ThemeType.DefaultTheme), themes.GetThemeCount(ThemeType.DownloadTheme) });
            Assert.Equal(1, themes.GetDefaultThemeIndex());

            // A first reload clears any flags left by earlier use before the update counter is
            // sampled.
            themes.ReloadTheme();
            int updates = native->m_nExternalUpdates;
            themes.OnFlagLoadTheme(ThemeType.AllTheme);
            // Flagging AllTheme does not reload, while the user and download flags each cause one
            // reload and one external update.
            Assert.False(themes.ReloadTheme());
            Assert.Equal(updates, native->m_nExternalUpdates);
            themes.OnFlagLoadTheme(ThemeType.UserTheme);
            Assert.True(themes.ReloadTheme());
            Assert.Equal(updates + 1, native->m_nExternalUpdates);
            themes.OnFlagLoadTheme(ThemeType.DownloadTheme);
            Assert.True(themes.ReloadTheme());
            Assert.Equal(updates + 2, native->m_nExternalUpdates);
        }

        [Fact]
        public void AxPropertiesReadAndSetTheEngineItems()
        {
            CHslAxPropertyContainer* native = Module1.NewAxPropertyContainer();
            // The last argument is the item kind; per the assertions, 1 maps to Int, 9 to Color, 6
            // to Font and 10 to None.
            CHslAxAttrItem* width = Module1.AddAxAttrItem(native, "Width", 1);
            CHslAxAttrItem* back = Module1.AddAxAttrItem(native, "BackColor", 9);
            CHslAxAttrItem* font = Module1.AddAxAttrItem(native, "Font", 6);
            Module1.AddAxAttrItem(native, "Other", 10);
            using (var container = new HslAxObjectPropertyContainer(native))
            {
                Assert.Equal(4, container.GetCount());
                Assert.Equal("BackColor", container.GetProperty(1).GetName());
                // Index 4 is one past the four items; it and an unknown name both give null rather
                // than throwing.
                Assert.Null(container.GetProperty(4));
                Assert.Null(container.GetProperty("Height"));
                HslAxAttrItem item = container.GetProperty("Width");
                Assert.Equal(HslAxAttrItemType.Int, item.GetItemType());
                Assert.Equal(HslAxAttrItemType.Color, container.GetProperty("BackColor").GetItemType());
                Assert.Equal(HslAxAttrItemType.None, container.GetProperty("Other").GetItemType());
                // The number, bool and enum setters all write the same integer field, each
                // overwriting the last; the float setter writes a separate double.
                item.SetNumber(120);
                Assert.Equal(120, width->m_nValue);
                item.SetBool(true);
                Assert.Equal(1, width->m_nValue);
                item.SetEnum(3);
                Assert.Equal(3, width->m_nValue);
                item.SetFloat(1.5);
                Assert.Equal(1.5, width->m_dValue);
                HslAxAttrItem fontItem = container.GetProperty("Font");
                Assert.Equal(HslAxAttrItemType.Font, fontItem.GetItemType());
                // ApplyChooseFont fails until a font has been set; SetFont stores the descriptor's
                // native font pointer in the item.
                Assert.False(fontItem.ApplyChooseFont(IntPtr.Zero));
                var desc = new HslFontDesc();
                Assert.True(fontItem.SetFont(desc));
                Assert.True(font->m_pFont == desc.GetNative());
                Assert.True(fontItem.ApplyChooseFont(IntPtr.Zero));
                // An item wrapping null refuses fonts and reports type None.
                Assert.False(new HslAxAttrItem(null).SetFont(desc));
                Assert.Equal(HslAxAttrItemType.None, new HslAxAttrItem(null).GetItemType());
                // Disposing inside the using block is allowed; the container then counts 0, and
                // the second Dispose from using must not throw.
                container.Dispose();
                Assert.Equal(0, container.GetCount());
                Assert.True(back != null);
            }
        }

        [Fact]
        public void PrinterReportsAndSetsTheEnginePrinter()
        {
            // The four strings come back as printer name, driver name, port name and comment, in
            // that order.
            CHslPrinter* native = Module1.NewPrinter("Office", "PCL6", "LPT1", "2nd floor");
            native->m_nMaxCopies = 99;
            native->m_nDialogResult = 1;
            native->m_haedDefaultSource = 7;
            native->m_getDefaultSource = 15;
            var printer = new HslPrinter(native);
            Assert.Equal(new[] { "Office", "PCL6", "LPT1", "2nd floor" }, new[] { printer.GetPrinterName(), printer.GetDriverName(), printer.GetPortName(), printer.GetComment() });
            // A nonzero status such as 8 makes IsReady false.
            Assert.True(printer.IsReady());
            native->m_dwCHWP_Status = 8;
            Assert.Equal(8u, printer.GetStatus());
            Assert.False(printer.IsReady());
            // The dialog result comes from m_nDialogResult, and the parent window handle is passed
            // on to the native printer.
            Assert.Equal(1, printer.DoPrinterPropertyDlg(new IntPtr(0x40)));
            Assert.True(native->m_hDialogParent == (HWND__*)0x40);
            printer.SetVirtualPrinter(true, 2, 4);
            Assert.Equal(new[] { 1, 2, 4 }, new[] { native->m_bVirtual, native->m_nVirtualIndex, native->m_nVirtualDefaultSource });
            Assert.Equal(99, printer.GetMaxCopies());
            printer.CommitDevMode();
            printer.SetProperty(true, false, 3);
            // SetProperty(true, false, 3) maps to PDF, collate and copies; CommitDevMode is
            // counted once.
            Assert.Equal(new[] { 1, 1, 0, 3 }, new[] { native->m_nDevModeCommits, native->m_bPDF, native->m_bCollate, native->m_nCopies });
            short source = 0;
            // GetDefaultSource returns m_getDefaultSource and writes m_haedDefaultSource into the
            // ref argument.
            Assert.Equal(15, printer.GetDefaultSource(ref source));
            Assert.Equal(7, source);

            // After Dispose, the name reads null and the numeric queries read 0.
            printer.Dispose();
            Assert.Null(printer.GetPrinterName());
            Assert.Equal(0, printer.GetMaxCopies());
            Assert.Equal(0, printer.GetDefaultSource(ref source));
        }

        [Fact]
        public void SoundListsCountTheEngineSounds()
        {
            CHslUserSoundList* native = Module1.NewUserSoundList();
            native->m_nUserSoundCount = 3;
            var sounds = new HslSoundList(native);
            Assert.Equal(3, sounds.GetUserSoundCount());
            sounds.SetChangedUserSoundList(true);
            Assert.True(sounds.IsChangedUserSoundList());
            // GetSoundListCount follows the show-skin document's sound list, so adding a sound
            // there raises it by one.
            int count = sounds.GetSoundListCount();
            ((IHslShowSkinDoc*)Module1.GetShowSkinDoc(Module1.GetShowSkinApp()))->AddSound();
            Assert.Equal(count + 1, sounds.GetSoundListCount());
            // A wrapper over null gives -1 and false.
            Assert.Equal(-1, new HslSoundList(null).GetUserSoundCount());
            Assert.False(new HslSoundList(null).IsChangedUserSoundList());
        }

        [Fact]
        public void SpellingHelperAndMarkersKeepTheirEngineObjects()
        {
            CSpellCheckSubject* subject = Module1.NewSpellCheckSubject();
            subject->m_nHelpInfo = 6;
            var spelling = new HslSpellingHelper(subject);
            Assert.Equal(6, spelling.GetHelpInfo());
            spelling.Dispose();
            // Dispose drops the spell-check subject, so help info falls back to -1.
            Assert.Equal(-1, spelling.GetHelpInfo());

            IHslMarker* first = Module1.NewMarker(), second = Module1.NewMarker();
            var marker = new HslMarker(first);
            Assert.True(marker.GetNativeMarker() == first);
            // SetNativeMarker replaces the wrapped pointer, and Dispose later sets it to null.
            marker.SetNativeMarker(second);
            Assert.True(marker.GetNativeMarker() == second);
            marker.Dispose();
            Assert.True(marker.GetNativeMarker() == null);
            Show.IHslShowMarker* showNative = Module1.NewShowMarker();
            var showMarker = new HslShowMarker(showNative);
            Assert.True(showMarker.GetNativeMarker() == showNative);
            showMarker.Dispose();
            Assert.True(showMarker.GetNativeMarker() == null);
        }
    }
}
