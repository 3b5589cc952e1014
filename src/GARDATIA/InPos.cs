/*
 * Holds the X and Y start/end needle-swing pair passed by ref to the DLL, and its sequential
 * layout puts PosX before PosY in memory.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;


namespace TELRAVIO.GARDATIA
{
    /*******************************
     * 始点終点の針振り情報構造体  *
     * *****************************/
	[StructLayout(LayoutKind.Sequential)]
    public struct InPos
    {
        public short PosX;					// X方向始終点針振り量
        public short PosY;					// Y方向始終点針振り量
    }
}
