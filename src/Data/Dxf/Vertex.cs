/*
 * Holds one vertex as a DxfPoint, a float bulging value and an integer flag, all set once by the
 * constructor and readable only through get-only properties.
 */
namespace TELRAVIO.Data.Dxf
{
    internal class Vertex
    {
        public Vertex(DxfPoint pPoint, float pBulging, int pVertexFlag)
        {
            mPoint = pPoint;
            mBulging = pBulging;
            mVertexFlag = pVertexFlag;
        }

        public DxfPoint Point 
        { get { return mPoint; } }
        public float Bulging
        { get { return mBulging; } }
        public int VertexFlag
        { get { return mVertexFlag; } }

        private DxfPoint mPoint;
        private float mBulging;
        private int mVertexFlag;
    }
}
