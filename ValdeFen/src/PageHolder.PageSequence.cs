namespace ValdeFen
{
    public partial class PageHolder
    {
        /// <summary>The page sequence of a page sent by a pen user (the import code's name for PageSequence).</summary>
        public ulong pgsq
        {
            get { return PageSequence; }
            set { PageSequence = value; }
        }
    }
}
