/*
 * Lists the non-hidden files of one folder whose extensions are in a view list, one row per file,
 * and fills in kind, version, model and author read from fixed offsets in each file's binary
 * header. Opening a row starts the external program whose path the parent form holds, editing a
 * name cell renames the file together with its companion file, and deleting sends the files to the
 * recycle bin through the shell. Cut and copy actions record names and the folder in a shared list
 * plus a status, and raise CopyStatusChanged so other code can act on them. ParentForm and
 * DirectoryPath must be set before UpdateView or any open or delete runs, since those read the
 * folder and cast the parent form to Main.
 */
using System;
using System.Data;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using Microsoft.VisualBasic;

namespace TELRAVIO.Step
{
	// DataGridViewを拡張したクラス
	public class DataGridViewEx : DataGridView
	{
		// ステップ関連ファイルの拡張子
		public const string GPatternFileExtension = ".ptg";		// パターンファイル
		/// <summary>
		/// Compared with FileInfo.Extension after ToLower in UpdateView, so these must stay lower
		/// case; .bin, .dsk and .sek are reached only as second extensions through getExtension.
		/// </summary>
		public const string GStepFileExtension    = ".pgs";		// GSTEP
		public const string GSetFileExtension     = ".dsg";		// GSET設定ファイル
		public const string GSetFileSekExtension  = ".dsk";		// GSET積分ファイル
		public const string EStepFileExtension    = ".stp";		// ESTEP
		public const string EStepFileBinExtension = ".bin";		// ESTEPファームファイル
		public const string ESetFileExtension     = ".stg";		// ESET設定ファイル
		public const string ESetFileSekExtension  = ".sek";		// ESET積分ファイル
		public const string ESetFileMakerSettei   = ".etb";		// EMaker設定ファイル

		// 種類の表示名
		private const string EStepFileType     = "E STEP";
		/// <summary>
		/// These strings are the only link from a shown row back to its file kind: UpdateView
		/// writes them into the Kind column, and getExtension and open_menu switch on that cell
		/// text.
		/// </summary>
		private const string GStepFileType     = "G STEP";
		private const string EMakerSetFileType = "E Maker SET";
		private const string ESetFileType      = "E SET";
		private const string GSetFileType      = "G SET";

		// STEPファイルのデータ位置と長さ
		private const int  StepLenVer       = 4;
		/// <summary>
		/// Byte offsets and lengths inside STEP files: the 4-byte version is at offset 0 for both
		/// kinds, while the 16-byte author field and the 4-byte key block sit at 4 and 20 in G
		/// files and at 8156 and 8172 in E files.
		/// </summary>
		private const int  StepLenAuthor    = 16;
		private const int  StepLenAngo      = 4;
		private const int  StepLenPassword  = 8;
		private const int  StepLenFileName  = 8;
		private const int  StepStartVer     = 0;
		private const int  GStepStartAuthor = 4;
		private const int  GStepStartAngo   = 20;
		private const int  EStepStartAuthor = 8156;
		private const int  EStepStartAngo   = 8172;
		/// <summary>
		/// Constants that getAuthor subtracts from when it turns the stored author bytes back into
		/// text.
		/// </summary>
		private const byte StepAngoKey      = 245;
		private const byte StepAuthorKey    = 242;

		// SETファイルのデータ位置と長さ
		private const int ESetLenVer       = 2;
		/// <summary>
		/// Offsets in SET files: UpdateView reads the GSET version as 8 bytes at 10 and the model
		/// as 4 bytes at 0, and the ESET version as 2 bytes at 8194 and the model as 4 bytes at
		/// 8200; getAuthor uses the GSET author and key offsets.
		/// </summary>
		private const int ESetLenKisyu     = 4;
		private const int ESetStartVer     = 8194;
		private const int ESetStartKisyu   = 8200;
		private const int GSetLenVer       = 8;
		private const int GSetLenKisyu     = 4;
		private const int GSetStartVer     = 10;
		private const int GSetStartKisyu   = 0;
		private const int GSetStartAuthor  = 4031;
		private const int GSetStartAngo    = 4047;

		// 閲覧ファイル関連
		private List<string>	mViewFiles;

		// 対象フォルダ
		private string	mDirectoryPath;

		// 名前編集時の編集前
		private string	mBeforeName;

		// コピーの状態
		private CopyStatus			mCopyStatus;
		// コピー対象のファイル
		private List<CopyFileInfo>	mCopyFiles;

		// 親となるフォームクラス
		private Form				mParentForm;

		// メニューの配置
		private class GridViewMenuIndex
		{
			/// <summary>
			/// Positions of the entries in the menu that makeRClickMenu builds, separators counted.
			/// </summary>
			public const int Open			= 0;	// 開く
			public const int Separator_1	= 1;	// ---
			public const int Rename			= 2;	// 名前変更
			public const int Delete			= 3;	// 削除
			public const int Separator_2	= 4;	// ---
			public const int Cut			= 5;	// 切り取り
			public const int Copy			= 6;	// コピー
			public const int Separator_3	= 7;	// ---
			public const int AddCut			= 8;	// 貼り付け(追加-切り取り）
			public const int AddCopy		= 9;	// 貼り付け(追加-コピー）
		}

		// 編集行
		public int editRow;

		// 変更通知イベント
		public delegate void StatusChanged();
		/// <summary>
		/// Raised by changeCopyStatus with no arguments; handlers read the CopyStatus and CopyFiles
		/// properties to see the new state.
		/// </summary>
		public event StatusChanged CopyStatusChanged;

		// コンストラクタ
		public DataGridViewEx()
		{
			// Columns must exist first, because every later row access looks cells up by column
			// name.
			initializeComponent();

			// Only these four kinds become rows; since the comparison is made on the lower-cased
			// extension, a file named X.STP is listed too.
			mViewFiles = new List<string>(new string[]{GStepFileExtension, EStepFileExtension, GSetFileExtension, ESetFileExtension});
			mDirectoryPath = "";

			mCopyFiles = new List<CopyFileInfo>();
			mCopyStatus = CopyStatus.None;
			mBeforeName = "";
		}

		// 表示を更新
		public void UpdateView()
		{
			// GetFiles throws when the folder is missing, unreadable or the path is empty; the
			// method then returns before Rows.Clear, so the previous rows stay on screen.
			string[] sFiles = null;
			try
			{
				sFiles = Directory.GetFiles(mDirectoryPath);
			}
			catch
			{
				return;
			}


			// いったんリストをクリア
			Rows.Clear();
			// Each file passes three filters before getting a row: it needs an extension, that
			// extension must be in mViewFiles, and it must not be hidden.
			foreach(string sFullName in sFiles)
			{
				FileInfo finfo = new FileInfo(sFullName);

				string sExt = finfo.Extension.ToLower();
				if(""==sExt)
				{
					continue;
				}

				if(!mViewFiles.Contains(sExt))
				{
					continue;
				}
				// ファイル属性を取得
				FileAttributes attr = File.GetAttributes(sFullName);
				// ファイル属性に[隠し]は除く
				if ((attr & FileAttributes.Hidden) == FileAttributes.Hidden)
				{
					continue;
				}


				// 再度リストを追加し、文字を入れる
				Rows.Add();
				// 最後の要素を使う
				DataGridViewRow   row = Rows[Rows.Count-1];
				// Placeholder image; each case of the switch below replaces it with the picture
				// for that kind.
				row.Cells[mImage.Name].Value	= Properties.Resources.bSET;

				row.Cells[mName.Name].Value		= Path.GetFileNameWithoutExtension(finfo.Name);
				row.Cells[mKind.Name].Value		= "";
				row.Cells[mDate.Name].Value		= finfo.LastWriteTime.ToString("yyyy/MM/dd HH:mm:ss");
				// Integer division truncates, so a 2,047-byte file shows "1k" and anything under
				// 1,024 bytes shows "0k".
				row.Cells[mSize.Name].Value		= string.Format("{0}{1}",(int)(finfo.Length/1024),"k");
				row.Cells[mAuthor.Name].Value	= "";

				// Any read failure, such as a locked file or one too short for an offset, is
				// swallowed by the empty catch, so the row keeps whatever cells were set before
				// the failure; the finally block closes the stream in every case.
				FileStream		fileStream = null;
				string orgData;

				try
				{
					fileStream		= new FileStream(sFullName, FileMode.Open, FileAccess.Read);
					orgData = "";
					Bitmap bm = null;
					BinaryReader 	binaryReader;
					byte []data;

					// BinaryReader クラス
					binaryReader	= new BinaryReader(fileStream);
					// byte配列
					data = new byte[1];
					switch(sExt)
					{
						// GSET
						case GSetFileExtension:

							row.Cells[mKind.Name].Value	= GSetFileType;

							bm = Properties.Resources.bSET;
							bm.MakeTransparent(Color.Magenta);
							row.Cells[mImage.Name].Value = bm;

							data = new byte[8];
							// ReadBytes returns fewer than 8 bytes when the file ends early, and
							// the shorter text is shown as it is.
							binaryReader.BaseStream.Position = 10;
							data = binaryReader.ReadBytes(8);

							orgData = Encoding.UTF8.GetString(data);
							row.Cells[mVersion.Name].Value	= orgData;

							data = new byte[4];
							// The model lies before the version, so the stream is moved back to
							// offset 0.
							binaryReader.BaseStream.Position = 0;
							data = binaryReader.ReadBytes(4);

							orgData = Encoding.UTF8.GetString(data);
							row.Cells[mModel.Name].Value	= orgData;
							// getAuthor sets the stream position itself, so the read order here
							// does not matter.
							row.Cells[mAuthor.Name].Value	= getAuthor(binaryReader, sExt);
							break;

						// ESET
						case ESetFileExtension:

							row.Cells[mKind.Name].Value	= ESetFileType;

							bm = Properties.Resources.bSET;
							bm.MakeTransparent(Color.Magenta);
							row.Cells[mImage.Name].Value = bm;

							data = new byte[2];
							// Two bytes turned into an Int16 in the machine's byte order; on a
							// little-endian machine bytes 0x0A, 0x00 show as 10. With fewer than
							// two bytes ToInt16 throws and the catch ends parsing for this row.
							binaryReader.BaseStream.Position = 8194;
							data = binaryReader.ReadBytes(2);

							int nVer = BitConverter.ToInt16(data, 0);

							orgData = nVer.ToString();
							row.Cells[mVersion.Name].Value	= orgData;

							data = new byte[4];
							binaryReader.BaseStream.Position = 8200;
							data = binaryReader.ReadBytes(4);

							orgData = Encoding.UTF8.GetString(data);
							row.Cells[mModel.Name].Value	= orgData;
							// Author is not read for ESET; getAuthor would return the same "---"
							// for this extension.
							row.Cells[mAuthor.Name].Value	= "---";

							break;

						// GSTEP
						case GStepFileExtension:

							row.Cells[mKind.Name].Value		= GStepFileType;

							bm = Properties.Resources.bSTEP;
							bm.MakeTransparent(Color.Magenta);
							row.Cells[mImage.Name].Value = bm;

							// Both STEP kinds keep the version at offset 0; they differ only in
							// the author offsets that getAuthor picks by extension.
							row.Cells[mVersion.Name].Value		= getStepVer(binaryReader);
							row.Cells[mModel.Name].Value		= "---";
							row.Cells[mAuthor.Name].Value		= getAuthor(binaryReader, sExt);
							break;

						// ESTEP
						case EStepFileExtension:

							row.Cells[mKind.Name].Value		= EStepFileType;

							bm = Properties.Resources.bSTEP;
							bm.MakeTransparent(Color.Magenta);
							row.Cells[mImage.Name].Value = bm;

							row.Cells[mVersion.Name].Value		= getStepVer(binaryReader);
							row.Cells[mModel.Name].Value		= "---";
							row.Cells[mAuthor.Name].Value		= getAuthor(binaryReader, sExt);
							break;
					}
				}
				catch(Exception)
				{

				}finally
				{
					if(null!=fileStream)
					{
						fileStream.Close();
					}
				}




				// Runs after the try, so even rows whose header could not be read get the blank
				// filler cell and their own new context menu.
				row.Cells[tmp.Name].Value = "";
				// The MinimumHeight of 2 set below is the smallest value DataGridViewRow accepts.
				row.ContextMenuStrip = makeRClickMenu();
				
				// すべての行の高さを小さくする
				// 最小値が2なので・・・
				row.MinimumHeight = 2;
			}
		}

		// ESTEPを起動する
		public void RunEStep(string pFileName)
		{
			// The cast throws unless ParentForm was set to a Main. When the program file is
			// missing, passEStep_menu(0) is called on the form and the path is checked again; if
			// it is still missing the method returns with no message.
			Main m = (Main)mParentForm;
			if(!File.Exists(m.FullFnameEStep))
			{
				m.passEStep_menu(0);
				if(!File.Exists(m.FullFnameEStep))
				{
					return;
				}
			}

			try
			{
				Process proc = new Process();
				proc.StartInfo.FileName			= m.FullFnameEStep;
				// The path is quoted so names with spaces arrive as one argument, and the working
				// folder is the program's own folder.
				proc.StartInfo.Arguments		= "\"" + pFileName + "\"";
				proc.StartInfo.WorkingDirectory	= Path.GetDirectoryName(m.FullFnameEStep);
				proc.Start();
			}
			catch(Exception)
			{
				// A failed Process.Start is reported to the user instead of being thrown to the
				// caller.
				MessageBox.Show(Properties.Resources.Text_Msg_Error023, Properties.Resources.Text_Msg_title);
			}
		}

		// GSTEPを起動する
		public void RunGStep(string pFileName)
		{
			// Same flow as RunEStep, using the GSTEP program path and passGStep_menu.
			Main m = (Main)mParentForm;
			if(!File.Exists(m.FullFnameGStep))
			{
				m.passGStep_menu(0);
				if(!File.Exists(m.FullFnameGStep))
				{
					return;
				}
			}

			try
			{
				Process proc = new Process();
				proc.StartInfo.FileName			= m.FullFnameGStep;
				proc.StartInfo.Arguments		= "\"" + pFileName + "\"";
				proc.StartInfo.WorkingDirectory	= Path.GetDirectoryName(m.FullFnameGStep);
				proc.Start();
			}
			catch(Exception)
			{
				MessageBox.Show(Properties.Resources.Text_Msg_Error023, Properties.Resources.Text_Msg_title);
			}
		}

		// ESETを起動する
		public void RunESet(string pFileName)
		{
			// Same flow as RunEStep, using the ESET program path and passESet_menu.
			Main m = (Main)mParentForm;
			if(!File.Exists(m.FullFnameESet))
			{
				m.passESet_menu(0);
				if(!File.Exists(m.FullFnameESet))
				{
					return;
				}
			}

			try
			{
				Process proc = new Process();
				proc.StartInfo.FileName			= m.FullFnameESet;
				proc.StartInfo.Arguments		= "\"" + pFileName + "\"";
				proc.StartInfo.WorkingDirectory	= Path.GetDirectoryName(m.FullFnameESet);
				proc.Start();
			}
			catch(Exception)
			{
				MessageBox.Show(Properties.Resources.Text_Msg_Error023, Properties.Resources.Text_Msg_title);
			}
		}

		// GSETを起動する
		public void RunGSet(string pFileName)
		{
			// Same flow as RunEStep, using the GSET program path and passGSet_menu.
			Main m = (Main)mParentForm;
			if(!File.Exists(m.FullFnameGSet))
			{
				m.passGSet_menu(0);
				if(!File.Exists(m.FullFnameGSet))
				{
					return;
				}
			}

			try
			{
				Process proc = new Process();
				proc.StartInfo.FileName			= m.FullFnameGSet;
				proc.StartInfo.Arguments		= "\"" + pFileName + "\"";
				proc.StartInfo.WorkingDirectory	= Path.GetDirectoryName(m.FullFnameGSet);
				proc.Start();
			}
			catch(Exception)
			{
				MessageBox.Show(Properties.Resources.Text_Msg_Error023, Properties.Resources.Text_Msg_title);
			}
		}


		private void mouseDown(object sender, MouseEventArgs e)
		{
			if(MouseButtons.Right == e.Button)
			{
			}
		}
		
		// キーボード操作
		private void keyDown(object sender, KeyEventArgs e)
		{
			if(null==SelectedRows)
			{
				return;
			}
			
			// KeyData includes modifiers, so only the exact combinations match; Ctrl+Shift+C, for
			// example, does nothing.
			switch(e.KeyData)
			{
			case Keys.Delete:
				deleteFiles(SelectedRows);
				break;
			// The list is cleared and CopyStatusChanged is raised before addFiles fills it, so a
			// handler sees the new status while CopyFiles is still empty.
			case Keys.Control|Keys.X:
				mCopyFiles.Clear();
				changeCopyStatus(CopyStatus.Cut);
				addFiles(SelectedRows);
				break;
			case Keys.Control|Keys.C:
				mCopyFiles.Clear();
				changeCopyStatus(CopyStatus.Copy);
				addFiles(SelectedRows);
				break;
			// Escape only clears selection; the copy list and status stay as they are.
			case Keys.Escape:
				releaseAllSelection();
				break;
			}
		}


		/// <summary>
		/// A row index below zero means the header was double-clicked. open_menu then opens the row
		/// stored in editRow by cellMouseDown, which is the clicked row.
		/// </summary>
		private void cellDoubleClick(object sender, DataGridViewCellEventArgs e)
		{
			if(0>e.RowIndex)
			{
				return;
			}

			open_menu(sender,new EventArgs());
		}
		/// <summary>
		/// Holds the row of the last mouse press, -1 for the header; open_menu prefers it to the
		/// first selected row when it is in range.
		/// </summary>
		private void cellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
		{
			// 行番号を移動
			editRow = e.RowIndex;

		}
		// 名前を変えたとき
		private void cellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
		{
			DataGridViewEx dgv = sender as DataGridViewEx;
			if(null==dgv)
			{
				return;
			}

			// Saved so cellEndEdit can tell whether the name changed and can restore it when the
			// rename is refused or fails.
			mBeforeName = dgv[e.ColumnIndex, e.RowIndex].Value as string;
		}
		// 名前を変えたとき
		private void cellEndEdit(object sender, DataGridViewCellEventArgs e)
		{
			// Name is the only column not marked read-only, so this handler effectively deals with
			// file renames.
			DataGridViewEx dgv = sender as DataGridViewEx;
			if(null==dgv)
			{
				return;
			}

			try
			{
				string sAfterName = dgv[e.ColumnIndex, e.RowIndex].Value as string;

				if(null==sAfterName)
				{
					return;
				}

				// An unchanged name, or a cell left null, touches no file.
				if(mBeforeName==sAfterName)
				{
					return;
				}

				DataGridViewRow row = Rows[e.RowIndex];
				string sType = row.Cells[mKind.Name].Value as string;
				string sExt1 = "";
				string sExt2 = "";
				// Example for an ESET row renamed from a to b: b.stg already present refuses the
				// change; otherwise an existing b.sek is deleted, then a.stg becomes b.stg and
				// a.sek becomes b.sek.
				getExtension(sType, ref sExt1, ref sExt2);

				// 上書きチェック
				string sTargetFile;
				// The main file must not be overwritten, so an existing target stops the rename
				// and puts the old name back in the cell.
				sTargetFile = Path.Combine(mDirectoryPath, sAfterName+sExt1);
				if(File.Exists(sTargetFile))
				{
					MessageBox.Show(Properties.Resources.Text_Msg_Error025, "TELRAVIO", MessageBoxButtons.OK, MessageBoxIcon.Error);
					dgv[e.ColumnIndex, e.RowIndex].Value = mBeforeName;
					return;
				}
				// A companion file already at the new name is deleted, after clearing a read-only
				// flag that would block the deletion, so the companion rename below cannot
				// collide.
				sTargetFile = Path.Combine(mDirectoryPath, sAfterName+sExt2);
				if(""!=sExt2 && File.Exists(sTargetFile))
				{
					FileInfo fi = new FileInfo(sTargetFile);
					if((fi.Attributes & FileAttributes.ReadOnly)==FileAttributes.ReadOnly)
					{
						fi.Attributes = FileAttributes.Normal;
					}
					fi.Delete();
				}

				if(""!=sExt1)
				{
					sTargetFile = Path.Combine(mDirectoryPath, mBeforeName+sExt1);
					if(File.Exists(sTargetFile))
					{
						// Messageが出ない
						Microsoft.VisualBasic.FileIO.FileSystem.RenameFile(sTargetFile, sAfterName+sExt1);
					}
				}
				if(""!=sExt2)
				{
					sTargetFile = Path.Combine(mDirectoryPath, mBeforeName+sExt2);
					if(File.Exists(sTargetFile))
					{
						// Messageが出ない
						Microsoft.VisualBasic.FileIO.FileSystem.RenameFile(sTargetFile, sAfterName+sExt2);
					}
				}
			}
			catch
			{
				// 変更できなかったときは元の名前に戻す
				dgv[e.ColumnIndex, e.RowIndex].Value = mBeforeName;
			}
		}

		private void open_menu(object sender, EventArgs e)
		{
			if(null==SelectedRows)
			{
				return;
			}
			// The checks stop on an empty grid or empty selection before rows[0] is read.
			if(0>=RowCount)
			{
				return;
			}
			if(0>=SelectedRows.Count)
			{
				return;
			}

			DataGridViewSelectedRowCollection rows = SelectedRows;
			// 一番前の行を取得
			DataGridViewRow row = rows[0];
			// The row from the last mouse press wins over the first selected row, so a right click
			// or double click opens the row under the pointer.
			if(0<=editRow && Rows.Count>editRow)
			{
				row = Rows[editRow];
			}


			string sName = row.Cells[mName.Name].Value as string;

			if(null==sName)
			{
				return;
			}
			string sType = row.Cells[mKind.Name].Value as string;
			string sExt1 = "";
			string sExt2 = "";
			getExtension(sType, ref sExt1, ref sExt2);

			// An unknown kind yields an empty first extension and nothing is opened; an existing
			// file is required before any program is started.
			if(""!=sExt1)
			{
				string sFile = Path.Combine(mDirectoryPath, sName+sExt1);
				if(File.Exists(sFile))
				{
					switch(sType)
					{
					// ESTEP
					case EStepFileType:
						RunEStep(sFile);
						break;
					// GSTEP
					case GStepFileType:
						RunGStep(sFile);
						break;
					// EMAKERSET
					case EMakerSetFileType:
						// ESET
					case ESetFileType:
						RunESet(sFile);
						break;
					// GSET
					case GSetFileType:
						RunGSet(sFile);
						break;
					}
				}
			}
		}

		/// <summary>
		/// Maps a kind string to its main and companion extensions, for example E STEP to .stp and
		/// .bin, or G STEP to .stp's G counterpart .pgs with no companion. An unknown or null kind
		/// leaves both as empty strings.
		/// </summary>
		private void getExtension(string pType, ref string pExt1, ref string pExt2)
		{
			pExt1 = "";
			pExt2 = "";

			switch(pType)
			{
			// ESTEP
			case EStepFileType:
				pExt1 = EStepFileExtension;
				pExt2 = EStepFileBinExtension;
				break;
			// GSTEP
			case GStepFileType:
				pExt1 = GStepFileExtension;
				break;
			// EMAKERSET
			case EMakerSetFileType:
				pExt1 = ESetFileMakerSettei;
				break;
			// ESET
			case ESetFileType:
				pExt1 = ESetFileExtension;
				pExt2 = ESetFileSekExtension;
				break;
			// GSET
			case GSetFileType:
				pExt1 = GSetFileExtension;
				pExt2 = GSetFileSekExtension;
				break;
			}
		}
		/// <summary>
		/// Only the first selected row is edited; moving CurrentCell to its Name cell and calling
		/// BeginEdit starts the cellBeginEdit and cellEndEdit pair that does the actual rename.
		/// </summary>
		private void rename_menu(object sender, EventArgs e)
		{
			if(null==SelectedRows)
			{
				return;
			}

			DataGridViewSelectedRowCollection rows = SelectedRows;
			// 一番前の行を取得
			DataGridViewRow row = rows[0];
			

			string sName = row.Cells[mName.Name].Value as string;

			if(null==sName)
			{
				return;
			}
			// フォーカスを移動して書き換えるか
			CurrentCell = row.Cells[mName.Name];
			// 編集状態にする
			BeginEdit(false);
		}
		private void delete_menu(object sender, EventArgs e)
		{
			if(null==SelectedRows)
			{
				return;
			}

			deleteFiles(SelectedRows);
		}
		/// <summary>
		/// Cut and Copy replace whatever was recorded before with the current selection.
		/// </summary>
		private void cut_menu(object sender, EventArgs e)
		{
			if(null==SelectedRows)
			{
				return;
			}

			mCopyFiles.Clear();
			changeCopyStatus(CopyStatus.Cut);
			addFiles(SelectedRows);
		}
		private void copy_menu(object sender, EventArgs e)
		{
			if(null==SelectedRows)
			{
				return;
			}

			mCopyFiles.Clear();
			changeCopyStatus(CopyStatus.Copy);
			addFiles(SelectedRows);
		}
		/// <summary>
		/// Appending keeps the list unless it holds copy entries. Example: Cut A then Add Cut B
		/// records A and B with status AddCut, while Copy A then Add Cut B records only B.
		/// </summary>
		private void addCut_menu(object sender, EventArgs e)
		{
			if(null==SelectedRows)
			{
				return;
			}

			if(CopyStatus.Copy==mCopyStatus || CopyStatus.AddCopy==mCopyStatus)
			{
				// コピー対象ファイルをクリア
				mCopyFiles.Clear();
			}
			changeCopyStatus(CopyStatus.AddCut);
			addFiles(SelectedRows);
		}
		/// <summary>
		/// Mirror of addCut_menu: a list built by cut or add-cut is cleared before copy entries are
		/// added.
		/// </summary>
		private void addCopy_menu(object sender, EventArgs e)
		{
			if(null==SelectedRows)
			{
				return;
			}

			if(CopyStatus.Cut==mCopyStatus || CopyStatus.AddCut==mCopyStatus)
			{
				// コピー対象ファイルをクリア
				mCopyFiles.Clear();
			}
			changeCopyStatus(CopyStatus.AddCopy);
			addFiles(SelectedRows);
		}


		#region コントロール固有要素
		/// <summary>
		/// Column objects whose Name strings act as the keys for every cell lookup in this class.
		/// </summary>
		private DataGridViewImageColumn		mImage;
		private DataGridViewTextBoxColumn	mName;
		private DataGridViewTextBoxColumn	mKind;
		private DataGridViewTextBoxColumn	mDate;
		private DataGridViewTextBoxColumn	mSize;
		private DataGridViewTextBoxColumn	mAuthor;
		private DataGridViewTextBoxColumn	mVersion;
		private DataGridViewTextBoxColumn	mModel;
		private DataGridViewTextBoxColumn	tmp;
		/// <summary> 
		/// 列とイベントを初期化します。
		/// </summary>
		private void initializeComponent()
		{
			// Image
			mImage = new DataGridViewImageColumn();
			mImage.HeaderText = "";
			// Cells are reached through Cells[mImage.Name], so changing this name needs no other
			// edit here.
			mImage.Name		= "mImage";
			mImage.ReadOnly = true;
			mImage.MinimumWidth = 30;
			mImage.Image = TELRAVIO.Properties.Resources.bSET;

			// Name
			mName = new DataGridViewTextBoxColumn();
			mName.HeaderText = Properties.Resources.Text_StepList_Name;
			mName.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
			mName.Name		= "mName";
			mName.MinimumWidth = 150;

			// Kind
			mKind = new DataGridViewTextBoxColumn();
			mKind.HeaderText = Properties.Resources.Text_StepList_Kind;
			mKind.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
			mKind.Name		= "mKind";
			mKind.ReadOnly = true;
			mKind.MinimumWidth = 100;

			// Date
			mDate = new DataGridViewTextBoxColumn();
			mDate.HeaderText = Properties.Resources.Text_StepList_Date;
			mDate.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
			mDate.Name		= "mDate";
			mDate.ReadOnly = true;
			mDate.MinimumWidth = 150;

			// Size
			mSize = new DataGridViewTextBoxColumn();
			mSize.HeaderText = Properties.Resources.Text_StepList_Size;
			mSize.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
			mSize.Name		= "mSize";
			mSize.ReadOnly = true;
			mSize.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
			mSize.MinimumWidth = 100;

			// Autuor
			mAuthor = new DataGridViewTextBoxColumn();
			mAuthor.HeaderText = Properties.Resources.Text_StepList_Author;
			mAuthor.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
			mAuthor.Name	= "mAuthor";
			mAuthor.ReadOnly = true;
			mAuthor.MinimumWidth = 100;

			// Version
			mVersion = new DataGridViewTextBoxColumn();
			mVersion.HeaderText = Properties.Resources.Text_StepList_DataVersion;
			mVersion.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
			mVersion.Name	= "mVersion";
			mVersion.ReadOnly = true;
			mVersion.MinimumWidth = 150;

			// Model
			mModel = new DataGridViewTextBoxColumn();
			mModel.HeaderText = Properties.Resources.Text_StepList_Machine;
			mModel.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
			mModel.Name	= "mModel";
			mModel.ReadOnly = true;
			mModel.MinimumWidth = 100;

			// Tmp
			tmp = new DataGridViewTextBoxColumn();
			tmp.HeaderText = "";
			tmp.Name		= "tmp";
			tmp.ReadOnly = true;
			// The blank filler column takes the remaining width so the other columns keep their
			// minimum widths.
			tmp.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;

			// allcontrol
			Columns.AddRange(new DataGridViewColumn[] { mImage, 
														mName, 
														mKind,
														mDate,
														mSize,
														mAuthor,
														mVersion,
														mModel,
														tmp });

			// All grid behaviour is wired here; the constructor calls this once, so handlers are
			// attached a single time.
			this.CellBeginEdit += new DataGridViewCellCancelEventHandler(cellBeginEdit);
			this.CellEndEdit += new DataGridViewCellEventHandler(cellEndEdit);
			this.MouseDown += new MouseEventHandler(mouseDown);
			this.KeyDown += new KeyEventHandler(keyDown);
			this.CellDoubleClick += new DataGridViewCellEventHandler(cellDoubleClick);
			this.CellMouseDown += new DataGridViewCellMouseEventHandler(cellMouseDown);
		}
		/// <summary>
		/// 右クリックメニューを作成
		/// </summary>
		/// <returns>ContextMenuStripクラスオブジェクト</returns>
		private ContextMenuStrip makeRClickMenu()
		{
			// A new menu is built for every row; its handlers act on SelectedRows and editRow
			// rather than on the row that owns the menu. Each item carries a blank 5 by 5 bitmap
			// as its image.
			ContextMenuStrip rClickMenu = new ContextMenuStrip
			{
#region Items
				Items =
				{
					// 開く
					{ Properties.Resources.Text_StepListRightClick_Open, new Bitmap(5,5), new EventHandler(open_menu) },
					{ new ToolStripSeparator() },
					// 名前変更
					{ Properties.Resources.Text_StepListRightClick_Rename, new Bitmap(5,5), new EventHandler(rename_menu) },
					// 削除
					{ Properties.Resources.Text_StepListRightClick_Delete, new Bitmap(5,5), new EventHandler(delete_menu) },
					{ new ToolStripSeparator() },
					// 切り取り
					{ Properties.Resources.Text_StepListRightClick_Cut, new Bitmap(5,5), new EventHandler(cut_menu) },
					// コピー
					{ Properties.Resources.Text_StepListRightClick_Copy, new Bitmap(5,5), new EventHandler(copy_menu) },
					{ new ToolStripSeparator() },
					// 追加貼り付け切り取り
					{ Properties.Resources.Text_StepListRightClick_CutAppend, new Bitmap(5,5), new EventHandler(addCut_menu) },
					// 追加貼り付けコピー
					{ Properties.Resources.Text_StepListRightClick_CopyAppend, new Bitmap(5,5), new EventHandler(addCopy_menu) }
				}
#endregion
			};

			return rClickMenu;
		}
		private void changeMenuEnable()
		{
		}
		/// <summary>
		/// Author取得
		/// ファイルの読み込みのみ
		/// </summary>
		/// <returns>Author</returns>
		private string getAuthor(BinaryReader br, string ext)
		{
			// Seeks to the author and key blocks for the given kind and reads them, then computes
			// num as the sum over the four key bytes of StepAngoKey minus the byte minus 0x30, and
			// finally rewrites each author byte as StepAuthorKey minus the byte minus num.
			int		ii,num;
			string	author = "";
			byte[]  author_bit = new byte[StepLenAuthor];
			byte[]  angou_data = new byte[StepLenAngo];
			long	author_sta = 0,
					angou_sta = 0;
			
			// 拡張子によって秘密キーの位置を変える
			switch(ext)
			{
				// GSet
				case GSetFileExtension:
					author_sta = GSetStartAuthor;
					angou_sta = GSetStartAngo;
					break;
				// GStep
				case GStepFileExtension:
					author_sta = GStepStartAuthor;
					angou_sta = GStepStartAngo;
					break;
				// EStep
				case EStepFileExtension:
					author_sta = EStepStartAuthor;
					angou_sta = EStepStartAngo;
					break;

				// EはESETのままなのでここでreturn;
				default:
					// Every extension other than GSET, GSTEP and ESTEP gets "---" without any
					// read.
					return "---";
			}
			
			// stream位置
			br.BaseStream.Position = author_sta;
			// 位置でバイト配列を読み込む
			author_bit = br.ReadBytes(StepLenAuthor);
			
			// stream位置
			br.BaseStream.Position = angou_sta;
			// 位置でバイト配列を読み込む
			angou_data = br.ReadBytes(StepLenAngo);
			
			// ASCIICodeで数値を合計する
			num = 0;
			for(ii=0; ii < StepLenAngo; ii++)
			{
				// The char cast wraps negative results, so a key byte of 0xFF gives 245 - 255 - 48
				// = -58, which becomes 65478 before it is added.
				num = num + Convert.ToInt32((char)(StepAngoKey - angou_data[ii] - 0x30));
			}
			
			// 複合化
			for(ii=0; ii < StepLenAuthor; ii++)
			{
				// Rewriting stops at the first zero byte; bytes after it are left as read and are
				// still passed to GetString.
				if(author_bit[ii] == 0x00)
				{
					break;
				}
				// The byte cast keeps only the low 8 bits of the result, so values outside 0 to
				// 255 wrap.
				author_bit[ii] = (byte)(StepAuthorKey - (author_bit[ii]-num));
			}
		
			// バイト配列から文字列に変換
			author = Encoding.GetEncoding(932).GetString(author_bit);

			return author;
		}


		// Stepのバージョンを見る
		private string getStepVer(BinaryReader br)
		{
			// Reads the 4 bytes at StepStartVer and returns them as Shift_JIS text, so a version
			// stored as digits shows unchanged.
			string	sData = "";
			byte[]  data = new byte[4];
			
			// stream位置
			br.BaseStream.Position = StepStartVer;

			// VERだけではなく、上位と下位単位で見るようにした
			data = br.ReadBytes(StepLenVer);
			sData = Encoding.GetEncoding(932).GetString(data);

			return sData;
		}


		/// <summary>
		/// Every status change goes through here so that listeners of CopyStatusChanged are
		/// notified, even when the status value stays the same.
		/// </summary>
		private void changeCopyStatus(CopyStatus pStatus)
		{
			mCopyStatus = pStatus;
			if(null!=CopyStatusChanged)
			{
				CopyStatusChanged();
			}
		}
		// サブルーチン　　　null時はTrueを返す
		private bool judgeEmpty(Object obj)
		{
			if(obj == null)
			{
				return true;
			}

			return false;
		}
		// すべての選択を解除する
		private void releaseAllSelection()
		{
			foreach(DataGridViewRow row in SelectedRows)
			{
				row.Selected = false;
			}
		}
		private void openFile(DataGridViewSelectedRowCollection pRows)
		{
		}
		// ファイルを削除する
		private void deleteFiles(DataGridViewSelectedRowCollection pRows)
		{
			// Builds the full paths of each row's main and companion files, then deletes them in
			// one shell call.
			List<string> deleteList = new List<string>();	// 削除するファイル(FullPath)
			deleteList.Clear();

			// 行数分ループして、ファイルリストを作成
			foreach(DataGridViewRow row in pRows)
			{
				// ファイル名を取得
				string sName = row.Cells[mName.Name].Value as string;

				if(null==sName)
				{
					continue;
				}

				ReadOnlyCollection<string> clFullName = null;

				ReadOnlyCollection<string> clFullName2 = null;

				string sType = row.Cells[mKind.Name].Value as string;
				string sExt1 = "";
				string sExt2 = "";

				getExtension(sType, ref sExt1, ref sExt2);

				// With no companion extension the pattern becomes the bare row name, which matches
				// only a file of that exact name without extension; only the first match of each
				// search is kept.
				clFullName = Microsoft.VisualBasic.FileIO.FileSystem.GetFiles(mDirectoryPath,
																			Microsoft.VisualBasic.FileIO.SearchOption.SearchTopLevelOnly,
																			sName+sExt1);

				clFullName2 = Microsoft.VisualBasic.FileIO.FileSystem.GetFiles(mDirectoryPath,
																			Microsoft.VisualBasic.FileIO.SearchOption.SearchTopLevelOnly,
																			sName+sExt2);
				if(null!=clFullName && 0!=clFullName.Count)
				{
					deleteList.Add(clFullName[0]);
				}
				if(null!=clFullName2 && 0!=clFullName2.Count)
				{
					deleteList.Add(clFullName2[0]);
				}
			}

			// Str作成
			string strSourcePath = "";	// 削除するファイルの一覧
			int iCnt = 0;
			foreach(string s in deleteList)
			{
				// SHFileOperation expects pFrom as paths each ending in a null, with one extra
				// null at the end; for two files this gives a.stp\0a.bin\0\0.
				strSourcePath = strSourcePath + s + '\0';
				iCnt++;
			}
			strSourcePath = strSourcePath + '\0';

			if(0 < iCnt)
			{
				Other.Shell32.SHFILEOPSTRUCT lpFileOp = new Other.Shell32.SHFILEOPSTRUCT();
				lpFileOp.hwnd = Handle;											// メッセージボックスの親となるウィンドウ
				lpFileOp.wFunc = Other.Shell32.FOFunc.FO_DELETE;				// ファイルを削除する
				lpFileOp.pFrom = strSourcePath;									// 操作する１つ以上のファイルのパス
				lpFileOp.pTo = null;											// 削除なので未使用
				// FOF_ALLOWUNDO sends the files to the recycle bin instead of removing them
				// outright.
				lpFileOp.fFlags = Other.Shell32.FOFlags.FOF_ALLOWUNDO;			// ゴミ箱へ入れる
				lpFileOp.fAnyOperationsAborted = true;
				lpFileOp.hNameMappings = IntPtr.Zero;
				lpFileOp.lpszProgressTitle = "";

				// ゴミ箱へ移動
				int ret = Other.Shell32.SHFileOperation(ref lpFileOp);
				// エラーの場合は中止する
				if(ret != 0)
				{
					return;
				}

				// 表示から削除
				foreach(DataGridViewRow row in pRows)
				{
					// Every given row is removed from the grid once the shell call succeeds.
					Rows.Remove(row);
				}

				// コントロールを更新する
				// 同一フォルダなら、フォルダの更新だけする
				Main m = (Main)mParentForm;
				
				// Lets the folder tree refresh the image of this folder's node after files leave
				// it.
				m.TreeView.setImageSpecialNode(mDirectoryPath);
			}
		}
		// コピー対象に追加
		private void addFiles(DataGridViewSelectedRowCollection pRows)
		{
			// Records the bare name, without extension, and the current folder for each selected
			// row; Contains skips entries equal to one already listed, and rows with no name are
			// skipped.
			foreach(DataGridViewRow row in pRows)
			{
				string sName = row.Cells[mName.Name].Value as string;

				if(null==sName)
				{
					continue;
				}

				CopyFileInfo info = new CopyFileInfo();
				info.FileName = sName;
				info.Directory = mDirectoryPath;
				// 重複はなし。
				if(!mCopyFiles.Contains(info))
				{
					mCopyFiles.Add(info);
				}
			}
		}
		#endregion


		/// <summary>
		/// Setting the folder does not refresh the grid; UpdateView must be called afterwards.
		/// </summary>
		public string DirectoryPath
		{
			set{ mDirectoryPath = value; }
			get{ return mDirectoryPath; }
		}
		/// <summary>
		/// Returns the live list itself, so callers see later changes and may change it.
		/// </summary>
		public List<CopyFileInfo> CopyFiles
		{
			get{ return mCopyFiles; }
		}
		public CopyStatus CopyStatus
		{
			get{ return mCopyStatus; }
		}
		/// <summary>
		/// Hides Control.ParentForm with a write-only property; the value must be a Main, because
		/// the Run methods and deleteFiles cast it to that type.
		/// </summary>
		public new Form ParentForm
		{
			set{ mParentForm = value; }
		}
	}
}
