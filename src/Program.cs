/*
 * Starts the Windows Forms application. It sets the UI culture and refuses to start when either of
 * two DLLs beside the executable has an unexpected file version. A named mutex lets only one
 * instance run at a time. It then shows a splash screen for at least three seconds before running
 * the main form, and releases the mutex when that form's message loop ends.
 */
using System;
using System.Windows.Forms;


namespace TELRAVIO
{
    static class Program
    {
        /// <summary>
        /// アプリケーションの言語
        /// </summary>
        public const string ApplicationLanguage = "en";
        /// <summary>
        /// DLL バージョン
        /// </summary>
        private const string DllVersion = "9.0.0.74";
        /// <summary>
        /// DragDropController バージョン
        /// </summary>
        private const string DragDropControllerVersion = "1.0.0.3";

        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        static void Main()
        {
            // 言語の切り替え
            setLanguage(ApplicationLanguage);

            //dllバージョンの確認
            if(!checkDllVersion()){
                // A failed version check exits before the mutex is taken or any form is created.
                MessageBox.Show(TELRAVIO.Properties.Resources.Text_Msg_Error024, "Error");
                return;
            }

            // 二重起動のチェック
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // WaitOne with a zero timeout returns at once; false means another process holds a
            // mutex of this name, so this instance stops.
            System.Threading.Mutex m = new System.Threading.Mutex(false, "GARDATIA-View");
            if (!m.WaitOne(0, false))
            {
                MessageBox.Show(TELRAVIO.Properties.Resources.Text_Msg_Error011, "Error");
                return;
            }

            // スプラッシュ表示
            Main objMainFrm = new Main();
            System.Diagnostics.Stopwatch objStopWatch = new System.Diagnostics.Stopwatch();
            objStopWatch.Start();
            TELRAVIO.Initialize.SplashForm.ShowSplash(objMainFrm);
            // The loop spins until 3000 ms have passed since just before ShowSplash, which keeps
            // the splash up for at least that long before Application.Run starts.
            while (objStopWatch.ElapsedMilliseconds < 3000L) { }
            objStopWatch.Stop();

            // メインの起動
            Application.Run(objMainFrm);

            // This is reached only after the main form closes and Application.Run returns.
            m.ReleaseMutex();
        }

        /// <summary>
        /// 言語の切り替え
        /// </summary>
        /// <param name="pLanguage">言語コード</param>
        private static void setLanguage(string pLanguage)
        {
            // Only "ja" is singled out; every other code, including this program's "en", falls
            // through to ApplicationLanguage.
            if ("ja" == pLanguage)
            {
                System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("ja");
            }
            else
            {
                System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(ApplicationLanguage);
            }
        }

        /// <summary>
        /// dllのバージョンをチェックします。
        /// </summary>
        /// <returns>true</returns>
        private static bool checkDllVersion()
        {
            // 返却値
            bool bolRet = true;

            // dllバージョン情報の取得
            try
            {
                System.Diagnostics.FileVersionInfo appVersion;
                string applicationPath = Application.StartupPath;
                // Both files are compared by exact FileVersion string, and the second is still
                // checked after a first mismatch.
                appVersion = System.Diagnostics.FileVersionInfo.GetVersionInfo(System.IO.Path.Combine(applicationPath, "gardatia32_g2.dll"));
                if (DllVersion != appVersion.FileVersion.ToString())
                {
                    bolRet = false;
                }
                appVersion = System.Diagnostics.FileVersionInfo.GetVersionInfo(System.IO.Path.Combine(applicationPath, "DragDropController.dll"));
                if (DragDropControllerVersion != appVersion.FileVersion.ToString())
                {
                    bolRet = false;
                }
            }
            catch (Exception)
            {
                // dllが無い、またはバージョン情報が無い
                bolRet = false;
            }

            // A missing file, or an exception while reading its version, also ends up as false
            // here.
            return bolRet;
        }
    }
}
