// メーカーの ControlLibrary の代替 (replacement for the maker's ControlLibrary, written from ResizeWindow's calls)
using System.Windows;

namespace ControlLibrary
{
	/// <summary>
	/// メッセージボックス
	/// </summary>
	public static class MsgBox
	{
		/// <summary>
		/// オーナー付きでメッセージボックスを表示する
		/// </summary>
		public static MessageBoxResult Show(Window owner, string text, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult = MessageBoxResult.None)
		{
			return MessageBox.Show(owner, text, caption, button, icon, defaultResult);
		}
	}
}
