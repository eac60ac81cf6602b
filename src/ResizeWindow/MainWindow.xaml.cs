/*
 * Keeps a list of other top-level windows and moves or resizes the selected one through Win32API
 * calls. The constructor loads the saved list and binds it. Loaded hooks the message loop and
 * restores the column order, widths and sort. Picking a row copies it into the editor object
 * `_winData`, and the update button applies the edited values with SetWindowPos after saving the
 * old rectangle so Ctrl+Z can restore it. Closing writes the window position, column layout, sort
 * and list back to Settings. The two converters at the end drive visibility and the background of
 * the sorted column.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Collections.ObjectModel;
using System.Xml.Serialization;
using ControlLibrary;
using Point = System.Windows.Point;
using Button = System.Windows.Controls.Button;
using MenuItem = System.Windows.Controls.MenuItem;
using Keyboard = System.Windows.Input.Keyboard;
using MessageBox = ControlLibrary.MsgBox;
using Settings = ResizeWindow.Properties.Settings;
using AppResources = ResizeWindow.Properties.Resources;

namespace ResizeWindow
{
	/// <summary>
	/// MainWindow.xaml の相互作用ロジック
	/// </summary>
	public partial class MainWindow : Window
	{
		/// <summary>
		/// Editor object behind the text boxes; it is separate from the list entries, filled from
		/// the selection with Update and written back to the matching entry with Copy when changes
		/// are applied.
		/// </summary>
		private WindowData _winData;
		public ObservableCollection<WindowData> WindowList { get; private set; } = new ObservableCollection<WindowData>();
		/// <summary>
		/// Set together: while a header is the current sort column, its adorner's Direction is read
		/// when toggling and when saving.
		/// </summary>
		private GridViewColumnHeader? _CurSortCol;
		private SortAdorner? _CurAdorner;
		private nint Handle => new WindowInteropHelper(this).Handle;
		private ContextMenu? SystemMenu => Resources["systemMenu"] as ContextMenu;
		/// <summary>
		/// Next sequence number; it starts at the loaded count and rises by one per added window,
		/// and entries are matched by it on delete and update.
		/// </summary>
		private int _seqNo;
		private ColorTheme _Theme = new ColorTheme();
		/// <summary>
		/// Columns in their XAML order, captured in SetListColumn before reordering; Closing
		/// indexes into it, so Loaded must have run first.
		/// </summary>
		private GridViewColumn[]? _vColmn;
		private GridView? _gridView;

		public MainWindow()
		{
			InitializeComponent();

			Loaded += MainWindow_Loaded;

			// Shown in the editor until a row is selected.
			_winData = new WindowData() { PosX = 0, PosY = 0, Width = 200, Height = 200 };
			DataContext = _winData;
			// The list is filled before it becomes the ItemsSource.
			Settings.Default.LoadSetting(WindowList);
			_seqNo = WindowList.Count;
			listView.ItemsSource = WindowList;
			_gridView = listView.View as GridView;

			Title = AppResources.Title;

			// SourceInitialized イベントハンドラ
			SourceInitialized += (s, e) =>
			{
				// ダイアログのサイズ変更を禁止
				var style = Win32API.GetWindowLongPtr(Handle, Win32API.GWL_STYLE); // ウィンドウのスタイルを取得
				// Clearing WS_SIZEBOX stops the user resizing this window; it runs in
				// SourceInitialized because the HWND exists only from then on.
				style = style & ~Win32API.WS_SIZEBOX; // サイズを変更可能なスタイルを消す
				Win32API.SetWindowLongPtr(Handle, Win32API.GWL_STYLE, (nint)style); // スタイルを変更

				// ウインドウサイズ復帰
				Win32API.SetWindowPosition(Settings.Default.MainWindow, this, true, false);
			};

			// 終了時イベント
			Closing += (s, e) =>
			{
				// ダイアログの位置設定を保存
				Settings.Default.MainWindow = Win32API.GetWindowPosition(this);
				// For each original column i, w records its current display position and ss
				// records the width in display order. Example: XAML columns A,B,C dragged to C,A,B
				// give w = "1,2,0".
				var dc = _gridView.Columns;
				var w = string.Empty;
				var ss = string.Empty;
				for (var i = 0; i < _gridView.Columns.Count; i++)
				{
					w += dc.IndexOf(_vColmn[i]).ToString();
					ss += dc[i].ActualWidth.ToString("F0");
					if (i < _gridView.Columns.Count - 1)
					{
						w += ",";
						ss += ",";
					}
				}
				Settings.Default.ColumnOrder = w;
				Settings.Default.ColumnWidth = ss;

				w = string.Empty;
				if (_CurSortCol != null)
				{
					// The sort is saved as "tag,0" for ascending or "tag,1" for descending, and as
					// an empty string when nothing is sorted.
					w = _CurSortCol.Tag as string;
					w += _CurAdorner.Direction == ListSortDirection.Ascending ? ",0" : ",1";
				}
				Settings.Default.ColumnSort = w;

				Settings.Default.SaveSetting(WindowList);
			};

			// Exposes the image resources as img1 and img2 for the buttons' bindings.
			btnSearch.DataContext = new
			{
				img1 = this.FindResource("Plus")
			};

			btnDelete.DataContext = new
			{
				img1 = this.FindResource("Minus"),
				img2 = this.FindResource("Minus2")
			};
		}

		// MainWindow が開くときのイベント
		private void MainWindow_Loaded(object sender, RoutedEventArgs e)
		{
			// ダークモード対応
			_Theme.Setup(this, App.DarkMode, App.AutoMode, false);

			// WndProcフックして各種メッセージ取得
			HwndSource.FromHwnd(Handle).AddHook(WndProc);

			// リストビューのカラムを読込んで設定
			SetListColumn();

			// リストビューのソートを読込んで設定
			SetSortColumn();

			// 各指定のコントロール表示
			UpdateCtrl();

			// リストビューサイズ変更時の処理
			listView.SizeChanged += listView_SizeChanged;

			// リストビューのスクロールバー制御(スクロールバーが表示されない場合のみ)
			listView.PreviewMouseWheel += listView_PreviewMouseWheel;
		}

		/// <summary>
		/// リストビューのカラムを読込んで設定
		/// </summary>
		private bool SetListColumn()
		{
			// Reverses what Closing wrote: kOrder[i] is the display position of original column i,
			// so position k takes the column whose entry equals k. Example: "1,2,0" puts C at k=0,
			// then A, then B. Returns false on bad data.
			var n = _gridView.Columns.Count;

			// 現在のカラム情報取得
			_vColmn = new GridViewColumn[n];
			_gridView.Columns.CopyTo(_vColmn, 0);

			// カラム順指定
			string[] sOrder = Settings.Default.ColumnOrder.Split(',');
			// A count mismatch keeps the XAML order. This includes an empty setting, which splits
			// into one element.
			if (sOrder.Length != n)
			{
				return false;
			}
			int[] kOrder = new int[n];
			for (int k = 0; k < n; k++)
			{
				if (!int.TryParse(sOrder[k], out kOrder[k]))
				{
					return false;       // Success false
				}
			}

			// カラム順変更
			_gridView.Columns.Clear();
			for (int k = 0; k < n; k++)
			{
				// A position missing from kOrder stops the rebuild at that point.
				int i = Array.IndexOf(kOrder, k);
				if (i < 0)
				{
					return false;
				}
				_gridView.Columns.Add(_vColmn[i]);
			}

			// カラム幅指定
			string[] sWidth = Settings.Default.ColumnWidth.Split(',');
			if (sWidth.Length != n)
			{
				return false;
			}
			GridViewColumnCollection dc = _gridView.Columns;
			for (int k = 0; k < n; k++)
			{
				if (!double.TryParse(sWidth[k], out double w))
				{
					return false;       // Success false
				}
				dc[k].Width = w;
			}
			return true;
		}

		/// <summary>
		/// リストビューのソートを読込んで設定
		/// </summary>
		private bool SetSortColumn()
		{
			// ソートタグ指定
			if (string.IsNullOrEmpty(Settings.Default.ColumnSort))
			{
				return false;
			}
			// Expects exactly "tag,dir"; a dir of "0" means ascending and any other value means
			// descending.
			string[] sSort = Settings.Default.ColumnSort.Split(',');
			if (2 != sSort.Length)
			{
				return false;
			}
			string tag = sSort[0];
			ListSortDirection dir = ("0" == sSort[1]) ? ListSortDirection.Ascending : ListSortDirection.Descending;
			GridViewColumnHeader? gh = null;
			foreach (GridViewColumn dc in (listView.View as GridView).Columns)
			{
				// Each column's Header is treated as a GridViewColumnHeader whose Tag names the
				// column.
				var gCol = dc.Header as GridViewColumnHeader;
				string? s = gCol.Tag as string;
				if (tag == s)
				{
					gh = gCol;
					break;
				}
			}
			if (gh == null)
			{
				return false;
			}

			// ソート操作
			_CurSortCol = gh;
			_CurAdorner = new SortAdorner(_CurSortCol, dir);
			AdornerLayer.GetAdornerLayer(_CurSortCol).Add(_CurAdorner);
			// The header Tag also serves as the property path of the SortDescription.
			listView.Items.SortDescriptions.Add(new SortDescription(tag, dir));
			return true;
		}

		/// <summary>
		/// ウインドウメニュー(移動)
		/// </summary>
		private void Move_Click(object sender, RoutedEventArgs e)
		{
			// フォームの移動開始を通知
			Win32API.SendMessage(Handle, Win32API.WM_SYSCOMMAND, new nint(Win32API.SC_MOVE), IntPtr.Zero);
		}

		/// <summary>
		/// ウインドウメニュー(最小化)
		/// </summary>
		private void Minimum_Click(object sender, RoutedEventArgs e)
		{
			// フォームの最小化を通知
			Win32API.SendMessage(Handle, Win32API.WM_SYSCOMMAND, new nint(Win32API.SC_MINIMIZE), IntPtr.Zero);
		}

		// バージョン情報
		private void Version_Click(object sender, RoutedEventArgs e)
		{
			App.AboutDlg(Handle);
		}

		// 終了
		private void Close_Click(object sender, RoutedEventArgs e)
		{
			Close();
		}

		// タイトルメニュー表示位置指定
		public CustomPopupPlacement[] placePopup(Size popupSize, Size targetSize, Point offset)
		{
			// Opens the popup at the target's top-left corner, with the vertical axis as primary.
			var place1 = new CustomPopupPlacement(new Point(0, 0), PopupPrimaryAxis.Vertical);
			return new CustomPopupPlacement[] { place1 };
		}

		/// <summary>
		/// 右クリックメニュー表示
		/// </summary>
		private void ShowContextMenu()
		{
			// The menu is looked up in the window resources on each access.
			if (SystemMenu == null)
			{
				return;
			}
			SystemMenu.PlacementTarget = this;
			SystemMenu.IsOpen = true;
		}

		/// <summary>
		/// キーダウンイベント処理
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			// ALT+Space システムメニュー有効化
			if (Keyboard.Modifiers == ModifierKeys.Alt && e.SystemKey == Key.Space)
			{
				ShowContextMenu();
				e.Handled = true;
			}
			// Ctrl + Z 取消
			else if (Keyboard.Modifiers == ModifierKeys.Control && e.Key == Key.Z)
			{
				UnDoSize();
				e.Handled = true;
			}
			else
			{
				base.OnKeyDown(e);
			}
		}

		/// <summary>
		/// ウインドウズメッセージ受信処理
		/// </summary>
		/// <returns>IntPtr</returns>
		private nint WndProc(nint hwnd, int msg, nint wParam, nint lParam, ref bool handled)
		{
			// 右クリックメニュー処理
			Win32API.SystemMenu(() => ShowContextMenu(), msg, wParam, ref handled);

			// Theme messages are checked only in auto mode; the hook always returns zero and
			// signals handling through the handled flag.
			if (App.AutoMode && _Theme.CheckTheme(this, msg, lParam))
			{
				handled = true;
			}

			return IntPtr.Zero;
		}

		/// <summary>
		/// 各コントロール更新
		/// </summary>
		private void UpdateCtrl()
		{
			// Editing is enabled when the list has any items, not only when a row is selected.
			var sel = (0 < listView.Items.Count);
			btnDelete.IsDisable = !sel;
			btnDelete.IsEnabled = btnUpdate.IsEnabled = txtX.IsEnabled = txtY.IsEnabled = txtWidth.IsEnabled = txtHeight.IsEnabled = sel;

			// Once the list is empty, the sort adorner and sort description are dropped and no
			// column counts as sorted.
			if (!sel && _CurSortCol != null)
			{
				AdornerLayer.GetAdornerLayer(_CurSortCol).Remove(_CurAdorner);
				listView.Items.SortDescriptions.Clear();
				_CurSortCol = null;
			}
		}

		/// <summary>
		/// ウインドウ検索ダイアログ
		/// </summary>
		private void btnSearch_Click(object sender, RoutedEventArgs e)
		{
			// ダイアログボックスインスタンス化
			var wSearch = new WinSearch();
			wSearch.Owner = Window.GetWindow(this);

			// ダイアログボックス表示
			var b = wSearch.ShowDialog();
			// Only an explicit false result abandons the add.
			if (b == false)
			{
				return;
			}

			// ウインドウをリストに登録
			var n = WindowList.Count;
			// The dialog's window data gets the next sequence number before it is appended to the
			// list.
			wSearch._winData.seqNo = _seqNo++;
			WindowList.Add(wSearch._winData);
			listView.SelectedIndex = n;
			UpdateCtrl();

			// リストビューの部分にフォーカスセット（リストビューのキー入力でItemを動かすために）
			listView.Focus();
			if (listView.SelectedItem != null)
			{
				listView.ScrollIntoView(listView.SelectedItem);
			}
		}

		/// <summary>
		/// クリアボタンクリック
		/// </summary>
		private void btnDelete_Click(object sender, RoutedEventArgs e)
		{
			if (listView.SelectedItem == null)
			{
				return;
			}
			var n = listView.SelectedIndex;

			// 選択されたリストを除外する
			try
			{
				// Sequence numbers are collected first, because removing entries changes
				// SelectedItems while it is enumerated.
				var sel = listView.SelectedItems;
				var select = new List<int>();
				foreach (WindowData selectedRow in sel)
				{
					select.Add(selectedRow.seqNo);
				}

				foreach (var key in select)
				{
					foreach (var selectedRow in WindowList)
					{
						if (key == selectedRow.seqNo)
						{
							// The break ends the enumeration of WindowList right after the
							// removal.
							WindowList.Remove(selectedRow);
							break;
						}
					}
				}

				// 選択位置復帰
				if (0 <= n)
				{
					if (n < WindowList.Count)
					{
						listView.SelectedIndex = n;
					}
					else if(0 < n)
					{
						listView.SelectedIndex = n - 1;
					}
				}
			}
			catch
			{
			}
			UpdateCtrl();
		}

		/// <summary>
		/// 変更ボタンクリック
		/// </summary>
		private void btnUpdate_Click(object sender, RoutedEventArgs e)
		{
			// ウインドウサイズ
			if (_winData.Width < 16 || _winData.Height < 16)
			{
				MessageBox.Show(this, AppResources.E_MinSize, Title, MessageBoxButton.OK, MessageBoxImage.Hand);
				if (_winData.Width < 16)
				{
					txtWidth.Focus();
				}
				else if (_winData.Height < 16)
				{
					txtHeight.Focus();
				}
				return;
			}

			// ウインドウ位置
			var x1 = _winData.PosX;
			// Only a 16×16 box at the target position is checked against the screens; the
			// coordinates passed by ref are not used afterwards.
			var y1 = _winData.PosY;
			var x2 = x1 + 16;
			var y2 = y1 + 16;
			if (!Win32API.CheckScreen(ref x1, ref y1, ref x2, ref y2))
			{
				MessageBox.Show(this, AppResources.E_AreaOver, Title, MessageBoxButton.OK, MessageBoxImage.Hand);
				txtX.Focus();
				return;
			}

			// 選択ウインドウがリストにあるかチェック
			if (!WinSearch.SearchWindow(_winData, WindowList))
			{
				MessageBox.Show(this, AppResources.E_NotFound, Title, MessageBoxButton.OK, MessageBoxImage.Hand);
				return;
			}

			// 有効になっているウインドウの状態を取得(一意なseqNoで選択リストを取得する)
			foreach (var wdata in WindowList)
			{
				if (wdata.seqNo != _winData.seqNo)
				{
					continue;
				}
				// 変更前のウインドウRECT情報を追加
				Win32API.RECT r = new Win32API.RECT(0, 0, 0, 0);
				Win32API.GetWindowRect(_winData.hwnd, out r);
				_winData.BackRect = r;
				wdata.Copy(_winData);
				break;
			}

			// 操作対象のウインドウが最小化していれば元のサイズに戻す
			var wstyle = Win32API.GetWindowLongPtr(_winData.hwnd, Win32API.GWL_STYLE); // ウィンドウのスタイルを取得
			// The style is read before the restore; a minimized window is restored so the new
			// position and size apply to its normal state.
			if ((Win32API.WS_MINIMIZE & wstyle) != 0)
			{
				Win32API.ShowWindow(_winData.hwnd, Win32API.SW_RESTORE);
			}

			// サイズ変更禁止チェック
			if ((wstyle & Win32API.WS_SIZEBOX) == 0)            // サイズ変更可能なスタイルのビットが立っていなければ
			{
				var wRet = MessageBox.Show(this, AppResources.W_Resize, Title, MessageBoxButton.YesNo, MessageBoxImage.Warning, MessageBoxResult.No);
				if (wRet == MessageBoxResult.No)
				{
					return;
				}
			}

			// ウインドウのサイズ変更
			if (!Win32API.SetWindowPos(_winData.hwnd, 0, _winData.PosX, _winData.PosY, _winData.Width, _winData.Height,
					Win32API.SWP_NOZORDER | Win32API.SWP_NOOWNERZORDER))
			{
				MessageBox.Show(this, AppResources.E_Resize, Title, MessageBoxButton.OK, MessageBoxImage.Hand);
			}
		}

		/// <summary>
		/// リストビューの選択が変化
		/// </summary>
		private void listView_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// ▲▼のキーを押してListViewの選択Itemが移動したイベント(Itemが選択状態になっている)
			var wd = listView.SelectedItem as WindowData;
			if (wd == null)                 // アイテム取得が失敗なら終了
			{
				return;
			}

			// ダイアログデータ更新
			_winData.Update(wd);
		}

		/// <summary>
		/// リストビューのマウススクロール制御(スクロールバーが表示されない場合のみスクロールする)
		/// </summary>
		private void listView_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
		{
			if (Libs.LVWheel(sender as ListView, e))
			{
				e.Handled = true;        // スクロールバーが表示されない場合は、LVの親にスクロール通知メッセージを送る
			}
		}

		/// <summary>
		/// リストビューサイズ変更時の処理
		/// </summary>
		private void listView_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			// リストビューの幅をカラムで使用されていない幅で設定する
			var n = listView.ActualWidth;

			// リストビューの幅からカラム幅を引いた分の幅を取得
			var i = 0;
			for (; i < _gridView.Columns.Count - 1; i++)
			{
				n -= _gridView.Columns[i].ActualWidth;
			}

			// 最後のカラム幅(文字列を切り捨てて表示したい)を、上記の幅にする
			n -= 6;
			if (n < 140)
			{
				n = 140;
			}
			_gridView.Columns[i].Width = n;
		}

		/// <summary>
		/// リストビューのソート
		/// </summary>
		private void SortClick(object sender, RoutedEventArgs e)
		{
			// Clicking the ascending header again switches it to descending; any other click, or
			// clicking a descending header, sorts ascending.
			var hdr = sender as GridViewColumnHeader;
			var s = hdr.Tag as string;
			try
			{
				if (_CurSortCol != null)
				{
					AdornerLayer.GetAdornerLayer(_CurSortCol).Remove(_CurAdorner);
					listView.Items.SortDescriptions.Clear();
				}
				var newDir = ListSortDirection.Ascending;
				if (_CurSortCol == hdr && _CurAdorner.Direction == newDir)
					newDir = ListSortDirection.Descending;

				_CurSortCol = hdr;
				_CurAdorner = new SortAdorner(_CurSortCol, newDir);
				AdornerLayer.GetAdornerLayer(_CurSortCol).Add(_CurAdorner);
				listView.Items.SortDescriptions.Add(new SortDescription(s, newDir));
				listView.Items.Refresh();
			}
			catch
			{
			}

			if (listView.SelectedItem != null)
			{
				listView.ScrollIntoView(listView.SelectedItem);
			}
		}
		/// <summary>
		/// Tells ColmColor whether the given key matches the Tag of the current sort header.
		/// </summary>
		public bool SortColumn(string key)
		{
			if (_CurSortCol == null)
			{
				return false;
			}
			if (key != (string)_CurSortCol.Tag)
			{
				return false;
			}
			return true;
		}

		private void UnDoSize()
		{
			// Restores the saved rectangle into the selected entry and the editor only; the target
			// window moves when the update button is pressed.
			var twindow = listView.SelectedItem as WindowData;
			if (twindow == null)
			{
				return;
			}

			// 取消情報無し
			if (twindow.BackRect.Width() == 0 || twindow.BackRect.Height() == 0)
			{
				return;
			}

			// 取消の必要なし
			if ((twindow.PosX == twindow.BackRect.Left) && (twindow.PosY == twindow.BackRect.Top) &&
				(twindow.Width == twindow.BackRect.Width()) && (twindow.Height == twindow.BackRect.Height()))
			{
				return;
			}

			// リストビューのウインドウの取消値をセット
			twindow.PosX = twindow.BackRect.Left;
			twindow.PosY = twindow.BackRect.Top;
			twindow.Width = twindow.BackRect.Width();
			twindow.Height = twindow.BackRect.Height();

			// ダイアログを更新
			_winData.Update(twindow);
		}

		/// <summary>
		/// ダイアログをキャンセル
		/// </summary>
		private void btnCancel_Click(object sender, RoutedEventArgs e)
		{
			Close();
		}
	}

	/// <summary>
	/// bool値を表示状態に変換
	/// </summary>
	public class BoolToVisibilityConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// The parameter is parsed as "True" or "False"; a mismatch returns Hidden, which keeps
			// the element's layout space.
			var valueSrc = bool.Parse(parameter as string);
			return (bool)value == valueSrc ? Visibility.Visible : Visibility.Hidden;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
	/// <summary>
	/// ソート中のカラムの背景色
	/// </summary>
	public class ColmColor : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// Cells in the sorted column get a translucent light gray (alpha 111 of 255); all
			// other cells stay transparent.
			var color = (System.Windows.Application.Current.MainWindow as MainWindow).SortColumn((string)parameter) ? System.Windows.Media.Color.FromArgb(111, 224, 224, 224) : Colors.Transparent;
			return new System.Windows.Media.SolidColorBrush(color);
		}
		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
