/*
 * Carries 39 short fields that the DLL imports receive by ref, so one block both feeds settings in
 * and receives results. Without an explicit StructLayout, C# still lays a struct out sequentially,
 * so the field order here must match what the DLL expects. Adding, removing or reordering a field
 * shifts every later offset.
 */
using System.Runtime.CompilerServices;

namespace TELRAVIO.GARDATIA
{
    /*******************************
     * DLL受け渡し情報構造体        *
     * *****************************/
    public struct StrDll
    {
        /// <summary>
        /// At two bytes per short, the block spans 78 bytes, with this field at offset 0.
        /// </summary>
        public short TECADD;
        public short B_DATA_CNT;
        public short gamdfedext;
        public short gabmodfy;
        public short gthpoint;
        public short gtpoinno;
        public short gasetcnt;
        public short ganwstch;
        public short gasetcde;
        public short gabdtcde;
        public short gtextcod;
        public short gtextpar;
        public short gazigwdt;
        public short gazigich;
        public short gaf_stch;
        public short gae_stch;
        public short gahenkan;
        public short gagncnt;
        public short gaprivct;
        public short gapardis;
        public short gadirec;
        public short gaangle;
        public short gascalex;
        public short gascaley;
        public short gaenxmov;
        public short gaenymov;
        public short gasrt_bt;
        public short gaend_bt;
        public short garep_bt;
        public short gasbt_tp;
        public short gaebt_tp;
        public short garbt_tp;
        public short ga_A_CNT;
        public short ga_2BYTE_CNT;
        public short gazdata;
        public short gs_maeusr;
        public short gs_kugiri;
        public short gs_speed;
        public short gs_code;
    }
}
