namespace TELRAVIO.Window
{
    /// <summary>
    /// 備考入力画面
    /// </summary>
    public class InputNote : TextDialog
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="pNote">備考</param>
        public InputNote(string pNote)
            : base(Properties.Resources.Text_InputNote_Title, pNote,
                   Properties.Resources.Text_InputNote_btnOK, Properties.Resources.Text_InputNote_btnCancel, true)
        {
        }

        /// <summary>
        /// 備考
        /// </summary>
        public string Note
        {
            get { return mTextBox.Text; }
        }
    }
}
