// Stand-in for the maker's DragDropController.dll: drag and drop of controls between
// Windows Forms controls of one process, on Windows Forms' own DoDragDrop.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace MishinLibrary.DragDrop
{
    public delegate void BeginDragEventHandler(object sender, out List<Control> pDragItems, ref Bitmap pDragImage);

    public delegate int DropedEventHandler(object sender, DragDropedEventArgs e);

    public delegate void OverEventHandler(object sender, Point e);

    /// <summary>
    /// What a drop hands on: the dropped controls and the effect.
    /// </summary>
    public class DragDropedEventArgs : EventArgs
    {
        public DragDropedEventArgs(List<Control> pDropedItem, DragDropEffects pEffects)
        {
            DropedItem = pDropedItem;
            Effects = pEffects;
        }

        public List<Control> DropedItem { get; private set; }

        public DragDropEffects Effects { get; private set; }
    }

    /// <summary>
    /// Starts a drag of the items that BeginDrag hands out, from the attached controls.
    /// </summary>
    public class DragDropSender
    {
        internal const string DataFormat = "MishinLibrary.DragDrop.Items";

        private readonly List<Type> mTypes;
        private readonly Control mOwner;
        private Bitmap mImage;
        private Rectangle mDragBox = Rectangle.Empty;

        public event BeginDragEventHandler BeginDrag;

        public DragDropSender(List<Type> pTypes, Control pOwner, Bitmap pImage)
        {
            mTypes = pTypes;
            mOwner = pOwner;
            mImage = pImage;
        }

        public void Attach(Control pControl)
        {
            pControl.MouseDown += mouseDown;
            pControl.MouseMove += mouseMove;
            pControl.MouseUp += mouseUp;
        }

        public void Detach(Control pControl)
        {
            pControl.MouseDown -= mouseDown;
            pControl.MouseMove -= mouseMove;
            pControl.MouseUp -= mouseUp;
        }

        private void mouseDown(object sender, MouseEventArgs e)
        {
            mDragBox = Rectangle.Empty;
            if (MouseButtons.Left == e.Button)
            {
                Size size = SystemInformation.DragSize;
                Point point = Control.MousePosition;
                mDragBox = new Rectangle(point.X - size.Width / 2, point.Y - size.Height / 2, size.Width, size.Height);
            }
        }

        private void mouseUp(object sender, MouseEventArgs e)
        {
            mDragBox = Rectangle.Empty;
        }

        private void mouseMove(object sender, MouseEventArgs e)
        {
            if (Rectangle.Empty == mDragBox || MouseButtons.Left != e.Button || mDragBox.Contains(Control.MousePosition))
            {
                return;
            }
            mDragBox = Rectangle.Empty;
            if (null == BeginDrag)
            {
                return;
            }

            List<Control> items;
            BeginDrag(sender, out items, ref mImage);
            List<Control> dragItems = items == null ? new List<Control>() : items.FindAll(c => mTypes.Contains(c.GetType()));
            if (0 < dragItems.Count)
            {
                DataObject data = new DataObject();
                data.SetData(DataFormat, dragItems);
                mOwner.DoDragDrop(data, DragDropEffects.Copy | DragDropEffects.Move);
            }
        }
    }

    /// <summary>
    /// Takes drops of items of the accepted types on the attached controls.
    /// </summary>
    public class DragDropReceiver
    {
        private const int ShiftKeyState = 4;

        private readonly List<Type> mTypes;

        public event OverEventHandler DragOver;

        public event DropedEventHandler Droped;

        public DragDropReceiver(List<Type> pTypes)
        {
            mTypes = pTypes;
        }

        public void Attach(Control pControl)
        {
            pControl.AllowDrop = true;
            pControl.DragEnter += dragOver;
            pControl.DragOver += dragOver;
            pControl.DragDrop += dragDrop;
        }

        private List<Control> acceptedItems(IDataObject pData)
        {
            List<Control> items = pData.GetData(DragDropSender.DataFormat) as List<Control>;
            return items == null ? new List<Control>() : items.FindAll(c => mTypes.Contains(c.GetType()));
        }

        private void dragOver(object sender, DragEventArgs e)
        {
            if (0 == acceptedItems(e.Data).Count)
            {
                e.Effect = DragDropEffects.None;
                return;
            }
            // Mono leaves KeyState 0 during a drag: Shift is also read from the keyboard
            bool shift = ShiftKeyState == (e.KeyState & ShiftKeyState) || Keys.Shift == (Control.ModifierKeys & Keys.Shift);
            e.Effect = shift ? DragDropEffects.Move : DragDropEffects.Copy;
            if (null != DragOver)
            {
                DragOver(sender, ((Control)sender).PointToClient(new Point(e.X, e.Y)));
            }
        }

        private void dragDrop(object sender, DragEventArgs e)
        {
            List<Control> items = acceptedItems(e.Data);
            if (0 < items.Count && null != Droped)
            {
                Droped(sender, new DragDropedEventArgs(items, e.Effect));
            }
        }
    }
}
