/*
 * Forwards theme requests to a native theme manager, fetched anew through
 * NativeThemeFunctions.GetNativeManager on every call, so the class keeps no state besides the
 * shared instance. Load requests pick a native loader by theme type. ReloadTheme refreshes the
 * per-category index lists and then the combined external list. The count and default-index
 * queries cast the native unsigned results to int.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace HslAppModule
{
	public class HslExternalThemeManager : IDisposable
	{
		public static HslExternalThemeManager s_instance = null;
		public HslExternalThemeManager()
		{
		}
		/// <summary>
		/// Any other type, such as AllTheme or CurrentTheme, reaches the default branch and loads
		/// nothing.
		/// </summary>
		public unsafe void OnFlagLoadTheme(ThemeType type)
		{
			switch (type)
			{
				case ThemeType.UserTheme:
					NativeThemeFunctions.LoadUserTheme(NativeThemeFunctions.GetNativeManager());
					return;
				case ThemeType.DefaultTheme:
					NativeThemeFunctions.LoadDefaultTheme(NativeThemeFunctions.GetNativeManager());
					return;
				case ThemeType.DownloadTheme:
					NativeThemeFunctions.LoadDownloadTheme(NativeThemeFunctions.GetNativeManager());
					return;
				default:
					return;
			}
		}
		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool ReloadTheme()
		{
			// All four updates always run in this order, and any nonzero result sets flag.
			bool flag = false;
			if (NativeThemeFunctions.UpdateInstalledThemeIndexes(NativeThemeFunctions.GetNativeManager()) != 0)
			{
				flag = true;
			}
			if (NativeThemeFunctions.UpdateDefaultThemeIndexes(NativeThemeFunctions.GetNativeManager()) != 0)
			{
				flag = true;
			}
			if (NativeThemeFunctions.UpdateUserThemeIndexes(NativeThemeFunctions.GetNativeManager()) != 0)
			{
				flag = true;
			}
			// The combined external index list is rebuilt only when at least one update reported
			// nonzero. For example, if only the user update returns 1, the external update runs
			// and true is returned; if all four return 0, false is returned early.
			if (NativeThemeFunctions.UpdateDownloadThemeIndexes(NativeThemeFunctions.GetNativeManager()) != 0)
			{
				flag = true;
			}
			else if (!flag)
			{
				return flag;
			}
			NativeThemeFunctions.UpdateExternalThemeIndexes(NativeThemeFunctions.GetNativeManager());
			return flag;
		}
		public unsafe int GetThemeCount(ThemeType type)
		{
			switch (type)
			{
				case ThemeType.AllTheme:
				{
					// AllTheme adds the default, user and download counts as uint before the cast,
					// so 3, 2 and 4 give 9.
					uint count = NativeThemeFunctions.GetDefaultThemeCount(NativeThemeFunctions.GetNativeManager()) + NativeThemeFunctions.GetUserThemeCount(NativeThemeFunctions.GetNativeManager());
					return (int)(NativeThemeFunctions.GetDownloadThemeCount(NativeThemeFunctions.GetNativeManager()) + count);
				}
				case ThemeType.CurrentTheme:
					return 0;
				case ThemeType.UserTheme:
					return (int)NativeThemeFunctions.GetUserThemeCount(NativeThemeFunctions.GetNativeManager());
				case ThemeType.DefaultTheme:
					return (int)NativeThemeFunctions.GetDefaultThemeCount(NativeThemeFunctions.GetNativeManager());
				case ThemeType.DownloadTheme:
					return (int)NativeThemeFunctions.GetDownloadThemeCount(NativeThemeFunctions.GetNativeManager());
				default:
					return 0;
			}
		}
		public unsafe int GetDefaultThemeIndex()
		{
			return (int)NativeThemeFunctions.GetDefaultThemeParaIndex(NativeThemeFunctions.GetNativeManager());
		}
		/// <summary>
		/// Creates the instance on first use and returns that same object on every later call.
		/// </summary>
		public static HslExternalThemeManager GetInstance()
		{
			if (HslExternalThemeManager.s_instance == null)
			{
				HslExternalThemeManager.s_instance = new HslExternalThemeManager();
			}
			return HslExternalThemeManager.s_instance;
		}
		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
		}
		/// <summary>
		/// Runs the virtual overload with disposing true, then suppresses finalization.
		/// </summary>
		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
