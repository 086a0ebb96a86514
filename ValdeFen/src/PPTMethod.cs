namespace ValdeFen
{
    /// <summary>
    /// How PowerPoint slide shows are driven (PowerInkWindow.PowerPointPPTMethod; 0 = not chosen
    /// yet): the stored method "M1" is the remote control, any other the PowerPPT add-in.
    /// </summary>
    public enum PPTMethod
    {
        REMOCON = 1,
        POWERPPT = 2
    }
}
