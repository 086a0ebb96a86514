/*
 * Declares what an image viewer control exposes to its host: opening an image file, switching into
 * clip-art mode, exposing its drag thumb with drag start and completion events, and reading or
 * replacing its rotate, scale and translate transforms. It mixes WPF types for layout and
 * transforms with Windows Forms and System.Drawing types for screen placement.
 */
using System;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Forms;

namespace MyCtrlLib
{
    public interface IMyImageViewerControl
    {
        bool ApplyClipart();

        void ApplyClipArtAndImage();

        void CloseMe();

        bool Command(int c_idx);

        /// <summary>
        /// Screen is the Windows Forms type, used together with the System.Drawing Rectangle taken
        /// by setPosVisibleBounds.
        /// </summary>
        Screen CurrentScreen { get; set; }

        string dataFolder { get; set; }

        void doInitInkCanvasSize(double w, double h);

        void DoNotUseTooltip();
        event EventHandler<DragCompletedEventArgs> DragCompleted;

        event EventHandler<DragStartedEventArgs> DragStarted;
        void DragThumbDragIsEnable(bool b);

        Thumb getDragThumb();
        RotateTransform getRotateT();

        ScaleTransform getScaleT();

        double GetScaleX();

        double GetScaleY();

        TranslateTransform getTransT();
        event EventHandler<RoutedEventArgs> GotFocus;

        string ImageFile { get; set; }

        ImageSource ImageSource { get; }

        /// <summary>
        /// InitializeComponent
        /// </summary>
        void InitializeComponent();

        bool isClipArt { get; }

        /// <summary>
        /// Margin, Width, Height and RenderTransform share names and types with WPF
        /// FrameworkElement properties, so a control can satisfy them through inherited members.
        /// </summary>
        Thickness Margin { get; set; }

        void OpenImageFile();

        void OpenImageFile(string strViewFile);

        int PenWidth { get; set; }

        event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        Transform RenderTransform { get; set; }

        void resizeThumbInnerProcess(double e_HorizontalChange, double e_VerticalChange, bool eNotNull);

        void setAngle(double an);

        void setCheckAddNew();

        void setFirstWidthHeight();

        void SetIsClipArt(bool p);

        void SetModeClipArt();

        void SetModeClipArtInit();

        void setMove0();

        void setRenderTransform(System.Windows.Media.Transform transform);

        void SetScaleX(double simulScaleX);

        void SetScaleXY(double simulScaleXY);

        void SetScaleY(double simulScaleY);

        void setTopAndWidthHeight(double w, double h);

        double Width { get; set; }

        double Height { get; set; }

        double scaleX { get; set; }

        double scaleY { get; set; }

        /// <summary>
        /// Fully qualified because System.Drawing also declares Size and both namespaces are
        /// imported.
        /// </summary>
        System.Windows.Size endSize { get; set; }

        void setPosVisibleBounds(Rectangle screen);
    }
}
