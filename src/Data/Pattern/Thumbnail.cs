/*
 * Base user control for file thumbnails in a list. It holds the file path, the child controls that
 * subclasses create, and a side note, and it supplies handlers that subclasses attach to their
 * children. Mouse events from children are shifted into the control's own coordinates and
 * re-raised; mouse down also reports the ID through mSelectChanged. Menu handlers edit the note
 * through a dialog, send the file to the recycle bin, rename it, or pass the path to editor
 * launchers on the hosting Main form, moving or deleting the note file along with it. Each note
 * file sits next to its data file under the name built by getNoteName.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace TELRAVIO.Data.Pattern {
	/// <summary>
	/// サムネイル
	/// </summary>
	public class Thumbnail : UserControl {

		/// <summary>
		/// 選択
		/// </summary>
		/// <param name="pID">クリックしたインデックス</param>
		public delegate void SelectChanged(int pID);

		/// <summary>
		/// 戻り値
		/// </summary>
		public enum ReadRet {
			/// <summary>
			/// Zero means success and every failure code is negative; readNote and saveNote return
			/// only OK or NG.
			/// </summary>
			OK          =  0,    // OK
			NG          = -1,    // エラー
			CANCEL      = -2,    // キャンセル

			FILE_EXT    = -1000, // フォルダ以外の拡張子
			FILE_OPEN   = -1001, // ファイルが開かない
			FILE_SIZE   = -1002, // ファイルサイズエラー
		}

		/// <summary>
		/// サムネイル登録の際使用するファイル名（フルパス）
		/// </summary>
		public string mFullFileName;

		/// <summary>
		/// ファイル名（フルパス）
		/// </summary>
		protected string mFilePathName;

		/// <summary>
		/// イメージ表示領域
		/// </summary>
		protected PictureBox mDrawArea;

		/// <summary>
		/// 右クリックメニュー
		/// </summary>
		protected ToolStrip mClickMenu;

		/// <summary>
		/// 備考表示・登録メニュー
		/// </summary>
		protected ToolStripButton mClickMenuMemo;

		/// <summary>
		/// 編集メニュー
		/// </summary>
		protected ToolStripButton mClickMenuEdit;

		/// <summary>
		/// 削除メニュー
		/// </summary>
		protected ToolStripButton mClickMenuDelete;

		/// <summary>
		/// 名称変更メニュー
		/// </summary>
		protected ToolStripButton mClickMenuRename;

		/// <summary>
		/// 縫製情報メニュー
		/// </summary>
		protected ToolStripButton mClickMenuPatInfo;

		/// <summary>
		/// ファイル名表示エリア
		/// </summary>
		protected Label mCSafeFileName;

		/// <summary>
		/// コメントタイトル表示エリア
		/// </summary>
		protected Label mCTitleNote;

		/// <summary>
		/// コメント表示エリア
		/// </summary>
		protected Label mCNote;

		/// <summary>
		/// 識別ID
		/// </summary>
		protected int mID;

		/// <summary>
		/// 備考
		/// </summary>
		protected string mNote;

		/// <summary>
		/// 選択変更
		/// </summary>
		public SelectChanged mSelectChanged;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public Thumbnail() {
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// サムネイルメニューの表示状態切替
		/// </summary>
		/// <param name="pIsSelected">trueの場合、表示</param>
		public void ShowThumbnailMenu(bool pIsSelected) {
			// A selected thumbnail shows its toolbar above the other children and gets a darker
			// background. Deselecting hides the toolbar and restores the default control colour.
			if (pIsSelected) {
				mClickMenu.Visible = true;
				mClickMenu.BringToFront();
				this.BackColor = System.Drawing.SystemColors.ControlDark;
			} else {
				mClickMenu.Visible = false;
				this.BackColor = System.Drawing.SystemColors.Control;
			}
		}
		//---------------------------------------------------------------------

		/// <summary>
		/// 識別IDプロパティ
		/// </summary>
		public int ID {
			get {
				return mID;
			}
		}
		/// <summary>
		/// ファイル名プロパティ
		/// </summary>
		public string FileName {
			get {
				return mFilePathName;
			}
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// Click時
		/// </summary>
		/// <param name="sender">イベント発生オブジェクト</param>
		/// <param name="e">イベント引数</param>
		protected void click(object sender, EventArgs e) {
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// Click
		/// </summary>
		/// <param name="sender">イベント発生オブジェクト</param>
		/// <param name="e">イベント引数</param>
		protected void mCLabelCommon_Click(object sender, EventArgs e) {
			// Forwards to click, whose body in this class is empty.
			click(sender,e);
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// MouseDown
		/// </summary>
		/// <param name="sender">イベント発生オブジェクト</param>
		/// <param name="e">イベント引数</param>
		protected void mCLabelCommon_MouseDown(object sender, MouseEventArgs e) {

			// Converts child-relative coordinates into thumbnail coordinates by adding the child's
			// Location. Example: a press at (3,4) inside a drawing area placed at (5,20) reaches
			// listeners as (8,24). The sender must be a Control placed directly inside this
			// thumbnail.
			Point offset = ((Control)sender).Location;
			MouseEventArgs mouse
				= new MouseEventArgs(e.Button, e.Clicks, e.X + offset.X, e.Y + offset.Y, e.Delta);

			// Raising MouseDown on the thumbnail itself lets its listeners treat the whole tile as
			// one surface. The selection callback runs afterwards, only if one is set, and only on
			// mouse down.
			this.OnMouseDown(mouse);
			if (null != mSelectChanged) {
				mSelectChanged(mID);
			}
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// MouseMove
		/// </summary>
		/// <param name="sender">イベント発生オブジェクト</param>
		/// <param name="e">イベント引数</param>
		protected void mCLabelCommon_MouseMove(object sender, MouseEventArgs e) {
			Point offset = ((Control)sender).Location;
			MouseEventArgs mouse
				= new MouseEventArgs(e.Button, e.Clicks, e.X + offset.X, e.Y + offset.Y, e.Delta);

			// Same coordinate translation as in MouseDown, but without the selection callback.
			this.OnMouseMove(mouse);
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// MouseUp
		/// </summary>
		/// <param name="sender">イベント発生オブジェクト</param>
		/// <param name="e">イベント引数</param>
		protected void mCLabelCommon_MouseUp(object sender, MouseEventArgs e) {

			Point offset = ((Control)sender).Location;
			MouseEventArgs mouse
				= new MouseEventArgs(e.Button, e.Clicks, e.X + offset.X, e.Y + offset.Y, e.Delta);

			this.OnMouseUp(mouse);
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// 備考編集表示
		/// </summary>
		/// <param name="sender">イベント発生オブジェクト</param>
		/// <param name="e">イベント引数</param>
		protected void mInputNote_Click(object sender, EventArgs e) {
			// The dialog opens pre-filled with the current note.
			Window.InputNote win = new Window.InputNote(mNote);
			DialogResult result = win.ShowDialog();

			//OKの場合、テキストデータに書く。
			if(DialogResult.OK == result) {
				// The note is written only if it changed. If saving fails, mNote and the label
				// keep the old text and no message is shown.
				if (win.Note != mNote && (int)ReadRet.OK == saveNote(mFilePathName, win.Note)) {
					mNote = win.Note;
					mCNote.Text = mNote;
				}
			}
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// 「削除」メニュー押下時
		/// </summary>
		/// <param name="sender">イベント発生オブジェクト</param>
		/// <param name="e">イベント引数</param>
		protected void mClickMenuDelete_Click(object sender, EventArgs e) {

			Other.Shell32.SHFILEOPSTRUCT fo = new Other.Shell32.SHFILEOPSTRUCT();
			fo.hwnd = this.Handle;
			fo.wFunc = TELRAVIO.Other.Shell32.FOFunc.FO_DELETE;
			// SHFileOperation expects pFrom to be a list of paths ending in two null characters,
			// hence the appended pair.
			fo.pFrom = mFilePathName + '\0' + '\0';
			fo.pTo = null;
			// FOF_ALLOWUNDO sends the file to the recycle bin instead of deleting it permanently.
			fo.fFlags = TELRAVIO.Other.Shell32.FOFlags.FOF_ALLOWUNDO;
			// Preset to true; the check below needs a return of 0 and the flag to come back false,
			// so a cancelled or failed operation skips the note cleanup.
			fo.fAnyOperationsAborted = true;
			fo.hNameMappings = IntPtr.Zero;
			fo.lpszProgressTitle = "";

			int ret = Other.Shell32.SHFileOperation(ref fo);

			if (0 == ret && !fo.fAnyOperationsAborted) {
				//備考ファイルも消す
				string note_filename = getNoteName(mFullFileName);

				// path keeps the trailing separator. getNoteName on the bare mFullFileName yields
				// only the note name, and concatenating the two points to the note beside the data
				// file.
				string path = mFilePathName.Substring(0, mFilePathName.LastIndexOf(System.IO.Path.DirectorySeparatorChar) + 1);
				note_filename = path + note_filename;

				if (System.IO.File.Exists(note_filename)) {
					System.IO.FileInfo info;
					info = new System.IO.FileInfo(note_filename);
					// Clearing the read-only attribute first lets Delete remove a read-only note.
					if ((info.Attributes & System.IO.FileAttributes.ReadOnly) == System.IO.FileAttributes.ReadOnly) {
						info.Attributes = System.IO.FileAttributes.Normal;
					}
					info.Delete();
				}

				// The parent form must be Main or the cast throws. The selected tree node is
				// refreshed and its folder reloaded, which rebuilds the thumbnail list without
				// this file.
				Main main = (Main)this.ParentForm;
				main.TreeView.setImageSelectNode(Tree.TreeViewEx.NodeState.Select);
				main.mTreeView_SelectedNode(path);
			}
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// 「名称変更」メニュー押下時 
		/// </summary>
		/// <param name="sender">イベント発生オブジェクト</param>
		/// <param name="e">イベント引数</param>
		protected void mClickMenuRename_Click(object sender, EventArgs e) {
			TELRAVIO.Window.ReNameBox reNameBox = new TELRAVIO.Window.ReNameBox(mFullFileName);
			DialogResult result = reNameBox.ShowDialog();

			// path ends with the separator, so a bare name can be appended to it directly.
			string path = mFilePathName.Substring(0, mFilePathName.LastIndexOf(System.IO.Path.DirectorySeparatorChar) + 1);

			if (DialogResult.OK == result) {

				//変更点があるかチェック
				if (reNameBox.boxName != mFullFileName) {

					try {
						string newFilePath = path + reNameBox.boxName;

						// If the target name already exists, an error is shown and the method
						// returns without touching any file or refreshing.
						if (System.IO.File.Exists(newFilePath)) {
							MessageBox.Show(Properties.Resources.Text_Msg_Error025, "TELRAVIO", MessageBoxButtons.OK, MessageBoxIcon.Error);
							return;
						}

						//備考ファイルも変更する
						string note_filename = getNoteName(reNameBox.boxName);

						// Any note already named after the new file is removed first so the old
						// note can take that name. The data file is then moved before the note.
						if (System.IO.File.Exists(path + note_filename)) {
							System.IO.FileInfo info;
							info = new System.IO.FileInfo(path + note_filename);
							if ((info.Attributes & System.IO.FileAttributes.ReadOnly) == System.IO.FileAttributes.ReadOnly) {
								info.Attributes = System.IO.FileAttributes.Normal;
							}
							info.Delete();
						}
						System.IO.File.Move(mFilePathName, newFilePath);

						//元の備考ファイルがあれば名称変更
						string oriNoteFileName = getNoteName(mFullFileName);

						// The old note is renamed only if it exists.
						if (System.IO.File.Exists(path + oriNoteFileName)) {
							System.IO.File.Move(path + oriNoteFileName, path + note_filename);
						}
					} catch (Exception ex) {
						// Any file error from the steps above is shown in a message box; steps
						// that already completed are not undone.
						MessageBox.Show(ex.Message, "TELRAVIO", MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
					// The folder is refreshed whenever the name was changed in the dialog, whether
					// or not the rename succeeded.
					Main main = (Main)this.ParentForm;
					main.mTreeView_SelectedNode(path);
				}
			}
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// 編集データを起動する
		/// </summary>
		/// <param name="sender">イベント発生オブジェクト</param>
		/// <param name="e">イベント引数</param>
		protected void mClickMenuEditPattern_Click(object sender, EventArgs e) {
			Main main = (Main)this.ParentForm;
			// Passes the full path to the hosting Main form, which must be the parent form or the
			// cast throws.
			main.runPTNGX(mFilePathName);
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// Click処理( for Pattern )
		/// </summary>
		/// <param name="sender">イベント発生オブジェクト</param>
		/// <param name="e">イベント引数</param>
		protected void mCLabelCommonPat_MouseDoubleClick(object sender, MouseEventArgs e) {
			// Only a left double-click opens the pattern editor.
			if (MouseButtons.Left == e.Button) {
				mClickMenuEditPattern_Click(sender, new EventArgs());
			}
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// 編集データを起動する
		/// </summary>
		/// <param name="sender">イベント発生オブジェクト</param>
		/// <param name="e">イベント引数</param>
		protected void mClickMenuEditDXF_Click(object sender, EventArgs e) {
			Main main = (Main)this.ParentForm;
			main.runDXFConverter(mFilePathName);
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// Click処理( for Dxf )
		/// </summary>
		/// <param name="sender">イベント発生オブジェクト</param>
		/// <param name="e">イベント引数</param>
		protected void mCLabelCommonDXF_MouseDoubleClick(object sender, MouseEventArgs e) {
			// Only a left double-click opens the DXF editor.
			if (MouseButtons.Left == e.Button) {
				mClickMenuEditDXF_Click(sender, new EventArgs());
			}
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// 備考情報取得
		/// </summary>
		/// <param name="pFileName">ファイル名</param>
		/// <param name="pReadData">データ</param>
		/// <returns>Enum ReadRet参照</returns>
		protected int readNote(string pFileName, ref string pReadData) {
			// A missing note file returns NG with empty text; callers treat NG as having no note.
			int retCd = (int)ReadRet.NG;
			pReadData = "";

			string filePath = "";

			filePath = getNoteName(pFileName);

			if (System.IO.File.Exists(filePath)) {
				retCd = (int)ReadRet.OK;
				System.IO.StreamReader sr = new System.IO.StreamReader(filePath);
				try {
					// A read failure turns the result into NG, and the reader is closed afterwards
					// in both cases because the catch does not rethrow.
					pReadData = sr.ReadToEnd();
				} catch (Exception) {
					retCd = (int)ReadRet.NG;
				}
				sr.Close();
			}

			return retCd;
		}

		private int saveNote(string pFileName, string pSaveData) {
			int retCd = (int)ReadRet.NG;
			string filePath = "";

			filePath = getNoteName(pFileName);

			// OK is preset. Any exception while creating or writing the file turns it into NG, and
			// an existing note is overwritten.
			retCd = (int)ReadRet.OK;
			try {
				using (System.IO.StreamWriter sw = new System.IO.StreamWriter(filePath)) {
					sw.Write(pSaveData);
				}
			} catch (Exception) {
				retCd = (int)ReadRet.NG;
			}

			return retCd;
		}


		//---------------------------------------------------------------------
		/// <summary>
		///  パターンに対応する備考ファイル名を取得
		/// </summary>
		/// <param name="pFullFileName">パターンのファイル名</param>
		/// <returns>備考ファイル名</returns>
		public static string getNoteName(string pFullFileName) {
			// Example: dir\sample.dxf becomes dir\dxf_sample.txt, i.e. the extension without its
			// dot, an underscore, then the base name. A bare name with no directory gives just
			// dxf_sample.txt, which is how the delete and rename handlers use it.
			string ret = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(pFullFileName), System.IO.Path.GetExtension(pFullFileName).Replace(".", "") + "_" + System.IO.Path.GetFileNameWithoutExtension(pFullFileName) + ".txt");
			return ret;
		}

		private void InitializeComponent() {
			this.SuspendLayout();
			// 
			// Thumbnail
			// 
			this.Name = "Thumbnail";
			this.Load += new System.EventHandler(this.Thumbnail_Load);
			this.ResumeLayout(false);

		}

		private void Thumbnail_Load(object sender, EventArgs e) {
		}
	}
}
