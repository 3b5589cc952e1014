using System.Drawing;
using System.Windows.Forms;

namespace TELRAVIO.Window
{
    /// <summary>
    /// 備考入力画面
    /// </summary>
    public class InputNote : Form
    {
        private TextBox mNoteBox;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="pNote">備考</param>
        public InputNote(string pNote)
        {
            mNoteBox = new TextBox();
            mNoteBox.Multiline = true;
            mNoteBox.ScrollBars = ScrollBars.Vertical;
            mNoteBox.Text = pNote;
            mNoteBox.SetBounds(10, 10, 360, 150);

            Button btnOK = new Button();
            btnOK.Text = Properties.Resources.Text_InputNote_btnOK;
            btnOK.DialogResult = DialogResult.OK;
            btnOK.SetBounds(200, 170, 80, 25);

            Button btnCancel = new Button();
            btnCancel.Text = Properties.Resources.Text_InputNote_btnCancel;
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.SetBounds(290, 170, 80, 25);

            Controls.AddRange(new Control[] { mNoteBox, btnOK, btnCancel });
            CancelButton = btnCancel;
            ClientSize = new Size(380, 205);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = Properties.Resources.Text_InputNote_Title;
        }

        /// <summary>
        /// 備考
        /// </summary>
        public string Note
        {
            get { return mNoteBox.Text; }
        }
    }
}
