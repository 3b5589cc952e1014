using System;

namespace TELRAVIO.Data
{
    /// <summary>
    ///　ビッグエンディアン変換クラス
    /// </summary>
    public class ByteOrder
    {
        #region 公開メソッド
        /// <summary>
        ///　リトルエンディアンをビッグエンディアンに変換(short)
        /// </summary>
        /// <param name="pBuf">32Byte変換を行うリトルエンディアンの戻り値で取得したByte配列</param>
        /// <returns>ビッグエンディアン変換後の値</returns>
        public static short LittleToBigSht(byte[] pBuf)
        {
            short bRet = 0;                             // 戻り値
            // Reverses the caller's array in place, so pBuf comes back changed and a second call
            // on the same buffer undoes the swap. Only bytes 0-1 are swapped, and fewer than 2
            // bytes throws.
            Array.Reverse(pBuf, 0, 2);                  // byte配列を反転
            // BitConverter reads in host byte order. On a little-endian host, 0x01 0x02 is
            // reversed to 0x02 0x01 and reads as 0x0102 = 258.
            bRet = BitConverter.ToInt16(pBuf,0 );       // short型で取得
            return bRet;
        }

        /// <summary>
        ///　リトルエンディアンをビッグエンディアンに変換(unsigned short)
        /// </summary>
        /// <param name="pBuf">32Byte変換を行うリトルエンディアンの戻り値で取得したByte配列</param>
        /// <returns>ビッグエンディアン変換後の値</returns>
        public static ushort LittleToBigUSht(byte[] pBuf)
        {
            ushort bRet = 0;                            // 戻り値
            Array.Reverse(pBuf, 0, 2);                  // byte配列を反転
            bRet = BitConverter.ToUInt16(pBuf, 0);      // ushort型で取得
            return bRet;
        }

        /// <summary>
        ///　リトルエンディアンをビッグエンディアンに変換(int)
        /// </summary>
        /// <param name="pBuf">32Byte変換を行うリトルエンディアンの戻り値で取得したByte配列</param>
        /// <returns>ビッグエンディアン変換後の値</returns>
        public static int LittleToBigInt(byte[] pBuf)
        {
            int bRet = 0;                           // 戻り値
            // Same in-place swap over bytes 0-3, so pBuf needs at least 4 bytes.
            Array.Reverse(pBuf, 0, 4);              // byte配列を反転
            bRet = BitConverter.ToInt32(pBuf, 0);   // int型で取得
            return bRet;
        }

        /// <summary>
        ///　リトルエンディアンをビッグエンディアンに変換(uint)
        /// </summary>
        /// <param name="pBuf">32Byte変換を行うリトルエンディアンの戻り値で取得したByte配列</param>
        /// <returns>ビッグエンディアン変換後の値</returns>
        public static uint LittleToBigUInt(byte[] pBuf)
        {
            uint bRet = 0;                          // 戻り値
            Array.Reverse(pBuf, 0, 4);              // Byte配列を反転
            bRet = BitConverter.ToUInt32(pBuf, 0);  // Uint型で取得
            return bRet;
        }
        #endregion
    }
}
