namespace TELRAVIO.Window
{
    /// <summary>
    /// 名称変更画面
    /// </summary>
    public class ReNameBox : TextDialog
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="pName">ファイル名</param>
        public ReNameBox(string pName)
            : base(Properties.Resources.Text_ReName_Title, pName,
                   Properties.Resources.Text_ReName_btnOK, Properties.Resources.Text_ReName_btnCancel, false)
        {
        }

        /// <summary>
        /// ファイル名
        /// </summary>
        public string boxName
        {
            get { return mTextBox.Text; }
        }
    }
}
