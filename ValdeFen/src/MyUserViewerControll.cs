using System.Windows.Controls;

namespace ValdeFen
{
    /// <summary>
    /// Viewer of one pen user's page on the board (a key of PowerInkWindow.DicViewer): knows the
    /// user's name and place in the user order.
    /// </summary>
    public class MyUserViewerControll : UserControl
    {
        private readonly string userName;
        private readonly int sortOrder;

        public MyUserViewerControll(string userName, int sortOrder)
        {
            this.userName = userName;
            this.sortOrder = sortOrder;
        }

        public string getUserName()
        {
            return userName;
        }

        public int getSortOrder()
        {
            return sortOrder;
        }
    }
}
