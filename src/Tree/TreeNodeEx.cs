/*
 * Extends a Windows Forms tree node with a directory name, a node type fixed at construction, and
 * a settable flag that starts false and marks whether subdirectory nodes have been added.
 */
using System;
using System.Windows.Forms;

namespace TELRAVIO.Tree
{
    public class TreeNodeEx : TreeNode
    {
        private Boolean mIsSubDirectoriesAdded;
        private String mDirectoryName;
        private NodeType mType;

        public TreeNodeEx(String pText, Int32 pImageIndex, Int32 pSelectedImageIndex, NodeType pType) : 
                          base(pText, pImageIndex, pSelectedImageIndex)
        {
            initializeComponent();
            // The directory name starts equal to the display text, but the two can diverge later
            // because each is settable on its own.
            mDirectoryName = pText;
            mType = pType;
        }

        public Boolean IsSubDirectoriesAdded
        {
            get { return mIsSubDirectoriesAdded; }
            set { mIsSubDirectoriesAdded = value; }
        }
        public String DirectoryName
        {
            get { return mDirectoryName; }
            set { mDirectoryName = value; }
        }
        /// <summary>
        /// Read-only, so a node's type never changes after construction.
        /// </summary>
        public NodeType Type
        {
            get { return mType; }
        }

        private void initializeComponent()
        {
            mIsSubDirectoriesAdded = false;
        }
    }
}
