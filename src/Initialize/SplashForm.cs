using System;
using System.Drawing;
using System.Windows.Forms;

namespace TELRAVIO.Initialize
{
    /// <summary>
    /// スプラッシュ画面
    /// </summary>
    public class SplashForm : Form
    {
        private SplashForm()
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            ClientSize = new Size(480, 300);
            BackgroundImage = Properties.Resources.TelraVio_Top;
            BackgroundImageLayout = ImageLayout.Stretch;
        }

        /// <summary>
        /// スプラッシュを表示し、メイン画面の表示時に閉じます
        /// </summary>
        /// <param name="pMain">メイン画面</param>
        public static void ShowSplash(Form pMain)
        {
            SplashForm splash = new SplashForm();
            // No message loop runs yet, so DoEvents and Refresh paint the splash now. The captured
            // splash closes when the main form first raises Shown.
            pMain.Shown += delegate(object sender, EventArgs e) { splash.Close(); };
            splash.Show();
            Application.DoEvents();
            splash.Refresh();
        }
    }
}
