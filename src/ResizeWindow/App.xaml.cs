/*
 * Starts the application by setting per-monitor DPI awareness, reading command-line switches for
 * language and color theme, and stopping when the instance check fails. If startup continues, it
 * installs the theme hook and shows the main window. The static DarkMode and AutoMode flags chosen
 * here are read again by AboutDlg, and OnExit closes the instance check and frees the theme hook.
 */
using System;
using System.Windows;
using System.Reflection;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using ControlLibrary;
using AppResources = ResizeWindow.Properties.Resources;

namespace ResizeWindow
{
	/// <summary>
	/// App.xaml
	/// </summary>
	public partial class App : Application
	{
		private CurrentApp? _currentApp = new();
		public static bool DarkMode { get; private set; } = false;
		public static bool AutoMode { get; private set; } = true;
		public static string WorkPath { get; private set; } = string.Empty;
		public static VersionInfo VerInfo { get; private set; } = new(Assembly.GetExecutingAssembly());

		protected override void OnStartup(StartupEventArgs e)
		{
			// Runs before base startup and before any window is created, so every window is built
			// under this DPI mode.
			Win32API.SetProcessDpiAwarenessContext(Win32API.DPI_AWARENESS_CONTEXT_PER_MONITOR_AWARE_V2);
			base.OnStartup(e);
			WorkPath = AssemblyData.GetFilePath(Assembly.GetExecutingAssembly(), "");

			var lang = string.Empty;
			// Switches are case-insensitive, unknown ones are ignored, and later ones win: with
			// "/dark /auto" the result is AutoMode true and DarkMode false.
			foreach (var arg in e.Args)
			{
				switch (arg.ToLower())
				{
					case "/ja":
						lang = "ja-JP";
						break;
					case "/en":
						lang = "en-US";
						break;
					case "/auto":
						AutoMode = true;
						DarkMode = false;
						break;
					case "/dark":
						AutoMode = false;
						DarkMode = true;
						break;
					case "/light":
						AutoMode = false;
						DarkMode = false;
						break;
				}
			}
			// An empty lang, meaning no /ja or /en was given, is still passed on to
			// Lang.SetCultureInfo.
			AppResources.Culture = Lang.SetCultureInfo(lang);

			// 多重起動チェック
			if (!_currentApp!.CheckCurrent("MELVOLIA.ResizeWindow", "", true))
			{
				// Shutdown still raises the exit path, so OnExit runs even though no window was
				// shown.
				Application.Current.Shutdown();
				return;
			}

			ColorTheme.DllHook(DarkMode, AutoMode);
			var wmain = new MainWindow();
			wmain.Show();
		}

		protected override void OnExit(ExitEventArgs e)
		{
			_currentApp!.Close();
			ColorTheme.DllFree();
			base.OnExit(e);
		}

		/// <summary>
		/// Refills the shared VerInfo on each call, so the dialog reflects the current theme flags,
		/// then shows it with hwnd passed to Show3.
		/// </summary>
		public static void AboutDlg(IntPtr hwnd)
		{
			VerInfo.Title = AppResources.Title + " Version " + VerInfo.VersionStr;
			VerInfo.VectorUrl = "https://software.example/resizewindow.html";
			VerInfo.Copyright = "Copyright 2020-2026.";
			VerInfo.IconImage = new BitmapImage(new Uri("pack://application:,,,/ResizeWindow.ico"));
			VerInfo.DarkMode = DarkMode;
			VerInfo.AutoMode = AutoMode;
			var dlg = new AboutDialog(VerInfo);
			dlg.Show3(hwnd, null);
		}
	}
}
