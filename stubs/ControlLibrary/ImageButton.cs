// メーカーの ControlLibrary の代替 (replacement for the maker's ControlLibrary, written from ResizeWindow's calls)
using System.Windows;
using System.Windows.Controls;

namespace ControlLibrary
{
	/// <summary>
	/// 画像ボタン (DataContext の img1、IsDisable なら img2 を表示)
	/// </summary>
	public class ImageButton : Button
	{
		public static readonly DependencyProperty IsDisableProperty = DependencyProperty.Register(
			nameof(IsDisable), typeof(bool), typeof(ImageButton), new PropertyMetadata(false, (d, e) => ((ImageButton)d).SetImage()));

		private readonly Image _image = new Image();

		public bool IsDisable
		{
			get { return (bool)GetValue(IsDisableProperty); }
			set { SetValue(IsDisableProperty, value); }
		}

		public ImageButton()
		{
			Content = _image;
			SetImage();
		}

		/// <summary>
		/// 表示する画像を切り替える
		/// </summary>
		private void SetImage()
		{
			_image.SetBinding(Image.SourceProperty, IsDisable ? "img2" : "img1");
		}
	}
}
