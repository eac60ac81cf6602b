/*
 * Holds one window's handle, process and identity details, together with its position and size.
 * Only PosX, PosY, Width and Height raise change notifications, through SetProperty; the other
 * fields are plain. Copy writes every backing field directly, so it raises no notifications.
 * Update first assigns the four geometry values through their setters and then calls Copy.
 */
using ControlLibrary;
using Settings = ResizeWindow.Properties.Settings;

namespace ResizeWindow
{
	public class WindowData : ViewModelBase
	{
		private Win32API.RECT _backRect = new Win32API.RECT(0, 0, 0, 0);

		/// <summary>
		/// ウインドウ情報
		/// </summary>
		public nint hwnd;
		/// <summary>
		/// プロセスID
		/// </summary>
		public int processID;
		/// <summary>
		/// 識別子
		/// </summary>
		public int seqNo;
		/// <summary>
		/// スタイル
		/// </summary>
		public uint style;
		/// <summary>
		/// プロセス名
		/// </summary>
		public string? processName { get; set; }
		/// <summary>
		/// クラス名
		/// </summary>
		public string? className;
		/// <summary>
		/// キャプション
		/// </summary>
		public string? title { get; set; }
		/// <summary>
		/// exeファイル名
		/// </summary>
		public string? fileName { get; set; }
		/// <summary>
		/// ウインドウ位置と大きさ情報
		/// </summary>
		private int _x;
		public int PosX
		{
			get { return _x; }
			set { SetProperty(ref _x, value); }
		}

		private int _y;
		public int PosY
		{
			get { return _y; }
			set { SetProperty(ref _y, value); }
		}

		private int _cx;
		public int Width
		{
			get { return _cx; }
			set { SetProperty(ref _cx, value); }
		}

		private int _cy;
		public int Height
		{
			get { return _cy; }
			set { SetProperty(ref _cy, value); }
		}

		/// <summary>
		/// 取消サイズ
		/// </summary>
		public Win32API.RECT BackRect { get => _backRect; set => _backRect = value; }

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public WindowData()
		{
			hwnd = System.IntPtr.Zero;
			// Chained assignment that zeroes the geometry and both identifiers; the strings stay
			// null.
			_x = _y = _cx = _cy = processID = seqNo = 0;
			style = 0;
		}

		public WindowData(WindowData s)
		{
			// Field-for-field copy, so creating this copy raises no change notifications.
			Copy(s);
		}

		public static int gridType => 3;

		/// <summary>
		/// 領域更新
		/// </summary>
		public void Update(WindowData data)
		{
			// These assignments go through the setters so that bound views are notified, which
			// Copy alone would not do; Copy then writes the same values again.
			PosX = data.PosX;
			PosY = data.PosY;
			Width = data.Width;
			Height = data.Height;

			Copy(data);
		}

		/// <summary>
		/// クラスコピー
		/// </summary>
		public void Copy(WindowData s)
		{
			hwnd = s.hwnd;
			// Writes the backing fields, not PosX and the other properties, which bypasses
			// SetProperty.
			_x = s._x;
			_y = s._y;
			_cx = s._cx;
			_cy = s._cy;
			processID = s.processID;
			seqNo = s.seqNo;
			style = s.style;
			fileName = s.fileName;
			processName = s.processName;
			className = s.className;
			title = s.title;
			_backRect = s._backRect;
		}
	}
}
