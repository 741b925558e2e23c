/*
 * Defines the shapes of three XML documents that XmlSerializer reads and writes, each with the
 * root element "root": SwInfo holds per-software details, SwLaunch holds a software id plus device
 * strings, and SwList holds software entries with localized names and update packages. Every
 * nested object and list is created at declaration, so a new instance, or one read from a file
 * missing an element, still has non-null children. ModuleSw carries per-module strings, and IFApi
 * declares operations keyed by file names, software ids and device type and name. Each IFApi
 * operation returns a bool except SiGetVerify, which returns a ModuleSw.
 */
namespace IF{
    #region [構造体定義 1]

    /// <summary>
    /// SwInfo.xml用構造体
    /// </summary>
    [System.Xml.Serialization.XmlRoot(ElementName = "root")]//root属性を指定して、クラスをシリアライズする
    public class SwInfo {

        /// <summary>
        /// Because this public field is initialized here, XmlSerializer maps it to &lt;header&gt;,
        /// and a document with no &lt;header&gt; still leaves an empty header object rather than
        /// null.
        /// </summary>
        [System.Xml.Serialization.XmlElement("header")]
        //要素はクラスのインスタンスなので、インスタンスを生成
        //この例のように宣言時に生成しても可
        public header Header = new header();
        /// <summary>
        /// Element &lt;body&gt; follows the same default-instance rule, so code can reach
        /// Body.sw_info without null checks even after reading a sparse file.
        /// </summary>
        [System.Xml.Serialization.XmlElement("body")]
        //要素はクラスのインスタンスなので、インスタンスを生成
        //この例のように宣言時に生成しても可
        public body Body = new body();

        /// <summary>
        /// SwInfo.header is a separate type from SwLaunch.header and SwList.header; its strings
        /// start empty, so they are written as empty elements until set.
        /// </summary>
        public class header {
            public string format_version = string.Empty;
            public string modify = string.Empty;
            public string description = string.Empty;
        }

        /// <summary>
        /// body only wraps sw_info, adding one nesting level (&lt;body&gt;&lt;sw_info&gt;) that
        /// SwLaunch does not have.
        /// </summary>
        public class body {
            //要素はクラスのインスタンスなので、インスタンスを生成
            //この例のように宣言時に生成しても可
            public sw_info sw_info = new sw_info();
        }

        /// <summary>
        /// Fields here that carry no attribute map to child elements of the same name, such as
        /// &lt;swid&gt; and &lt;module_id&gt;, and are written in declaration order.
        /// </summary>
        public class sw_info {
            public string swid = string.Empty;
            //要素はクラスのインスタンスなので、インスタンスを生成
            //この例のように宣言時に生成しても可
            public version version = new version();
            /// <summary>
            /// XmlElement on a List means no wrapper: each entry is a sibling &lt;file_url&gt;
            /// directly under &lt;sw_info&gt;, so two such elements give url.Count == 2 and none
            /// gives an empty list, not null.
            /// </summary>
            [System.Xml.Serialization.XmlElement("file_url")]
            public System.Collections.Generic.List<file_url> url = new System.Collections.Generic.List<file_url>();
            public string module_id = string.Empty;
            /// <summary>
            /// This list is also unwrapped, so the field name release_note differs from the XML
            /// name release_note_url; its item type is declared outside SwInfo.
            /// </summary>
            [System.Xml.Serialization.XmlElement("release_note_url")]
            public System.Collections.Generic.List<release_note_url> release_note = new System.Collections.Generic.List<release_note_url>();
            /// <summary>
            /// Works like the release note list: one sibling &lt;release_description&gt; per entry,
            /// read into release_des.
            /// </summary>
            [System.Xml.Serialization.XmlElement("release_description")]
            public System.Collections.Generic.List<release_description> release_des = new System.Collections.Generic.List<release_description>();
        }

        /// <summary>
        /// version has no initializers, so current_version and server_version stay null when their
        /// elements are absent, unlike the empty-string fields elsewhere.
        /// </summary>
        public class version {
            public string current_version { get; set; }
            public string server_version { get; set; }
        }

        /// <summary>
        /// Element text goes to value and the urlType attribute goes to type, so &lt;file_url
        /// urlType="x"&gt;text&lt;/file_url&gt; gives type "x" and value "text".
        /// </summary>
        public class file_url {
            [System.Xml.Serialization.XmlText]
            public string value { get; set; }
            [System.Xml.Serialization.XmlAttribute("urlType")]
            public string type { get; set; }
        }
    }
    
    /// <summary>
    /// ModuleSw has no XML attributes of its own and is the type passed through IFApi.SiGetVerify
    /// and SiSetVerify; all eight string fields start empty, not null.
    /// </summary>
    public class ModuleSw {
        //<summary>モジュールＩＤ</summary>
        public string moduleID = string.Empty;
        //<summary>デジタル署名検証データ</summary>
        public string verify = string.Empty;
        //<summary>コマンド実行時パラメータ</summary>
        public string ExtractPar = string.Empty;
        //<summary>コマンド実行時パラメータ</summary>
        public string ExtractType = string.Empty;
        //<summary>コマンド実行時パラメータ</summary>
        public string ExecCom = string.Empty;
        //<summary>コマンド実行時パラメータ</summary>
        public string ExecPar = string.Empty;
        //<summary>コマンド実行時パラメータ</summary>
        public string ExecDir = string.Empty;
        //<summary>コマンド実行時パラメータ</summary>
        public string ExecLog = string.Empty;
    }
    
    //要素はクラスのインスタンスなので、インスタンスを生成
    //この例のように宣言時に生成しても可
    public class release_note_url {
        /// <summary>
        /// Uses the same text and attribute split as file_url, but the attribute is langID, so
        /// entries for several languages can appear side by side.
        /// </summary>
        [System.Xml.Serialization.XmlText]
        public string value { get; set; }
        [System.Xml.Serialization.XmlAttribute("langID")]
        public string lang { get; set; }
    }

    //要素はクラスのインスタンスなので、インスタンスを生成
    //この例のように宣言時に生成しても可
    public class release_description {
        /// <summary>
        /// Has the same shape as release_note_url, but as a separate type it keeps the two lists
        /// distinct.
        /// </summary>
        [System.Xml.Serialization.XmlText]
        public string value { get; set; }
        [System.Xml.Serialization.XmlAttribute("langID")]
        public string lang { get; set; }
    }

    /// <summary>
    /// SwLaunch.xml用構造体
    /// </summary>
    [System.Xml.Serialization.XmlRoot(ElementName = "root")]
    public class SwLaunch {
        /// <summary>
        /// SwLaunch uses the same root name as SwInfo and SwList, so the root element alone cannot
        /// tell the three documents apart; the type the serializer is built for decides.
        /// </summary>
        [System.Xml.Serialization.XmlElement("header")]
        //要素はクラスのインスタンスなので、インスタンスを生成
        //この例のように宣言時に生成しても可
        public header Header = new header();
        [System.Xml.Serialization.XmlElement("body")]
        //要素はクラスのインスタンスなので、インスタンスを生成
        //この例のように宣言時に生成しても可
        public body Body = new body();

        public class header {
            /// <summary>
            /// Unlike SwInfo, these header fields have fixed defaults, so a new SwLaunch writes
            /// them unless changed, and a file's own header values replace them on reading.
            /// </summary>
            public string format_version = "1.0";
            public string modify = "2015/03/06";
            public string description = "This list is for launching software";
        }
        /// <summary>
        /// swid sits directly in body here, while in SwInfo it is one level deeper inside sw_info.
        /// </summary>
        public class body {
            public string swid = string.Empty;

            //要素はクラスのインスタンスなので、インスタンスを生成
            //この例のように宣言時に生成しても可
            public device_info device_info = new device_info ();
        }

        /// <summary>
        /// The six device strings default to empty and are written as child elements of
        /// &lt;device_info&gt; named after the fields.
        /// </summary>
        public class device_info {
            public string model_name = string.Empty;
            public string printer_name = string.Empty;
            public string scanner_name = string.Empty;
            public string driver_name = string.Empty;
            public string port_name = string.Empty;
            public string address = string.Empty;
        }
    }

    /// <summary>
    /// SwList.xml用構造体
    /// </summary>
    [System.Xml.Serialization.XmlRoot(ElementName = "root")]
    public class SwList {
        [System.Xml.Serialization.XmlElement("header")]
        //要素はクラスのインスタンスなので、インスタンスを生成
        //この例のように宣言時に生成しても可
        public header Header = new header();
        [System.Xml.Serialization.XmlElement("body")]
        //要素はクラスのインスタンスなので、インスタンスを生成
        //この例のように宣言時に生成しても可
        public body Body = new body();

        /// <summary>
        /// These defaults are written for a new SwList in the same way as for SwLaunch, differing
        /// only in the description text.
        /// </summary>
        public class header {
            public string format_version = "1.0";
            public string modify = "2015/03/06";
            public string description = "This list is for DPM";
        }

        public class body {
            public string top_ref_url = string.Empty;
            /// <summary>
            /// XmlArray with XmlArrayItem produces a wrapper, &lt;sw_list&gt; holding one
            /// &lt;sw&gt; per entry, unlike the unwrapped lists in SwInfo; an empty list writes an
            /// empty &lt;sw_list&gt;.
            /// </summary>
            [System.Xml.Serialization.XmlArrayItem("sw")]//要素の別の名前を指定
            [System.Xml.Serialization.XmlArray("sw_list")]
            public System.Collections.Generic.List<sw> listSw = new System.Collections.Generic.List<sw>();
        }

        /// <summary>
        /// The declaration order sw_description, sw_name, swid, update sets the element order
        /// written for each &lt;sw&gt;.
        /// </summary>
        public class sw {
            public string sw_description = string.Empty;
            /// <summary>
            /// Unwrapped list of localized names, with one &lt;sw_name langID="..."&gt; per
            /// language.
            /// </summary>
            [System.Xml.Serialization.XmlElement("sw_name")]
            public System.Collections.Generic.List<sw_name> swname = new System.Collections.Generic.List<sw_name>();
            public string swid = string.Empty;
            //要素はクラスのインスタンスなので、インスタンスを生成
            //この例のように宣言時に生成しても可
            public update update = new update();
        }

        /// <summary>
        /// Here the langID attribute is bound to the property called name, while the displayed name
        /// text is held in value.
        /// </summary>
        public class sw_name {
            [System.Xml.Serialization.XmlAttribute("langID")]
            public string name { get; set; }
            [System.Xml.Serialization.XmlText]
            public string value = string.Empty;
        }

        /// <summary>
        /// Has the same shape as sw_name, used for localized package names under update.
        /// </summary>
        public class package_name {
            [System.Xml.Serialization.XmlAttribute("langID")]
            public string name { get; set; }
            [System.Xml.Serialization.XmlText]
            public string value = string.Empty;
        }

        /// <summary>
        /// update is created along with each sw, so sw.update is never null even when an &lt;sw&gt;
        /// element has no &lt;update&gt;.
        /// </summary>
        public class update {
            public string module_id = string.Empty;
            [System.Xml.Serialization.XmlElement("package_name")]
            public System.Collections.Generic.List<package_name> package_name = new System.Collections.Generic.List<package_name>();
        }
    }

    #endregion

    /// <summary>
    /// Each documented method reports success through its bool return and passes extra results
    /// through ref parameters; SiGetSwInfo takes its output file name by value, so unlike
    /// SiGetSwList it cannot hand a changed name back.
    /// </summary>
    public interface IFApi {
        /// <summary>
        /// お知らせソフトのリストを取得
        /// </summary>
        /// <param name="outSwListFileName">
        /// 呼び出し元から使用するファイル名
        /// 出力用パラメータ　ファイル名
        /// </param>
        /// <param name="inType">
        /// 呼び出し元から指定するデバイス種別
        /// </param>
        /// <param name="inName">
        /// 呼び出し元から指定するデバイス名
        /// </param>
        /// <returns>True：成功　False：失敗</returns>
        bool SiGetSwList(ref string outSwListFileName, string inType, string inName);

        /// <summary>
        /// お知らせソフトの有無をチェック
        /// </summary>
        /// <param name="inSwId">
        /// 呼び出し元から使用するソフトＩＤ
        /// </param>
        /// <param name="inType">
        /// 呼び出し元から使用するデバイス種別
        /// </param>
        /// <param name="inName">
        /// 呼び出し元から使用するデバイス名称
        /// </param>
        /// <returns>True：成功　False：失敗</returns>
        bool SiCheckSw(string inSwId, string inType, string inName);

        /// <summary>
        /// お知らせソフトの起動コマンドを取得
        /// </summary>
        /// <param name="inLaunchSwFileName">
        /// 呼び出し元から使用するファイル名
        /// </param>
        /// <param name="outLaunchCommand">
        /// 返却用パラメータ　起動コマンド文字列格納領域
        /// </param>
        /// <param name="ioLaunchCommandStrSize">
        /// outLaunchCommand文字列データサイズ
        /// </param>
        /// <returns>True：成功　False：失敗</returns>
        bool SiGetLaunchCommand(string inLaunchSwFileName, ref string outLaunchCommand, ref int ioLaunchCommandStrSize);

        /// <summary>
        /// お知らせソフトを起動
        /// </summary>
        /// <param name="inLaunchSwFileName">
        /// 起動ソフトリストファイル名称
        /// </param>
        /// <returns>True：成功　False：失敗</returns>
        bool SiLaunchSw(string inLaunchSwFileName);

        /// <summary>
        /// お知らせソフト情報を取得
        /// </summary>
        /// <param name="inSwId">
        /// 呼び出し元から指定されるソフトＩＤ
        /// </param>
        /// <param name="inRetrievedSwInfoFileName">
        /// 入力用の取得済みソフト情報取得定義ファイル名称
        /// </param>
        /// <param name="outSwInfoFileName">
        /// 出力用のソフトウェア情報定義ファイル
        /// </param>
        /// <param name="outResultCode">
        /// 出力用戻りサービス結果コード
        /// </param>
        /// <returns>True：成功　False：失敗</returns>
        bool SiGetSwInfo(string inSwId, string inRetrievedSwInfoFileName, string outSwInfoFileName, ref int outResultCode);

        /// <summary>
        /// お知らせソフトの更新を実施
        /// </summary>
        /// <param name="inRetrievedFileName">
        /// 入力用の取得済みソフトリソース定義ファイル名称
        /// </param>
        /// <param name="inModuleId">
        /// 入力用のモジュールＩＤ
        /// </param>
        /// <param name="outResultCode">
        /// 出力用戻りサービスリザルトコード
        /// </param>
        /// <returns>True：成功　False：失敗</returns>
        bool SiSwUpdate(string inRetrievedFileName, string inModuleId, ref int outResultCode);

        /// <summary>
        /// Returns a ModuleSw for the given module id; what an unknown id yields is left to the
        /// implementation.
        /// </summary>
        ModuleSw SiGetVerify(string moduleID);


        /// <summary>
        /// Takes a whole ModuleSw, including its moduleID, and reports the outcome as a bool.
        /// </summary>
        bool SiSetVerify(ModuleSw module);
    }
}
