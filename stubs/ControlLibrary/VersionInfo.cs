// メーカーの ControlLibrary の代替 (replacement for the maker's ControlLibrary, written from ResizeWindow's calls)
using System;
using System.Reflection;
using System.Windows.Media;

namespace ControlLibrary
{
	/// <summary>
	/// バージョン情報
	/// </summary>
	public class VersionInfo
	{
		private readonly Version _version;

		public string Title { get; set; } = string.Empty;
		public string VectorUrl { get; set; } = string.Empty;
		public string Copyright { get; set; } = string.Empty;
		public ImageSource? IconImage { get; set; }
		public bool DarkMode { get; set; }
		public bool AutoMode { get; set; }

		/// <summary>
		/// バージョン文字列 (例 1.2.3)
		/// </summary>
		public string VersionStr => _version.ToString(3);

		/// <summary>
		/// バージョン番号 (例 1.2.3 は 10203)
		/// </summary>
		public int VersionNum => (_version.Major * 100 + _version.Minor) * 100 + _version.Build;

		public VersionInfo(Assembly assembly)
		{
			_version = assembly.GetName().Version ?? new Version(0, 0, 0);
		}
	}
}
