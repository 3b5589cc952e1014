/// <summary>
/// Values are fixed numbers. A member without an initializer takes the previous value plus one.
/// </summary>
public enum GARDATIATecMessage
{
	MSG_TEC_ETC = 51, // 他機種データ読込
	MSG_TEC_OVR = 55, // 上蓋
	/// <summary>
	/// Inserting a member here renumbers every implicit value after it. This runs from 56 up to
	/// MSG_TEC_ICHMHPMTEC, which is 92.
	/// </summary>
	MSG_TEC_OVER, // 有効刺繍領域オーバー
	MSG_TEC_LMT, // 縫製エリアオーバー
	MSG_TEC_SMALL, // 縫製エリアが小さい
	MSG_TEC_LONG, // 縫製エリアオーバー
	MSG_TEC_2PSS, // ２本針ｷﾙﾄ
	MSG_TEC_SAVE, // 保存しました
	MSG_TEC_FDLONG, // 繰り越し文字が長すぎます。
	MSG_TEC_SKPJG, // ジャンプを修正する必要があります。
	MSG_TEC_SPLOV, // 文字が多すぎて複数ブロックへ分割できません
	MSG_TEC_HOME2, // ４つ以上のブロック間ジャンプ
	MSG_TEC_DTTYPE, // データタイプがコメントと合っていない
	MSG_TEC_SPLDAT, // 分割したデータから読めません。
	MSG_TEC_IMGMAK, // プリント画像を作成します
	MSG_TEC_2HPHOME, // ２本針ﾎｰﾑ
	MSG_TEC_SPLIN, // 分割ブロック文字入力を起動
	MSG_TEC_NDLCLR, // 針色変更情報
	MSG_TEC_INTRIM, // 短ステッチ削除
	MSG_TEC_SAMECD, // IDO→、FED↓の削除
	MSG_TEC_IN2HP, // 2本針ｅｎｄｽﾋﾟ
	MSG_TEC_INEND, // END_end
	MSG_TEC_ARCCRC, // 円弧⇔円変換縫製位置ズレチェック
	MSG_TEC_KASANE, // 重ね縫い検出
	MSG_TEC_HOMESAVE, // ﾊﾎﾟﾎｰﾑ←clear or end
	MSG_TEC_HOMESAVE2, // ﾎﾟﾎﾎｰﾑ捨て針
	MSG_TEC_READLONG, // 目縫座標でファイルが長すぎます
	MSG_TEC_2HPHMTJ, // ２本針防止シミュレーション
	MSG_TEC_ETC2, // 他のデータのタイプ
	MSG_TEC_DSTPTRIM1, // ①端末処理ｷｭｰﾛｸ怪しい
	MSG_TEC_DSTPTRIM2, // ②端末処理ｷｭｰﾛｸ怪しい
	MSG_TEC_ICHOMETJ, // 行モード時ﾎｰﾑｼﾐｭﾚｰｼｮﾝ
	MSG_TEC_ICHOMETEC, // 行モード時ﾎｰﾑ位置登録
	MSG_TEC_ENZGZG, // 円弧ｼﾞｸﾞｻﾞｸﾞ
	MSG_TEC_TENERR, // 点数不足
	MSG_TEC_BDTERR, // ベタデータ怪しい
	MSG_TEC_ARCROF, // 円弧⇔円変換縫製縮小率
	MSG_TEC_ICHMHPMTJ, // 行モード時２本針防止ｼﾐｭﾚｰｼｮﾝ
	MSG_TEC_ICHMHPMTEC,  // 行モード時２本針防止登録
	/// <summary>
	/// The explicit 108 leaves a gap after 92, so 93-107 have no member here.
	/// </summary>
	MSG_TEC_SPLFLD_OVER = 108, // 繰越文字による文字数オーバー
	MSG_STITCH_OVER = 232, // ステッチ上限超過
	MSG_DXF_PITCH_OVER = 300 // 針落ち回数オーバー
}
