/*
 * Gathers the constants and native entry points used to hand stitch data to gardatia32_g2.dll. All
 * but pgx_codechk and pgx_1ga_2_1g take the same group by reference: the GA data, a short GATaio,
 * the G data, an InPos holding start/end needle-swing amounts, and the StrDll exchange block.
 * Callers therefore keep one instance of each and pass it through successive calls, and the DLL
 * can write back into any of them. The byte constants describe bit fields. Each *_BIT is a mask,
 * and the constants after it are the values that masked field may hold. Every import returns a
 * short.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace TELRAVIO.GARDATIA
{
    /// <summary>
    /// Holds no state on the C# side, only compile-time constants. Each extern is a StdCall entry
    /// into gardatia32_g2.dll, and because its structs are passed by ref, anything the native code
    /// writes into them is visible to the caller after the call.
    /// </summary>
    public static class Gardatia32
    {
		/***********************************************
		 * PLKDLL関数定義                              *
		 **********************************************/

		/*******************************
         * マクロ定義                  *
         * *****************************/

        public const string STR_DataVersion = "X120";         	// データバージョン

        /// <summary>
        /// This is a capacity in records, not bytes: with G_DATA_SIZE at 8, a full G buffer spans
        /// 5000 × 8 = 40000 bytes.
        /// </summary>
        public const int MAX_GDATA_SIZE = 5000;             	// GデータのMAXサイズ
        /// <summary>
        /// Also counted in records: at GA_DATA_SIZE 6, 20000 GA records take 120000 bytes, four
        /// times as many records as the G limit.
        /// </summary>
        public const int MAX_GADATA_SIZE = 20000;            	// GAデータのMAXサイズ
        public const int MAX_INPOS_SIZE = 300;              	// 針振り情報のMAXサイズ
        public const int G_DATA_SIZE = 8;                  		// Gデータ１データのサイズ（byte単位）

		public const int GA_DATA_SIZE = 6;               		// GAデータ１データのサイズ（byte単位）	
		public const int OLD_A_DATA_SIZE = 4;               	// 旧式Ａデータサイズ（byte単位）
		public const int TAIOU_DATA_SIZE = 2;               	// ２ビットデータ取扱い対応データ数

		/// <summary>
		/// 64 is 0x40, four bytes past the +0x3C offset where stEDataHead places its version field.
		/// </summary>
		public const int HEADER_SIZE = 64;                  	// ヘッダデータサイズ（byte単位）
		/// <summary>
		/// Since 200 stands for 2.0 mm, one unit is 0.01 mm, so a length of 150 means 1.5 mm.
		/// </summary>
		public const int DEF_StitchLength_MAX = 200;      		// （ 2.0mmまで取得する ）

		public const int FEED_STICH = 120;                 		// KSNATCHの場合,G0でセットされるステッチ

		/// <summary>
		/// Used with BYT_GAData_SpeedMask, this splits one GA byte: b &amp; 0x1F gives a code from
		/// 0 to 31, and (b &amp; 0x60) &gt;&gt; 5 gives a speed from 0 to 3, leaving bit 7 in
		/// neither. For b = 0x47, the code is 0x07 and the speed is 2.
		/// </summary>
		public const byte BYT_GAData_CodeMask = 0x1F;			// GAの下位5ビットマスク
		public const byte BYT_GAData_SpeedMask = 0x60;			// GAのビット6,5マスク

		/// <summary>
		/// The nine codes run from -1 down to -9 and are typed short, the same type as
		/// pgx_codechk's return value and its ErrorList argument.
		/// </summary>
		public const short DGXDLL_CDCHK_TRIMIN	= -1;			// 糸切り入り
		public const short DGXDLL_CDCHK_DSTPTRIM = -2;			// 端末処理(苦し紛れの端末処理の時も)
		public const short DGXDLL_CDCHK_2HPEXIST = -3;			// 2本針位置決有り
		public const short DGXDLL_CDCHK_2HPIN = -4;				// 2本針作動Ａ入り
		public const short DGXDLL_CDCHK_FUN_MIX = -5;			// ＦＵＮＳＯＮＫ混在
		public const short DGXDLL_CDCHK_FUN_H = -6;				// ＦＵＮＳＯＮＫ　Ｈ
		public const short DGXDLL_CDCHK_FUN_L = -7;				// ＦＵＮＳＯＮＫ　Ｌ
		public const short DGXDLL_CDCHK_FUNLSTT = -8;			// ＦＵＮＳＯＮＫＬの後にＳＴＴ(苦し紛れの除く)
		public const short DGXDLL_CDCHK_SAME = -9;				// ＩＤ＝ＦＥＤも除くとノンステのG0列


		/*** pd_bb2gg_byte条件作り支え用 ***/
		public const int INT_DF_A_DATA = 16;     			//ｐｌkデフォルトＡ		（ｱﾝﾀﾞ・ｸﾞﾗﾝﾄ）
		/// <summary>
		/// INT_DF_A_DATA and this value are 16 and 32, separate single bits (bit 4 and bit 5), so
		/// both fit in one value and can be tested apart.
		/// </summary>
		public const int INT_DF_BA_DATA = 32;     			//ｐｌkデフォルトＢＡ		（ｱﾝﾀﾞ・ｸﾞﾗﾝﾄ）

		//半全角
		public const byte CWNHU = 0x01;						// モードなしの半全角（改行に反応させるため）

		//ＡＢ切替鉄
		public const byte CWAB_BIT = 0xE0;					// ビット 0x1110 0000
		/// <summary>
		/// These are compared against b &amp; 0xE0: 0x35 &amp; 0xE0 = 0x20 selects BCD, while any
		/// byte below 0x20 yields ACD.
		/// </summary>
		public const byte CWBCD    = 0x20;					// ＢＣＤ鉄		001 xxxxx
		public const byte CWACD    = 0x00;					// ＡＣＤ鉄		000 xxxxx
		// ＢＣＤ鉄切替鉄
		public const byte CWBC_CD = 0x20;					// ＣＤ
		/// <summary>
		/// CWBC_BIT and CWAC_BIT are both 0x1F, so the BCD and ACD sub-codes share the low five
		/// bits left free by CWAB_BIT. Their numbers overlap (0x04 is CWMAE here and CWSTP in the
		/// ACD list; 0x0A is both CWZET and CWFN3), so the AB field has to be read first to know
		/// which list applies.
		/// </summary>
		public const byte CWBC_BIT = 0x1F;					// ビット	0000 11111
		public const byte CWHZ1 = 0x00;						// 平文
		public const byte CWMAE = 0x04;						// 前半文
		public const byte CWUSR = 0x05;						// 後半文
		public const byte CWKSN = 0x06;						// 途中補完文字
		public const byte CWZET = 0x0A;						// 前後跳び移行平文位置固定終了

		//ＡＣ切替鉄
		public const byte CWAC_BIT = 0x1F;					// ビット	0000 11111
		public const byte CWTRM = 0x02;						// トリム
		public const byte CWSTP = 0x04;						// ストップ
		public const byte CWRVS = 0x05;						// 反転
		public const byte CWORG = 0x06;						// 原点復帰
		public const byte CWBST = 0x07;						// ブースト
		public const byte CWLNK = 0x08;						// リンク補間指令
		public const byte CWFN2 = 0x09;						// 補正情報補間（チャーニング対策）
		public const byte CWFN3 = 0x0A;						// 重ね軸糸切情報補間（ﾌｯｸｷﾘ対策）
		public const byte CWFN4 = 0x0B;						// 一色刺繍終了情報（2P互換）

		//ＣＤ鉄
		//ID/AB
		public const byte CWEND = 0x1F;						// ＣＤ引数終了	0001 11111
		//ID
		public const byte CDID_BIT = 0x80;					// ビット	1000 0000
		/// <summary>
		/// CDID_BIT, CDSF_BIT and CDME_BIT take bit 7, bit 6 and bits 2–5 without overlap. For
		/// 0xC4: &amp; 0x80 = 0x80 (IDO), &amp; 0x40 = 0x40 (STT), &amp; 0x3C = 0x04 (CDTEN).
		/// </summary>
		public const byte CDIDO    = 0x80;					// IDO
		public const byte CDNID    = 0x00;					// FED
		//SF		//ＳＴＴ・ＦＥＤ
		public const byte CDSF_BIT = 0x40;					// ビット	0100 0000
		public const byte CDFED    = 0x00;					// ＦＥＤ
		public const byte CDSTT    = 0x40;					// ＳＴＴ

		//ME 00111100
		public const byte CDME_BIT = 0x3C;					// ビット	0011 1100
		/// <summary>
		/// ME values step by 4 because the field starts at bit 2, and the eight codes 0x00–0x1C
		/// cover every result of &amp; 0x3C.
		/// </summary>
		public const byte CDMNN = 0x00;						// 次の文字送り(+ﾀｲﾐﾝｸﾞ前半文をﾌﾚｰﾐﾝｸﾞ後半文に替える)
		public const byte CDTEN = 0x04;						// ﾃﾝﾎﾟﾗﾘｰ ﾄﾚﾐﾝｸﾞ (付き指示を送る時にｾｯﾄする)
		public const byte CDP_P = 0x08;						// ﾊﾟｯﾄ打数
		public const byte CDCRC = 0x0C;						// 円弧、円
		public const byte CDARC = 0x10;						// 円弧,円パターン開始
		public const byte CDSPL = 0x14;						// 円弧分割線
		public const byte CDFLD = 0x18;						// 半角文字列(送致情報含む)
		public const byte CDFL2 = 0x1C;						// 半角文字列(送り情報は含まれない)

		/// <summary>
		/// These are the consecutive values 0, 1 and 2, with no *_BIT mask of their own.
		/// </summary>
		public const byte CFIDO = 0x00;						// IDO
		public const byte CFCDB = 0x01;						// INT_DF_BA_DATA ?BA
		public const byte CFCDA = 0x02;						// INT_DF_A_DATA  ?A

		//ZG
		public const byte CDZG_BIT = 0x02;					// ビット	0000 0010
		/// <summary>
		/// Bit 1 lies outside CDID_BIT, CDSF_BIT and CDME_BIT, so the zigzag flag sits beside them:
		/// 0xC6 reads as IDO, STT, CDTEN and CDZIG.
		/// </summary>
		public const byte CDZIG = 0x02;						// ジグザグ
		public const byte CDNZG = 0x00;						// ジグザグではない

		//T1　	
		public const byte CDT1_BIT = 0x78;					// ビット	0111 1000
		/// <summary>
		/// CDT1_BIT (bits 3–6) overlaps CDSF_BIT and CDME_BIT, and CDCS_BIT (bits 0–2) overlaps
		/// CDZG_BIT. A byte therefore cannot carry independent values for both the ID/SF/ME/ZG set
		/// and the TNG/T1/CS set. Within the second set, CDT1TNG_BIT, CDT1_BIT and CDCS_BIT
		/// together cover all eight bits with no overlap.
		/// </summary>
		public const byte CDNOR = 0x00;
		public const byte CDPAR = 0x08;
		public const byte CDINV = 0x10;
		/// <summary>
		/// T1 values step by 8 because the field starts at bit 3. For example, 0x99 reads as SEW
		/// (&amp; 0x80), CDOFF (&amp; 0x78 = 0x18) and CDCST (&amp; 0x07 = 0x01).
		/// </summary>
		public const byte CDOFF = 0x18;						// dataofft

		//T1 TNG
		public const byte CDT1TNG_BIT = 0x80;				// ビット	1000 0000
		public const byte CDT1TNG_FED = 0x00;				// FED 		「平行縫い」「終わり決め縫い」「始点決め縫い」
		public const byte CDT1TNG_SEW = 0x80;				// SEW		「トレス縫い」「飾り縫い」

		//CS
		public const byte CDCS_BIT = 0x07;					// ビット	0000 0111
		public const byte CDCST = 0x01;						// CST
		public const byte CDCSE = 0x00;						// CSE
		public const byte CDCSK = 0x02;						// CSK

		//other
		public const byte CTNON = 0x00;

		//AB鉄切替情報
		public const UInt16 ABTM_BIT = 0xC000;
		/// <summary>
		/// ABTM_BIT takes the top two bits of a 16-bit word, so w &amp; 0xC000 is 0x0000, 0x4000,
		/// 0x8000 or 0xC000. For example, 0x4123 gives ABMAE.
		/// </summary>
		public const UInt16 ABNON = 0x0000;
		public const UInt16 ABMAE = 0x4000;
		public const UInt16 ABUSR = 0x8000;
		public const UInt16 ABKSN = 0x8000; // 0.1mmカット対応前までは8000と8000が競合（1mmする必要がないためKSNが表れることはない）


		/*---------------------------------*/

		/*****************************
         * pdverchn関数                 *
         * DLL側ﾊﾞｰｼﾞｮﾝﾁｪｯｸ機能          *
         * **************************/
        [DllImport("gardatia32_g2.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern short pdverchn(ref GAData GADat,
                                            ref short GATaio,
                                            ref GData GDat,
                                            ref InPos InPos,
                                            ref StrDll sDll,
                                           byte[] dVer);
        /*****************************          
        * pgx_sttend_bun関数              
        * ステラから平行への変換          
        **************************/
        [DllImport("gardatia32_g2.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern short pgx_sttend_bun(ref GAData GADat,
                                            ref short GATaio,
                                            ref GData GDat,
                                            ref InPos InPos,
                                            ref StrDll sDll,
                                            ref short istart,
                                            ref short iend);

		/*****************************
		* pgx_direcchng関数                 *
		* 方向変え補間打設挿入  		 *
		* **************************/
		[DllImport("gardatia32_g2.dll", CallingConvention = CallingConvention.StdCall)]
		public static extern short pgx_direcchng(ref GAData GADat,
											ref short GATaio,
											ref GData GDat,
											ref InPos InPos,
											ref StrDll sDll);

		/*****************************          
        * pdmcdeadd関数              
        * ステラ平行・終わり決め
        * でCD鉄追加             
        **************************/
		[DllImport("gardatia32_g2.dll", CallingConvention = CallingConvention.StdCall)]
		public static extern short pdmcdeadd(ref GAData GADat,
											ref short GATaio,
											ref GData GDat,
											ref InPos InPos,
											ref StrDll sDll);

		/*****************************
        * pgx_1stadd関数            *
        * ステラ始点決め            *
        * **************************/
		[DllImport("gardatia32_g2.dll", CallingConvention = CallingConvention.StdCall)]
		public static extern short pgx_1stadd(ref GAData GADat,
											   ref short GATaio,
											   ref GData GDat,
											   ref InPos InPos,
											   ref StrDll sDll);

		/*****************************
        * pgx_codechk関数           
        * メッセージチェック           
        * **************************/
		[DllImport("gardatia32_g2.dll", CallingConvention = CallingConvention.StdCall)]
		public static extern short pgx_codechk(ref GAData GADat,
											   ref StrDll sDll,
										       short StartNdl,
											   short EndNdl,
											   ref short ErrorList);
 
		/*****************************
        * pdmnstlen関数            *
        * もともと大きいステッチ
        * pitch200(2.0mm)まで
        * 認識
        * **************************/
		[DllImport("gardatia32_g2.dll", CallingConvention = CallingConvention.StdCall)]
		public static extern short pdmnstlen(ref GAData GADat,
                                        ref short GATaio,
                                        ref GData GDat,
                                        ref InPos InPos,
                                        ref StrDll sDll);
		/*****************************
        * pgx_linetypechng関数            
        * もともと直線に線種変換を小
        * さい打数で穴あき防止のため
        * のパターン自動挿入          
        * **************************/
		[DllImport("gardatia32_g2.dll", CallingConvention = CallingConvention.StdCall)]
		public static extern short pgx_linetypechng(ref GAData GADat,
											        ref short GATaio,
													ref GData GDat,
													ref InPos InPos,
													ref StrDll sDll);

		/*****************************
        * 回転機能被りNG処理機能       
        * pgx_rotate関数            
        * もともと回転機能同士が近すぎ
        * クレーム防止.
        * **************************/
		[DllImport("gardatia32_g2.dll", CallingConvention = CallingConvention.StdCall)]
		public static extern short pgx_rotate(ref GAData GADat,
													  ref short GATaio,
													  ref GData GDat,
													  ref InPos InPos,
													  ref StrDll sDll);

		/*****************************
        * エンドスピードワンステッチ波消し機能
        * pgx_exppitch関数            
        * もともと始点終点2stitch同じ波消し
        * 終わり決め縫い無し、分割、データ終わり
        * 繰り越しのあるなしで前縫製があるかどうか
        * で前縫製検索して異なる波消し設定に変更
        * **************************/
		[DllImport("gardatia32_g2.dll", CallingConvention = CallingConvention.StdCall)]
		public static extern short pgx_exppitch(ref GAData GADat,
													    ref short GATaio,
													    ref GData GDat,
													    ref InPos InPos,
													    ref StrDll sDll);
		/*****************************            
        * pgx_stno2gno関数            
        * ステラ針数 <-> 原点針数            
        * **************************/
		[DllImport("gardatia32_g2.dll", CallingConvention = CallingConvention.StdCall)]
		public static extern short pgx_stno2gno(ref GAData GADat,
													  ref short GATaio,
													  ref GData GDat,
													  ref InPos InPos,
													  ref StrDll sDll,
													  short istno);
		/********************************************            
        * 一時用修正であって最終的に                      
        * G0、G1等は通常ﾃﾞｰﾀを参考                      
        *  > 改造時の時は通常ﾃﾞｰﾀのみで出来ねとｺﾒﾝﾄなり 
        * pgx_1ga_2_1g関数           
        * GAﾃﾞｰﾀ→1ｼﾞｬﾝﾌﾟｺｰﾄﾞ変換 
        * ***************************************/
		[DllImport("gardatia32_g2.dll", CallingConvention = CallingConvention.StdCall)]
		public static extern short pgx_1ga_2_1g(ref GAData GADat,
										ref byte GDat);
		/*****************************
           * pd_bb2gg_byte関数            *
           * ベタバタ変換                 *
           * **************************/
		[DllImport("gardatia32_g2.dll", CallingConvention = CallingConvention.StdCall)]
		public static extern short pd_bb2gg_byte(ref GAData GADat,
												ref short GATaio,
												ref GData GDat,
												ref InPos InPos,
												ref StrDll sDll,
												ref byte sB_Head,
												ref byte OriginData,
												ref long allByteCnt);
		/*****************************
           * pgx_aa_ba2gg関数            *
           * １または２ﾋﾞｯﾄのみの変換      *
           * AA(76)->giwk、BA(54)->giwk   *
           * giwk->AA(manual)、giwk->BA   *  
           * **************************/
		[DllImport("gardatia32_g2.dll", CallingConvention = CallingConvention.StdCall)]
		public static extern short pgx_aa_ba2gg(ref GAData GADat,
												ref short GATaio,
												ref GData GDat,
												ref InPos InPos,
												ref StrDll sDll,
												ref byte OriginData,
												short itype,
												ref long allByteCnt);
	}
}
