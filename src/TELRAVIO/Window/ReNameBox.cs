using System.Drawing;
using System.Windows.Forms;

namespace TELRAVIO.Window
{
    /// <summary>
    /// 名称変更画面
    /// </summary>
    public class ReNameBox : Form
    {
        private TextBox mNameBox;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="pName">ファイル名</param>
        public ReNameBox(string pName)
        {
            mNameBox = new TextBox();
            mNameBox.Text = pName;
            mNameBox.SetBounds(10, 10, 360, 25);

            Button btnOK = new Button();
            btnOK.Text = Properties.Resources.Text_ReName_btnOK;
            btnOK.DialogResult = DialogResult.OK;
            btnOK.SetBounds(200, 45, 80, 25);

            Button btnCancel = new Button();
            btnCancel.Text = Properties.Resources.Text_ReName_btnCancel;
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.SetBounds(290, 45, 80, 25);

            Controls.AddRange(new Control[] { mNameBox, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new Size(380, 80);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = Properties.Resources.Text_ReName_Title;
        }

        /// <summary>
        /// ファイル名
        /// </summary>
        public string boxName
        {
            get { return mNameBox.Text; }
        }
    }
}
