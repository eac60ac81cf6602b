using ControlLibrary;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using Input = System.Windows.Input;

namespace ResizeWindow
{
	/// <summary>
	/// WinSearch.xaml の相互作用ロジック
	/// </summary>
	public partial class WinSearch : Window
	{
		/// <summary>
		/// <see href="https://learn.microsoft.com/ja-jp/windows/win32/menurc/about-cursors?redirectedfrom=MSDN"/>
		/// </summary>
		private const int	OCR_NORMAL = 32512;
		private const int	OCR_HAND = 32649;
		private const UInt32	WS_CAPTION = 0x00C00000;

		private ColorTheme	_Theme = new ColorTheme();

		private Int32		_myProcessID;
		private IntPtr		_normalCursor;

		public WindowData	_winData = new WindowData();

		//--------------------------------------------------
		// WindowFromPointWrap グラフィカルオブジェクトの
		// ハンドルを取得 ここから
		// 参考：https://stackoverflow.com/questions/1359793/programmatically-forcing-a-click
		// が使いにくかったので一部変更 https://stackoverflow.com/a/18397710

		public struct POINT
		{
			public int x;
			public int y;
		}

		[DllImport("user32.dll", EntryPoint = "WindowFromPoint", CharSet = CharSet.Auto)]
		public static extern IntPtr WindowFromPoint(POINT pt);

		//importing the API functions

		/// The GetClassName function retrieves the name of the class 
		/// to which the specified window belongs.
		/// handle of the Window
		/// Classname string
		/// length of the classname
		/// int = 0 if no characters are copied to the lpClassName buffer
		[DllImport("user32.dll", EntryPoint = "GetClassName", CharSet = CharSet.Auto, SetLastError = true)]
		public static extern int GetClassName(IntPtr hWnd, StringBuilder lpClassName, int nMaxCount);

		/// The GetWindowTextLength function retrieves the length, 
		/// in characters, of the specified window's title bar text 
		/// (if the window has a title bar).
		/// A handle to the window or control.
		/// int
		[DllImport("user32.dll", EntryPoint = "GetWindowTextLength", CharSet = CharSet.Auto, SetLastError = true)]
		public static extern int GetWindowTextLength(IntPtr hWnd);


		/// The GetWindowText function copies the text of the 
		/// specified window's title bar (if it has one) into a buffer. 
		/// The function also copies the text of the specified 
		/// control in a dialog box.
		/// handle of the Window
		/// Buffer to hold the text
		/// The maximum number of characters to be copied
		/// If the function succeeds, the return value is the length, 
		/// in characters, of the copied string, not including the 
		/// terminating null character. 
		/// If the window has no title bar or text, if the title bar is empty, 
		/// or if the window or control handle is invalid, the return value is zero.
		[DllImport("user32.dll", EntryPoint = "GetWindowText", CharSet = CharSet.Auto, SetLastError = true)]
		public static extern int GetWindowText(IntPtr hWnd,
			StringBuilder lpString,
			int nMaxCount);


		/// <summary>
		/// 表示されるカーソルのハンドルを取得する
		/// </summary>
		/// <param name="hInstance"></param>
		/// <param name="lpCursorName"></param>
		/// <returns></returns>
		[DllImport( "user32.dll" )]
		public static extern IntPtr LoadCursor( IntPtr hInstance, int lpCursorName );

		/// <summary>
		/// カーソルのハンドルを設定する
		/// </summary>
		/// <param name="hcur"></param>
		/// <param name="id"></param>
		/// <returns></returns>
		[DllImport( "user32.dll" )]
		public static extern bool SetSystemCursor( IntPtr hcur, Int32 id );

		/// <summary>
		/// ハンドルのコピーを作る 但しカーソルのみ対
		/// </summary>
		/// <param name="pcur"></param>
		/// <returns></returns>
		[DllImport( "user32.dll" )]
		public static extern IntPtr CopyIcon( IntPtr pcur );

		//--------------------------------------------------
		private IntPtr Handle
		{
			get { return new WindowInteropHelper( this ).Handle; }
		}

		public WinSearch()
		{
			InitializeComponent();
			Loaded += WinSearch_Loaded;

			_myProcessID = Process.GetCurrentProcess().Id;
			_normalCursor = CopyIcon( LoadCursor( IntPtr.Zero, OCR_NORMAL ) );
			SetSystemCursor(
				CopyIcon( LoadCursor( IntPtr.Zero, OCR_HAND ) ),
				OCR_NORMAL
			);

			_mouseHook = new MouseHook( this.mouseHook_MouseHooked );
			this.Closing += ( s, e ) =>
			{
				// 変更したカーソルを元に戻し、ハンドルを解放する
				SetSystemCursor( _normalCursor, OCR_NORMAL );
				_mouseHook.Dispose();
			};
		}

		private void WinSearch_Loaded( object sender, RoutedEventArgs e )
		{
			_Theme.Setup( this, App.DarkMode, App.AutoMode, true );

			HwndSource sourceWnd = HwndSource.FromHwnd( this.Handle );
			sourceWnd.AddHook( WndProc );
		}

		private void Move_Click( object sender, RoutedEventArgs e )
		{
			Win32API.SendMessage(
				Handle,
				Win32API.WM_SYSCOMMAND,
				Win32API.SC_MOVE,
				IntPtr.Zero
			);
		}

		private void Close_Click( object sender, RoutedEventArgs e )
		{
			this.Close();
		}

		public CustomPopupPlacement[] placePopup(
			Size	popupSize,
			Size	targetSize,
			Point	offset
		)
		{
			var popupPos = new CustomPopupPlacement( new Point( 0, 0 ), PopupPrimaryAxis.Vertical );

			return new CustomPopupPlacement[] { popupPos };
		}

		//--------------------------------------------------
		// WndProc
		private ContextMenu SystemMenu
		{
			get { return this.Resources[ "systemMenu" ] as ContextMenu; }
		}

		private void ShowContextMenu()
		{
			if ( null == SystemMenu ) return;
			SystemMenu.PlacementTarget = this;
			SystemMenu.IsOpen = true;
		}

		protected override void OnKeyDown( Input.KeyEventArgs e )
		{
			if ( Input.Key.Space == e.SystemKey
			&& Input.ModifierKeys.Alt == Input.Keyboard.Modifiers ) {
				//ALT+SPACE
				ShowContextMenu();
				e.Handled = true;
			}
			else if ( Input.Key.Escape == e.Key ) {
				Close();
				e.Handled = true;
			}
			else {
				base.OnKeyDown( e );
			}
		}

		private IntPtr WndProc(
			IntPtr	hwnd,
			int		msg,
			IntPtr	wParam,
			IntPtr	lParam,
			ref		bool handled
		)
		{
			Win32API.SystemMenu( ShowContextMenu, msg, wParam, ref handled );

			if ( App.AutoMode && _Theme.CheckTheme( this, msg, lParam, true ) ) {
				handled = true;
			}

			return IntPtr.Zero;
		}

		private MouseHook _mouseHook;

		private void mouseHook_MouseHooked( object sender, MouseHookedEventArgs e )
		{
			if ( ( Win32API.WM_LBUTTONDOWN == e.Message ) ) {
				_winData.hwnd = IntPtr.Zero;
				IntPtr retptr = WindowFromPoint(
					new POINT { x = e.Point.X, y = e.Point.Y }
				);

				bool Result = false;
				string errmess = Properties.Resources.E_No_Handle;
				try {
					Win32API.GetWindowThreadProcessId( retptr, out uint processID );
					if ( 0 < processID ) {
						if ( processID == _myProcessID ) {
							errmess = Properties.Resources.E_MyWindow;
						}
						else {
							using ( var p = Process.GetProcessById( (Int32)processID ) ) {
								Result = GetWindowData( p, _winData );
							}
						}
						if ( Result && string.IsNullOrEmpty( _winData.title ) ) {
							errmess = Properties.Resources.E_No_Title;
							Result = false;
						}
					}
				}
				catch ( System.ComponentModel.Win32Exception ) {
					_winData.hwnd = IntPtr.Zero;
				}

				if ( Result ) {
					// 変更したカーソルを元に戻す
					// 戻さないと OnMouseWheel が反応しなくなる
					SetSystemCursor( CopyIcon( _normalCursor ), OCR_NORMAL );

					DialogResult = true;
				}
				else {
					errMsg.Content = errmess;
				}
			}
		}

		public static bool GetWindowData( Process p, WindowData data )
		{
			data.hwnd = p.MainWindowHandle;
			if ( IntPtr.Zero == data.hwnd ) return false;
			try {
				data.fileName = p.MainModule.FileName;
				data.processName = p.ProcessName;
				data.processID = p.Id;
			}
			catch ( System.ComponentModel.Win32Exception ) {
				return false;
			}
			var r = new Win32API.RECT( 0, 0, 0, 0 );
			Win32API.GetWindowRect( data.hwnd, out r );
			data.PosX = r.Left;
			data.PosY = r.Top;
			data.Width = r.Width();
			data.Height = r.Height();

			int length = GetWindowTextLength( data.hwnd );
			string windowTitle = string.Empty;
			// If window has a title
			if ( length > 0 ) {
				
				StringBuilder sb1 = new StringBuilder( length + 1 );
				GetWindowText( data.hwnd, sb1, sb1.Capacity );
				windowTitle = sb1.ToString();
			}
			data.title = windowTitle;

			StringBuilder sb2 = new StringBuilder( 256 );
			GetClassName( data.hwnd, sb2, sb2.Capacity );
			data.className = sb2.ToString();

			// ウィンドウスタイル
			data.style = (UInt32)Win32API.GetWindowLongPtr( data.hwnd, Win32API.GWL_STYLE );

			return true;
		}

		public static bool SearchWindow(
			WindowData						data,
			ObservableCollection<WindowData> vList
		)
		{
			try {
				if ( Win32API.IsWindow( data.hwnd ) ) {
					var p = Process.GetProcessById( data.processID );
					if ( data.hwnd == p.MainWindowHandle ) {
						return true;
					}
				}

				Process[] ps = Process.GetProcessesByName( data.processName );

				try {
					foreach ( var p in ps ) {
						if ( ( IntPtr.Zero != p.MainWindowHandle ) &&
							p.MainModule.FileName.Equals( data.fileName, StringComparison.OrdinalIgnoreCase )
						) {
							var data2 = new WindowData();
							if ( GetWindowData( p, data2 ) &&
								data.fileName.Equals( data2.fileName, StringComparison.OrdinalIgnoreCase ) &&
								data.processName == data2.processName
							) {
								foreach ( var winlist in vList ) {
									// 登録済み
									if ( winlist.processID == data2.processID ) break;
									// 連番がある登録済みデータか？
									if ( winlist.fileName.Equals( data.fileName, StringComparison.OrdinalIgnoreCase ) &&
										winlist.className == data.className &&
										IntPtr.Zero == winlist.hwnd &&
										winlist.processID == 0
									) {
										data.seqNo = winlist.seqNo;
										data.hwnd = data2.hwnd;
										data.processID = data2.processID;
										return true;
									}
								}
							}
						}
					}
				}
				finally {
					foreach ( var p in ps ) p.Dispose();
				}
			}
			catch ( System.ComponentModel.Win32Exception ) {
				data.hwnd = IntPtr.Zero;
			}
			return false;
		}

		public static void ProcessList( List<WindowData> vList )
		{
			Process[] ps = Process.GetProcesses();
			try {
				foreach ( var p in ps ) {
					if ( IntPtr.Zero != p.MainWindowHandle ) {
						var style = Win32API.GetWindowLongPtr( p.MainWindowHandle, Win32API.GWL_STYLE );
						if ( WS_CAPTION == (WS_CAPTION & style) ) {
							var data = new WindowData();
							if ( GetWindowData( p, data ) ) vList.Add( data );
						}
					}
				}
			}
			catch ( System.ComponentModel.Win32Exception ) {
			}
			finally {
				foreach ( var p in ps ) p.Dispose();
			}
		}
	}
}
