/*
 * Turns a flat list of DXF group-code/value records into shape objects and then links shapes that
 * touch into numbered Block chains, one layer at a time. GetBlocks walks the records once; for
 * each entity in the ENTITIES section it calls a create method, which reads that entity's records
 * and moves the shared index on to the next group-0 record. INSERT records go through getBlock and
 * getBlock_sub, which look up the named block definition in the BLOCKS section and read its
 * entities with an offset and a layer override. These two methods recurse for nested inserts and
 * share the mNestingNum depth counter, and rotate applies the insert angle afterwards. Once every
 * shape is collected, the second phase removes shapes from the list as it links rounded end points
 * into chains.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;

using TELRAVIO.Data.Dxf;

namespace TELRAVIO.Data
{
    public class AnalysDXF
    {
        #region *** 定数 ***
        private const int LayerNumMax = 15;         //最大レイヤー数（０＋１４）
        private const int BlockNumMax = 250;        //最大ブロック数
        /// <summary>
        /// getBlock compares mNestingNum against this, so a top-level INSERT counts as depth 1 and
        /// a sixth nested level makes it return -1.
        /// </summary>
        private const int NestingMax = 5;           //ブロックネスト数
        private const float ArcRadiusMax = 1000.0f; //円弧の半径最大値
        private const float DistanceMax = 2000.0f;  //距離の最大値
        #endregion

        #region *** 変数 ***
        /// <summary>
        /// The record list passed to the constructor; GetBlocks reads all of it, and the block
        /// helpers search it again for each INSERT.
        /// </summary>
        private List<DxfData> mDxfData;
        /// <summary>
        /// Current INSERT depth. getBlock increments it on entry and decrements it when it returns
        /// normally, and GetBlocks sets it back to 0 before each run.
        /// </summary>
        private int mNestingNum;
        #endregion
        #region *** メンバ関数 ***
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="pData">DXFデータ</param>
        public AnalysDXF(List<DxfData> pData) { mDxfData = pData; }
        /// <summary>
        /// DXF図形データを解析してブロックリストを作成する
        /// </summary>
        /// <param name="pResolution">補完精度</param>
        /// <param name="pDigits">丸め端数</param>
        /// <param name="pBlocks">作成したブロックリストの格納先参照</param>
        /// <returns>0:正常終了 | 0以外:異常終了</returns>
        public int GetBlocks(int pResolution, int pDigits, ref List<Block> pBlocks)
        {
            // Shapes in the order they appear in the file, including shapes expanded from blocks.
            // The chaining phase removes each shape once it has been placed in a block.
            List<DxfBase> dxfSortData = new List<DxfBase>();   //解析した図形データ一時保存用
            List<Block> blocks = new List<Block>();         //作成したブロック格納用
            List<string> dxfLayers = null;  //図形データのレイヤー名リスト
            // Set back to 0 before each entity. Any nonzero code from getBlock makes the method
            // return at once, so the value is 0 if the loop finishes.
            int error = 0;
            // Becomes true at the group-2 record ENTITIES and stays true for the rest of the scan.
            // Records before that point, such as block definitions, are never read as entities
            // here.
            bool secStart = false;
            mNestingNum = 0;

            // The loop has no increment of its own. Each create method and getBlock move i through
            // the ref argument to the next group-0 record, and the other branches step i by one.
            for (int i = 0; i < mDxfData.Count; )
            {
                #region 図形を読み取る
                //ENTITIESセクションをチェック
                if (2 == mDxfData[i].Group && "ENTITIES" == mDxfData[i].Value)
                {
                    secStart = true;
                }

                // A group-0 record starts an entity, and its value names the entity type.
                if (secStart && 0 == mDxfData[i].Group)
                {
                    error = 0;
                    switch (mDxfData[i].Value)
                    {
                        //個々の図形チェック
                        case "POINT":
                            {// 点
                                // The (0,0) offset and the empty layer name keep the entity's own
                                // coordinates and its group-8 layer.
                                dxfSortData.Add(createDot(mDxfData, ref i, "", new DxfPoint(0, 0)));
                            }
                            break;
                        case "LINE":
                            {// 線分
                                // A null result with a nonzero error stops the whole analysis,
                                // while a null result with error 0 simply drops the entity.
                                Line line = createLine(mDxfData, ref i, "", new DxfPoint(0, 0), ref error);
                                if (null != line)
                                    dxfSortData.Add(line);
                                else if (0 != error) return error;
                            }
                            break;
                        case "ARC":
                        case "CIRCLE":
                            {// 円弧
                                // createArc returns null when the start and end angles are equal,
                                // so such an arc is skipped without an error. A CIRCLE has no
                                // angle records, so it keeps the defaults 0 and 360 and is kept.
                                Arc arc = createArc(mDxfData, ref i, "", new DxfPoint(0, 0), ref error);
                                if (null != arc)
                                    dxfSortData.Add(arc);
                                else if (0 != error) return error;
                            }
                            break;
                        case "ELLIPSE":
                            {// 楕円
                                dxfSortData.Add(createEllipse(mDxfData, ref i, "", new DxfPoint(0, 0)));
                            }
                            break;
                        case "LWPOLYLINE":
                            {// ポリライン
                                LWPolyline lwPolyline = createLwPolyline(mDxfData, ref i, "", new DxfPoint(0, 0), ref error);
                                if (null != lwPolyline)
                                    dxfSortData.Add(lwPolyline);
                                else if (0 != error) return error;
                            }
                            break;
                        case "SPLINE":
                            {// スプライン
                                // createSpline returns null for a spline with no knot values. That
                                // spline is left out without an error code, because no error
                                // argument is passed.
                                Spline spline = createSpline(mDxfData, ref i, "", new DxfPoint(0, 0), pResolution);
                                if (null != spline)
                                    dxfSortData.Add(spline);
                            }
                            break;
                        case "POLYLINE":
                            {// ポリライン（REGIONデータを含む）
                                Polyline polyline = createPolyline(mDxfData, ref i, "", new DxfPoint(0, 0), ref error);
                                if (null != polyline)
                                    dxfSortData.Add(polyline);
                                else if (0 != error) return error;
                            }
                            break;
                        case "INSERT":
                            {// ブロック展開
                                // The INSERT record's own layer. If it has one, every shape
                                // expanded from the block is given this layer.
                                string insertLayer = "";

                                // Scans only this INSERT's records, up to the next group-0 record;
                                // the last group-8 value found wins. If there is none, insertLayer
                                // stays empty and the shapes keep their own layers.
                                for (int j = i + 1; j < mDxfData.Count; j++)
                                {// レイヤー名を取得しておく
                                    if (8 == mDxfData[j].Group)
                                    {
                                        insertLayer = mDxfData[j].Value;
                                    }
                                    if (0 == mDxfData[j].Group)
                                    {
                                        break;
                                    }
                                }

                                List<DxfBase> blockData = new List<DxfBase>();

                                // getBlock moves i past this INSERT's records. It returns -1 when
                                // nesting goes past NestingMax or when the named block cannot be
                                // found.
                                error = getBlock(mDxfData, ref i, insertLayer, new DxfPoint(0, 0), 0, pResolution, ref blockData);
                                if (0 == error)
                                {
                                    dxfSortData.AddRange(blockData);
                                }
                                else
                                {
                                    return error;
                                }
                            }
                            break;
                        default:
                            {
                                // Unhandled entity types step one record. Their remaining records
                                // have nonzero groups, so the else branch steps past them.
                                i++;
                            }
                            break;
                    }
                }
                else
                {
                    i++;
                }
                #endregion
            }

            #region ブロックリストの作成
            {//レイヤー名を取得し配列化（最大LayerNumMax）
                // Layers are listed in the order they first appear. This order decides which
                // layer's shapes are chained first.
                dxfLayers = new List<string>();
                foreach (var tData in dxfSortData)
                {
                    if (!dxfLayers.Contains(tData.Layer))
                    {
                        dxfLayers.Add(tData.Layer);
                    }
                }

            }
            {// ブロックリストを作成
                bool endFlag = false;//終点の次にできる限りつながる始点を探す
                bool posFlag = false;//始点の次にできる限りつながる終点を探す
                bool jumpNext = true; // 逆でつながった場合、次はIsReversalをtrueで探し、無い場合はIsReversalをfalseで探す
                // start is the rounded start of the chain's first shape. end is the chain's
                // current loose end and moves as shapes are added.
                DxfPoint start = new DxfPoint();
                DxfPoint end = new DxfPoint();
                // The rounded start and end of the candidate shape being tested against the chain.
                DxfPoint nextStart = new DxfPoint();
                DxfPoint nextEnd = new DxfPoint();
                // Blocks are numbered from 1 in the order they are created.
                int blockNum = 1;

                // Each pass of this loop starts one new chain from a shape that is still unused.
                while (0 < dxfSortData.Count)
                {
                    // Find returns the first remaining shape on the head layer, which is the one
                    // that appeared earliest in the file.
                    DxfBase dxfSD = dxfSortData.Find(b => b.Layer == dxfLayers[0]);//先頭データを探す
                    if (null == dxfSD)
                    {
                        // When the head layer has no shapes left, it is dropped and the next layer
                        // is tried. Every shape's layer was listed, so the list is not empty while
                        // shapes remain.
                        if (0 < dxfLayers.Count)
                        {
                            dxfLayers.RemoveAt(0);
                            continue;
                        }
                        else
                        {
                            break;//データが無ければブロック化の制作は終了
                        }
                    }

                    // Rounding to pDigits places lets points that differ by tiny float error
                    // compare equal. With pDigits 3, 10.0004 and 9.9996 both become 10.0.
                    start.X = (float)Math.Round(dxfSD.Starting.X, pDigits);//浮かし対策
                    start.Y = (float)Math.Round(dxfSD.Starting.Y, pDigits);
                    end.X = (float)Math.Round(dxfSD.Ending.X, pDigits);
                    end.Y = (float)Math.Round(dxfSD.Ending.Y, pDigits);

                    // The seed shape becomes the first member of a new block that takes its layer.
                    var block = new Block(BLD_CU.WorkType.POINT_CONT, Block.BLOCK_HEIGHT, blockNum++);
                    block.AddData(dxfSD);
                    block.Layer = dxfSD.Layer;
                    blocks.Add(block);

                    // Removing the seed first stops the inner scan from matching the seed against
                    // itself.
                    dxfSortData.Remove(dxfSD);//先頭データをリストから削除

                    // After each append, i goes back to 0, because the new loose end may now fit a
                    // shape that was passed over earlier. The loop ends when a full pass makes no
                    // link.
                    for (int i = 0; i < dxfSortData.Count; )
                    {
                        // Only shapes on the same layer as the block can join it.
                        if (block.Layer != dxfSortData[i].Layer)
                        {
                            i++;
                            continue;
                        }
                        if (!jumpNext)
                        {
                            if (end.X == Math.Round(dxfSortData[i].Starting.X, pDigits)
                            &&  end.Y == Math.Round(dxfSortData[i].Starting.Y, pDigits))
                            {
                                end.X = (float)Math.Round(dxfSortData[i].Ending.X, pDigits);
                                end.Y = (float)Math.Round(dxfSortData[i].Ending.Y, pDigits);

                                blocks[blocks.Count - 1].AddData(dxfSortData[i]);
                                dxfSortData.RemoveAt(i);
                                i = 0;
                            }
                            else if (endFlag)
                            {//一度終点を見つけた後は始点から一番近い終点を探す。
                                break;
                            }
                            else if (posFlag)
                            {// 始点の次にできる限りつながる終点を探すモード
                                ++i;
                            }
                        }
                        else
                        {
                            // The candidate's points are rounded the same way as the chain points,
                            // so exact equality tests work.
                            nextStart.X = (float)Math.Round(dxfSortData[i].Starting.X, pDigits);
                            nextStart.Y = (float)Math.Round(dxfSortData[i].Starting.Y, pDigits);
                            nextEnd.X = (float)Math.Round(dxfSortData[i].Ending.X, pDigits);
                            nextEnd.Y = (float)Math.Round(dxfSortData[i].Ending.Y, pDigits);

                            // Forward link: the candidate starts where the chain ends, so the
                            // chain end moves to the candidate's end.
                            if (end.X == nextStart.X && end.Y == nextStart.Y){
                                end.X = nextEnd.X;
                                end.Y = nextEnd.Y;

                                blocks[blocks.Count - 1].AddData(dxfSortData[i]);
                                dxfSortData.RemoveAt(i);
                                i = 0;
                            }
                            else if (end.X == nextEnd.X && end.Y == nextEnd.Y) {
                                end.X = nextStart.X;
                                end.Y = nextStart.Y;
                                dxfSortData[i].IsReversal = true;

                                blocks[blocks.Count - 1].AddData(dxfSortData[i]);
                                dxfSortData.RemoveAt(i);
                                i = 0;
                            }
                            else if (start.X == nextStart.X && start.Y == nextStart.Y && 1 == blocks[blocks.Count - 1].Data.Count)
                            {
                                blocks[blocks.Count - 1].Data[0].IsReversal = true;
                                blocks[blocks.Count - 1].StartPosition = new DxfPoint(blocks[blocks.Count - 1].Data[0].Starting.X, blocks[blocks.Count - 1].Data[0].Starting.Y);

                                end.X = nextEnd.X;
                                end.Y = nextEnd.Y;

                                blocks[blocks.Count - 1].AddData(dxfSortData[i]);
                                dxfSortData.RemoveAt(i);
                                i = 0;
                            }
                            else if (start.X == nextEnd.X && start.Y == nextEnd.Y && 1 == blocks[blocks.Count - 1].Data.Count)
                            {
                                blocks[blocks.Count - 1].Data[0].IsReversal = true;
                                blocks[blocks.Count - 1].StartPosition = new DxfPoint(blocks[blocks.Count - 1].Data[0].Starting.X, blocks[blocks.Count - 1].Data[0].Starting.Y);

                                end.X = nextStart.X;
                                end.Y = nextStart.Y;

                                dxfSortData[i].IsReversal = true;
                                blocks[blocks.Count - 1].AddData(dxfSortData[i]);
                                dxfSortData.RemoveAt(i);
                                i = 0;
                            }
                            else
                            {
                                // No link to this candidate, so the scan tries the next one.
                                i++;
                            }
                        }
                    }
                }
            }

            #endregion
            // The caller's list is replaced only here. Every early error return leaves pBlocks as
            // it was.
            pBlocks = blocks;


            // Always 0 at this point, because nonzero codes have already returned.
            return error;
        }
        #endregion
        #region *** 図形データを変換する ***
        /// <summary>
        /// 点データを作成する
        /// </summary>
        /// <param name="pDxfdata">DXFデータ</param>
        /// <param name="pIndex">次の図形データを指すインデックス番号の参照</param>
        /// <param name="pLayerName">レイヤーを上書きする名前</param>
        /// <param name="pInsert">図形の挿入位置</param>
        /// <returns>点データクラス</returns>
        private Dot createDot(List<DxfData> pDxfdata, ref int pIndex, string pLayerName, DxfPoint pInsert)
        {
            // Any coordinate missing from the record stays 0 before the offset is applied.
            float x = 0;
            float y = 0;
            string layerName = "";

            // Reads the records after the POINT header up to the next group-0 record, and writes
            // that record's index back so the caller resumes there.
            for (int i = pIndex + 1; i < pDxfdata.Count; i++)
            {
                if (0 == pDxfdata[i].Group)
                {//次の図形データを指すインデックスを取得
                    pIndex = i;
                    break;
                }
                switch (pDxfdata[i].Group)
                {
                    case 8: layerName = pDxfdata[i].Value; break;//レイヤー名
                    // The block insertion offset is added to each coordinate. Invariant culture
                    // makes '.' the decimal separator whatever the system locale is.
                    case 10: x = (float)(Convert.ToDouble(pDxfdata[i].Value, CultureInfo.InvariantCulture) + pInsert.X); break;//X座標
                    case 20: y = (float)(Convert.ToDouble(pDxfdata[i].Value, CultureInfo.InvariantCulture) + pInsert.Y); break;//Y座標
                    case 9: break;//header
                    default: break;
                }
            }
            // A non-empty override, such as an INSERT's layer, replaces the entity's own group-8
            // layer.
            if ("" != pLayerName)
            {//上書きするレイヤーがあれば上書き
                layerName = pLayerName;
            }

            return new Dot(new DxfPoint(x, y), layerName);
        }
        /// <summary>
        /// 線分データを作成する
        /// </summary>
        /// <param name="pDxfdata">DXFデータ</param>
        /// <param name="pIndex">次の図形データを指すインデックス番号の参照</param>
        /// <param name="pLayerName">レイヤーを上書きする名前</param>
        /// <param name="pInsert">図形の挿入位置</param>
        /// <param name="pError">変換時のエラーコード</param>
        /// <returns>線分データクラス</returns>
        private Line createLine(List<DxfData> pDxfdata, ref int pIndex, string pLayerName, DxfPoint pInsert, ref int pError)
        {
            // Both end points default to 0 when their records are missing, and each one is shifted
            // by pInsert.
            float sx = 0, sy = 0;
            float ex = 0, ey = 0;
            string layerName = "";

            for (int i = pIndex + 1; i < pDxfdata.Count; i++)
            {
                if (0 == pDxfdata[i].Group)
                {//次の図形データを指すインデックスを取得
                    pIndex = i;
                    break;
                }
                switch (pDxfdata[i].Group)
                {
                    case 8: layerName = pDxfdata[i].Value; break;//レイヤー名
                    // Groups 10/20 give the start point and 11/21 give the end point; the offset
                    // is added to both.
                    case 10: sx = (float)(Convert.ToDouble(pDxfdata[i].Value, CultureInfo.InvariantCulture) + pInsert.X); break;//始点X座標
                    case 20: sy = (float)(Convert.ToDouble(pDxfdata[i].Value, CultureInfo.InvariantCulture) + pInsert.Y); break;//始点Y座標
                    case 11: ex = (float)(Convert.ToDouble(pDxfdata[i].Value, CultureInfo.InvariantCulture) + pInsert.X); break;//終点X座標
                    case 21: ey = (float)(Convert.ToDouble(pDxfdata[i].Value, CultureInfo.InvariantCulture) + pInsert.Y); break;//終点Y座標
                    case 9: break;//header
                    default: break;
                }
            }
            if ("" != pLayerName)
            {//上書きするレイヤーがあれば上書き
                layerName = pLayerName;
            }

            return new Line(new DxfPoint(sx, sy), new DxfPoint(ex, ey), layerName);
            
        }
        /// <summary>
        /// 円弧データを作成する
        /// </summary>
        /// <param name="pDxfdata">DXFデータ</param>
        /// <param name="pIndex">次の図形データを指すインデックス番号の参照</param>
        /// <param name="pLayerName">レイヤーを上書きする名前</param>
        /// <param name="pInsert">図形の挿入位置</param>
        /// <param name="pError">変換時のエラーコード</param>
        /// <returns>円弧データクラス</returns>
        private Arc createArc(List<DxfData> pDxfdata, ref int pIndex, string pLayerName, DxfPoint pInsert, ref int pError)
        {
            float x = 0;
            float y = 0;
            float r = 0;
            float sa = 0;//開始角度
            // Defaults of 0 to 360 degrees turn a CIRCLE, which has no angle records, into a full
            // arc.
            float ea = 360f;//終了角度
            // Double copies of the angles, used only for the equality test that rejects arcs.
            double tsa = 0;//開始角度
            double tea = 360;//終了角度
            string layerName = "";

            for (int i = pIndex + 1; i < pDxfdata.Count; i++)
            {
                if (0 == pDxfdata[i].Group)
                {//次の図形データを指すインデックスを取得
                    pIndex = i;
                    break;
                }

                switch (pDxfdata[i].Group)
                {
                    case 8: layerName = pDxfdata[i].Value; break;//レイヤー名
                    case 10: x = (float)(Convert.ToDouble(pDxfdata[i].Value, CultureInfo.InvariantCulture) + pInsert.X); break;//中心X座標
                    case 20: y = (float)(Convert.ToDouble(pDxfdata[i].Value, CultureInfo.InvariantCulture) + pInsert.Y); break;//中心Y座標
                    // The radius is a length, so the insertion offset is not added to it.
                    case 40: r = (float)(Convert.ToDouble(pDxfdata[i].Value, CultureInfo.InvariantCulture)); break;//半径
                    case 50: sa = (float)(Convert.ToDouble(pDxfdata[i].Value, CultureInfo.InvariantCulture));
                             tsa = Convert.ToDouble(pDxfdata[i].Value, CultureInfo.InvariantCulture); break;//円弧始点角度
                    case 51: ea = (float)(Convert.ToDouble(pDxfdata[i].Value, CultureInfo.InvariantCulture));
                             tea = Convert.ToDouble(pDxfdata[i].Value, CultureInfo.InvariantCulture); break;//円弧終点角度
                    case 9: break;//header
                    default: break;
                }
            }
            // Equal angles, for example 50=90 and 51=90, give null. The callers then skip the arc
            // because error stays 0.
            if ( tsa == tea) return null;
            if ("" != pLayerName)
            {//上書きするレイヤーがあれば上書き
                layerName = pLayerName;
            }

            return new Arc(new DxfPoint(x, y), r, sa, ea, layerName);
        }
        /// <summary>
        /// 楕円弧データを作成する
        /// </summary>
        /// <param name="pDxfdata">DXFデータ</param>
        /// <param name="pIndex">次の図形データを指すインデックス番号の参照</param>
        /// <param name="pLayerName">レイヤーを上書きする名前</param>
        /// <param name="pInsert">図形の挿入位置</param>
        /// <returns>楕円弧データクラス</returns>
        private Ellipse createEllipse(List<DxfData> pDxfdata, ref int pIndex, string pLayerName, DxfPoint pInsert)
        {
            float xc = 0, yc = 0;
            float xe = 0, ye = 0;
            float ratio = 0;
            float beginParam = 0;
            // Groups 41 and 42 give the start and end parameters. Each defaults to 0 when its
            // record is missing.
            float finishParam = 0;
            string layerName = "";

            for (int i = pIndex + 1; i < pDxfdata.Count; i++)
            {
                if (0 == pDxfdata[i].Group)
                {//次の図形データを指すインデックスを取得
                    pIndex = i;
                    break;
                }
                switch (pDxfdata[i].Group)
                {
                    case 8: layerName = pDxfdata[i].Value; break;//レイヤー名
                    case 10: xc = (float)(Convert.ToDouble(pDxfdata[i].Value, CultureInfo.InvariantCulture) + pInsert.X); break;//中心X座標
                    case 20: yc = (float)(Convert.ToDouble(pDxfdata[i].Value, CultureInfo.InvariantCulture) + pInsert.Y); break;//中心Y座標
                    // Groups 11/21 give the major-axis end point relative to the centre in DXF, so
                    // no offset is added. rotate likewise turns this point without moving it to
                    // the centre.
                    case 11: xe = (float)(Convert.ToDouble(pDxfdata[i].Value, CultureInfo.InvariantCulture)); break;//終点X座標
                    case 21: ye = (float)(Convert.ToDouble(pDxfdata[i].Value, CultureInfo.InvariantCulture)); break;//終点Y座標
                    case 40: ratio = (float)(Convert.ToDouble(pDxfdata[i].Value, CultureInfo.InvariantCulture)); break;//比率
                    case 41: beginParam = (float)(Convert.ToDouble(pDxfdata[i].Value, CultureInfo.InvariantCulture)); break;//楕円弧始点角度
                    case 42: finishParam = (float)(Convert.ToDouble(pDxfdata[i].Value, CultureInfo.InvariantCulture)); break;//楕円弧終点角度
                    case 9: break;//header
                    default: break;
                }
            }
            if ("" != pLayerName)
            {//上書きするレイヤーがあれば上書き
                layerName = pLayerName;
            }
            // 36 is passed as the Division value, which rotate reads back and passes on.
            return new Ellipse(new DxfPoint(xc, yc), new DxfPoint(xe, ye), ratio, beginParam, finishParam, 36, layerName);
            
        }
        /// <summary>
        /// ポリラインデータを作成する
        /// </summary>
        /// <param name="pDxfdata">DXFデータ</param>
        /// <param name="pIndex">次の図形データを指すインデックス番号の参照</param>
        /// <param name="pLayerName">レイヤーを上書きする名前</param>
        /// <param name="pInsert">図形の挿入位置</param>
        /// <param name="pError">変換時のエラーコード</param>
        /// <returns>ポリラインデータクラス</returns>
        private LWPolyline createLwPolyline(List<DxfData> pDxfdata, ref int pIndex, string pLayerName, DxfPoint pInsert, ref int pError)
        {
            int number = 0;
            bool closed = false;
            float x = 0;
            float y = 0;
            List<Vertex> vertex = new List<Vertex>();
            // first becomes true at the first group 10. Each later group 10 then stores the vertex
            // before it, so a vertex is only stored once the next one begins or the loop ends.
            bool first = false;
            float bulge = 0.0f;
            string layerName = "";

            for (int i = pIndex + 1; i < pDxfdata.Count; i++)
            {
                if (0 == pDxfdata[i].Group)
                {//次の図形データを指すインデックスを取得
                    pIndex = i;
                    break;
                }
                switch (pDxfdata[i].Group)
                {
                    case 8: layerName = pDxfdata[i].Value; break;//レイヤー名
                    // The group-90 count is passed through unchanged; the vertex list itself is
                    // built from the group-10 records.
                    case 90: number = Convert.ToInt32(pDxfdata[i].Value); break;//頂点数
                    // Only bit 1 of group 70 is tested. For example, 129 (128+1) marks the shape
                    // as closed and 128 does not.
                    case 70: if (1 == (1 & Convert.ToInt32(pDxfdata[i].Value))) closed = true; break;//フラグ1が立っている場合閉じた形状
                    case 10: if (first)
                        {
                            vertex.Add(new Vertex(new DxfPoint(x, y), bulge, 0));
                            // Reset so that a vertex without its own group 42 gets bulge 0 instead
                            // of the previous vertex's bulge.
                            x = 0; y = 0; bulge = 0;
                        }
                        x = (float)(Convert.ToDouble(pDxfdata[i].Value, CultureInfo.InvariantCulture) + pInsert.X);
                        first = true; break;//X座標
                    case 20: y = (float)(Convert.ToDouble(pDxfdata[i].Value, CultureInfo.InvariantCulture) + pInsert.Y); break;//Y座標
                    case 42: bulge = (float)(Convert.ToDouble(pDxfdata[i].Value, CultureInfo.InvariantCulture)); break;//膨らみ
                    case 9: break;//header
                    default: break;
                }
            }
            // Stores the last vertex. If there was no group 10 at all, a single vertex at (0,0)
            // with bulge 0 is still added.
            vertex.Add(new Vertex(new DxfPoint(x, y), bulge, 0));

            if ("" != pLayerName)
            {//上書きするレイヤーがあれば上書き
                layerName = pLayerName;
            }

            return new LWPolyline(number, closed, vertex, layerName);
        }
        /// <summary>
        /// ポリラインデータを作成する（REGIONデータを含む）
        /// </summary>
        /// <param name="pDxfdata">DXFデータ</param>
        /// <param name="pIndex">次の図形データを指すインデックス番号の参照</param>
        /// <param name="pLayerName">レイヤーを上書きする名前</param>
        /// <param name="pInsert">図形の挿入位置</param>
        /// <param name="pError">変換時のエラーコード</param>
        /// <returns>ポリラインデータクラス</returns>
        private Polyline createPolyline(List<DxfData> pDxfdata, ref int pIndex, string pLayerName, DxfPoint pInsert, ref int pError)
        {
            // Reads in two passes: header records up to the first VERTEX for the group-70 polyline
            // flag, then each vertex's own records.
            int flag = 0;
            float x = 0;
            float y = 0;
            float bulge = 0;
            int boundary = 0;
            List<Vertex> vertex = new List<Vertex>();
            string layerName = "";

            for (int i = pIndex + 1; i < pDxfdata.Count; i++)
            {
                // Only a group-0 VERTEX ends the header pass, so pIndex then points at the first
                // vertex.
                if ((0 == pDxfdata[i].Group) && ("VERTEX" == pDxfdata[i].Value))
                {//次の図形データを指すインデックスを取得
                    pIndex = i;
                    break;
                }
                switch (pDxfdata[i].Group)
                {
                    case 70: flag = Convert.ToInt32(pDxfdata[i].Value); break;//フラグ
                    default: break;
                }
            }
            // Each group-0 record completes the vertex gathered so far. Another VERTEX carries on,
            // and any other value, such as SEQEND, ends the loop with pIndex on that record.
            for (int i = pIndex + 1; i < pDxfdata.Count; i++)
            {
                if (0 == pDxfdata[i].Group)
                {
                    vertex.Add(new Vertex(new DxfPoint(x, y), bulge, boundary));
                    // Resetting the values means a vertex without a bulge or flag record does not
                    // inherit one from the vertex before it.
                    x = 0; y = 0; bulge = 0; boundary = 0;
                    if ("VERTEX" != pDxfdata[i].Value) { pIndex = i; break; }
                }
                switch (pDxfdata[i].Group)
                {
                    // The layer is read only in the vertex pass, so the last vertex's group 8
                    // decides it.
                    case 8: layerName = pDxfdata[i].Value; break;//レイヤー名
                    case 10: x = (float)(Convert.ToDouble(pDxfdata[i].Value, CultureInfo.InvariantCulture) + pInsert.X); break;//X座標
                    case 20: y = (float)(Convert.ToDouble(pDxfdata[i].Value, CultureInfo.InvariantCulture) + pInsert.Y); break;//Y座標
                    case 42: bulge = (float)(Convert.ToDouble(pDxfdata[i].Value, CultureInfo.InvariantCulture)); break;//膨らみ
                    case 9: break;//header
                    // Inside a vertex, group 70 is that vertex's own flag and is stored as its
                    // boundary value.
                    case 70: boundary = Convert.ToInt32(pDxfdata[i].Value); break;
                    default: break;
                }
            }

            if ("" != pLayerName)
            {//上書きするレイヤーがあれば上書き
                layerName = pLayerName;
            }

            return new Polyline(flag, vertex, layerName);
        }
        /// <summary>
        /// スプラインデータを作成する
        /// </summary>
        /// <param name="pDxfdata">DXFデータ</param>
        /// <param name="pIndex">次の図形データを指すインデックス番号の参照</param>
        /// <param name="pLayerName">レイヤーを上書きする名前</param>
        /// <param name="pInsert">図形の挿入位置</param>
        /// <param name="pResolution">補完精度</param>
        /// <returns>スプラインデータクラス（ノットが無ければnull）</returns>
        private Spline createSpline(List<DxfData> pDxfdata, ref int pIndex, string pLayerName, DxfPoint pInsert, int pResolution)
        {
            int flag = 0;
            int controlPointNum = 0;
            int knotNum = 0;
            int fitPointNum = 0;
            // Knots, control points and fit points are collected from the records actually
            // present. The declared counts in groups 72 to 74 are passed through only as numbers.
            List<float> knotList = new List<float>();
            List<DxfPoint> CPoint = new List<DxfPoint>();
            List<DxfPoint> FPoint = new List<DxfPoint>();
            float x = 0, y = 0;
            float fx = 0, fy = 0;
            int resolution;
            string layerName = "";

            for (int i = pIndex + 1; i < pDxfdata.Count; i++)
            {
                if (0 == pDxfdata[i].Group)
                {//次の図形データを指すインデックスを取得
                    pIndex = i;
                    break;
                }
                switch (pDxfdata[i].Group)
                {
                    case 8: layerName = pDxfdata[i].Value; break;//レイヤー名
                    case 70: flag = Convert.ToInt32(pDxfdata[i].Value); break;//フラグ
                    case 71: break;//undefined
                    case 72: knotNum = Convert.ToInt32(pDxfdata[i].Value); break;//ノット点の数
                    case 73: controlPointNum = Convert.ToInt32(pDxfdata[i].Value); break;//制御点の数
                    case 74: fitPointNum = Convert.ToInt32(pDxfdata[i].Value); break;//フィットポイントの数
                    case 10: x = (float)(Convert.ToDouble(pDxfdata[i].Value, CultureInfo.InvariantCulture) + pInsert.X); break;//X座標
                    // A control point is stored when its Y record arrives, so a group 10 must come
                    // before its group 20.
                    case 20: y = (float)(Convert.ToDouble(pDxfdata[i].Value, CultureInfo.InvariantCulture) + pInsert.Y);
                        CPoint.Add(new DxfPoint(x, y)); x = 0; y = 0; break;//Y座標
                    case 11: fx = (float)(Convert.ToDouble(pDxfdata[i].Value, CultureInfo.InvariantCulture) + pInsert.X); break;//フィットポイントX座標
                    // Fit points work the same way: each one is stored when its Y record (group
                    // 21) arrives.
                    case 21: fy = (float)(Convert.ToDouble(pDxfdata[i].Value, CultureInfo.InvariantCulture) + pInsert.Y);
                        FPoint.Add(new DxfPoint(fx, fy)); fx = 0; fy = 0; break;//フィットポイントY座標
                    // Each group 40 adds one knot value in file order.
                    case 40: knotList.Add((float)(Convert.ToDouble(pDxfdata[i].Value, CultureInfo.InvariantCulture))); break;

                    default: break;
                }
            }
            // A spline with only fit points has no knots, so it is not drawn and null is returned.
            if (0 == knotList.Count)
            {//ノットの無い（フィットポイントだけの）スプラインは描かない
                return null;
            }
            // The multiplier grows with the knot count, and each later test overrides the earlier
            // ones. The tests on the last knot value run after the count tests and replace their
            // result whenever a threshold is passed. With pResolution 2, 60 knots and a last knot
            // of 1.0, the result is 2*50 = 100. With 250 knots and a last knot of 150, it is 2*30
            // = 60.
            resolution = pResolution * 20;
            if (10 < knotNum)
            {
                resolution = pResolution * 30;
            }
            if (50 < knotNum)
            {
                resolution = pResolution * 50;
            }
            if (100 < knotNum)
            {
                resolution = pResolution * 60;
            }
            if (150 < knotNum)
            {
                resolution = pResolution * 70;
            }
            if (200 < knotNum)
            {
                resolution = pResolution * 90;
            }
            if (100.0f < knotList[knotList.Count - 1])
            {
                resolution = pResolution * 30;
            }
            if (500.0f < knotList[knotList.Count - 1])
            {
                resolution = pResolution * 50;
            }
            if (1000.0f < knotList[knotList.Count - 1])
            {
                resolution = pResolution * 60;
            }
            if (1500.0f < knotList[knotList.Count - 1])
            {
                resolution = pResolution * 70;
            }
            if (2000.0f < knotList[knotList.Count - 1])
            {
                resolution = pResolution * 90;
            }

            if ("" != pLayerName)
            {//上書きするレイヤーがあれば上書き
                layerName = pLayerName;
            }

            return new Spline(flag, knotNum, controlPointNum, fitPointNum, knotList, CPoint, FPoint, resolution, layerName);
        }
        #endregion
        #region *** ブロック図形データを変換する ***
        /// <summary>
        /// ブロック図形データ変換
        /// </summary>
        /// <param name="pDxfdata">DXFデータ</param>
        /// <param name="pIndex">次の図形データを指すインデックス番号の参照</param>
        /// <param name="pLayerName">レイヤーを上書きする名前</param>
        /// <param name="pInsert">図形の挿入位置</param>
        /// <param name="pAngle">ブロックの回転角度</param>
        /// <param name="pResolution">補完精度</param>
        /// <param name="pDataList">ブロック図形データ格納用</param>
        /// <returns>0:正常終了 | 0以外:異常終了</returns>
        private int getBlock(List<DxfData> pDxfdata, ref int pIndex, string pLayerName, DxfPoint pInsert, float pAngle, int pResolution, ref List<DxfBase> pDataList)
        {
            int error = 0;
            // The depth is counted before any work is done, so each recursive call through
            // getBlock_sub adds one level. The count is undone just before the -1 return.
            mNestingNum++;
            if (NestingMax < mNestingNum)
            {//ブロックネスト数の上限を超えた
                mNestingNum--;
                return -1;
            }
            List<DxfBase> blockDataList = new List<DxfBase>();

            // Scans this INSERT's own records up to the next group-0 record; the group-2 record
            // among them gives the block name.
            for (int i = pIndex + 1; i < pDxfdata.Count; i++)
            {
                if (0 == pDxfdata[i].Group)
                {//次の図形データを指すインデックスを取得
                    pIndex = i;
                    break;
                }
                if (2 == pDxfdata[i].Group)
                {
                    //ブロック図形
                    DxfPoint insert = new DxfPoint();
                    float angle = 0;
                    // Reads from the group-2 record up to the next group-0 record. The insertion
                    // point (10/20) is added to the parent offset and the rotation (50) to the
                    // parent angle, so nested inserts add up.
                    int j = i;
                    do
                    {
                        if (10 == pDxfdata[j].Group) insert.X = (float)(Convert.ToDouble(pDxfdata[j].Value, CultureInfo.InvariantCulture) + pInsert.X);
                        if (20 == pDxfdata[j].Group) insert.Y = (float)(Convert.ToDouble(pDxfdata[j].Value, CultureInfo.InvariantCulture) + pInsert.Y);
                        if (50 == pDxfdata[j].Group) angle = (float)(Convert.ToDouble(pDxfdata[j].Value, CultureInfo.InvariantCulture) + pAngle);
                        if (0 == pDxfdata[j].Group) break;
                        j++;
                    } while (true);

                    List<DxfBase> dataList = new List<DxfBase>();

                    // Searches the BLOCKS section for the definition named by this group-2 value.
                    // The expanded shapes are then placed at insert and turned by angle.
                    error = getBlock_sub(pDxfdata, "BLOCKS", pDxfdata[i].Value, pLayerName, insert, angle, pResolution, ref dataList);
                    if (0 == error)
                    {
                        blockDataList.AddRange(dataList);
                    }
                    else
                    {
                        return error;
                    }
                }
            }
            // Normal exit undoes the increment so that sibling inserts start again at the same
            // depth.
            mNestingNum--;
            pDataList = blockDataList;
            return error;
        }
        /// <summary>
        /// ブロック図形データ変換（サブ）
        /// </summary>
        /// <param name="pDxfdata">DXFデータ</param>
        /// <param name="pSection">セクション</param>
        /// <param name="pBlockName">ブロック名</param>
        /// <param name="pLayerName">レイヤー名</param>
        /// <param name="pInsert">挿入座標</param>
        /// <param name="pAngle">図形の回転（挿入角度）</param>
        /// <param name="pResolution">補完精度</param>
        /// <param name="pDataList">ブロック図形データ格納用</param>
        /// <returns>0:正常終了 | 0以外:異常終了</returns>
        private int getBlock_sub(List<DxfData> pDxfdata, string pSection, string pBlockName, string pLayerName, DxfPoint pInsert, float pAngle, int pResolution, ref List<DxfBase> pDataList)
        {
            // Each call scans the whole record list from index 0, so every INSERT searches the
            // data again. It works as a small state machine: secStart marks the section, blkStart
            // marks a BLOCK header, and blockStart marks the matched block being read.
            int error = 0;
            bool secStart = false;
            bool blkStart = false;
            bool blockStart = false;
            List<DxfBase> dataList = new List<DxfBase>();
            // Offset applied to the block's entities once the block is matched. It starts as the
            // insertion point minus the block's base point.
            DxfPoint insert = new DxfPoint();
            float angle = 0;
            int i = 0;

            while (i < pDxfdata.Count)
            {
                #region ブロック読み取り開始
                // Inside the matched block the entities are read exactly as GetBlocks reads them,
                // but with this block's offset and layer override. Records that are not entity
                // names step by one.
                if (blockStart)
                {
                    switch (pDxfdata[i].Value)
                    {
                        case "POINT":
                            {// 点
                                dataList.Add(createDot(pDxfdata, ref i, pLayerName, insert));
                            }
                            break;
                        case "LINE":
                            {// 線分
                                Line line = createLine(pDxfdata, ref i, pLayerName, insert, ref error);
                                if (null != line)
                                    dataList.Add(line);
                                else if (0 != error) return error;

                            }
                            break;
                        case "CIRCLE":
                        case "ARC":
                            {// 円弧
                                Arc arc = createArc(pDxfdata, ref i, pLayerName, insert, ref error);
                                if (null != arc)
                                    dataList.Add(arc);
                                else if (0 != error) return error;
                            }
                            break;
                        case "ELLIPSE":
                            {// 楕円
                                dataList.Add(createEllipse(pDxfdata, ref i, pLayerName, insert));
                            }
                            break;
                        case "LWPOLYLINE":
                            {// ポリライン
                                LWPolyline lwPolyline = createLwPolyline(pDxfdata, ref i, pLayerName, insert, ref error);
                                if (null != lwPolyline)
                                    dataList.Add(lwPolyline);
                                else if (0 != error) return error;
                            }
                            break;
                        case "SPLINE":
                            {// スプライン
                                Spline spline = createSpline(pDxfdata, ref i, pLayerName, insert, pResolution);
                                if (null != spline)
                                    dataList.Add(spline);
                            }
                            break;
                        case "POLYLINE":
                            {// ポリライン（REGIONデータを含む）
                                Polyline polyline = createPolyline(pDxfdata, ref i, pLayerName, insert, ref error);
                                if (null != polyline)
                                    dataList.Add(polyline);
                                else if (0 != error) return error;
                            }
                            break;
                        case "INSERT":
                            {// ブロック展開
                                List<DxfBase> blockData = new List<DxfBase>();
                                // A nested INSERT is expanded with angle 0 at this block's offset.
                                // Its shapes are then turned together with this block's shapes at
                                // the end.
                                error = getBlock(pDxfdata, ref i, pLayerName, insert, 0, pResolution, ref blockData);//回転はこのブロックの最後で行う
                                if (0 == error)
                                {
                                    dataList.AddRange(blockData);

                                }
                                else
                                {
                                    return error;
                                }
                            }
                            break;
                        default:
                            {
                                i++;
                            }
                            break;
                    }
                    //ブロック終了をチェック
                    if (0 == pDxfdata[i].Group && "ENDBLK" == pDxfdata[i].Value)
                    {
                        break;
                    }
                }
                else
                {
                    // Until the block is found, the scan steps one record at a time. Reaching the
                    // end of the list means the name is not defined, which gives -1.
                    i++;
                    if (pDxfdata.Count <= i)
                    {//ブロックが定義されていない
                        return -1;
                    }
                }
                #endregion
                #region 図形データを読み取る
                // Inside a BLOCK header that has not yet matched: the group-2 name decides whether
                // this is the wanted block.
                if (blkStart && !blockStart)
                {
                    //数字名ブロック開始図形をチェック
                    if (2 == pDxfdata[i].Group && pBlockName == pDxfdata[i].Value)
                    {
                        blockStart = true;
                        // The offset is the insertion point minus the block's base point (10/20),
                        // so the base point lands on the insertion point. For example, an INSERT
                        // at (100,50) with base (10,10) gives an offset of (90,40), and a block
                        // point at (10,10) maps to (100,50).
                        insert.X = pInsert.X;
                        insert.Y = pInsert.Y;
                        angle = pAngle;
                        int j = i;
                        do
                        {
                            if (10 == pDxfdata[j].Group) insert.X = (float)(pInsert.X - Convert.ToDouble(pDxfdata[j].Value, CultureInfo.InvariantCulture));
                            if (20 == pDxfdata[j].Group) insert.Y = (float)(pInsert.Y - Convert.ToDouble(pDxfdata[j].Value, CultureInfo.InvariantCulture));
                            if (50 == pDxfdata[j].Group) angle = (float)(pAngle - Convert.ToDouble(pDxfdata[j].Value, CultureInfo.InvariantCulture) + (pAngle));
                            if (0 == pDxfdata[j].Group) break;
                            j++;
                        } while (true);
                    }
                    //終了チェック
                    switch (pDxfdata[i].Value)
                    {
                        case "POINT":
                        case "LINE":
                        case "CIRCLE":
                        case "ARC":
                        case "ELLIPSE":
                        case "LWPOLYLINE":
                        case "SPLINE":
                        case "POLYLINE":
                        case "INSERT":
                        case "ENDBLK": blkStart = false; break;
                        default: break;
                    }
                }
                //BLOCKセクションをチェック
                if (secStart && !blkStart)
                {
                    // A group-0 BLOCK record inside the section opens a header to check for the
                    // wanted name.
                    if (0 == pDxfdata[i].Group && "BLOCK" == pDxfdata[i].Value)
                    {
                        blkStart = true;
                    }
                }
                //BLOCKSセクションをチェック
                if (2 == pDxfdata[i].Group && pSection == pDxfdata[i].Value)
                {
                    secStart = true;
                }
                #endregion
            }

            // The turn is centred on pInsert, the INSERT's insertion point, not on the computed
            // offset. An angle of 0 skips the step.
            if (0 != angle)
            {//挿入位置を中心に回転する
                dataList = dataList.ConvertAll(data => rotate(data, pInsert, angle));
            }
            pDataList = dataList;

            return error;
        }
        /// <summary>
        /// 図形データを回転する
        /// </summary>
        /// <param name="pData">図形データ</param>
        /// <param name="pCenter">回転の中心</param>
        /// <param name="pAngle">回転角度</param>
        /// <returns>回転した図形データ</returns>
        private DxfBase rotate(DxfBase pData, DxfPoint pCenter, float pAngle)
        {
            // Cosine and sine are worked out once and shared by every point of the shape.
            float cos = (float)Math.Cos(Unit.Radians(pAngle));
            float sin = (float)Math.Sin(Unit.Radians(pAngle));
            // Turns a direction about the origin counterclockwise. At 90 degrees, (1,0) becomes
            // (0,1).
            Converter<DxfPoint, DxfPoint> vector = p => new DxfPoint(p.X * cos - p.Y * sin, p.X * sin + p.Y * cos);
            // Moves the point so pCenter is the origin, turns it, then moves it back. With centre
            // (10,0) and 90 degrees, (11,0) becomes (10,1).
            Converter<DxfPoint, DxfPoint> point = p =>
            {
                DxfPoint v = vector(new DxfPoint(p.X - pCenter.X, p.Y - pCenter.Y));
                return new DxfPoint(pCenter.X + v.X, pCenter.Y + v.Y);
            };
            // Only vertex positions move; each vertex's bulge and flag are copied unchanged.
            Converter<List<Vertex>, List<Vertex>> vertexes = l => l.ConvertAll(v => new Vertex(point(v.Point), v.Bulging, v.VertexFlag));

            Dot dot = pData as Dot;
            if (null != dot) return new Dot(point(dot.Point), dot.Layer);
            Line line = pData as Line;
            if (null != line) return new Line(point(line.First), point(line.Last), line.Layer);
            Arc arc = pData as Arc;
            // The centre is turned, and both angles are shifted by pAngle and wrapped into 0 to
            // 360. For example, 300+90 gives 390 % 360 = 30, and 10-30 gives (-20+360) % 360 =
            // 340.
            if (null != arc) return new Arc(point(arc.Center), arc.Radius, (arc.BeginAngle + pAngle + 360) % 360, (arc.FinishAngle + pAngle + 360) % 360, arc.Layer);
            Ellipse ellipse = pData as Ellipse;
            // The major-axis end point is relative to the centre, so it is turned as a direction
            // without the centre shift.
            if (null != ellipse) return new Ellipse(point(ellipse.Center), vector(ellipse.EndPoint), ellipse.Ratio, ellipse.BeginParam, ellipse.FinishParam, ellipse.Division, ellipse.Layer);
            LWPolyline lwPolyline = pData as LWPolyline;
            if (null != lwPolyline) return new LWPolyline(lwPolyline.VertexNum, lwPolyline.IsClosed, vertexes(lwPolyline.Vertexes), lwPolyline.Layer);
            Polyline polyline = pData as Polyline;
            if (null != polyline) return new Polyline(polyline.PolylineFlag, vertexes(polyline.Vertexes), polyline.Layer);
            // Every other shape kind made in this class was handled above, so the remaining case
            // is a spline. The cast would throw for any other DxfBase type.
            Spline spline = (Spline)pData;
            // Control points and fit points are turned about pCenter, and knots and counts are
            // copied unchanged.
            return new Spline(spline.SplineFlag, spline.KnotVectorNum, spline.ControlPointNum, spline.FitPointNum, spline.KnotVector,
                              spline.ControlPoint.ConvertAll(point), spline.FitPoint.ConvertAll(point), spline.Division, spline.Layer);
        }
        #endregion
    }

}
