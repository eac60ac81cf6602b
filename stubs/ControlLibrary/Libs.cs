// メーカーの ControlLibrary の代替 (replacement for the maker's ControlLibrary, written from ResizeWindow's calls)
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace ControlLibrary
{
	/// <summary>
	/// 共通処理
	/// </summary>
	public static class Libs
	{
		/// <summary>
		/// 読込んだ数値 (数値でなければ既定値)
		/// </summary>
		public static int CheckValue(string? text, int defaultValue)
		{
			return int.TryParse(text, out var value) ? value : defaultValue;
		}

		/// <summary>
		/// 読込んだ文字列 (空なら既定値)
		/// </summary>
		public static string CheckValue(string? text, string defaultValue)
		{
			return string.IsNullOrEmpty(text) ? defaultValue : text;
		}

		/// <summary>
		/// スクロールバーが表示されていなければ、ホイールをリストビューの親に渡す
		/// </summary>
		public static bool LVWheel(ListView? listView, MouseWheelEventArgs e)
		{
			if (listView?.Parent is not UIElement parent)
			{
				return false;
			}
			var scroll = FindScrollViewer(listView);
			if (scroll != null && scroll.ComputedVerticalScrollBarVisibility == Visibility.Visible)
			{
				return false;
			}
			parent.RaiseEvent(new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta) { RoutedEvent = UIElement.MouseWheelEvent, Source = listView });
			return true;
		}

		/// <summary>
		/// ビジュアルツリーからスクロールビューアを探す
		/// </summary>
		private static ScrollViewer? FindScrollViewer(DependencyObject d)
		{
			for (var i = 0; i < VisualTreeHelper.GetChildrenCount(d); i++)
			{
				var child = VisualTreeHelper.GetChild(d, i);
				var scroll = child as ScrollViewer ?? FindScrollViewer(child);
				if (scroll != null)
				{
					return scroll;
				}
			}
			return null;
		}
	}
}
