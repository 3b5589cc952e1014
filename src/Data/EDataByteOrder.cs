using System;

namespace TELRAVIO.Data
{
    /// <summary>
    ///　ビッグエンディアン変換クラス(BIGをBIGに変換させる)
    /// </summary>
    public class EDataByteOrder
    {
        #region 公開メソッド
        /// <summary>
        ///　ビッグエンディアンをビッグエンディアンに変換(short)
        /// </summary>
        /// <param name="pBuf">32Byte変換を行うビッグエンディアンの戻り値で取得したByte配列</param>
        /// <returns>ビッグエンディアン変換後の値</returns>
        public static short BigToBigSht(byte[] pBuf)
        {
            short bRet = 0;                             // 戻り値
            // No swap, so pBuf is left unchanged and is read in host byte order. On a
            // little-endian host, 0x01 0x02 reads as 0x0201 = 513.
            bRet = BitConverter.ToInt16(pBuf, 0);       // short型で取得
            return bRet;
        }

        /// <summary>
        ///　ビッグエンディアンをビッグエンディアンに変換(unsigned short)
        /// </summary>
        /// <param name="pBuf">32Byte変換を行うビッグエンディアンの戻り値で取得したByte配列</param>
        /// <returns>ビッグエンディアン変換後の値</returns>
        public static ushort BigToBigUSht(byte[] pBuf)
        {
            ushort bRet = 0;                            // 戻り値
            bRet = BitConverter.ToUInt16(pBuf, 0);      // ushort型で取得
            return bRet;
        }

        /// <summary>
        ///　ビッグエンディアンをビッグエンディアンに変換(int)
        /// </summary>
        /// <param name="pBuf">32Byte変換を行うビッグエンディアンの戻り値で取得したByte配列</param>
        /// <returns>ビッグエンディアン変換後の値</returns>
        public static int BigToBigInt(byte[] pBuf)
        {
            int bRet = 0;                           // 戻り値
            // Reads bytes 0-3 as they are, throws if pBuf holds fewer than 4 bytes, and ignores
            // any bytes after them.
            bRet = BitConverter.ToInt32(pBuf, 0);   // int型で取得
            return bRet;
        }

        /// <summary>
        ///　ビッグエンディアンをビッグエンディアンに変換(uint)
        /// </summary>
        /// <param name="pBuf">32Byte変換を行うビッグエンディアンの戻り値で取得したByte配列</param>
        /// <returns>ビッグエンディアン変換後の値</returns>
        public static uint BigToBigUInt(byte[] pBuf)
        {
            uint bRet = 0;                          // 戻り値
            bRet = BitConverter.ToUInt32(pBuf, 0);  // Uint型で取得
            return bRet;
        }
        #endregion
    }
}
