// メーカーの ControlLibrary の代替 (replacement for the maker's ControlLibrary, written from ResizeWindow's calls)
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace ControlLibrary
{
	/// <summary>
	/// Win32 API
	/// </summary>
	public static class Win32API
	{
		public const nint DPI_AWARENESS_CONTEXT_PER_MONITOR_AWARE_V2 = -4;
		public const int GWL_STYLE = -16;
		public const long WS_SIZEBOX = 0x00040000;
		public const long WS_MINIMIZE = 0x20000000;
		public const int WM_SYSCOMMAND = 0x0112;
		public const int WM_LBUTTONDOWN = 0x0201;
		public const int SC_MOVE = 0xF010;
		public const int SC_MINIMIZE = 0xF020;
		public const int SW_RESTORE = 9;
		private const uint SWP_NOSIZE = 0x0001;
		private const uint SWP_NOMOVE = 0x0002;
		public const uint SWP_NOZORDER = 0x0004;
		public const uint SWP_NOOWNERZORDER = 0x0200;
		private const int WM_NCRBUTTONUP = 0x00A5;
		private const int HTCAPTION = 2;
		private const int SC_MOUSEMENU = 0xF090;
		private const uint MONITOR_DEFAULTTONULL = 0;

		/// <summary>
		/// 矩形
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public struct RECT
		{
			public int Left;
			public int Top;
			public int Right;
			public int Bottom;

			public RECT(int left, int top, int right, int bottom)
			{
				Left = left;
				Top = top;
				Right = right;
				Bottom = bottom;
			}

			public int Width() => Right - Left;
			public int Height() => Bottom - Top;
		}

		[DllImport("user32.dll")]
		public static extern bool SetProcessDpiAwarenessContext(nint value);

		[DllImport("user32.dll", EntryPoint = "GetWindowLongPtrW")]
		private static extern nint GetWindowLongPtr64(nint hWnd, int nIndex);

		[DllImport("user32.dll", EntryPoint = "GetWindowLongW")]
		private static extern int GetWindowLong32(nint hWnd, int nIndex);

		[DllImport("user32.dll", EntryPoint = "SetWindowLongPtrW")]
		private static extern nint SetWindowLongPtr64(nint hWnd, int nIndex, nint dwNewLong);

		[DllImport("user32.dll", EntryPoint = "SetWindowLongW")]
		private static extern int SetWindowLong32(nint hWnd, int nIndex, int dwNewLong);

		[DllImport("user32.dll", CharSet = CharSet.Unicode)]
		public static extern nint SendMessage(nint hWnd, int msg, nint wParam, nint lParam);

		[DllImport("user32.dll")]
		public static extern bool GetWindowRect(nint hWnd, out RECT rect);

		[DllImport("user32.dll")]
		public static extern bool ShowWindow(nint hWnd, int nCmdShow);

		[DllImport("user32.dll")]
		public static extern bool SetWindowPos(nint hWnd, nint hWndInsertAfter, int x, int y, int cx, int cy, uint flags);

		[DllImport("user32.dll")]
		public static extern uint GetWindowThreadProcessId(nint hWnd, out uint processId);

		[DllImport("user32.dll")]
		public static extern bool IsWindow(nint hWnd);

		[DllImport("user32.dll")]
		private static extern nint MonitorFromRect(ref RECT rect, uint flags);

		/// <summary>
		/// ウィンドウ情報の取得 (32bit でも 64bit の値で返す)
		/// </summary>
		public static long GetWindowLongPtr(nint hWnd, int nIndex)
		{
			return IntPtr.Size == 8 ? GetWindowLongPtr64(hWnd, nIndex) : GetWindowLong32(hWnd, nIndex);
		}

		/// <summary>
		/// ウィンドウ情報の設定
		/// </summary>
		public static nint SetWindowLongPtr(nint hWnd, int nIndex, nint value)
		{
			return IntPtr.Size == 8 ? SetWindowLongPtr64(hWnd, nIndex, value) : SetWindowLong32(hWnd, nIndex, (int)value);
		}

		/// <summary>
		/// Windows のウィンドウメニューの代わりに独自メニューを表示する
		/// </summary>
		public static void SystemMenu(Action show, int msg, nint wParam, ref bool handled)
		{
			if ((msg == WM_NCRBUTTONUP && (int)wParam == HTCAPTION) ||
				(msg == WM_SYSCOMMAND && ((int)wParam & 0xFFF0) == SC_MOUSEMENU))
			{
				show();
				handled = true;
			}
		}

		/// <summary>
		/// ウィンドウ位置を "left,top,width,height" で取得
		/// </summary>
		public static string GetWindowPosition(Window window)
		{
			GetWindowRect(new WindowInteropHelper(window).Handle, out var r);
			return string.Format("{0},{1},{2},{3}", r.Left, r.Top, r.Width(), r.Height());
		}

		/// <summary>
		/// ウィンドウ位置を "left,top,width,height" から復帰 (画面外なら何もしない)
		/// </summary>
		public static void SetWindowPosition(string position, Window window, bool move, bool size)
		{
			var text = position.Split(',');
			var v = new int[4];
			if (text.Length != 4)
			{
				return;
			}
			for (var i = 0; i < 4; i++)
			{
				if (!int.TryParse(text[i], out v[i]))
				{
					return;
				}
			}
			int x1 = v[0], y1 = v[1], x2 = v[0] + v[2], y2 = v[1] + v[3];
			if (!CheckScreen(ref x1, ref y1, ref x2, ref y2))
			{
				return;
			}
			var flags = SWP_NOZORDER | SWP_NOOWNERZORDER | (move ? 0 : SWP_NOMOVE) | (size ? 0 : SWP_NOSIZE);
			SetWindowPos(new WindowInteropHelper(window).Handle, 0, v[0], v[1], v[2], v[3], flags);
		}

		/// <summary>
		/// 矩形がいずれかのモニター上にあるか
		/// </summary>
		public static bool CheckScreen(ref int x1, ref int y1, ref int x2, ref int y2)
		{
			var r = new RECT(x1, y1, x2, y2);
			return MonitorFromRect(ref r, MONITOR_DEFAULTTONULL) != 0;
		}
	}
}
