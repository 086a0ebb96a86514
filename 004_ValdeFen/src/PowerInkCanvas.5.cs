using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;
using Path = System.IO.Path;

namespace ValdeFen
{
    /// <summary>
    /// What the document readers (IWB/SVG pages) put on a page canvas: filled areas, word blocks,
    /// media; and the page's state while it is read.
    /// </summary>
    public partial class PowerInkCanvas
    {
        /// <summary>True once the page has content that is not saved yet.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsModified { get; set; }

        /// <summary>The page this canvas is the board of.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public PageHolder PageHolder { get; set; }

        /// <summary>Lets the window draw what is pending before the caller goes on.</summary>
        public static void Await_Render()
        {
            Dispatcher.CurrentDispatcher.Invoke(DispatcherPriority.Render, new Action(() => { }));
        }

        /// <summary>The drawing defaults of a new page: ink, smooth strokes, a white board.</summary>
        public void defaultIni2(PowerInkCanvas pc)
        {
            pc.EditingMode = InkCanvasEditingMode.Ink;
            pc.DefaultDrawingAttributes.FitToCurve = true;
            if (pc.Background == null)
                pc.Background = Brushes.White;
        }

        /// <summary>A filled area (no outline) of the colour and opacity, turned by angle about its centre.</summary>
        public Polygon AddPolygon(PointCollection pc, Color fill, double opacity, double angle)
        {
            Polygon poly = new Polygon();
            poly.Points = pc;
            poly.Fill = new SolidColorBrush(fill);
            poly.Opacity = opacity;
            if (angle != 0 && pc.Count > 0)
                poly.RenderTransform = new RotateTransform(angle, pc.Average(p => p.X), pc.Average(p => p.Y));
            Children.Add(poly);
            return poly;
        }

        /// <summary>A word block: a filled area that covers words; a click uncovers or covers them again.</summary>
        public Polygon AddWordBlock(PointCollection pc, Color fill, double opacity, double angle)
        {
            Polygon poly = AddPolygon(pc, fill, opacity, angle);
            poly.Tag = "wordblock";
            poly.MouseLeftButtonUp += (s, e) => poly.Opacity = poly.Opacity > 0 ? 0 : opacity;
            return poly;
        }

        /// <summary>
        /// A media clip of the document: a video file plays in a media element, anything else (Flash,
        /// a web page) shows in a web browser; size, position and translate transform as the file gives.
        /// A relative href is taken from the document's folder.
        /// </summary>
        public FrameworkElement AddWebBrowserWithFlash(string video_height, string video_href, string video_id, string video_requiredExtension,
            string video_transform, string video_width, string video_x, string video_y, string str_doc_root)
        {
            if (string.IsNullOrEmpty(video_href))
                return null;
            string path = video_href;
            if (!Path.IsPathRooted(path) && !path.Contains("://") && !string.IsNullOrEmpty(str_doc_root))
                path = Path.Combine(str_doc_root, path.Replace('/', Path.DirectorySeparatorChar));
            string ext = Path.GetExtension(path).ToLowerInvariant();
            FrameworkElement el;
            if (ext == ".mp4" || ext == ".wmv" || ext == ".avi" || ext == ".mpg" || ext == ".mpeg" || ext == ".mov" || ext == ".mp3" || ext == ".wav")
            {
                MediaElement media = new MediaElement();
                media.LoadedBehavior = MediaState.Manual;
                media.Source = new Uri(path, UriKind.RelativeOrAbsolute);
                media.MouseLeftButtonUp += (s, e) => media.Play();
                el = media;
            }
            else
            {
                WebBrowser browser = new WebBrowser();
                browser.Source = new Uri(path, UriKind.RelativeOrAbsolute);
                el = browser;
            }
            el.Tag = video_id;
            el.Width = CNativeWIN32.ToDouble(video_width, 320);
            el.Height = CNativeWIN32.ToDouble(video_height, 240);
            double tx = 0, ty = 0;
            int t = (video_transform ?? "").IndexOf("translate(");
            if (t > -1)
            {
                string[] xy = video_transform.Substring(t + 10).Split(')')[0].Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);
                tx = xy.Length > 0 ? CNativeWIN32.ToDouble(xy[0], 0) : 0;
                ty = xy.Length > 1 ? CNativeWIN32.ToDouble(xy[1], 0) : 0;
            }
            InkCanvas.SetLeft(el, CNativeWIN32.ToDouble(video_x, 0) + tx);
            InkCanvas.SetTop(el, CNativeWIN32.ToDouble(video_y, 0) + ty);
            Children.Add(el);
            return el;
        }
    }
}
