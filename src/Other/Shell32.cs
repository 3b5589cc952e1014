using System;
using System.Runtime.InteropServices;

namespace TELRAVIO.Other {
	/// <summary>
	/// shell32.dll
	/// </summary>
	public static class Shell32 {
		/// <summary>
		/// SHFileOperationの操作
		/// </summary>
		public enum FOFunc : uint {
			/// <summary>
			/// Values and underlying types follow the Win32 SHFileOperation definitions: wFunc is a
			/// UINT and fFlags is a WORD.
			/// </summary>
			FO_DELETE = 3,
		}

		/// <summary>
		/// SHFileOperationのフラグ
		/// </summary>
		[Flags]
		public enum FOFlags : ushort {
			FOF_ALLOWUNDO = 0x40,
		}

		/// <summary>
		/// SHFileOperationの引数
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		public struct SHFILEOPSTRUCT {
			public IntPtr hwnd;
			public FOFunc wFunc;
			public string pFrom;
			public string pTo;
			public FOFlags fFlags;
			/// <summary>
			/// Marshalled as a 4-byte Win32 BOOL, not a 1-byte bool.
			/// </summary>
			[MarshalAs(UnmanagedType.Bool)]
			public bool fAnyOperationsAborted;
			public IntPtr hNameMappings;
			public string lpszProgressTitle;
		}

		[DllImport("shell32.dll", CharSet = CharSet.Unicode)]
		public static extern int SHFileOperation(ref SHFILEOPSTRUCT lpFileOp);

		[DllImport("shell32.dll", CharSet = CharSet.Unicode)]
		public static extern bool SHObjectProperties(IntPtr hwnd, uint shopObjectType, string pszObjectName, string pszPropertyPage);
	}
}
