/*
 * Saves and restores the app's settings and its list of registered windows in the Setting.xml file
 * under App.WorkPath. SaveSetting writes a Settings root holding Version, MainWindow and the
 * column strings, with SaveListData nesting a WindowList of Data entries inside it. LoadSetting
 * clears the list and hands the root to GetSettings, which reads up to the closing Settings tag.
 * GetSettings passes every element to LoadDataList, which hands each Data entry to GetWindowData.
 * Read and write errors are swallowed, so callers get no failure signal.
 */
using ControlLibrary;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Xml;

namespace ResizeWindow.Properties
{
	/// <summary>
	/// アプリケーション設定 クラス
	/// </summary>
	internal sealed class Settings : ViewModelBase
	{
		private const string _strFileName = @"Setting.xml";

		/// <summary>
		/// One shared instance; the properties below keep their values between a load and a later
		/// save.
		/// </summary>
		public static Settings Default { get; } = new Settings();

		// Nullだと実行時エラー
		public string MainWindow { get; set; } = string.Empty;

		public string ColumnOrder { get; set; } = string.Empty;
		public string ColumnWidth { get; set; } = string.Empty;
		public string ColumnSort { get; set; } = string.Empty;
		private Int32 Version;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public Settings() { }

		/// <summary>
		/// 設定情報の保存
		/// </summary>
		public void SaveSetting( ObservableCollection<WindowData> vList )
		{
			var sts = new XmlWriterSettings();
			sts.Indent = true;
			sts.IndentChars = "    ";

			// ファイル オープン
			string filePath = Path.Combine( App.WorkPath, _strFileName );
			// Any exception while creating or writing the file is dropped here.
			try {
				using ( XmlWriter w = XmlWriter.Create( filePath, sts ) ) {

					w.WriteStartElement( "Settings" );
					w.WriteElementString( "Version", string.Format( "{0}", App.VerInfo.VersionNum ) );
					w.WriteElementString( "MainWindow", MainWindow );
					w.WriteElementString( "ColumnOrder", ColumnOrder );
					w.WriteElementString( "ColumnWidth", ColumnWidth );
					w.WriteElementString( "ColumnSort", ColumnSort );
					// Must run before the root's end tag so WindowList nests inside Settings,
					// where GetSettings looks for Data entries.
					SaveListData( w, vList );
					w.WriteEndElement();
				}
			}
			catch {
			}
		}

		/// <summary>
		/// ウィンドウデータ保存
		/// </summary>
		/// <param name="w"></param>
		/// <param name="vList"></param>
		/// <returns></returns>
		private bool SaveListData( XmlWriter w, ObservableCollection<WindowData> vList )
		{
			try {
				w.WriteStartElement( "WindowList" );
				foreach ( var data in vList ) {
					w.WriteStartElement( "Data" );
					w.WriteAttributeString( "ProcessName", data.processName );
					w.WriteElementString( "ClassName", data.className );
					w.WriteElementString( "FileName", data.fileName );
					w.WriteElementString( "Title", data.title );
					// Packs the position and size as "x,y,w,h", for example "10,20,800,600", which
					// GetWindowData splits back into four ints.
					w.WriteElementString( "Window", string.Format( "{0},{1},{2},{3}", data.PosX, data.PosY, data.Width, data.Height ) );
					w.WriteEndElement();
				}
				w.WriteEndElement();
			}
			catch {
				return false;
			}
			return true;
		}

		/// <summary>
		/// 設定情報の読み込み
		/// </summary>
		public void LoadSetting( ObservableCollection<WindowData> vList )
		{
			// Cleared first, so a missing or unreadable file leaves the list empty while the
			// string properties keep their current values.
			vList.Clear();
			string filePath = Path.Combine( App.WorkPath, _strFileName );
			try {
				using ( XmlReader r = XmlReader.Create( filePath ) ) {
					while ( r.Read() ) {
						if ( r.NodeType == XmlNodeType.Element ) {
							// The first element met is the root; GetSettings then consumes
							// everything up to its end tag.
							GetSettings( r, vList );
						}
					}
				}
			}
			catch {
			}
		}

		/// <summary>
		/// 設定情報の解析
		/// </summary>
		/// <param name="r">XML Reader</param>
		/// <param name="vList"></param>
		/// <returns></returns>
		private void GetSettings( XmlReader r, ObservableCollection<WindowData> vList )
		{
			while ( r.Read() ) {
				if ( r.NodeType == XmlNodeType.EndElement && r.Name == "Settings" ) break;
				if ( r.NodeType == XmlNodeType.Element ) {
					// 要素名で分岐
					switch ( r.Name ) {
					case "Version":
						Version = Libs.CheckValue( r.ReadString(), Version );
						break;

					// Both WindowPlacement and MainWindow fill MainWindow, so the later one in the
					// file wins.
					case "WindowPlacement":
						MainWindow = Libs.CheckValue( r.ReadString(), MainWindow );
						break;

					case "MainWindow":
						MainWindow = Libs.CheckValue( r.ReadString(), MainWindow );
						break;

					case "ColumnOrder":
						ColumnOrder = Libs.CheckValue( r.ReadString(), ColumnOrder );
						break;

					case "ColumnWidth":
						ColumnWidth = Libs.CheckValue( r.ReadString(), ColumnWidth );
						break;

					case "ColumnSort":
						ColumnSort = Libs.CheckValue( r.ReadString(), ColumnSort );
						break;
					}

					// Runs for every element; after ReadString the reader sits on that element's
					// end tag, so only a Data start tag passes the check in LoadDataList.
					LoadDataList( r, vList );
				}
			}
		}

		private bool LoadDataList( XmlReader r, ObservableCollection<WindowData> vList )
		{
			try {
				if ( ( r.Name == "Data" ) && ( r.NodeType != XmlNodeType.EndElement ) ) {
					// The current count becomes seqNo, so entries are numbered 0, 1, 2 in file
					// order.
					vList.Add( GetWindowData( r, vList.Count ) );
				}
			}
			catch {
				return false;
			}
			return true;
		}

		/// <summary>
		/// ウィンドウデータを解析する
		/// </summary>
		/// <param name="r"></param>
		/// <returns></returns>
		private WindowData GetWindowData( XmlReader r, int No )
		{
			var Data = new WindowData() { seqNo = No };
			// ProcessName is read as an attribute while the reader is still on the Data start tag,
			// before Read moves past it.
			Data.processName = r.GetAttribute( "ProcessName" );
			while ( r.Read() ) {
				// 終了タグの場合
				if ( r.NodeType == XmlNodeType.EndElement && r.Name == "Data" ) break;
				// ノード要素が見つかった場合
				if ( r.NodeType == XmlNodeType.Element ) {
					// 要素名で分岐
					switch ( r.Name ) {
					case "ClassName":
						Data.className = Libs.CheckValue( r.ReadString(), string.Empty );
						break;

					case "FileName":
						Data.fileName = Libs.CheckValue( r.ReadString(), string.Empty );
						break;

					case "Title":
						Data.title = Libs.CheckValue( r.ReadString(), string.Empty );
						break;

					case "Window":
						// Without exactly four parts no field changes; each part is parsed on its
						// own, so "10,x,800,600" sets PosX, Width and Height but leaves PosY
						// unchanged.
						var window = Libs.CheckValue( r.ReadString(), "0,0,0,0" ).Split( ',' );
						if ( 4 == window.Length ) {
							int Val;
							if ( int.TryParse( window[ 0 ], out Val ) )
								Data.PosX = Val;
							if ( int.TryParse( window[ 1 ], out Val ) )
								Data.PosY = Val;
							if ( int.TryParse( window[ 2 ], out Val ) )
								Data.Width = Val;
							if ( int.TryParse( window[ 3 ], out Val ) )
								Data.Height = Val;
						}
						break;

					}

				}
			}
			return Data;
		}
	}
}
