namespace ValdeFen
{
    /// <summary>Kind of a POST parameter: a text value, or a file whose contents are sent as a multipart part.</summary>
    public enum PostDataParamType
    {
        Text,
        File
    }
}
