namespace ContentsLibrary.images
{
    /// <summary>What an SCImage shows: a picture, a video or sound, or nothing yet.</summary>
    enum eMediaSelectElement
    {
        MK_IMAGE = 0,
        MK_MEDIA,
        MK_NONE,
    }

    /// <summary>The file type an SCImage shows.</summary>
    enum eMediaSelectElementSub
    {
        MK_SUB_NONE = 0,
        MK_SUB_JPG,
        MK_SUB_PNG,
        MK_SUB_GIF,
        MK_SUB_BMP,
        MK_SUB_WMV,
        MK_SUB_MP4,
        MK_SUB_WMA,
        MK_SUB_MP3,
    }
}
