// Stand-in for the slide show part of the PowerPoint interop (see Office.cs): the show window, its view
// and the show settings, as interfaces; nothing implements them here because PowerPoint is not installed.
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public interface SlideShowView
    {
        int CurrentShowPosition { get; }
        void GotoSlide(int Index, MsoTriState ResetSlide);
    }

    public interface SlideShowWindow
    {
        SlideShowView View { get; }
        void Activate();
    }

    public interface SlideShowSettings
    {
        SlideShowWindow Run();
    }
}
