using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Shapes;

namespace ValdeFen
{
    public partial class PowerInkCanvas
    {
        /// <summary>The page changed since it was last saved.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsModified { get; set; }

        /// <summary>
        /// Strokes read back from a saved page are plain strokes; each becomes the stroke class of the
        /// brush kind it stored (untagged ones a pen or highlighter stroke), keeping its points and drawing attributes.
        /// </summary>
        public void ReInitCustomStrokes()
        {
            for (int i = 0; i < Strokes.Count; i++)
            {
                Stroke s = Strokes[i];
                if (s.GetType() != typeof(Stroke))
                    continue;
                MyBrushTypes kind = s.ContainsPropertyData(CustomStroke.MyBurshTypePropDataId) ? (MyBrushTypes)(int)s.GetPropertyData(CustomStroke.MyBurshTypePropDataId)
                    : s.DrawingAttributes.IsHighlighter ? MyBrushTypes.HighlightBrush : MyBrushTypes.PenBrush;
                Strokes[i] = GetCustomStroke(s.StylusPoints, s.DrawingAttributes.Clone(), kind, RefPenPath);
            }
        }

        /// <summary>Every image on the page, also those inside other elements.</summary>
        public Image[] getAllImages()
        {
            List<Image> images = new List<Image>();
            foreach (UIElement child in Children)
                CollectImages(child, images);
            return images.ToArray();
        }

        private static void CollectImages(DependencyObject element, List<Image> images)
        {
            Image img = element as Image;
            if (img != null)
            {
                images.Add(img);
                return;
            }
            Panel panel = element as Panel;
            if (panel != null)
            {
                foreach (UIElement child in panel.Children)
                    CollectImages(child, images);
                return;
            }
            Decorator decorator = element as Decorator;
            if (decorator != null && decorator.Child != null)
                CollectImages(decorator.Child, images);
            ContentControl cc = element as ContentControl;
            if (cc != null && cc.Content is DependencyObject)
                CollectImages((DependencyObject)cc.Content, images);
        }

        /// <summary>The background images (ItemDesc _BACKGROUND) among the page's children from index from on.</summary>
        public Image[] getBackgroundImages(int from)
        {
            List<Image> images = new List<Image>();
            for (int i = Math.Max(0, from); i < Children.Count; i++)
            {
                Image img = Children[i] as Image;
                ItemDesc desc = img == null ? null : img.Tag as ItemDesc;
                if (desc != null && desc.ContentType == ItemDesc.CONTENT_TYPE._BACKGROUND)
                    images.Add(img);
            }
            return images.ToArray();
        }

        /// <summary>A filled polygon (a shape of a whiteboard file), turned by angle degrees about its centre.</summary>
        public Polygon AddPolygon(PointCollection points, Color color, double opacity, double angle)
        {
            Polygon polygon = new Polygon();
            polygon.Points = points;
            polygon.Fill = new SolidColorBrush(color);
            polygon.Opacity = opacity;
            if (angle != 0 && points.Count > 0)
            {
                Rect r = new Rect(points[0], points[0]);
                foreach (Point p in points)
                    r.Union(p);
                polygon.RenderTransform = new RotateTransform(angle, (r.Left + r.Right) / 2, (r.Top + r.Bottom) / 2);
            }
            Children.Add(polygon);
            return polygon;
        }

        /// <summary>A word block: a polygon that covers words of the page (its Tag says so), erased to show them.</summary>
        public Polygon AddWordBlock(PointCollection points, Color color, double opacity, double angle)
        {
            Polygon block = AddPolygon(points, color, opacity, angle);
            block.Tag = "wordblock";
            return block;
        }

        /// <summary>
        /// A media object of a whiteboard file (video, flash): shown as a labelled frame of its size at its place;
        /// a click opens the file with the program Windows has for it.
        /// </summary>
        public Border AddWebBrowserWithFlash(string height, string href, string id, string requiredExtension, string transform,
            string width, string x, string y, string docRoot)
        {
            string path = string.IsNullOrEmpty(docRoot) ? href : System.IO.Path.Combine(docRoot, href ?? "");
            Border frame = new Border
            {
                Width = Math.Max(1, CNativeWIN32.ToDouble(width, 320)),
                Height = Math.Max(1, CNativeWIN32.ToDouble(height, 240)),
                BorderBrush = Brushes.Gray,
                BorderThickness = new Thickness(1),
                Background = Brushes.Black,
                Tag = path,
                Child = new TextBlock
                {
                    Text = System.IO.Path.GetFileName(href ?? ""),
                    Foreground = Brushes.White,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    VerticalAlignment = VerticalAlignment.Center
                }
            };
            frame.MouseLeftButtonUp += (s, e) =>
            {
                if (File.Exists(path))
                    Process.Start(path);
            };
            SetLeft(frame, CNativeWIN32.ToDouble(x, 0));
            SetTop(frame, CNativeWIN32.ToDouble(y, 0));
            Children.Add(frame);
            return frame;
        }
    }
}
