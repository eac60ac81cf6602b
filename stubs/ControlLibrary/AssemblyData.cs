// メーカーの ControlLibrary の代替 (replacement for the maker's ControlLibrary, written from ResizeWindow's calls)
using System.IO;
using System.Reflection;

namespace ControlLibrary
{
	/// <summary>
	/// アセンブリ情報
	/// </summary>
	public static class AssemblyData
	{
		/// <summary>
		/// アセンブリのフォルダにあるファイルのパス ("" ならフォルダ)
		/// </summary>
		public static string GetFilePath(Assembly assembly, string fileName)
		{
			return Path.Combine(Path.GetDirectoryName(assembly.Location) ?? string.Empty, fileName);
		}
	}
}
