namespace FenveRia
{
    /// <summary>
    /// One column of the pen list, registered with its PenListViewExtender under its index.
    /// </summary>
    public class ListViewColumn
    {
        public ListViewColumn(int columnIndex)
        {
            ColumnIndex = columnIndex;
        }

        public int ColumnIndex { get; private set; }

        public PenListViewExtender Extender { get; set; }
    }
}
