/*
 * Decodes binary pattern-file data into fixed-layout structs. stHead unpacks a header of at least
 * 64 bytes, and GAData, GData and TaiouData each cut a byte array into fixed-size records with a
 * static FromByteArray. Multi-byte values in the header and GA records are read big-endian. GData
 * reorders bytes 2–7 of each record so that its XValue and YValue accessors can rebuild them.
 * GPara.MakeParameter takes one decoded GData record, picks a handler from the bits of its first
 * two bytes, and fills a parameter set that also keeps the source record.
 */
using System;

namespace TELRAVIO.GARDATIA
{
    /// <summary>
    /// PLKファイルヘッダ部取得用構造体
    /// </summary>
    public struct stHead
    {
        /// <summary>
        /// パタンナーシリアルNo(4)
        /// </summary>
        public byte[] bytPatNo;
        /// <summary>
        /// CDデータの数(Byte)
        /// </summary>
        public UInt16 ushGSize;
        /// <summary>
        /// フラグ1
        /// </summary>
        public SByte sbyFlag1;
        /// <summary>
        /// データステータス
        /// </summary>
        public SByte sbyDataStatus;
        /// <summary>
        /// GAの場合GOのデータ数(Byte)
        /// </summary>
        public UInt32 uinGADataSize;
        /// <summary>
        /// (未使用)
        /// </summary>
        public SByte none1;
        /// <summary>
        /// (未使用)
        /// </summary>
        public SByte yobi4;
        /// <summary>
        /// (未使用)
        /// </summary>
        public SByte none2;
        /// <summary>
        /// (未使用)
        /// </summary>
        public SByte yobi3;
        /// <summary>
        /// ダウンカウント
        /// </summary>
        public Int32 intDownCount;
        /// <summary>
        /// アップカウント
        /// </summary>
        public Int32 intUpCount;
        /// <summary>
        /// 現在ダウンのカウント
        /// </summary>
        public Int32 intNowDownCount;
        /// <summary>
        /// 現在アップのカウント
        /// </summary>
        public Int32 intNowUpCount;
        /// <summary>
        /// ファイル名(8)
        /// </summary>
        public byte[] bytFileName;
        /// <summary>
        /// ２Ｐ取付位置割合
        /// </summary>
        public UInt16 ush2hpPoint;
        /// <summary>
        /// パターン使用テーブルNO
        /// </summary>
        public Int16 shtTableNo;
        /// <summary>
        /// GAデータの数
        /// </summary>
        public UInt16 ushGADataCount;
        /// <summary>
        /// ＧＡデータのセット数
        /// </summary>
        public UInt16 ushGASewCount;
        /// <summary>
        /// ＧＡの最大ピッチ
        /// </summary>
        public UInt16 ushGAMaxPitch;
        /// <summary>
        /// φ修正基準値
        /// </summary>
        public Int16 shtPfRevise;
        /// <summary>
        /// +X MAX
        /// </summary>
        public Int16 shtXPlusMax;
        /// <summary>
        /// -X MAX
        /// </summary>
        public Int16 shtXMinusMax;
        /// <summary>
        /// +Y MAX
        /// </summary>
        public Int16 shtYPlusMax;
        /// <summary>
        /// -Y MAX
        /// </summary>
        public Int16 shtYMinusMax;
        /// <summary>
        /// パターナーVERSION(4)
        /// </summary>
        public byte[] bytVersion;

        /// <summary>
        /// Byte配列からのコピー
        /// </summary>
        /// <param name="pData"></param>
        public void CopyFromByteArray(byte[] pData)
        {
            // A null or too-short array returns without touching any field, so the struct keeps
            // whatever it held before, and the caller cannot tell from the call whether a decode
            // happened.
            if (null == pData) return;

            //Headerは64ﾊﾞｲﾄ
            if (Gardatia32.HEADER_SIZE > pData.Length) return;

            // The three byte arrays are allocated only while still null, so a struct decoded a
            // second time writes into the same arrays, and any earlier copy of the struct shares
            // those arrays and sees the new bytes.
            if (null == bytPatNo)
                bytPatNo = new byte[4];

            if (null == bytFileName)
                bytFileName = new byte[8];

            if (null == bytVersion)
                bytVersion = new byte[4];

            // Offsets 0 to 63 are read directly, so the length check above is what keeps these
            // index reads in range; the first four bytes are copied raw.
            bytPatNo[0] = pData[0];
            bytPatNo[1] = pData[1];
            bytPatNo[2] = pData[2];
            bytPatNo[3] = pData[3];
            // Two-byte fields are big-endian: the first byte is shifted into the high half and the
            // second is added, e.g. 0x01, 0x2C gives 0x012C = 300.
            ushGSize = (UInt16)(pData[4] << 8);
            ushGSize += pData[5];
            sbyFlag1 = (SByte)pData[6];
            sbyDataStatus = (SByte)pData[7];
            // Four bytes combine big-endian into the unsigned size, e.g. 00 00 01 00 gives 256.
            uinGADataSize = (UInt32)(pData[8] << 24);
            uinGADataSize += (UInt32)(pData[9] << 16);
            uinGADataSize += (UInt32)(pData[10] << 8);
            uinGADataSize += pData[11];
            // Bytes 12 to 15 are kept as signed bytes without further decoding.
            none1 = (SByte)pData[12];
            yobi4 = (SByte)pData[13];
            none2 = (SByte)pData[14];
            yobi3 = (SByte)pData[15];
            // Signed counts are built the same way in an int, so a set top bit yields a negative
            // value: FF FF FF FF adds -16777216, 16711680, 65280 and 255 to give -1.
            intDownCount = pData[16] << 24;
            intDownCount += pData[17] << 16;
            intDownCount += pData[18] << 8;
            intDownCount += pData[19];
            intUpCount = pData[20] << 24;
            intUpCount += pData[21] << 16;
            intUpCount += pData[22] << 8;
            intUpCount += pData[23];
            intNowDownCount = pData[24] << 24;
            intNowDownCount += pData[25] << 16;
            intNowDownCount += pData[26] << 8;
            intNowDownCount += pData[27];
            intNowUpCount = pData[28] << 24;
            intNowUpCount += pData[29] << 16;
            intNowUpCount += pData[30] << 8;
            intNowUpCount += pData[31];
            // The eight name bytes are copied raw, with no text decoding or trimming.
            bytFileName[0] = pData[32];
            bytFileName[1] = pData[33];
            bytFileName[2] = pData[34];
            bytFileName[3] = pData[35];
            bytFileName[4] = pData[36];
            bytFileName[5] = pData[37];
            bytFileName[6] = pData[38];
            bytFileName[7] = pData[39];
            ush2hpPoint = (UInt16)(pData[40] << 8);
            ush2hpPoint += pData[41];
            // For the signed 16-bit fields the shifted high byte is cast to Int16 first, so 0xFF,
            // 0xFE becomes -256 plus 254, i.e. -2.
            shtTableNo = (Int16)(pData[42] << 8);
            shtTableNo += pData[43];
            ushGADataCount = (UInt16)(pData[44] << 8);
            ushGADataCount += pData[45];
            ushGASewCount = (UInt16)(pData[46] << 8);
            ushGASewCount += pData[47];
            ushGAMaxPitch = (UInt16)(pData[48] << 8);
            ushGAMaxPitch += pData[49];
            shtPfRevise = (Int16)(pData[50] << 8);
            shtPfRevise += pData[51];
            shtXPlusMax = (Int16)(pData[52] << 8);
            shtXPlusMax += pData[53];
            shtXMinusMax = (Int16)(pData[54] << 8);
            shtXMinusMax += pData[55];
            shtYPlusMax = (Int16)(pData[56] << 8);
            shtYPlusMax += pData[57];
            shtYMinusMax = (Int16)(pData[58] << 8);
            shtYMinusMax += pData[59];

            // The last four bytes are copied raw into bytVersion.
            bytVersion[0] = pData[60];
            bytVersion[1] = pData[61];
            bytVersion[2] = pData[62];
            bytVersion[3] = pData[63];
        }
    }

    /// <summary>
    /// GAデータ
    /// </summary>
    public struct GAData
    {
        /// <summary>
        /// コントロールデータ
        /// </summary>
        public byte Control;
        /// <summary>
        /// 中間またはエンドのＺ座標
        /// </summary>
        public byte ZPos;
        /// <summary>
        /// このコントロールデータあとのＸ座標(単位はﾐﾘ)
        /// </summary>
        public Int16 XPos;
        /// <summary>
        /// このコントロールデータあとのＹ座標(単位はﾐﾘ)
        /// </summary>
        public Int16 YPos;

        /// <summary>
        /// バイト配列から構造体への変換
        /// </summary>
        /// <param name="pData"></param>
        public static GAData[] FromByteArray(byte[] pData)
        {
            // The record count uses integer division by GA_DATA_SIZE, so trailing bytes that do
            // not fill a whole record are ignored and a shorter array gives an empty result; a
            // null array throws on Length.
            GAData[] stcRet = new GAData[pData.Length / Gardatia32.GA_DATA_SIZE];

            // iIndex walks the input continuously across records, and each pass below consumes six
            // bytes in order.
            int iIndex = 0;
            for (int i = 0; i < (pData.Length / Gardatia32.GA_DATA_SIZE); i++)
            {
                stcRet[i].Control = pData[iIndex++];
                stcRet[i].ZPos = pData[iIndex++];
                // C# evaluates operands left to right, so the first increment reads the high byte:
                // 0x01, 0xF4 gives 500 and 0xFF, 0x38 gives (short)0xFF38 = -200.
                stcRet[i].XPos = (short)((pData[iIndex++] << 8) + pData[iIndex++]);
                stcRet[i].YPos = (short)((pData[iIndex++] << 8) + pData[iIndex++]);
            }

            return stcRet;
        }
    }

    /// <summary>
    /// １ブロック分のシーケンスデータ
    /// </summary>
    public struct GData
    {
        /// <summary>
        /// データ0
        /// </summary>
        public byte Command0;
        /// <summary>
        /// データ1
        /// </summary>
        public byte Command1;
        /// <summary>
        /// データ2
        /// </summary>
        public byte Command2;
        /// <summary>
        /// データ3
        /// </summary>
        public byte Command3;
        /// <summary>
        /// データ4
        /// </summary>
        public byte Command4;
        /// <summary>
        /// データ5
        /// </summary>
        public byte Command5;
        /// <summary>
        /// データ6
        /// </summary>
        public byte Command6;
        /// <summary>
        /// データ7
        /// </summary>
        public byte Command7;

        /// <summary>
        /// Two records are equal only when all eight command bytes match; the flag is cleared on
        /// any mismatch.
        /// </summary>
        public override bool Equals(object obj)
        {
            bool bRet = true;
            GData data = (GData)obj;

            if (Command0 != data.Command0) bRet = false;
            if (Command1 != data.Command1) bRet = false;
            if (Command2 != data.Command2) bRet = false;
            if (Command3 != data.Command3) bRet = false;
            if (Command4 != data.Command4) bRet = false;
            if (Command5 != data.Command5) bRet = false;
            if (Command6 != data.Command6) bRet = false;
            if (Command7 != data.Command7) bRet = false;

            return bRet;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Byte配列を構造体へ変換
        /// </summary>
        /// <param name="pData"></param>
        public static GData[] FromByteArray(byte[] pData)
        {
            //領域作成
            GData[] stcRet = new GData[pData.Length / Gardatia32.G_DATA_SIZE];

            //データ取り込み
            int iIndex = 0;
            // Each record is eight bytes; the first two always go to Command0 and Command1, and
            // their values decide where the next six bytes are placed.
            for (int i = 0; i < (pData.Length / Gardatia32.G_DATA_SIZE); i++)
            {
                stcRet[i].Command0 = pData[iIndex++];
                stcRet[i].Command1 = pData[iIndex++];

                // For code 0x0120, file bytes 2 and 3 are swapped into Command3 and Command2, so
                // Speed returns the fourth byte of the record and Pitch the third, while bytes 4
                // to 7 go in order.
                if (stcRet[i].Command0 == 0x01 && stcRet[i].Command1 == 0x20)    //テーブル番号編集
                {
                    stcRet[i].Command3 = pData[iIndex++];
                    stcRet[i].Command2 = pData[iIndex++];
                    stcRet[i].Command4 = pData[iIndex++];
                    stcRet[i].Command5 = pData[iIndex++];
                    stcRet[i].Command6 = pData[iIndex++];
                    stcRet[i].Command7 = pData[iIndex++];
                }
                else if (stcRet[i].Command0 == 0x01 && (stcRet[i].Command1 == 0x1C ||
                    stcRet[i].Command1 == 0x19))
                {
                    // For codes 0x011C and 0x0119, bytes 2 to 5 go in order and only the last pair
                    // is swapped, so YValue reads file bytes 6 and 7 as big-endian while XValue
                    // reads bytes 4 and 5 as little-endian.
                    stcRet[i].Command2 = pData[iIndex++];
                    stcRet[i].Command3 = pData[iIndex++];
                    stcRet[i].Command4 = pData[iIndex++];
                    stcRet[i].Command5 = pData[iIndex++];
                    stcRet[i].Command7 = pData[iIndex++];
                    stcRet[i].Command6 = pData[iIndex++];
                }
                else
                {
                    // Every other code swaps both the 4–5 and the 6–7 pairs, so XValue and YValue
                    // each rebuild a big-endian file value: file bytes 0x00, 0x64 at positions 4–5
                    // land as Command5 = 0x00 and Command4 = 0x64, and XValue reads 100.
                    stcRet[i].Command2 = pData[iIndex++];
                    stcRet[i].Command3 = pData[iIndex++];
                    stcRet[i].Command5 = pData[iIndex++];
                    stcRet[i].Command4 = pData[iIndex++];
                    stcRet[i].Command7 = pData[iIndex++];
                    stcRet[i].Command6 = pData[iIndex++];
                }
            }

            return stcRet;
        }

        /// <summary>
        /// コードの取得
        /// </summary>
        public UInt16 Code
        {
            get
            {
                // Command0 is the high byte, so bytes 0x01, 0x20 give code 0x0120; the setter
                // splits a code back the same way.
                return (UInt16)((Command0 << 8) + Command1);
            }
            set
            {
                Command0 = (byte)((value >> 8) & 0xFF);
                Command1 = (byte)(value & 0xFF);
            }
        }

        /// <summary>
        /// 速度の取得
        /// </summary>
        public byte Speed
        {
            //0xffは規程値
            get
            {
                // Speed is the raw Command2 byte, whichever file position FromByteArray placed
                // there for this record's code.
                return Command2;
            }
            set
            {
                Command2 = value;
            }
        }

        /// <summary>
        /// ピッチの取得
        /// </summary>
        public byte Pitch
        {
            //0xffは規程値
            get
            {
                return Command3;
            }
            set
            {
                Command3 = value;
            }
        }

        /// <summary>
        /// コードX値の取得
        /// </summary>
        public Int16 XValue
        {
            get
            {
                // Command5 is the high byte and the sum is cast to Int16, so 0xFF, 0x9C gives
                // -100.
                return (Int16)((Command5 << 8) + Command4);
            }
            set
            {
                // Shifting a negative Int16 right keeps its sign bits and the mask keeps one byte,
                // so -100 stores 0xFF and 0x9C and reads back unchanged.
                Command5 = (byte)((value >> 8) & 0xFF);
                Command4 = (byte)(value & 0xFF);
            }
        }

        /// <summary>
        /// コードY値の取得
        /// </summary>
        public Int16 YValue
        {
            get
            {
                // YValue uses the same layout, with Command7 as the high byte and Command6 as the
                // low byte.
                return (Int16)((Command7 << 8) + Command6);
            }
            set
            {
                Command7 = (byte)((value >> 8) & 0xFF);
                Command6 = (byte)(value & 0xFF);
            }
        }
    }

    public struct TaiouData
    {
        public byte Command0;
        public byte Command1;

        public static TaiouData[] FromByteArray(byte[] pData)
        {
            // Each two-byte record puts its first byte into Command1 and its second into Command0;
            // an odd trailing byte is dropped by the integer division, and a null array throws.
            TaiouData[] stcRet = new TaiouData[pData.Length / Gardatia32.TAIOU_DATA_SIZE];

            int iIndex = 0;
            for (int i = 0; i < (pData.Length / Gardatia32.TAIOU_DATA_SIZE); i++)
            {
                stcRet[i].Command1 = pData[iIndex++];
                stcRet[i].Command0 = pData[iIndex++];
            }

            return stcRet;
        }

        public UInt16 FullValue
        {
            get
            {
                // Because Command1 holds the first file byte, this rebuilds the value big-endian:
                // bytes 0xC1, 0x23 give 0xC123.
                return (UInt16)((Command1 << 8) | Command0);
            }
        }

        public UInt16 Value
        {
            get
            {
                UInt16 Value = (UInt16)((Command1 << 8) | Command0);
                // The mask clears the top two bits (0x4000 + 0x8000 = 0xC000) and keeps the low
                // 14, so 0xC123 becomes 0x0123.
                Value = (UInt16)(Value & (~(0x4000 + 0x8000)));
                return Value;
            }
        }
    }

    /// <summary>
    /// パラメータ用構造体
    /// </summary>
    public struct GPara
    {
        /// <summary>
        /// CD
        /// </summary>
        public byte mincd;
        /// <summary>
        /// 目共通
        /// </summary>
        public byte minme;
        /// <summary>
        /// 入目サイズ
        /// </summary>
        public byte mmecs;
        /// <summary>
        /// とじお系
        /// </summary>
        public byte mtjof;
        /// <summary>
        /// 目流し化
        /// </summary>
        public byte mtunagi;
        /// <summary>
        /// 単標ジグザグ
        /// </summary>
        public byte mzgzg;
        /// <summary>
        /// 特殊とじ
        /// </summary>
        public byte mttom;
        /// <summary>
        /// 初期値バックテン補正
        /// </summary>
        public short mstln;
        /// <summary>
        /// 縫い始めテンション
        /// </summary>
        public short mswsp;
        /// <summary>
        /// GardatiaX座標
        /// </summary>
        public short mlstx;
        /// <summary>
        /// GardatiaY座標
        /// </summary>
        public short mlsty;
        /// <summary>
        /// ジグザグ幅
        /// </summary>
        public short mzgic;
        /// <summary>
        /// ジグザグＩＣ
        /// </summary>
        public short mzgwd;
        /// <summary>
        /// ジグザグバックテン
        /// </summary>
        public short mzgpt;
        /// <summary>
        /// とじり補正
        /// </summary>
        public short mtjrl;
        /// <summary>
        /// 段差ノ補正
        /// </summary>
        public short mdstn;
        /// <summary>
        /// コーナー級密補正
        /// </summary>
        public short mcont;
        /// <summary>
        /// スタートテンション
        /// </summary>
        public short mstom;
        /// <summary>
        /// エンドとじテンション
        /// </summary>
        public short metom;
        /// <summary>
        /// ループとじテンション
        /// </summary>
        public short mktom;
        /// <summary>
        /// スタートＳＴＩ
        /// </summary>
        public short mssti;
        /// <summary>
        /// エンドとじＳＴＩ
        /// </summary>
        public short mesti;
        /// <summary>
        /// ループとじＳＴＩ
        /// </summary>
        public short mksti;
        /// <summary>
        /// パラメータに使用したＧデータ
        /// </summary>
        public GData jyknGData;

        /// <summary>
        /// パラメータ生成
        /// </summary>
        /// <param name="windt"></param>
        public static GPara MakeParameter(GData windt)
        {
            // Wmode starts at 1 and only the second-mode and bit-0x80 branches change it, so a
            // record whose Command0 is neither 1 nor has bit 0x80 set gets no handler but still
            // receives the 0x20 flag on mincd.
            byte Wmode = 1;
            GData jyknGData;
            GPara mPara = new GPara();

            jyknGData = windt;
            // The source record is kept in every result, whichever branch runs.
            mPara.jyknGData = windt;    //入力データをクラス変数に格納

            if (jyknGData.Command0 == 1)
            {
                // The top three bits of Command1 must be 001 for first mode, and the low five bits
                // then pick the handler: codes 0x0120, 0x0124–0x0126 and 0x012A are handled, and
                // any other first-mode code leaves the fields at their defaults.
                if ((jyknGData.Command1 & 0xE0) == 0x20)      //第１モードＣＤ有り出力
                {
                    Wmode = 1;
                    switch (jyknGData.Command1 & 0x1F)
                    {
                        case 0x0:   //ＢＤ／ＷＫ編み開始
                            mPara = pbwkh1gt(mPara, jyknGData);
                            break;
                        case 0x4:   //通常とじ
                        case 0x5:   //エンドとじ
                        case 0x6:   //ループとじ
                            mPara = pbwktmgt(mPara, jyknGData);
                            break;
                        case 0xA:   //ピストル中間コード編み
                            mPara = pgp_nakagt(mPara, jyknGData);
                            break;
                        case 0x1:   //編み終端開始コード
                        case 0x2:   //編み終端
                        case 0x3:   //型位置修正（終端形式）
                        default:
                            break;
                    }
                }
                else                                //第２モードＣＤ有り出力
                {
                    // Any other Command1 paired with Command0 equal to 1 is treated as second mode
                    // with code output.
                    Wmode = 2;
                    mPara = pbwkcdgt(mPara, jyknGData);
                }
            }
            else
            {
                // windt and jyknGData hold the same value here; a record whose Command0 has bit
                // 0x80 set takes the second mode without code output.
                if ((windt.Command0 & 0x80) == 0x80)
                {
                    Wmode = 0;
                    mPara = pbwkidgt(mPara, jyknGData);
                }
            }

            // The flag is ORed in after the handler, so handlers can compare the bare code: 0x0125
            // gives mincd 5 inside pbwktmgt and 0x25 here, and 0x0120 gives 0x20.
            if (Wmode == 1)                           //拡張（ＣＵＳＴＯＭのみ）
            {
                mPara.mincd = (byte)(mPara.mincd | 0x20);
            }

            return mPara;
        }
        /// <summary>
        /// ＢＤ／ＷＫ編み開始（ＣＤ有り）
        /// </summary>
        /// <param name="pPara"></param>
        /// <param name="jyknGData"></param>
        private static GPara pbwkh1gt(GPara pPara, GData jyknGData)
        {
            // The five mode fields are cleared and Command2 to Command6 are widened into 16-bit
            // fields, so each gets a value from 0 to 255; Command7 is not used.
            pPara.mincd = 0;
            pPara.minme = 0;
            pPara.mzgzg = 0;
            pPara.mtjof = 0; ;
            pPara.mmecs = 0;
            pPara.mdstn = jyknGData.Command2;
            pPara.mcont = jyknGData.Command3;
            pPara.mzgic = jyknGData.Command4;
            pPara.mzgwd = jyknGData.Command5;
            pPara.mzgpt = jyknGData.Command6;

            return pPara;
        }
        /// <summary>
        /// とじ糸端
        /// </summary>
        /// <param name="pPara"></param>
        /// <param name="jyknGData"></param>
        private static GPara pbwktmgt(GPara pPara, GData jyknGData)
        {
            pPara.minme = 0;
            pPara.mzgzg = 0;
            pPara.mtjof = 0;
            pPara.mmecs = 0;

            // mincd holds the bare code 4, 5 or 6 here; MakeParameter adds bit 0x20 after this
            // returns.
            pPara.mincd = (byte)(jyknGData.Command1 & 0x1F);

            // All six tension and STI fields are zeroed first, so only the pair for this kind of
            // finish carries record data.
            pPara.mstom = 0;
            pPara.mssti = 0;
            pPara.metom = 0;
            pPara.mesti = 0;
            pPara.mktom = 0;
            pPara.mksti = 0;

            if (pPara.mincd == 0x04)       /*スタートとじ*/
            {
                pPara.mstom = jyknGData.Command2;
                pPara.mssti = jyknGData.Command3;
            }
            else if (pPara.mincd == 0x05)  /*エンドとじ*/
            {
                pPara.metom = jyknGData.Command2;
                pPara.mesti = jyknGData.Command3;
            }
            else if (pPara.mincd == 0x06)  /*ループとじ*/
            {
                // For the loop kind, Command3 goes into mesti as well as mksti, so both end and
                // loop records fill mesti.
                pPara.mktom = jyknGData.Command2;
                pPara.mksti = jyknGData.Command3;
                pPara.mesti = jyknGData.Command3;
            }

            return pPara;
        }

        private static GPara pgp_nakagt(GPara pPara, GData jyknGData)
        {
            // Only the code and the cleared mode fields are set; none of the record's data bytes
            // are read.
            pPara.mincd = 0x0A;
            pPara.minme = 0;
            pPara.mzgzg = 0;
            pPara.mtjof = 0;
            pPara.mmecs = 0;

            return pPara;
        }

        /// <summary>
        /// 第２編みモード（第２モードＣＤ出力）
        /// </summary>
        /// <param name="pPara"></param>
        /// <param name="jyknGData"></param>
        private static GPara pbwkcdgt(GPara pPara, GData jyknGData)
        {
            // The code keeps all five low bits of Command1, and MakeParameter does not add 0x20 in
            // this mode.
            pPara.mincd = (byte)(jyknGData.Command1 & 0x1F);
            pPara.minme = 0;
            pPara.mzgzg = 0;
            pPara.mtjof = 0;
            pPara.mmecs = 0;

            // Here Command3 and Command5 are the high bytes, e.g. Command2 = 0x10 with Command3 =
            // 0x00 gives mlstx 16; this pairing differs from XValue, which puts Command5 over
            // Command4.
            pPara.mlstx = (Int16)((jyknGData.Command3 << 8) + jyknGData.Command2);
            pPara.mlsty = (Int16)((jyknGData.Command5 << 8) + jyknGData.Command4);

            return pPara;
        }

        /// <summary>
        /// 第２編みモード（第２モードＣＤ不出力）
        /// </summary>
        /// <param name="pPara"></param>
        /// <param name="jyknGData"></param>
        private static GPara pbwkidgt(GPara pPara, GData jyknGData)
        {
            // The flag fields are taken from the bits of Command0 and Command1 first, and the
            // value fields set after this do not overlap them.
            pPara = pbwkicdg(pPara, jyknGData);

            pPara.mswsp = jyknGData.Command2;
            pPara.mstln = jyknGData.Command3;
            // These byte pairs match GData.XValue and YValue, so mlstx and mlsty equal those
            // properties for the same record.
            pPara.mlstx = (Int16)((jyknGData.Command5 << 8) + jyknGData.Command4);
            pPara.mlsty = (Int16)((jyknGData.Command7 << 8) + jyknGData.Command6);

            return pPara;
        }
        /// <summary>
        /// 第２編みモード（第１モードＣＤ出力用）
        /// </summary>
        /// <param name="pPara"></param>
        /// <param name="jyknGData"></param>
        private static GPara pbwkicdg(GPara pPara, GData jyknGData)
        {
            // Bit 0x40 of Command0 becomes the whole of mincd, either 0x40 or 0; with Wmode 0,
            // MakeParameter adds no 0x20.
            if (0x40 == (byte)(jyknGData.Command0 & 0x40))
            {
                pPara.mincd = 0x40;
            }
            else
            {
                pPara.mincd = 0;
            }

            // Masked bits stay in place without shifting, e.g. Command0 = 0xC6 gives mincd 0x40,
            // minme 0x04 and mzgzg 0x02; this is the only handler that sets mtunagi, which stays 0
            // on every other path.
            pPara.minme = (Byte)(jyknGData.Command0 & 0x3C);
            pPara.mzgzg = (Byte)(jyknGData.Command0 & 0x02);
            pPara.mtunagi = (byte)(jyknGData.Command1 & 0x80);
            pPara.mtjof = (Byte)(jyknGData.Command1 & 0x78);
            pPara.mmecs = (Byte)(jyknGData.Command1 & 0x07);

            return pPara;
        }
    }
}
