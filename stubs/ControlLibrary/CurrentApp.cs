// メーカーの ControlLibrary の代替 (replacement for the maker's ControlLibrary, written from ResizeWindow's calls)
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;

namespace ControlLibrary
{
	/// <summary>
	/// 多重起動の防止
	/// </summary>
	public class CurrentApp
	{
		private Mutex? _mutex;
		private bool _owned;

		[DllImport("user32.dll", CharSet = CharSet.Unicode)]
		private static extern nint FindWindow(string? className, string windowName);

		[DllImport("user32.dll")]
		private static extern bool SetForegroundWindow(nint hWnd);

		/// <summary>
		/// 最初のインスタンスなら true、既に起動していれば false (activate なら起動中のウィンドウを前面に)
		/// </summary>
		public bool CheckCurrent(string name, string title, bool activate)
		{
			_mutex = new Mutex(true, name, out _owned);
			if (_owned)
			{
				return true;
			}
			if (activate)
			{
				ActivateRunning(title);
			}
			return false;
		}

		/// <summary>
		/// ミューテックスを解放する
		/// </summary>
		public void Close()
		{
			if (_owned)
			{
				_mutex!.ReleaseMutex();
				_owned = false;
			}
			_mutex?.Dispose();
			_mutex = null;
		}

		/// <summary>
		/// 起動中のメインウィンドウを前面に出す
		/// </summary>
		private static void ActivateRunning(string title)
		{
			var hwnd = nint.Zero;
			if (!string.IsNullOrEmpty(title))
			{
				hwnd = FindWindow(null, title);
			}
			else
			{
				using var current = Process.GetCurrentProcess();
				foreach (var p in Process.GetProcessesByName(current.ProcessName))
				{
					if (p.Id != current.Id && p.MainWindowHandle != nint.Zero)
					{
						hwnd = p.MainWindowHandle;
					}
					p.Dispose();
				}
			}
			if (hwnd == nint.Zero)
			{
				return;
			}
			if ((Win32API.GetWindowLongPtr(hwnd, Win32API.GWL_STYLE) & Win32API.WS_MINIMIZE) != 0)
			{
				Win32API.ShowWindow(hwnd, Win32API.SW_RESTORE);
			}
			SetForegroundWindow(hwnd);
		}
	}
}
