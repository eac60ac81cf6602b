// メーカーの ControlLibrary の代替 (replacement for the maker's ControlLibrary, written from ResizeWindow's calls)
using System.Globalization;
using System.Threading;

namespace ControlLibrary
{
	/// <summary>
	/// 表示言語
	/// </summary>
	public static class Lang
	{
		/// <summary>
		/// 表示言語を設定する ("" なら現在の言語)
		/// </summary>
		public static CultureInfo SetCultureInfo(string name)
		{
			var culture = string.IsNullOrEmpty(name) ? CultureInfo.CurrentUICulture : new CultureInfo(name);
			Thread.CurrentThread.CurrentUICulture = culture;
			return culture;
		}
	}
}
