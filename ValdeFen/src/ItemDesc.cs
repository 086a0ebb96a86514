using System.Windows;
using System.Windows.Media;

namespace ValdeFen
{
    /// <summary>
    /// What an element placed on a page is (kept in its Tag): the kind of content, the element,
    /// the file it came from, and its size and transform before it was maximized.
    /// </summary>
    public class ItemDesc
    {
        public enum CONTENT_TYPE
        {
            IMAGE,
            CT_IMAGE,
            PAGE,
            PowerTouch_IMAGE,
            CONTENT_IMAGE_OVER,
            _BACKGROUND,
            DOTPEN_BACKGROUND
        }

        public ItemDesc(CONTENT_TYPE contentType, FrameworkElement element, string path)
        {
            ContentType = contentType;
            Element = element;
            Path = path;
        }

        public CONTENT_TYPE ContentType { get; set; }

        public FrameworkElement Element { get; set; }

        public string Path { get; set; }

        public bool IsMaximized { get; set; }

        public Rect NormalStateBounds { get; set; }

        public TransformGroup NormalTransformGroup { get; set; }
    }
}
