using System;
using System.Runtime.InteropServices;

namespace TELRAVIO {
	/// <summary>
	/// Win32 API
	/// </summary>
	public static class Win32Api {
		private const int WM_SETREDRAW = 0x000B;

		[DllImport("user32.dll")]
		private static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

		/// <summary>
		/// 描画を停止します
		/// </summary>
		/// <param name="pHandle">ウィンドウハンドル</param>
		public static void StopDrawing(IntPtr pHandle) {
			SendMessage(pHandle, WM_SETREDRAW, IntPtr.Zero, IntPtr.Zero);
		}

		/// <summary>
		/// 描画を再開します
		/// </summary>
		/// <param name="pHandle">ウィンドウハンドル</param>
		public static void StartDrawing(IntPtr pHandle) {
			SendMessage(pHandle, WM_SETREDRAW, new IntPtr(1), IntPtr.Zero);
		}
	}
}
