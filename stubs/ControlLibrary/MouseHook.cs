// メーカーの ControlLibrary の代替 (replacement for the maker's ControlLibrary, written from ResizeWindow's calls)
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace ControlLibrary
{
	/// <summary>
	/// マウスフックのイベントハンドラ
	/// </summary>
	public delegate void MouseHookedEventHandler(object sender, MouseHookedEventArgs e);

	/// <summary>
	/// マウスフックのイベント情報
	/// </summary>
	public class MouseHookedEventArgs : EventArgs
	{
		/// <summary>
		/// マウスのメッセージ (WM_LBUTTONDOWN など)
		/// </summary>
		public int Message { get; }

		/// <summary>
		/// スクリーン座標
		/// </summary>
		public Point Point { get; }

		public MouseHookedEventArgs(int message, Point point)
		{
			Message = message;
			Point = point;
		}
	}

	/// <summary>
	/// 全体の低レベルマウスフック
	/// </summary>
	public sealed class MouseHook : IDisposable
	{
		private const int WH_MOUSE_LL = 14;

		private delegate nint HookProc(int nCode, nint wParam, nint lParam);

		[DllImport("user32.dll", SetLastError = true)]
		private static extern nint SetWindowsHookEx(int idHook, HookProc proc, nint hMod, uint threadId);

		[DllImport("user32.dll")]
		private static extern bool UnhookWindowsHookEx(nint hhk);

		[DllImport("user32.dll")]
		private static extern nint CallNextHookEx(nint hhk, int nCode, nint wParam, nint lParam);

		[DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
		private static extern nint GetModuleHandle(string? moduleName);

		private readonly MouseHookedEventHandler _handler;
		private readonly HookProc _proc;       // GC されないように保持
		private nint _hook;

		public MouseHook(MouseHookedEventHandler handler)
		{
			_handler = handler;
			_proc = HookCallback;
			_hook = SetWindowsHookEx(WH_MOUSE_LL, _proc, GetModuleHandle(null), 0);
		}

		/// <summary>
		/// マウスイベントを通知し、次のフックへ渡す
		/// </summary>
		private nint HookCallback(int nCode, nint wParam, nint lParam)
		{
			var hook = _hook;
			if (nCode >= 0)
			{
				// MSLLHOOKSTRUCT の先頭は POINT
				_handler(this, new MouseHookedEventArgs((int)wParam, new Point(Marshal.ReadInt32(lParam), Marshal.ReadInt32(lParam, 4))));
			}
			return CallNextHookEx(hook, nCode, wParam, lParam);
		}

		/// <summary>
		/// フックを解除する
		/// </summary>
		public void Dispose()
		{
			if (_hook != 0)
			{
				UnhookWindowsHookEx(_hook);
				_hook = 0;
			}
		}
	}
}
