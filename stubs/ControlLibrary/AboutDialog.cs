// メーカーの ControlLibrary の代替 (replacement for the maker's ControlLibrary, written from ResizeWindow's calls)
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Interop;

namespace ControlLibrary
{
	/// <summary>
	/// バージョン情報ダイアログ
	/// </summary>
	public class AboutDialog : Window
	{
		public AboutDialog(VersionInfo info)
		{
			Title = info.Title;
			SizeToContent = SizeToContent.WidthAndHeight;
			ResizeMode = ResizeMode.NoResize;
			ShowInTaskbar = false;
			WindowStartupLocation = WindowStartupLocation.CenterOwner;

			var link = new Hyperlink(new Run(info.VectorUrl)) { NavigateUri = new Uri(info.VectorUrl) };
			link.RequestNavigate += (s, e) => Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri) { UseShellExecute = true });
			var ok = new Button { Content = "OK", Width = 80, IsDefault = true, IsCancel = true, HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(0, 12, 0, 0) };

			var texts = new StackPanel();
			texts.Children.Add(new TextBlock { Text = info.Title, FontWeight = FontWeights.Bold });
			texts.Children.Add(new TextBlock { Text = info.Copyright });
			texts.Children.Add(new TextBlock(link));
			texts.Children.Add(ok);
			var panel = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(16) };
			panel.Children.Add(new Image { Source = info.IconImage, Width = 32, Height = 32, Margin = new Thickness(0, 0, 16, 0), VerticalAlignment = VerticalAlignment.Top });
			panel.Children.Add(texts);
			Content = panel;

			Loaded += (s, e) => new ColorTheme().Setup(this, info.DarkMode, info.AutoMode, true);
		}

		/// <summary>
		/// オーナー (ウィンドウ、なければハンドル) 付きのモーダル表示
		/// </summary>
		public bool? Show3(nint owner, Window? ownerWindow = null)
		{
			if (ownerWindow != null)
			{
				Owner = ownerWindow;
			}
			else
			{
				new WindowInteropHelper(this).Owner = owner;
			}
			return ShowDialog();
		}
	}
}
