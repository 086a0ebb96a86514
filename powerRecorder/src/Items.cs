using OhSoft.SDK.ScreenCamcoder;

namespace powerRecorder
{
    // The entries of the form's combo boxes. ToString gives the text that is shown, saved in the
    // registry and matched again by ComboBoxSelectText.

    /// <summary>A record or output size preset.</summary>
    public class VideoSizeItem
    {
        public string Text;
        public int Width;
        public int Height;

        public VideoSizeItem(string text, int width, int height)
        {
            Text = text;
            Width = width;
            Height = height;
        }

        public override string ToString()
        {
            return Text;
        }
    }

    /// <summary>A video container; Ext is the file extension without the dot.</summary>
    public class ContainerItem
    {
        public string DisplayText;
        public string Ext;

        public override string ToString()
        {
            return DisplayText;
        }
    }

    public class CodecItem
    {
        public string DisplayText;
        public VideocCodecType CodecType;

        public CodecItem(string displayText, VideocCodecType codecType)
        {
            DisplayText = displayText;
            CodecType = codecType;
        }

        public override string ToString()
        {
            return DisplayText;
        }
    }

    public class MicrophoneInputSourceItem
    {
        public string DisplayText;
        public MicrophoneInputSource inputSource;

        public override string ToString()
        {
            return DisplayText;
        }
    }

    public class RecordMicrophoneDeviceItem
    {
        public string DeviceID;
        public string DeviceName;

        public override string ToString()
        {
            return DeviceName;
        }
    }
}
