/*
 * Hands out increasing integer IDs from one shared static counter.
 */
namespace TELRAVIO.Data
{
    public static class IDMaker
    {
        private static int mUniqID = 1;

        public static int GetID()
        {
            // Post-increment returns the old value, so calls yield 1, 2, 3.
            return mUniqID++;
        }

        public static int GetOrgID()
        {
            return 0;
        }
    }
}
