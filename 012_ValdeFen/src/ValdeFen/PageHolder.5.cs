namespace ValdeFen
{
    public partial class PageHolder
    {
        /// <summary>The sequence number of a page a pen user sent (PageSequence); 0 for a local page.</summary>
        public ulong pgsq
        {
            get { return PageSequence; }
            set { PageSequence = value; }
        }
    }
}
