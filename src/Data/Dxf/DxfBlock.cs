/*
 * Builds a thumbnail control for one DXF file from a list of already-parsed Block controls. The
 * constructor creates the child labels, picture box and menus, lays them out and loads the side
 * note text. Draw, and later every resize, renders all blocks into one bitmap that the picture box
 * shows. Rendering first measures the combined bounding box of the blocks to get a shared centre
 * and fit ratio. It then sizes and places each block relative to that centre and copies its image
 * onto the bitmap. relayoutControl must run before drawBlockImage, because the bitmap takes its
 * size from the picture box.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using TELRAVIO.Properties;
using TELRAVIO.Data.Pattern;

namespace TELRAVIO.Data.Dxf {
	/// <summary>
	/// DXFブロック(サムネイル)
	/// </summary>
	public class DxfBlock : Thumbnail, Drawing {
		public const int IMAGE_WIDTH = 2400;
		public const int IMAGE_HEIGHT = 1200;
		/// <summary>
		/// Divisor applied to the fit ratio in getDxfCenterPosition. resizeBlock multiplies by 4.0
		/// instead, so a pattern fills 4.0/4.5, about 89%, of the limiting side of the drawing
		/// area, plus 10 px padding per block. sizeChanged also uses this value directly as a
		/// model-to-pixel scale.
		/// </summary>
		private const float DrawRatio = 4.5f;

		/// <summary>
		/// ブロックの全体像
		/// </summary>
		private Bitmap mImage;

		/// <summary>
		/// ブロック一覧
		/// </summary>
		private List<Block> mBlocks;

		/// <summary>
		/// データバージョンのタイトル表示エリア
		/// </summary>
		private Label mCTitleDataVer;

		/// <summary>
		/// データバージョンの情報表示エリア
		/// </summary>
		private Label mCDataVer;

		/// <summary>
		/// データバージョン
		/// </summary>
		private string mDataVer;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="pID">識別ID</param>
		/// <param name="pFileName">ファイル名</param>
		/// <param name="pDataVer">データバージョン</param>
		/// <param name="pSize">サイズ</param>
		/// <param name="pBlocks">ブロック一覧</param>
		public DxfBlock(int pID, string pFileName, string pDataVer, Size pSize, List<Block> pBlocks) {

			//サムネイルのサイズ
			this.Size = new Size(pSize.Width, pSize.Height);

			//背景
			this.SetStyle(ControlStyles.UserPaint, true);
			// User painting, painting only in WM_PAINT and double buffering together keep the many
			// child controls and the bitmap from flickering when repainted.
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);

			//パスとデータバージョンを控える
			mID = pID;
			// The full path is kept here; updateText later strips the directory for the name label
			// and for mFullFileName.
			mFilePathName = pFileName;
			// The version must be stored before initializeComponent, which copies it into the
			// version label. sizeChanged is hooked only after layout, so setting Size above
			// triggers no re-render, and nothing is rendered until Draw is called.
			mDataVer = pDataVer;

			//コントロール作成
			initializeComponent();

			//ファイル名の表示部分、の表示文字列セット。
			updateText();

			//用意したフックを登録
			addUserEvent();

			//備考の文字列セット
			string note = "";
			// readNote looks for the note file next to pFileName. Only when that file exists and
			// reads without error is its text shown and kept in mNote; otherwise the label stays
			// empty, as cleared by updateText.
			int retCd = readNote(pFileName, ref note);
			if((int)ReadRet.OK == retCd) {
				mCNote.Text = mNote = note;
			}

			//描画用のブロック群を控える
			mBlocks = pBlocks;
			// The list is kept by reference, not copied, so the caller's Block instances are the
			// ones resized and drawn here.
			foreach(Block block in mBlocks) {
				block.BackColor = Color.Transparent;
			}
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// ブロックを描画
		/// </summary>
		public void Draw() {
			//ブロックのサムネイル描画
			drawBlockImage();
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// サイズ変更された時の処理
		/// </summary>
		/// <param name="sender">イベント発生オブジェクト</param>
		/// <param name="e">イベント引数</param>
		private void sizeChanged(object sender, EventArgs e) {

			// 動作停止
			Win32Api.StopDrawing(this.Handle);

			//ブロックの座標再設定
			PointF drawCenter;
			// Fixed at 1, so a resize moves blocks without changing their scale.
			int wndZoomRatio = 1;	//リサイズ時はズームしない

			// Each block starts at the bitmap centre and is offset by its own centre times
			// DrawRatio. Y is subtracted because screen Y grows downward while drawing Y grows
			// upward. Half the block size is then removed to give the top-left corner. Example:
			// bitmap 390x292 has centre (195,146); a block with centre (10,5) and size 40x20 gives
			// X = 195 + 45 − 20 = 220 and Y = 146 − 22.5 − 10 = 113.5, which rounds to 114. This
			// uses the bitmap from the previous drawBlockImage.
			foreach(Block block in mBlocks) {
				drawCenter = new PointF(mImage.Width / 2, mImage.Height / 2);
				drawCenter.X += block.Center.X * DrawRatio * wndZoomRatio;
				drawCenter.Y -= block.Center.Y * DrawRatio * wndZoomRatio;
				drawCenter.X -= block.Width / 2;
				drawCenter.Y -= block.Height / 2;
				block.Location = new Point((int)Math.Round(drawCenter.X), (int)Math.Round(drawCenter.Y));
			}

			//ファイル名の表示部分の再レイアウト
			relayoutControl();

			//画像の再描画
			drawBlockImage();

			// 動作開始
			Win32Api.StartDrawing(this.Handle);
			// A single full invalidation after StartDrawing lets the new layout and bitmap appear
			// together in one repaint.
			this.Invalidate();
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// 各コントロールの初期配置を配置
		/// </summary>
		private void initializeComponent() {

			// One font instance is shared by all five labels.
			Font viewFont = new Font(FontFamily.GenericSansSerif, 8);
			// ファイル名の表示部コントロールを追加
			this.mCSafeFileName = new Label();
			this.mCSafeFileName.Font = viewFont;
			// Placeholder only; updateText replaces it with the real file name.
			this.mCSafeFileName.Text = "FileNmae";
			this.mCSafeFileName.ForeColor = Color.Blue;
			this.mCSafeFileName.BackColor = Color.Transparent;
			// Every child control forwards click, mouse and double-click events to the shared
			// Thumbnail handlers. Pressing anywhere on the tile therefore selects it, and a left
			// double-click anywhere opens the DXF editor.
			this.mCSafeFileName.Click += new EventHandler(this.mCLabelCommon_Click);
			this.mCSafeFileName.MouseDown += new MouseEventHandler(this.mCLabelCommon_MouseDown);
			this.mCSafeFileName.MouseMove += new MouseEventHandler(this.mCLabelCommon_MouseMove);
			this.mCSafeFileName.MouseUp += new MouseEventHandler(this.mCLabelCommon_MouseUp);
			this.mCSafeFileName.MouseDoubleClick += new MouseEventHandler(this.mCLabelCommonDXF_MouseDoubleClick);
			this.Controls.Add(this.mCSafeFileName);

			// サムネイルを描画するコントロールを配置
			this.mDrawArea = new PictureBox();
			this.mDrawArea.BorderStyle = BorderStyle.None;
			this.mDrawArea.Click += new EventHandler(this.mCLabelCommon_Click);
			this.mDrawArea.MouseDown += new MouseEventHandler(this.mCLabelCommon_MouseDown);
			this.mDrawArea.MouseMove += new MouseEventHandler(this.mCLabelCommon_MouseMove);
			this.mDrawArea.MouseUp += new MouseEventHandler(this.mCLabelCommon_MouseUp);
			this.mDrawArea.MouseDoubleClick += new MouseEventHandler(this.mCLabelCommonDXF_MouseDoubleClick);

			//描画エリアの背景色
			this.mDrawArea.BackColor = Color.Black;
			// mImage is still null here, so the picture box starts empty until drawBlockImage
			// assigns the rendered bitmap.
			this.mDrawArea.Image = mImage;
			this.Controls.Add(this.mDrawArea);

			// データバージョンのタイトルの表示部コントロールを追加
			this.mCTitleDataVer = new Label();
			this.mCTitleDataVer.Font = viewFont;
			this.mCTitleDataVer.Text = "ばーじょん";
			this.mCTitleDataVer.ForeColor = Color.Black;
			this.mCTitleDataVer.Click += new EventHandler(this.mCLabelCommon_Click);
			this.mCTitleDataVer.MouseDown += new MouseEventHandler(this.mCLabelCommon_MouseDown);
			this.mCTitleDataVer.MouseMove += new MouseEventHandler(this.mCLabelCommon_MouseMove);
			this.mCTitleDataVer.MouseUp += new MouseEventHandler(this.mCLabelCommon_MouseUp);
			this.mCTitleDataVer.MouseDoubleClick += new MouseEventHandler(this.mCLabelCommonDXF_MouseDoubleClick);
			this.Controls.Add(this.mCTitleDataVer);

			// データバージョン情報の表示部コントロールを追加
			this.mCDataVer = new Label();
			this.mCDataVer.Font = viewFont;
			// mDataVer was stored in the constructor just before this method runs. updateText
			// changes only the title label, so this text stays as given.
			this.mCDataVer.Text = mDataVer;
			this.mCDataVer.ForeColor = Color.Black;
			this.mCDataVer.Click += new EventHandler(this.mCLabelCommon_Click);
			this.mCDataVer.MouseDown += new MouseEventHandler(this.mCLabelCommon_MouseDown);
			this.mCDataVer.MouseMove += new MouseEventHandler(this.mCLabelCommon_MouseMove);
			this.mCDataVer.MouseUp += new MouseEventHandler(this.mCLabelCommon_MouseUp);
			this.mCDataVer.MouseDoubleClick += new MouseEventHandler(this.mCLabelCommonDXF_MouseDoubleClick);
			this.Controls.Add(this.mCDataVer);

			// 備考タイトルの表示部コントロールを追加
			this.mCTitleNote = new Label();
			this.mCTitleNote.Font = viewFont;
			this.mCTitleNote.Text = "Note";
			this.mCTitleNote.ForeColor = Color.Black;
			this.mCTitleNote.Click += new EventHandler(this.mCLabelCommon_Click);
			this.mCTitleNote.MouseDown += new MouseEventHandler(this.mCLabelCommon_MouseDown);
			this.mCTitleNote.MouseMove += new MouseEventHandler(this.mCLabelCommon_MouseMove);
			this.mCTitleNote.MouseUp += new MouseEventHandler(this.mCLabelCommon_MouseUp);
			this.mCTitleNote.MouseDoubleClick += new MouseEventHandler(this.mCLabelCommonDXF_MouseDoubleClick);
			this.Controls.Add(this.mCTitleNote);

			// 備考内容の表示部コントロールを追加
			this.mCNote = new Label();
			this.mCNote.Font = viewFont;
			this.mCNote.Text = "Note";
			this.mCNote.ForeColor = Color.Black;
			this.mCNote.Click += new EventHandler(this.mCLabelCommon_Click);
			this.mCNote.MouseDown += new MouseEventHandler(this.mCLabelCommon_MouseDown);
			this.mCNote.MouseMove += new MouseEventHandler(this.mCLabelCommon_MouseMove);
			this.mCNote.MouseUp += new MouseEventHandler(this.mCLabelCommon_MouseUp);
			this.mCNote.MouseDoubleClick += new MouseEventHandler(this.mCLabelCommonDXF_MouseDoubleClick);
			this.Controls.Add(this.mCNote);

			// クリックメニューの描画オブジェクトを追加
			this.mClickMenu = new ToolStrip();
			this.mClickMenu.Size = new Size(80, 20);
			// Initial position only; relayoutControl at the end of this method recomputes it with
			// the final offsets.
			this.mClickMenu.Location = new Point(7, mCSafeFileName.Location.Y + mCSafeFileName.Height + 5 + 2);
			this.mClickMenu.Dock = DockStyle.None;
			this.mClickMenu.GripStyle = ToolStripGripStyle.Hidden;
			// Hidden until ShowThumbnailMenu(true) marks this thumbnail as selected.
			this.mClickMenu.Visible = false;

			// 備考表示・登録メニューを追加
			this.mClickMenuMemo = new ToolStripButton();
			Bitmap btnImages = Resources.b16_Rem;
			this.mClickMenuMemo.Image = btnImages;
			// The colour of each icon's top-left pixel is treated as its transparent colour.
			this.mClickMenuMemo.ImageTransparentColor = btnImages.GetPixel(0, 0);
			this.mClickMenuMemo.ToolTipText = Resources.Text_PatternDispToolChip_Note;
			this.mClickMenuMemo.Click += new System.EventHandler(this.mInputNote_Click);
			this.mClickMenu.Items.Add(this.mClickMenuMemo);

			// 編集メニューを追加
			this.mClickMenuEdit = new ToolStripButton();
			btnImages = Resources.b16_Edit;
			this.mClickMenuEdit.Image = btnImages;
			this.mClickMenuEdit.ImageTransparentColor = btnImages.GetPixel(0, 0);
			this.mClickMenuEdit.ToolTipText = Resources.Text_PatternDispToolChip_Edit;
			this.mClickMenuEdit.Click += new System.EventHandler(this.mClickMenuEditDXF_Click);
			this.mClickMenu.Items.Add(this.mClickMenuEdit);

			// 削除メニューを追加
			this.mClickMenuDelete = new ToolStripButton();
			btnImages = Resources.b16_DELETE;
			this.mClickMenuDelete.Image = btnImages;
			this.mClickMenuDelete.ImageTransparentColor = btnImages.GetPixel(0, 0);
			this.mClickMenuDelete.ToolTipText = Resources.Text_PatternDispToolChip_Delete;
			this.mClickMenuDelete.Click += new System.EventHandler(this.mClickMenuDelete_Click);
			this.mClickMenu.Items.Add(this.mClickMenuDelete);

			// 名称変更メニューを追加
			this.mClickMenuRename = new ToolStripButton();
			btnImages = Resources.b16_RENAME;
			this.mClickMenuRename.Image = btnImages;
			this.mClickMenuRename.ImageTransparentColor = btnImages.GetPixel(0, 0);
			this.mClickMenuRename.ToolTipText = Resources.Text_PatternDispToolChip_Rename;
			this.mClickMenuRename.Click += new System.EventHandler(this.mClickMenuRename_Click);
			this.mClickMenu.Items.Add(this.mClickMenuRename);
			// The four buttons mirror the context menu built by makeSelectMenu and call the same
			// handlers.
			this.Controls.Add(this.mClickMenu);

			//サムネイルを再レイアウト
			relayoutControl();

			//コンテキストメニューストリップを作る
			this.ContextMenuStrip = makeSelectMenu();
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// 用意したフックを登録
		/// </summary>
		private void addUserEvent() {
			// Only size changes are hooked; each one repositions blocks, reflows the child
			// controls and re-renders the bitmap.
			this.SizeChanged += new EventHandler(this.sizeChanged);
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// ブロック単位のサイズ,描画位置変更
		/// </summary>
		/// <param name="pDspRatio">描画する領域のサイズ比(65%のときは0.65が入る)</param>
		/// <param name="pPatCenter">パターン全体の中心位置</param>
		/// <param name="pWindowPatternSizeRatio">パターン表示比率</param>
		/// <param name="pBlk">描画するブロック</param>
		private void resizeBlock(int pDspRatio , PointF pPatCenter , float pWindowPatternSizeRatio , Block pBlk) {
			float blockWidth;
			float blockHeight;
			// Converts the block's model extent, rounded to whole units, into pixels. It
			// multiplies by 4.0, the fit ratio and the zoom, then adds 10 px padding. Example: an
			// extent of 40x20 with ratio 0.433 and zoom 1 gives 40 × 1.733 + 10 ≈ 79.3 by 20 ×
			// 1.733 + 10 ≈ 44.7.
			blockWidth	= (float)Math.Round(pBlk.Max.X - pBlk.Min.X);
			blockHeight	= (float)Math.Round(pBlk.Max.Y - pBlk.Min.Y);
			blockWidth	= blockWidth * 4.0f * pWindowPatternSizeRatio * pDspRatio;	//リサイズ後の幅
			blockHeight	= blockHeight * 4.0f * pWindowPatternSizeRatio * pDspRatio;//リサイズ後の高さ
		
			blockWidth	+= 10.0f;	//余白
			blockHeight	+= 10.0f;	//余白

			// Half the size difference between the picture box and the bitmap. It is zero when the
			// bitmap matches the picture box size; otherwise it shifts blocks to stay centred.
			int marginX	= mDrawArea.Width - mImage.Width;
			int marginY	= mDrawArea.Height - mImage.Height;
			marginX = marginX / 2;
			marginY = marginY / 2;

			// ブロックを描画(大きさは画面の50%)
			PointF drawCenter = new PointF(mImage.Width / 2 , mImage.Height / 2);

			drawCenter.X += marginX;
			drawCenter.Y += marginY;
			// The offset is taken from the pattern centre, not the file origin, so the whole
			// pattern sits centred in the area; Y is subtracted because screen Y grows downward.
			// Example: pattern centre (50,50), block centre (70,40) and scale 1.733 give X = 195 +
			// 34.7 = 229.7 and Y = 146 + 17.3 = 163.3.
			drawCenter.X += (pBlk.Center.X - pPatCenter.X) * 4.0f * pWindowPatternSizeRatio * pDspRatio;
			drawCenter.Y -= (pBlk.Center.Y - pPatCenter.Y) * 4.0f * pWindowPatternSizeRatio * pDspRatio;

			// Subtracting half the padded size turns the centre into the top-left corner: 229.7 −
			// 39.65 ≈ 190 and 163.3 − 22.35 ≈ 141.
			drawCenter.X -= blockWidth / 2.0f;
			drawCenter.Y -= blockHeight / 2.0f;

			pBlk.Location = new Point((int)Math.Round(drawCenter.X), (int)Math.Round(drawCenter.Y));
			pBlk.Width = (int)Math.Round(blockWidth);
			pBlk.Height = (int)Math.Round(blockHeight);
			// The block renders its own image at the padded pixel size with the combined scale.
			// drawBlockImage then copies block.Image to block.Location.
			pBlk.DrawBlockImage(blockWidth, blockHeight, 4.0f * pWindowPatternSizeRatio, DrawColor.Normal);
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// DXFの中心座標を取得
		/// </summary>
		/// <param name="pBlocks">ブロック一覧</param>
		/// <param name="pPatCenter">DXFの中心位置(ファイルの原点を中心にしない場合にセット)</param>
		/// <param name="pSizeRatio">描画比率を設置</param>
		private void getDxfCenterPosition(List<Block> pBlocks, ref PointF pPatCenter, ref float pSizeRatio) {
			float zoomRatio;
			PointF ratio;
			ratio = new PointF();

			// DXFの領域座標を調べる
			PointF max;
			max = new PointF();

			PointF min;
			min = new PointF();

			// Builds the union bounding box of all blocks; the first block seeds max and min, so
			// no sentinel values are needed. An empty list leaves both at (0,0), which gives a
			// centre of (0,0).
			for(int i = 0 ; i < pBlocks.Count ; i++) {
				if(0 == i) {
					max.X = pBlocks[i].Max.X;
					max.Y = pBlocks[i].Max.Y;
					min.X = pBlocks[i].Min.X;
					min.Y = pBlocks[i].Min.Y;
				} else {
					max.X = (max.X < pBlocks[i].Max.X) ? pBlocks[i].Max.X : max.X;
					max.Y = (max.Y < pBlocks[i].Max.Y) ? pBlocks[i].Max.Y : max.Y;
					min.X = (min.X > pBlocks[i].Min.X) ? pBlocks[i].Min.X : min.X;
					min.Y = (min.Y > pBlocks[i].Min.Y) ? pBlocks[i].Min.Y : min.Y;
				}
			}

			//# DXFの中心座標を取得
			pPatCenter.X = (max.X + min.X) / 2.0F;
			pPatCenter.Y = (max.Y + min.Y) / 2.0F;

			//DXF全体の大きさ
			float width		= (float)(max.X - min.X);
			float height	= (float)(max.Y - min.Y);

			//0除算時の補正
			if (0 == width) {
				// A zero extent, such as a single point or an empty list, is replaced by 1 so the
				// ratios below stay finite.
				width = 1;
			}
			if (0 == height) {
				height = 1;
			}

			//描画座標倍率
			ratio.X = mDrawArea.Width / width;
			ratio.Y = mDrawArea.Height / height;

			//フィットするほうで比率を算出する
			zoomRatio = (ratio.X < ratio.Y) ? ratio.X : ratio.Y;

			//アルファベットが充分に見える表示倍率にする
			//描画領域では 1.0 / DrawRatio 倍されて描画されるので、大きく配置されないように、小さく配置されるような比率に調整・・・
			zoomRatio /= DrawRatio;

			// The smaller axis ratio makes both sides fit, and dividing by DrawRatio then shrinks
			// it. Example: area 390x292 and extent 200x100 give 1.95 and 2.92; 1.95 is chosen, and
			// 1.95 / 4.5 ≈ 0.433.
			pSizeRatio = zoomRatio;
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// 表示領域を再レイアウト
		/// </summary>
		private void relayoutControl() {
			Size textSize;

			// Rows stack top-down with a 1 px gap and 18 px label height. For a width of 400: the
			// file name sits at y 1; the drawing area is 390x292 at (5,20), its height three
			// quarters of its width; the version row is at y 313 and the note title at y 332; the
			// note text runs from (15,351) down to the bottom.
			int  offset = 1;
			int  nameHeight = 18;

			// ファイル名を再レイアウト
			textSize = TextRenderer.MeasureText(mCSafeFileName.Text, mCSafeFileName.Font);
			// The name label is as wide as its text measured in its own font, so long names are
			// not cut to a fixed width.
			mCSafeFileName.Size = new Size(textSize.Width, nameHeight);
			mCSafeFileName.Location = new System.Drawing.Point(5, offset);

			//クリックメニュー再レイアウト
			mClickMenu.Size = new Size(80, 20);
			mClickMenu.Location = new Point(7, mCSafeFileName.Location.Y + mCSafeFileName.Height + offset + 2);

			// 描画エリアを再レイアウト
			mDrawArea.Size = new System.Drawing.Size(this.Width - 10, ((this.Width - 10) * 3 / 4));
			mDrawArea.Location = new System.Drawing.Point(5, mCSafeFileName.Location.Y + mCSafeFileName.Height + offset);

			// データバージョンタイトルを再レイアウト
			int margin = 10;
			// The info row is split at the middle. Titles get half the width plus 10, and values
			// get half minus 10, starting at Width/2 + 5. A width of 400 gives 200 and 180.
			int infoWidth = this.Width / 2 - 10 + margin;
			int infoWidth2 = this.Width / 2 - 10 - margin;
			mCTitleDataVer.Size = new System.Drawing.Size(infoWidth, nameHeight);
			mCTitleDataVer.Location = new System.Drawing.Point(5, mDrawArea.Location.Y + mDrawArea.Height + offset);

			// 備考タイトルを再レイアウト
			mCTitleNote.Size = new System.Drawing.Size(infoWidth, nameHeight);
			mCTitleNote.Location = new System.Drawing.Point(5, mCTitleDataVer.Location.Y + mCTitleDataVer.Height + offset);

			// データバージョン情報を再レイアウト
			mCDataVer.Size = new System.Drawing.Size(infoWidth2, nameHeight);
			mCDataVer.Location = new System.Drawing.Point(this.Width / 2 + 5, mDrawArea.Location.Y + mDrawArea.Height + offset);

			// 備考情報を再レイアウト
			mCNote.Location = new System.Drawing.Point(15, mCTitleNote.Location.Y + mCTitleNote.Height + offset);
			// The note text takes all the height left below the note title.
			mCNote.Size = new System.Drawing.Size(this.Width - 20, this.Height - this.mCNote.Location.Y);
		}

		//---------------------------------------------------------------------
		/// <summary>
		/// 文字列を更新
		/// </summary>
		private void updateText() {
			// ファイル名を更新
			string fileName = mFilePathName.Remove(0, mFilePathName.LastIndexOf(System.IO.Path.DirectorySeparatorChar) + 1);
			// Only the part after the last separator is kept, e.g. dir\sample.dxf gives
			// sample.dxf. With no separator LastIndexOf returns −1, so the whole string is kept.
			// The delete and rename handlers in Thumbnail depend on mFullFileName being this bare
			// name.
			mCSafeFileName.Text = mFullFileName = fileName;
			mCTitleDataVer.Text = Resources.Text_PatternDetailed_DataVer;
			mCTitleNote.Text = Resources.Text_PatternDisp_Note;
			// 備考情報をクリア
			mCNote.Text = "";
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// 一覧内のDXFファイル(ブロック構成のファイル)からブロック描画イメージを取得
		/// </summary>
		private void drawBlockImage() {
			int wndZoomRatio = 1;	//リサイズ時はズームしない
			PointF patCenter;
			patCenter = new PointF();
			float sizeRatio=0;

			// The previous bitmap is disposed before it is replaced, so repeated resizes do not
			// pile up GDI+ bitmaps.
			if (null != mImage) {
				mImage.Dispose();
			}
			mImage = DxfBitmap.GetBitmap(mDrawArea.Width, mDrawArea.Height);

			// The centre and ratio are computed once for the whole list, so every block shares one
			// scale and origin.
			getDxfCenterPosition(mBlocks, ref patCenter, ref sizeRatio);

			// The bitmap is cleared to transparent, so the picture box's black background shows
			// wherever no block draws.
			using (Graphics graphics = Graphics.FromImage(mImage)) {

				// 背景を透明でクリア
				graphics.Clear(Color.Transparent);

				// Blocks are drawn in list order, so later blocks cover earlier ones where they
				// overlap.
				foreach (Block block in mBlocks) {
					// ブロックをDrawImageを使って描く
					resizeBlock(wndZoomRatio, patCenter, sizeRatio, block);

					// pictureboxを見てないので、単純にDXFのブロックを全て書く
					graphics.DrawImage(block.Image, block.Location);
				}
			}
			// Reassigning Image makes the picture box show the newly rendered bitmap.
			mDrawArea.Image = mImage;
		}

		//---------------------------------------------------------------------
		/// <summary>
		/// サムネイルの選択メニューを作る
		/// </summary>
		/// <returns>作成したメニュー</returns>
		private ContextMenuStrip makeSelectMenu() {
			// Builds a context menu with the same four actions and handlers as the toolbar. Here
			// each icon's top-left pixel colour is made transparent in the bitmap itself, whereas
			// the toolbar sets ImageTransparentColor instead.
			ContextMenuStrip menu = new ContextMenuStrip();

			Bitmap btnImages = null;

			// 備考表示・登録メニューを追加
			btnImages = Resources.b16_Rem;
			btnImages.MakeTransparent(Color.FromArgb(btnImages.GetPixel(0, 0).ToArgb()));
			menu.Items.Add(Resources.Text_PatternDispToolChip_Note, btnImages, this.mInputNote_Click);

			// 編集メニューを追加
			btnImages = Resources.b16_Edit;
			btnImages.MakeTransparent(Color.FromArgb(btnImages.GetPixel(0, 0).ToArgb()));
			menu.Items.Add(Resources.Text_PatternDispToolChip_Edit, btnImages, this.mClickMenuEditDXF_Click);

			// 削除メニューを追加
			btnImages = Resources.b16_DELETE;
			btnImages.MakeTransparent(Color.FromArgb(btnImages.GetPixel(0, 0).ToArgb()));
			menu.Items.Add(Resources.Text_PatternDispToolChip_Delete, btnImages, this.mClickMenuDelete_Click);

			// 名称変更メニューを追加
			btnImages = Resources.b16_RENAME;
			btnImages.MakeTransparent(Color.FromArgb(btnImages.GetPixel(0, 0).ToArgb()));
			menu.Items.Add(Resources.Text_PatternDispToolChip_Rename, btnImages, this.mClickMenuRename_Click);

			return menu;
		}
	}
}
