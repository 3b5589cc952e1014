using System.Drawing;
using System.Drawing.Imaging;

namespace TELRAVIO.Data {
	/// <summary>
	/// 描画用ビットマップ
	/// </summary>
	public static class DxfBitmap {
		/// <summary>
		/// 指定サイズの32bpp ARGBビットマップを作成します
		/// </summary>
		/// <param name="pWidth">幅</param>
		/// <param name="pHeight">高さ</param>
		/// <returns>ビットマップ</returns>
		public static Bitmap GetBitmap(float pWidth, float pHeight) {
			// Casting truncates, so 99.9 by 50.5 gives a 99 by 50 bitmap.
			return new Bitmap((int)pWidth, (int)pHeight, PixelFormat.Format32bppArgb);
		}
	}
}
