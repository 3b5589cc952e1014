/************************************
 * 名称：StEDataHead構造体（バトン用ｽﾃﾗﾃﾞｰﾀﾍｯﾀﾞ）
 * 概要：２連バトン用(EsaDataEdit.cpp、defoutv.hで使用)
 * ***********************************/
public struct stEDataHead
{
	/// <summary>
	/// The offset comments give the byte position of each field in the header data. This
	/// declaration itself does not fix those positions.
	/// </summary>
	public ushort ushPatNo;       //刺繍ｷﾘﾄｴﾞｰﾀ番号
	public ushort ushAki2;        //未使用
	public ushort ushBSize;       //バッファサイズ（ステラバッファ）(+0x04)
	public sbyte sbyFlag1;        //フラグ
	public sbyte none7;           //未使用(+0x07)
	public uint uinADataSize;     //Aデータサイズ
	public ushort ushGentenX;     //原点座標Ｘ(毎回ｾｯﾄが要る)(+0x0C)
	public ushort ushGentenY;     //原点座標Ｙ
	public ushort ushDownCount;   //下軸回数
	/// <summary>
	/// By its comment this field carries the out-of-area stitch flag, with 0 for none and 1 for
	/// present.
	/// </summary>
	public ushort ushAki18;       //領域外ステッチ使用フラグ(0:なし　1:あり)
	public ushort ushUPCount;     //上軸回数(+0x14)
	public ushort ushAki22;       //未使用
	public ushort ushRateX;       //縮小率Ｘ
	public ushort ushAki26;       //未使用(+0x1A)
	public ushort ushRateY;       //縮小率Ｙ
	public ushort ushAki30;       //未使用
	/// <summary>
	/// The offsets give the file name 8 bytes, from +0x20 to +0x28. The array length is not fixed
	/// by this declaration.
	/// </summary>
	public byte[] bytFileName;    //ファイル名         （+0x20）
	public ushort ushAki40;       //未使用             (+0x28)
	public ushort ushAki42;       //未使用             (+0x2A)
	public ushort ushAki44;       //未使用             (+0x2C)
	public short shtTableNo;      //テーブル番号       (+0x2E)
	public ushort ushAki48;       //未使用             (+0x30)
	public short shtPocket;       //使用するポケット番号     (+0x32)
	public ushort ushAki52;       //未使用             (+0x34)
	public ushort ushAki54;       //未使用             (+0x36)
	public ushort ushAki56;       //未使用             (+0x38)
	public ushort ushAki58;       //未使用             (+0x3A)
	public byte[] bytVersion;     //バージョン番号     （+0x3c）
};
