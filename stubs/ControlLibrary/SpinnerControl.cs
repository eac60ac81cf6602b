// メーカーの ControlLibrary の代替 (replacement for the maker's ControlLibrary, written from ResizeWindow's calls)
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace ControlLibrary
{
	/// <summary>
	/// 上下ボタン付きの数値入力 (負の数も可)
	/// </summary>
	public class SpinnerControl : UserControl
	{
		public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
			nameof(Value), typeof(int), typeof(SpinnerControl),
			new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((SpinnerControl)d).ShowValue()));

		private readonly TextBox _text = new TextBox { VerticalContentAlignment = VerticalAlignment.Center };

		public int Value
		{
			get { return (int)GetValue(ValueProperty); }
			set { SetValue(ValueProperty, value); }
		}

		public SpinnerControl()
		{
			IsTabStop = false;
			var up = new RepeatButton { Content = "▲", FontSize = 6 };
			var down = new RepeatButton { Content = "▼", FontSize = 6 };
			up.Click += (s, e) => SetCurrentValue(ValueProperty, Value + 1);
			down.Click += (s, e) => SetCurrentValue(ValueProperty, Value - 1);
			_text.TextChanged += (s, e) =>
			{
				if (int.TryParse(_text.Text, out var value) && value != Value)
				{
					SetCurrentValue(ValueProperty, value);
				}
			};
			_text.LostKeyboardFocus += (s, e) => ShowValue();

			var buttons = new UniformGrid { Rows = 2, Columns = 1 };
			buttons.Children.Add(up);
			buttons.Children.Add(down);
			DockPanel.SetDock(buttons, Dock.Right);
			var panel = new DockPanel();
			panel.Children.Add(buttons);
			panel.Children.Add(_text);
			Content = panel;
			ShowValue();
		}

		/// <summary>
		/// フォーカスを受けたら入力欄へ渡す
		/// </summary>
		protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
		{
			base.OnGotKeyboardFocus(e);
			if (e.NewFocus == this)
			{
				_text.Focus();
				_text.SelectAll();
			}
		}

		/// <summary>
		/// 値を入力欄に表示する (入力中の同じ値はそのまま)
		/// </summary>
		private void ShowValue()
		{
			if (!int.TryParse(_text.Text, out var value) || value != Value || !_text.IsKeyboardFocused)
			{
				_text.Text = Value.ToString();
			}
		}
	}
}
