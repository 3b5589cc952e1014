namespace TELRAVIO.Properties {
    /// <summary>
    ///   ローカライズされた文字列などを検索するための、厳密に型指定されたリソース クラスです。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder クラスが ResGen
    // または Visual Studio のようなツールを使用して自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションと共に
    // ResGen を実行し直すか、または VS プロジェクトをビルドし直します。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   このクラスで使用されているキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("TELRAVIO.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   厳密に型指定されたこのリソース クラスを使用して、すべての検索リソースの現在のスレッドの CurrentUICulture
        ///   プロパティをオーバーライドします。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static System.Drawing.Bitmap b_DXFConverter {
            get {
                object obj = ResourceManager.GetObject("b_DXFConverter", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap b_ESet {
            get {
                object obj = ResourceManager.GetObject("b_ESet", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap b_EStep {
            get {
                object obj = ResourceManager.GetObject("b_EStep", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap b_GSet {
            get {
                object obj = ResourceManager.GetObject("b_GSet", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap b_GStep {
            get {
                object obj = ResourceManager.GetObject("b_GStep", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap b_Kirikae1 {
            get {
                object obj = ResourceManager.GetObject("b_Kirikae1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap b_Kirikae2 {
            get {
                object obj = ResourceManager.GetObject("b_Kirikae2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap b_PTNGX {
            get {
                object obj = ResourceManager.GetObject("b_PTNGX", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap b_Version {
            get {
                object obj = ResourceManager.GetObject("b_Version", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap b16_CDROM {
            get {
                object obj = ResourceManager.GetObject("b16_CDROM", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap b16_DELETE {
            get {
                object obj = ResourceManager.GetObject("b16_DELETE", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap b16_DESKTOP {
            get {
                object obj = ResourceManager.GetObject("b16_DESKTOP", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap b16_DESKTOP1 {
            get {
                object obj = ResourceManager.GetObject("b16_DESKTOP1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap b16_Details2 {
            get {
                object obj = ResourceManager.GetObject("b16_Details2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap b16_Edit {
            get {
                object obj = ResourceManager.GetObject("b16_Edit", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap b16_FD {
            get {
                object obj = ResourceManager.GetObject("b16_FD", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap b16_FILE1 {
            get {
                object obj = ResourceManager.GetObject("b16_FILE1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap b16_FOLDERCLOSE {
            get {
                object obj = ResourceManager.GetObject("b16_FOLDERCLOSE", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap b16_FOLDEROPEN {
            get {
                object obj = ResourceManager.GetObject("b16_FOLDEROPEN", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap b16_FOLDERPLKCLOSE1 {
            get {
                object obj = ResourceManager.GetObject("b16_FOLDERPLKCLOSE1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap b16_FOLDERPLKCLOSE2 {
            get {
                object obj = ResourceManager.GetObject("b16_FOLDERPLKCLOSE2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap b16_FOLDERPLKCLOSE3 {
            get {
                object obj = ResourceManager.GetObject("b16_FOLDERPLKCLOSE3", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap b16_FOLDERPLKOPEN1 {
            get {
                object obj = ResourceManager.GetObject("b16_FOLDERPLKOPEN1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap b16_FOLDERPLKOPEN2 {
            get {
                object obj = ResourceManager.GetObject("b16_FOLDERPLKOPEN2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap b16_FOLDERPLKOPEN3 {
            get {
                object obj = ResourceManager.GetObject("b16_FOLDERPLKOPEN3", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap b16_HD {
            get {
                object obj = ResourceManager.GetObject("b16_HD", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap b16_NET {
            get {
                object obj = ResourceManager.GetObject("b16_NET", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap b16_Rem {
            get {
                object obj = ResourceManager.GetObject("b16_Rem", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap b16_RENAME {
            get {
                object obj = ResourceManager.GetObject("b16_RENAME", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap b16_Run {
            get {
                object obj = ResourceManager.GetObject("b16_Run", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap b16_UNKNOWN {
            get {
                object obj = ResourceManager.GetObject("b16_UNKNOWN", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap b19_Close {
            get {
                object obj = ResourceManager.GetObject("b19_Close", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap b19_REFRESH {
            get {
                object obj = ResourceManager.GetObject("b19_REFRESH", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap b19_SWITCH {
            get {
                object obj = ResourceManager.GetObject("b19_SWITCH", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap b64_DragIcon {
            get {
                object obj = ResourceManager.GetObject("b64_DragIcon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap bBack1 {
            get {
                object obj = ResourceManager.GetObject("bBack1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap bBack2 {
            get {
                object obj = ResourceManager.GetObject("bBack2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap bSET {
            get {
                object obj = ResourceManager.GetObject("bSET", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap bSTEP {
            get {
                object obj = ResourceManager.GetObject("bSTEP", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Icon i16_FILE1 {
            get {
                object obj = ResourceManager.GetObject("i16_FILE1", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon i16_FILE2 {
            get {
                object obj = ResourceManager.GetObject("i16_FILE2", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon i16_Step {
            get {
                object obj = ResourceManager.GetObject("i16_Step", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon i32_CDROM {
            get {
                object obj = ResourceManager.GetObject("i32_CDROM", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon i32_Disk {
            get {
                object obj = ResourceManager.GetObject("i32_Disk", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon i32_Disk2 {
            get {
                object obj = ResourceManager.GetObject("i32_Disk2", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon i32_Main {
            get {
                object obj = ResourceManager.GetObject("i32_Main", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon i32_Set {
            get {
                object obj = ResourceManager.GetObject("i32_Set", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap TelraVio_Top {
            get {
                object obj = ResourceManager.GetObject("TelraVio_Top", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string Text__PatternDisp_UnitStitches {
            get {
                return ResourceManager.GetString("Text__PatternDisp_UnitStitches", resourceCulture);
            }
        }
        
        internal static string Text_btnRun_RightClick_Menu {
            get {
                return ResourceManager.GetString("Text_btnRun_RightClick_Menu", resourceCulture);
            }
        }
        
        internal static string Text_DxfDisp_DataVer {
            get {
                return ResourceManager.GetString("Text_DxfDisp_DataVer", resourceCulture);
            }
        }
        
        internal static string Text_HelpAbout_title {
            get {
                return ResourceManager.GetString("Text_HelpAbout_title", resourceCulture);
            }
        }
        
        internal static string Text_InputNote_btnCancel {
            get {
                return ResourceManager.GetString("Text_InputNote_btnCancel", resourceCulture);
            }
        }
        
        internal static string Text_InputNote_btnOK {
            get {
                return ResourceManager.GetString("Text_InputNote_btnOK", resourceCulture);
            }
        }
        
        internal static string Text_InputNote_Title {
            get {
                return ResourceManager.GetString("Text_InputNote_Title", resourceCulture);
            }
        }
        
        internal static string Text_Main_Culumns {
            get {
                return ResourceManager.GetString("Text_Main_Culumns", resourceCulture);
            }
        }
        
        internal static string Text_Main_Help {
            get {
                return ResourceManager.GetString("Text_Main_Help", resourceCulture);
            }
        }
        
        internal static string Text_Main_Run {
            get {
                return ResourceManager.GetString("Text_Main_Run", resourceCulture);
            }
        }
        
        internal static string Text_Main_Tree {
            get {
                return ResourceManager.GetString("Text_Main_Tree", resourceCulture);
            }
        }
        
        internal static string Text_Menu_btnClose {
            get {
                return ResourceManager.GetString("Text_Menu_btnClose", resourceCulture);
            }
        }
        
        internal static string Text_Menu_btnHelp {
            get {
                return ResourceManager.GetString("Text_Menu_btnHelp", resourceCulture);
            }
        }
        
        internal static string Text_Menu_btnKirikae {
            get {
                return ResourceManager.GetString("Text_Menu_btnKirikae", resourceCulture);
            }
        }
        
        internal static string Text_Menu_btnRefresh {
            get {
                return ResourceManager.GetString("Text_Menu_btnRefresh", resourceCulture);
            }
        }
        
        internal static string Text_Menu_btnRun {
            get {
                return ResourceManager.GetString("Text_Menu_btnRun", resourceCulture);
            }
        }
        
        internal static string Text_Menu_btnVersion {
            get {
                return ResourceManager.GetString("Text_Menu_btnVersion", resourceCulture);
            }
        }
        
        internal static string Text_Msg_Caution001 {
            get {
                return ResourceManager.GetString("Text_Msg_Caution001", resourceCulture);
            }
        }
        
        internal static string Text_Msg_Caution002 {
            get {
                return ResourceManager.GetString("Text_Msg_Caution002", resourceCulture);
            }
        }
        
        internal static string Text_Msg_Caution003 {
            get {
                return ResourceManager.GetString("Text_Msg_Caution003", resourceCulture);
            }
        }
        
        internal static string Text_Msg_Caution004 {
            get {
                return ResourceManager.GetString("Text_Msg_Caution004", resourceCulture);
            }
        }
        
        internal static string Text_Msg_Caution005 {
            get {
                return ResourceManager.GetString("Text_Msg_Caution005", resourceCulture);
            }
        }
        
        internal static string Text_Msg_Caution006 {
            get {
                return ResourceManager.GetString("Text_Msg_Caution006", resourceCulture);
            }
        }
        
        internal static string Text_Msg_Caution007 {
            get {
                return ResourceManager.GetString("Text_Msg_Caution007", resourceCulture);
            }
        }
        
        internal static string Text_Msg_Caution008 {
            get {
                return ResourceManager.GetString("Text_Msg_Caution008", resourceCulture);
            }
        }
        
        internal static string Text_Msg_Confirmation001 {
            get {
                return ResourceManager.GetString("Text_Msg_Confirmation001", resourceCulture);
            }
        }
        
        internal static string Text_Msg_Confirmation002 {
            get {
                return ResourceManager.GetString("Text_Msg_Confirmation002", resourceCulture);
            }
        }
        
        internal static string Text_Msg_Error001 {
            get {
                return ResourceManager.GetString("Text_Msg_Error001", resourceCulture);
            }
        }
        
        internal static string Text_Msg_Error002 {
            get {
                return ResourceManager.GetString("Text_Msg_Error002", resourceCulture);
            }
        }
        
        internal static string Text_Msg_Error003 {
            get {
                return ResourceManager.GetString("Text_Msg_Error003", resourceCulture);
            }
        }
        
        internal static string Text_Msg_Error004 {
            get {
                return ResourceManager.GetString("Text_Msg_Error004", resourceCulture);
            }
        }
        
        internal static string Text_Msg_Error005 {
            get {
                return ResourceManager.GetString("Text_Msg_Error005", resourceCulture);
            }
        }
        
        internal static string Text_Msg_Error006 {
            get {
                return ResourceManager.GetString("Text_Msg_Error006", resourceCulture);
            }
        }
        
        internal static string Text_Msg_Error007 {
            get {
                return ResourceManager.GetString("Text_Msg_Error007", resourceCulture);
            }
        }
        
        internal static string Text_Msg_Error008 {
            get {
                return ResourceManager.GetString("Text_Msg_Error008", resourceCulture);
            }
        }
        
        internal static string Text_Msg_Error009 {
            get {
                return ResourceManager.GetString("Text_Msg_Error009", resourceCulture);
            }
        }
        
        internal static string Text_Msg_Error010 {
            get {
                return ResourceManager.GetString("Text_Msg_Error010", resourceCulture);
            }
        }
        
        internal static string Text_Msg_Error011 {
            get {
                return ResourceManager.GetString("Text_Msg_Error011", resourceCulture);
            }
        }
        
        internal static string Text_Msg_Error012 {
            get {
                return ResourceManager.GetString("Text_Msg_Error012", resourceCulture);
            }
        }
        
        internal static string Text_Msg_Error013 {
            get {
                return ResourceManager.GetString("Text_Msg_Error013", resourceCulture);
            }
        }
        
        internal static string Text_Msg_Error014 {
            get {
                return ResourceManager.GetString("Text_Msg_Error014", resourceCulture);
            }
        }
        
        internal static string Text_Msg_Error015 {
            get {
                return ResourceManager.GetString("Text_Msg_Error015", resourceCulture);
            }
        }
        
        internal static string Text_Msg_Error016 {
            get {
                return ResourceManager.GetString("Text_Msg_Error016", resourceCulture);
            }
        }
        
        internal static string Text_Msg_Error017 {
            get {
                return ResourceManager.GetString("Text_Msg_Error017", resourceCulture);
            }
        }
        
        internal static string Text_Msg_Error018 {
            get {
                return ResourceManager.GetString("Text_Msg_Error018", resourceCulture);
            }
        }
        
        internal static string Text_Msg_Error019 {
            get {
                return ResourceManager.GetString("Text_Msg_Error019", resourceCulture);
            }
        }
        
        internal static string Text_Msg_Error020 {
            get {
                return ResourceManager.GetString("Text_Msg_Error020", resourceCulture);
            }
        }
        
        internal static string Text_Msg_Error021 {
            get {
                return ResourceManager.GetString("Text_Msg_Error021", resourceCulture);
            }
        }
        
        internal static string Text_Msg_Error022 {
            get {
                return ResourceManager.GetString("Text_Msg_Error022", resourceCulture);
            }
        }
        
        internal static string Text_Msg_Error023 {
            get {
                return ResourceManager.GetString("Text_Msg_Error023", resourceCulture);
            }
        }
        
        internal static string Text_Msg_Error024 {
            get {
                return ResourceManager.GetString("Text_Msg_Error024", resourceCulture);
            }
        }
        
        internal static string Text_Msg_Error025 {
            get {
                return ResourceManager.GetString("Text_Msg_Error025", resourceCulture);
            }
        }
        
        internal static string Text_Msg_title {
            get {
                return ResourceManager.GetString("Text_Msg_title", resourceCulture);
            }
        }
        
        internal static string Text_PatternDetailed_ActualStitches {
            get {
                return ResourceManager.GetString("Text_PatternDetailed_ActualStitches", resourceCulture);
            }
        }
        
        internal static string Text_PatternDetailed_btnOK {
            get {
                return ResourceManager.GetString("Text_PatternDetailed_btnOK", resourceCulture);
            }
        }
        
        internal static string Text_PatternDetailed_Content {
            get {
                return ResourceManager.GetString("Text_PatternDetailed_Content", resourceCulture);
            }
        }
        
        internal static string Text_PatternDetailed_DataSize_A {
            get {
                return ResourceManager.GetString("Text_PatternDetailed_DataSize_A", resourceCulture);
            }
        }
        
        internal static string Text_PatternDetailed_DataSize_G {
            get {
                return ResourceManager.GetString("Text_PatternDetailed_DataSize_G", resourceCulture);
            }
        }
        
        internal static string Text_PatternDetailed_DataVer {
            get {
                return ResourceManager.GetString("Text_PatternDetailed_DataVer", resourceCulture);
            }
        }
        
        internal static string Text_PatternDetailed_Date {
            get {
                return ResourceManager.GetString("Text_PatternDetailed_Date", resourceCulture);
            }
        }
        
        internal static string Text_PatternDetailed_Item {
            get {
                return ResourceManager.GetString("Text_PatternDetailed_Item", resourceCulture);
            }
        }
        
        internal static string Text_PatternDetailed_MaterialThickness {
            get {
                return ResourceManager.GetString("Text_PatternDetailed_MaterialThickness", resourceCulture);
            }
        }
        
        internal static string Text_PatternDetailed_PatternName {
            get {
                return ResourceManager.GetString("Text_PatternDetailed_PatternName", resourceCulture);
            }
        }
        
        internal static string Text_PatternDetailed_PatternNo {
            get {
                return ResourceManager.GetString("Text_PatternDetailed_PatternNo", resourceCulture);
            }
        }
        
        internal static string Text_PatternDetailed_TableNo {
            get {
                return ResourceManager.GetString("Text_PatternDetailed_TableNo", resourceCulture);
            }
        }
        
        internal static string Text_PatternDetailed_Title {
            get {
                return ResourceManager.GetString("Text_PatternDetailed_Title", resourceCulture);
            }
        }
        
        internal static string Text_PatternDetailed_TotalStitches {
            get {
                return ResourceManager.GetString("Text_PatternDetailed_TotalStitches", resourceCulture);
            }
        }
        
        internal static string Text_PatternDetailed_Type {
            get {
                return ResourceManager.GetString("Text_PatternDetailed_Type", resourceCulture);
            }
        }
        
        internal static string Text_PatternDetailed_UnitByte {
            get {
                return ResourceManager.GetString("Text_PatternDetailed_UnitByte", resourceCulture);
            }
        }
        
        internal static string Text_PatternDetailed_UnitStitches {
            get {
                return ResourceManager.GetString("Text_PatternDetailed_UnitStitches", resourceCulture);
            }
        }
        
        internal static string Text_PatternDisp_ActualStitches {
            get {
                return ResourceManager.GetString("Text_PatternDisp_ActualStitches", resourceCulture);
            }
        }
        
        internal static string Text_PatternDisp_Note {
            get {
                return ResourceManager.GetString("Text_PatternDisp_Note", resourceCulture);
            }
        }
        
        internal static string Text_PatternDisp_PatternName {
            get {
                return ResourceManager.GetString("Text_PatternDisp_PatternName", resourceCulture);
            }
        }
        
        internal static string Text_PatternDisp_PatternNo {
            get {
                return ResourceManager.GetString("Text_PatternDisp_PatternNo", resourceCulture);
            }
        }
        
        internal static string Text_PatternDisp_Type {
            get {
                return ResourceManager.GetString("Text_PatternDisp_Type", resourceCulture);
            }
        }
        
        internal static string Text_PatternDispToolChip_Delete {
            get {
                return ResourceManager.GetString("Text_PatternDispToolChip_Delete", resourceCulture);
            }
        }
        
        internal static string Text_PatternDispToolChip_Detailed {
            get {
                return ResourceManager.GetString("Text_PatternDispToolChip_Detailed", resourceCulture);
            }
        }
        
        internal static string Text_PatternDispToolChip_Edit {
            get {
                return ResourceManager.GetString("Text_PatternDispToolChip_Edit", resourceCulture);
            }
        }
        
        internal static string Text_PatternDispToolChip_Note {
            get {
                return ResourceManager.GetString("Text_PatternDispToolChip_Note", resourceCulture);
            }
        }
        
        internal static string Text_PatternDispToolChip_Rename {
            get {
                return ResourceManager.GetString("Text_PatternDispToolChip_Rename", resourceCulture);
            }
        }
        
        internal static string Text_ReName_btnCancel {
            get {
                return ResourceManager.GetString("Text_ReName_btnCancel", resourceCulture);
            }
        }
        
        internal static string Text_ReName_btnOK {
            get {
                return ResourceManager.GetString("Text_ReName_btnOK", resourceCulture);
            }
        }
        
        internal static string Text_ReName_Title {
            get {
                return ResourceManager.GetString("Text_ReName_Title", resourceCulture);
            }
        }
        
        internal static string Text_StepList_Author {
            get {
                return ResourceManager.GetString("Text_StepList_Author", resourceCulture);
            }
        }
        
        internal static string Text_StepList_DataVersion {
            get {
                return ResourceManager.GetString("Text_StepList_DataVersion", resourceCulture);
            }
        }
        
        internal static string Text_StepList_Date {
            get {
                return ResourceManager.GetString("Text_StepList_Date", resourceCulture);
            }
        }
        
        internal static string Text_StepList_Kind {
            get {
                return ResourceManager.GetString("Text_StepList_Kind", resourceCulture);
            }
        }
        
        internal static string Text_StepList_Machine {
            get {
                return ResourceManager.GetString("Text_StepList_Machine", resourceCulture);
            }
        }
        
        internal static string Text_StepList_Name {
            get {
                return ResourceManager.GetString("Text_StepList_Name", resourceCulture);
            }
        }
        
        internal static string Text_StepList_Note {
            get {
                return ResourceManager.GetString("Text_StepList_Note", resourceCulture);
            }
        }
        
        internal static string Text_StepList_Size {
            get {
                return ResourceManager.GetString("Text_StepList_Size", resourceCulture);
            }
        }
        
        internal static string Text_StepListRightClick_Copy {
            get {
                return ResourceManager.GetString("Text_StepListRightClick_Copy", resourceCulture);
            }
        }
        
        internal static string Text_StepListRightClick_CopyAppend {
            get {
                return ResourceManager.GetString("Text_StepListRightClick_CopyAppend", resourceCulture);
            }
        }
        
        internal static string Text_StepListRightClick_Cut {
            get {
                return ResourceManager.GetString("Text_StepListRightClick_Cut", resourceCulture);
            }
        }
        
        internal static string Text_StepListRightClick_CutAppend {
            get {
                return ResourceManager.GetString("Text_StepListRightClick_CutAppend", resourceCulture);
            }
        }
        
        internal static string Text_StepListRightClick_Delete {
            get {
                return ResourceManager.GetString("Text_StepListRightClick_Delete", resourceCulture);
            }
        }
        
        internal static string Text_StepListRightClick_Open {
            get {
                return ResourceManager.GetString("Text_StepListRightClick_Open", resourceCulture);
            }
        }
        
        internal static string Text_StepListRightClick_Rename {
            get {
                return ResourceManager.GetString("Text_StepListRightClick_Rename", resourceCulture);
            }
        }
        
        internal static string Text_ToolStrip_PatternCount {
            get {
                return ResourceManager.GetString("Text_ToolStrip_PatternCount", resourceCulture);
            }
        }
        
        internal static string Text_ToolStrip_StepSetCount {
            get {
                return ResourceManager.GetString("Text_ToolStrip_StepSetCount", resourceCulture);
            }
        }
        
        internal static string Text_Tree_DeskTop {
            get {
                return ResourceManager.GetString("Text_Tree_DeskTop", resourceCulture);
            }
        }
        
        internal static string Text_TreeRightClick_CreateFolder {
            get {
                return ResourceManager.GetString("Text_TreeRightClick_CreateFolder", resourceCulture);
            }
        }
        
        internal static string Text_TreeRightClick_DeleteFolder {
            get {
                return ResourceManager.GetString("Text_TreeRightClick_DeleteFolder", resourceCulture);
            }
        }
        
        internal static string Text_TreeRightClick_Explore {
            get {
                return ResourceManager.GetString("Text_TreeRightClick_Explore", resourceCulture);
            }
        }
        
        internal static string Text_TreeRightClick_Paste {
            get {
                return ResourceManager.GetString("Text_TreeRightClick_Paste", resourceCulture);
            }
        }
        
        internal static string Text_TreeRightClick_Property {
            get {
                return ResourceManager.GetString("Text_TreeRightClick_Property", resourceCulture);
            }
        }
        
        internal static string Text_TreeRightClick_Rename {
            get {
                return ResourceManager.GetString("Text_TreeRightClick_Rename", resourceCulture);
            }
        }
    }
}
