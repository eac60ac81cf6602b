namespace ResizeWindow.Properties {
    /// <summary>
    ///   ローカライズされた文字列などを検索するための、厳密に型指定されたリソース クラスです。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder クラスが ResGen
    // または Visual Studio のようなツールを使用して自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションと共に
    // ResGen を実行し直すか、または VS プロジェクトをビルドし直します。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;

        /// <summary>
        ///   このクラスで使用するキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ResizeWindow.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   厳密に型指定されたこのリソース クラスを使用して、すべての
        ///   リソース検索に対する現在のスレッドの CurrentUICulture プロパティ
        ///   をオーバーライドします。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   指定の位置が適合領域を超えています。 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string E_AreaOver {
            get {
                return ResourceManager.GetString("E_AreaOver", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ウィンドウサイズは 100x100 以上にしてください。 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string E_MinSize {
            get {
                return ResourceManager.GetString("E_MinSize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   自分自身は選択できません。 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string E_MyWindow {
            get {
                return ResourceManager.GetString("E_MyWindow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   メインウィンドウがありません に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string E_No_Handle {
            get {
                return ResourceManager.GetString("E_No_Handle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ウィンドウ名がありません に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string E_No_Title {
            get {
                return ResourceManager.GetString("E_No_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   見つかりません に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string E_NotFound {
            get {
                return ResourceManager.GetString("E_NotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   リサイズエラー に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string E_Resize {
            get {
                return ResourceManager.GetString("E_Resize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   変更するウィンドウをマウスで選択してください に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string M_Select {
            get {
                return ResourceManager.GetString("M_Select", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ウィンドウをリストから選択し、ウィンドウサイズを変更してください に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string M_Update {
            get {
                return ResourceManager.GetString("M_Update", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ウィンドウ追加 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string T_Add {
            get {
                return ResourceManager.GetString("T_Add", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ウィンドウ削除 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string T_Del {
            get {
                return ResourceManager.GetString("T_Del", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ResizeWindow に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Title {
            get {
                return ResourceManager.GetString("Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   変更する に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string W_Resize {
            get {
                return ResourceManager.GetString("W_Resize", resourceCulture);
            }
        }
    }
}
