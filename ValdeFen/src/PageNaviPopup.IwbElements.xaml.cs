/*
 * Walks a list of XML elements from an imported document whose element and attribute names follow
 * SVG. For each element it copies the attributes into per-kind string fields of the nested import
 * context and hands them to the matching DoIwb method on vh, passing the current page holder and
 * canvas by reference. A "page" element serializes the canvas built so far to XAML and opens a
 * fresh canvas on the next page holder, so each drawing element lands on the most recently opened
 * page. After each element, the context's child list is swapped for that element's children and
 * the shared action delegate is run, which is how nested content is reached. Media hrefs pass
 * through ResolveMediaPath, which joins them to the import folder and returns an empty string for
 * anything that normalizes outside it.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml.Linq;
using System.Windows.Markup;
using System.IO;

namespace ValdeFen
{
	public partial class PageNaviPopup : System.Windows.Controls.UserControl, INotifyPropertyChanged, IPageNaviPopup
	{
        private sealed partial class IwbImportContext
        {
            /// <summary>
            /// Dispatches on each element's local name, so namespace prefixes are ignored. Unknown
            /// names fall through the switch without any DoIwb call, but they still reach the
            /// child-handling step after it. The per-kind fields, vname and vvalue live on the
            /// context, not in this method, so each case first clears its own fields; otherwise an
            /// attribute missing on one circle would keep the value left by the previous circle.
            /// CurSli and canvas go by ref on every call, so a DoIwb method may replace either one,
            /// and later elements then see the replacement.
            /// </summary>
            public void ProcessChildElements()
            {
                // Number of page holders in the scroll view's WrapPanel, read right after a page
                // is added and used to keep pageIdx inside the panel.
                int matrix;
                // Space-separated parts of an svg viewbox value, read at indexes 0 to 3.
                string[] _t_;

                // foreach evaluates childList once, so reassigning the field at the end of each
                // iteration does not change which elements this loop visits; it finishes the list
                // it started with.
                foreach (XElement el in childList)
                {
                    // Element names compare ordinally and case-sensitively, so "Rect" or "RECT"
                    // match no case and get only the child-handling step.
                    switch (el.Name.LocalName)
                    {
                        // Link: only id, requiredExtensions (plural spelling) and href are kept.
                        // href is resolved against the import folder, so "media/a.png" becomes the
                        // folder path, Utils.SEPA, "media", Utils.SEPA, "a.png", while a value
                        // that climbs out of the folder, such as "../a.png", becomes an empty
                        // string.
                        case "a":
                            a_id = "";
                            a_requiredExtensions = "";
                            a_href = "";

                            foreach (XAttribute attr in el.Attributes())
                            {
                                // vname and vvalue are scratch fields shared by every case and
                                // hold only the attribute being examined. Attributes not listed in
                                // the inner switch are skipped without notice.
                                vname = attr.Name.LocalName;
                                vvalue = attr.Value;
                                switch (vname)
                                {
                                    case "id":
                                        a_id = vvalue;
                                        break;
                                    case "requiredExtensions":
                                        a_requiredExtensions = vvalue;
                                        break;
                                    case "href":
                                        a_href = ResolveMediaPath(vvalue);
                                        break;
                                }
                            }
                            // Called for every a element; one with no attributes passes three
                            // empty strings.
                            vh.DoIwbAProcess(ref CurSli, ref canvas, a_id, a_requiredExtensions, a_href);
                            break;

                        // Circle: attributes are gathered first, then each style value still empty
                        // is filled from the matching gg_ value on vh, so a circle without its own
                        // stroke takes vh.gg_stroke. Geometry (cx, cy, r) and id have no fallback
                        // and reach DoIwbCircleProcess as read, empty when absent.
                        case "circle":
                            circle_id = "";
                            circle_cx = "";
                            circle_cy = "";
                            circle_r = "";
                            circle_fill = "";
                            circle_fill_opacity = "";
                            circle_stroke = "";
                            circle_stroke_dasharray = "";
                            circle_stroke_linecap = "";
                            circle_stroke_opacity = "";
                            circle_stroke_width = "";
                            circle_transform = "";

                            foreach (XAttribute attr in el.Attributes())
                            {
                                vname = attr.Name.LocalName;
                                vvalue = attr.Value;
                                switch (vname)
                                {
                                    case "id":
                                        circle_id = vvalue;
                                        break;
                                    case "cx":
                                        circle_cx = vvalue;
                                        break;
                                    case "cy":
                                        circle_cy = vvalue;
                                        break;
                                    case "r":
                                        circle_r = vvalue;
                                        break;
                                    case "fill":
                                        circle_fill = vvalue;
                                        // Replace removes every occurrence of the substring
                                        // "none", not only an exact match. fill="none" therefore
                                        // becomes empty, and the fallback below then assigns
                                        // vh.gg_fill. A longer value that merely contains "none"
                                        // is shortened the same way.
                                        circle_fill = circle_fill.Replace("none", "");
                                        break;
                                    case "fill-opacity":
                                        circle_fill_opacity = vvalue;
                                        break;
                                    case "stroke":
                                        circle_stroke = vvalue;
                                        break;
                                    case "stroke-dasharray":
                                        circle_stroke_dasharray = vvalue;
                                        break;
                                    case "stroke-linecap":
                                        circle_stroke_linecap = vvalue;
                                        break;
                                    case "stroke-opacity":
                                        circle_stroke_opacity = vvalue;
                                        break;
                                    case "stroke-width":
                                        circle_stroke_width = vvalue;
                                        break;
                                    case "transform":
                                        circle_transform = vvalue;
                                        break;
                                }
                            }

                            // IsNullOrEmpty treats an absent attribute and one given as an empty
                            // string alike, so both take the vh.gg_ value. If that vh value is
                            // itself empty, the argument stays empty.
                            if (string.IsNullOrEmpty(circle_fill))
                            {
                                circle_fill = vh.gg_fill;
                            }

                            if (string.IsNullOrEmpty(circle_fill_opacity))
                            {
                                circle_fill_opacity = vh.gg_fill_opacity;
                            }

                            if (string.IsNullOrEmpty(circle_stroke))
                            {
                                circle_stroke = vh.gg_stroke;
                            }

                            if (string.IsNullOrEmpty(circle_stroke_dasharray))
                            {
                                circle_stroke_dasharray = vh.gg_stroke_dasharray;
                            }

                            if (string.IsNullOrEmpty(circle_stroke_linecap))
                            {
                                circle_stroke_linecap = vh.gg_stroke_linecap;
                            }

                            if (string.IsNullOrEmpty(circle_stroke_opacity))
                            {
                                circle_stroke_opacity = vh.gg_stroke_opacity;
                            }

                            if (string.IsNullOrEmpty(circle_stroke_width))
                            {
                                circle_stroke_width = vh.gg_stroke_width;
                            }

                            if (string.IsNullOrEmpty(circle_transform))
                            {
                                circle_transform = vh.gg_transform;
                            }

                            // The call is positional, ordered cx, cy, fill, fill-opacity, id, r,
                            // then the four stroke values, stroke-width and transform, not in
                            // reading order. A new parameter has to be inserted at the matching
                            // position.
                            vh.DoIwbCircleProcess(ref CurSli, ref canvas, circle_cx, circle_cy, circle_fill, circle_fill_opacity, circle_id, circle_r, circle_stroke, circle_stroke_dasharray, circle_stroke_linecap, circle_stroke_opacity, circle_stroke_width, circle_transform);
                            break;

                        // Ellipse follows the circle pattern, with rx and ry in place of r. The
                        // eight style values fall back to vh.gg_ values; geometry and id have no
                        // fallback.
                        case "ellipse":

                            ellipse_id = "";
                            ellipse_cx = "";
                            ellipse_cy = "";
                            ellipse_rx = "";
                            ellipse_ry = "";
                            ellipse_fill = "";
                            ellipse_fill_opacity = "";
                            ellipse_stroke = "";
                            ellipse_stroke_dasharray = "";
                            ellipse_stroke_linecap = "";
                            ellipse_stroke_opacity = "";
                            ellipse_stroke_width = "";
                            ellipse_transform = "";

                            foreach (XAttribute attr in el.Attributes())
                            {
                                vname = attr.Name.LocalName;
                                vvalue = attr.Value;
                                switch (vname)
                                {
                                    case "id":
                                        ellipse_id = vvalue;
                                        break;
                                    case "cx":
                                        ellipse_cx = vvalue;
                                        break;
                                    case "cy":
                                        ellipse_cy = vvalue;
                                        break;
                                    case "rx":
                                        ellipse_rx = vvalue;
                                        break;
                                    case "ry":
                                        ellipse_ry = vvalue;
                                        break;
                                    case "fill":
                                        ellipse_fill = vvalue;
                                        // As with the other fills, an explicit "none" is stripped
                                        // to empty and then replaced by vh.gg_fill below.
                                        ellipse_fill = ellipse_fill.Replace("none", "");
                                        break;
                                    case "fill-opacity":
                                        ellipse_fill_opacity = vvalue;
                                        break;
                                    case "stroke":
                                        ellipse_stroke = vvalue;
                                        break;
                                    case "stroke-dasharray":
                                        ellipse_stroke_dasharray = vvalue;
                                        break;
                                    case "stroke-linecap":
                                        ellipse_stroke_linecap = vvalue;
                                        break;
                                    case "stroke-opacity":
                                        ellipse_stroke_opacity = vvalue;
                                        break;
                                    case "stroke-width":
                                        ellipse_stroke_width = vvalue;
                                        break;
                                    case "transform":
                                        ellipse_transform = vvalue;
                                        break;

                                }
                            }

                            // Same fallback chain as circle. stroke-linejoin is neither read nor
                            // defaulted for ellipses.
                            if (string.IsNullOrEmpty(ellipse_fill))
                            {
                                ellipse_fill = vh.gg_fill;
                            }

                            if (string.IsNullOrEmpty(ellipse_fill_opacity))
                            {
                                ellipse_fill_opacity = vh.gg_fill_opacity;
                            }

                            if (string.IsNullOrEmpty(ellipse_stroke))
                            {
                                ellipse_stroke = vh.gg_stroke;
                            }

                            if (string.IsNullOrEmpty(ellipse_stroke_dasharray))
                            {
                                ellipse_stroke_dasharray = vh.gg_stroke_dasharray;
                            }

                            if (string.IsNullOrEmpty(ellipse_stroke_linecap))
                            {
                                ellipse_stroke_linecap = vh.gg_stroke_linecap;
                            }

                            if (string.IsNullOrEmpty(ellipse_stroke_opacity))
                            {
                                ellipse_stroke_opacity = vh.gg_stroke_opacity;
                            }

                            if (string.IsNullOrEmpty(ellipse_stroke_width))
                            {
                                ellipse_stroke_width = vh.gg_stroke_width;
                            }

                            if (string.IsNullOrEmpty(ellipse_transform))
                            {
                                ellipse_transform = vh.gg_transform;
                            }

                            // Positional order puts rx and ry between id and the stroke values.
                            vh.DoIwbEllipseProcess(ref CurSli, ref canvas, ellipse_cx, ellipse_cy, ellipse_fill, ellipse_fill_opacity, ellipse_id, ellipse_rx, ellipse_ry, ellipse_stroke, ellipse_stroke_dasharray, ellipse_stroke_linecap, ellipse_stroke_opacity, ellipse_stroke_width, ellipse_transform);
                            break;
                        // Group: its attributes are cleared and read like a shape's, but they
                        // never fall back to vh.gg_ values; all nine go straight to DoIwbGProcess.
                        // Unlike circle and ellipse, g reads stroke-linejoin, and unlike every
                        // drawing case, it reads no id.
                        case "g":
                            g_fill = "";
                            g_fill_opacity = "";
                            g_stroke = "";
                            g_stroke_dasharray = "";
                            g_stroke_linecap = "";
                            g_stroke_linejoin = "";
                            g_stroke_opacity = "";
                            g_stroke_width = "";
                            g_transform = "";

                            foreach (XAttribute attr in el.Attributes())
                            {
                                vname = attr.Name.LocalName;
                                vvalue = attr.Value;
                                switch (vname)
                                {
                                    case "fill":
                                        g_fill = vvalue;
                                        // fill="none" on a group reaches DoIwbGProcess as an empty
                                        // string, since no fallback follows here.
                                        g_fill = g_fill.Replace("none", "");
                                        break;
                                    case "fill-opacity":
                                        g_fill_opacity = vvalue;
                                        break;
                                    case "stroke":
                                        g_stroke = vvalue;
                                        break;
                                    case "stroke-dasharray":
                                        g_stroke_dasharray = vvalue;
                                        break;
                                    case "stroke-linecap":
                                        g_stroke_linecap = vvalue;
                                        break;
                                    case "stroke-linejoin":
                                        g_stroke_linejoin = vvalue;
                                        break;
                                    case "stroke-opacity":
                                        g_stroke_opacity = vvalue;
                                        break;
                                    case "stroke-width":
                                        g_stroke_width = vvalue;
                                        break;
                                    case "transform":
                                        g_transform = vvalue;
                                        break;
                                }
                            }

                            // Nested shapes are not handled in this case but by the child step
                            // after the switch. DoIwbGProcess therefore runs before any shape
                            // inside the group is read, and any state it sets on vh is already in
                            // place when those shapes consult the vh.gg_ values.
                            vh.DoIwbGProcess(ref CurSli, ref canvas, g_fill, g_fill_opacity, g_stroke, g_stroke_dasharray, g_stroke_linecap, g_stroke_linejoin, g_stroke_opacity, g_stroke_width, g_transform);

                            break;
                        // Image: no value falls back to group settings. The name matched is
                        // "requiredExtension" (singular), while the a case matches
                        // "requiredExtensions". An href pointing outside the import folder is
                        // passed as an empty string.
                        case "image":
                            image_id = "";
                            image_x = "";
                            image_y = "";
                            image_width = "";
                            image_height = "";
                            image_requiredExtension = "";
                            image_transform = "";
                            image_href = "";
                            image_fill_opacity = "";

                            foreach (XAttribute attr in el.Attributes())
                            {
                                vname = attr.Name.LocalName;
                                vvalue = attr.Value;
                                switch (vname)
                                {
                                    case "id":
                                        image_id = vvalue;
                                        break;
                                    case "x":
                                        image_x = vvalue;
                                        break;
                                    case "y":
                                        image_y = vvalue;
                                        break;
                                    case "width":
                                        image_width = vvalue;
                                        break;
                                    case "height":
                                        image_height = vvalue;
                                        break;
                                    case "fill-opacity":
                                        image_fill_opacity = vvalue;
                                        break;
                                    case "requiredExtension":
                                        image_requiredExtension = vvalue;
                                        break;
                                    case "transform":
                                        image_transform = vvalue;
                                        break;
                                    case "href":
                                        image_href = ResolveMediaPath(vvalue);
                                        break;
                                }
                            }
                            // Positional order: id, fill-opacity, height, href, requiredExtension,
                            // transform, width, x, y.
                            vh.DoIwbImageProcess(ref CurSli, ref canvas, image_id, image_fill_opacity, image_height, image_href, image_requiredExtension, image_transform, image_width, image_x, image_y);

                            break;
                        // Line: reads the two end points and the stroke settings, with no fallback
                        // to vh.gg_ values, so a line without stroke attributes passes empty
                        // strings. No fill or linejoin is read.
                        case "line":
                            line_id = "";
                            line_x1 = "";
                            line_y1 = "";
                            line_x2 = "";
                            line_y2 = "";
                            line_stroke = "";
                            line_stroke_dasharray = "";
                            line_stroke_linecap = "";
                            line_stroke_opacity = "";
                            line_stroke_width = "";
                            line_transform = "";

                            foreach (XAttribute attr in el.Attributes())
                            {
                                vname = attr.Name.LocalName;
                                vvalue = attr.Value;
                                switch (vname)
                                {
                                    case "id":
                                        line_id = vvalue;
                                        break;
                                    case "x1":
                                        line_x1 = vvalue;
                                        break;
                                    case "y1":
                                        line_y1 = vvalue;
                                        break;
                                    case "x2":
                                        line_x2 = vvalue;
                                        break;
                                    case "y2":
                                        line_y2 = vvalue;
                                        break;
                                    case "stroke":
                                        line_stroke = vvalue;
                                        break;
                                    case "stroke-dasharray":
                                        line_stroke_dasharray = vvalue;
                                        break;
                                    case "stroke-linecap":
                                        line_stroke_linecap = vvalue;
                                        break;
                                    case "stroke-opacity":
                                        line_stroke_opacity = vvalue;
                                        break;
                                    case "stroke-width":
                                        line_stroke_width = vvalue;
                                        break;
                                    case "transform":
                                        line_transform = vvalue;
                                        break;
                                }
                            }
                            // Coordinates go in the order x1, x2, y1, y2, not as point pairs, so
                            // the x values sit next to each other in the argument list.
                            vh.DoIwbLineProcess(ref CurSli, ref canvas, line_id, line_stroke, line_stroke_dasharray, line_stroke_linecap, line_stroke_opacity, line_stroke_width, line_transform, line_x1, line_x2, line_y1, line_y2);

                            break;
                        // Page: completes the page being built and opens a new one. Only id, width
                        // and height are read.
                        case "page":
                            page_id = "";
                            page_width = "";
                            page_height = "";

                            foreach (XAttribute attr in el.Attributes())
                            {
                                vname = attr.Name.LocalName;
                                vvalue = attr.Value;
                                switch (vname)
                                {
                                    case "id":
                                        page_id = vvalue;
                                        break;
                                    case "width":
                                        page_width = vvalue;
                                        break;
                                    case "height":
                                        page_height = vvalue;
                                        break;
                                }
                            }
                            // pageCnt counts page elements seen so far. Before the first page no
                            // canvas has been built, so nothing is saved. On each later page, the
                            // canvas filled since the previous page element is serialized with
                            // XamlWriter.Save into CurSli.XamlCanvas before CurSli and canvas are
                            // replaced. The order matters: saving after the swap would capture the
                            // new empty canvas.
                            if (pageCnt != 0)
                            {
                                CurSli.XamlCanvas = XamlWriter.Save(canvas);
                            }
                            pageCnt++;

                            // pageIdx is post-incremented, so AddEmplyPage receives the old value,
                            // and pageIdx afterwards is the 1-based position of the new page. With
                            // pageIdx 0, AddEmplyPage(0) is called and pageIdx becomes 1.
                            vh.AddEmplyPage(pageIdx++);
                            matrix = ((WrapPanel)vh.scrollview.Content).Children.Count;
                            // If the panel holds fewer holders than pageIdx implies, pageIdx is
                            // pulled back to the child count so the index below stays inside the
                            // panel. With pageIdx 3 and 2 children, 2 <= 2 holds, so pageIdx
                            // becomes 2 and Children[1], the last holder, is used. With 3
                            // children, 3 <= 2 is false and Children[2] is used.
                            if (matrix <= pageIdx - 1)
                                pageIdx = matrix;
                            // pageIdx - 1 turns the 1-based position into a panel index. The
                            // chosen holder is recorded in sliList and becomes the target of every
                            // following element until the next page.
                            CurSli = (PageHolder)((WrapPanel)vh.scrollview.Content).Children[pageIdx - 1];
                            sliList.Add(CurSli);
                            // Each page gets a new canvas, stored on CurSli.canvas and in the ref
                            // local, so the DoIwb calls draw onto it. IsModified is set on it and
                            // its background is white.
                            CurSli.canvas = new PowerInkCanvas();
                            canvas = CurSli.canvas;
                            canvas.IsModified = true;
                            canvas.Background = Brushes.White;

                            if (string.IsNullOrEmpty(page_width))
                                canvas.Width = vh.canvasWidth;
                            else
                                canvas.Width = CNativeWIN32.ToDouble(page_width, 0d);
                            if (string.IsNullOrEmpty(page_height))
                                canvas.Height = vh.canvasHeight;
                            else
                                canvas.Height = CNativeWIN32.ToDouble(page_height, 0d);

                            // The canvas never ends up smaller than PowerInkWindow.SWidth() by
                            // SHeight(). A page 800 wide, where SWidth() returns 1920, becomes
                            // 1920 wide, while a page wider than SWidth() keeps its own width.
                            // Height is raised the same way and independently.
                            if (canvas.Width < PowerInkWindow.SWidth()) canvas.Width = PowerInkWindow.SWidth();
                            if (canvas.Height < PowerInkWindow.SHeight()) canvas.Height = PowerInkWindow.SHeight();

                            // Assigned on every page element, so after several pages these hold
                            // the clamped size of the most recently opened page.
                            vh.first_page_width = canvas.Width;
                            vh.first_page_height = canvas.Height;

                            // Subscribed after the canvas and its size are set. Each page element
                            // adds one subscription to the holder it selects.
                            CurSli.MouseLeftButtonDown += vh.sli_MouseLeftButtonDown;
                            CurSli.MouseLeftButtonUp += vh.sli_MouseLeftButtonUp;

                            break;
                        // pageset does nothing itself; its pages are reached through the child
                        // step after the switch.
                        case "pageset":
                            break;
                        // Polygon: points is split on single spaces and stays null when the
                        // attribute is absent, so DoIwbPolygonProcess can receive null. Style
                        // values fall back to vh.gg_ values, except stroke-linejoin, which is
                        // passed as read.
                        case "polygon":
                            polygon_id = "";
                            polygon_points = null;
                            polygon_fill = "";
                            polygon_fill_opacity = "";
                            polygon_stroke = "";
                            polygon_stroke_dasharray = "";
                            polygon_stroke_linecap = "";
                            polygon_stroke_linejoin = "";
                            polygon_stroke_opacity = "";
                            polygon_stroke_width = "";
                            polygon_transform = "";


                            foreach (XAttribute attr in el.Attributes())
                            {
                                vname = attr.Name.LocalName;
                                vvalue = attr.Value;
                                switch (vname)
                                {
                                    case "id":
                                        polygon_id = vvalue;
                                        break;
                                    case "points":
                                        // Split(' ') splits at each single space without trimming
                                        // or parsing. "0,0 10,0  10,10" yields "0,0", "10,0", ""
                                        // and "10,10", with the empty entry coming from the double
                                        // space.
                                        polygon_points = vvalue.Split(' ');
                                        break;
                                    case "fill":
                                        polygon_fill = vvalue;
                                        polygon_fill = polygon_fill.Replace("none", "");
                                        break;
                                    case "fill-opacity":
                                        polygon_fill_opacity = vvalue;
                                        break;
                                    case "stroke":
                                        polygon_stroke = vvalue;
                                        break;
                                    case "stroke-dasharray":
                                        polygon_stroke_dasharray = vvalue;
                                        break;
                                    case "stroke-linecap":
                                        polygon_stroke_linecap = vvalue;
                                        break;
                                    case "stroke-linejoin":
                                        polygon_stroke_linejoin = vvalue;
                                        break;
                                    case "stroke-opacity":
                                        polygon_stroke_opacity = vvalue;
                                        break;
                                    case "stroke-width":
                                        polygon_stroke_width = vvalue;
                                        break;
                                    case "transform":
                                        polygon_transform = vvalue;
                                        break;
                                }
                            }
                            // Fallback chain as for circle; stroke-linejoin is not part of it.
                            if (string.IsNullOrEmpty(polygon_fill))
                            {
                                polygon_fill = vh.gg_fill;
                            }

                            if (string.IsNullOrEmpty(polygon_fill_opacity))
                            {
                                polygon_fill_opacity = vh.gg_fill_opacity;
                            }

                            if (string.IsNullOrEmpty(polygon_stroke))
                            {
                                polygon_stroke = vh.gg_stroke;
                            }

                            if (string.IsNullOrEmpty(polygon_stroke_dasharray))
                            {
                                polygon_stroke_dasharray = vh.gg_stroke_dasharray;
                            }

                            if (string.IsNullOrEmpty(polygon_stroke_linecap))
                            {
                                polygon_stroke_linecap = vh.gg_stroke_linecap;
                            }

                            if (string.IsNullOrEmpty(polygon_stroke_opacity))
                            {
                                polygon_stroke_opacity = vh.gg_stroke_opacity;
                            }

                            if (string.IsNullOrEmpty(polygon_stroke_width))
                            {
                                polygon_stroke_width = vh.gg_stroke_width;
                            }

                            if (string.IsNullOrEmpty(polygon_transform))
                            {
                                polygon_transform = vh.gg_transform;
                            }

                            // Positional order: fill, fill-opacity, id, points, then stroke,
                            // dasharray, linecap, linejoin, opacity, width and transform.
                            vh.DoIwbPolygonProcess(ref CurSli, ref canvas, polygon_fill, polygon_fill_opacity, polygon_id, polygon_points, polygon_stroke, polygon_stroke_dasharray, polygon_stroke_linecap, polygon_stroke_linejoin, polygon_stroke_opacity, polygon_stroke_width, polygon_transform);
                            break;

                        // Polyline: like polygon but with no fill and an extra pressures
                        // attribute. stroke-linejoin is read but has no fallback.
                        case "polyline":
                            polyline_id = "";
                            polyline_points = null;
                            polyline_stroke = "";
                            polyline_stroke_dasharray = "";
                            polyline_stroke_linecap = "";
                            polyline_stroke_linejoin = "";
                            polyline_stroke_opacity = "";
                            polyline_stroke_width = "";
                            polyline_transform = "";
                            polyline_pressures = "";

                            foreach (XAttribute attr in el.Attributes())
                            {
                                vname = attr.Name.LocalName;
                                vvalue = attr.Value;
                                switch (vname)
                                {
                                    case "id":
                                        polyline_id = vvalue;
                                        break;
                                    case "points":
                                        polyline_points = vvalue.Split(' ');
                                        break;
                                    case "stroke":
                                        polyline_stroke = vvalue;
                                        break;
                                    case "stroke-dasharray":
                                        polyline_stroke_dasharray = vvalue;
                                        break;
                                    case "stroke-linecap":
                                        polyline_stroke_linecap = vvalue;
                                        break;
                                    case "stroke-linejoin":
                                        polyline_stroke_linejoin = vvalue;
                                        break;
                                    case "stroke-opacity":
                                        polyline_stroke_opacity = vvalue;
                                        break;
                                    case "stroke-width":
                                        polyline_stroke_width = vvalue;
                                        break;
                                    case "transform":
                                        polyline_transform = vvalue;
                                        break;
                                    case "pressures":
                                        polyline_pressures = vvalue;
                                        break;
                                }
                            }
                            // A polyline without points skips the DoIwb call. break leaves only
                            // the switch, so the child step after it still runs for this element.
                            if (null == polyline_points)
                                break;

                            if (string.IsNullOrEmpty(polyline_stroke))
                                polyline_stroke = vh.gg_stroke;
                            if (string.IsNullOrEmpty(polyline_stroke_dasharray))
                                polyline_stroke_dasharray = vh.gg_stroke_dasharray;
                            if (string.IsNullOrEmpty(polyline_stroke_linecap))
                                polyline_stroke_linecap = vh.gg_stroke_linecap;
                            if (string.IsNullOrEmpty(polyline_stroke_opacity))
                                polyline_stroke_opacity = vh.gg_stroke_opacity;
                            if (string.IsNullOrEmpty(polyline_stroke_width))
                                polyline_stroke_width = vh.gg_stroke_width;
                            if (string.IsNullOrEmpty(polyline_transform))
                                polyline_transform = vh.gg_transform;
                            // polyline_pressures was reset to "" and XAttribute.Value is never
                            // null, so this only guarantees a non-null string for the ref argument
                            // below.
                            if (string.IsNullOrEmpty(polyline_pressures))
                                polyline_pressures = "";

                            // pressures is passed by ref, so DoIwbPolylineProcess may replace it.
                            // The new value stays in the polyline_pressures field until the next
                            // polyline resets it.
                            vh.DoIwbPolylineProcess(ref CurSli, ref canvas, polyline_id, polyline_points, polyline_stroke, polyline_stroke_dasharray, polyline_stroke_linecap, polyline_stroke_linejoin, polyline_stroke_opacity, polyline_stroke_width, polyline_transform, ref polyline_pressures);

                            break;
                        // Rect: x, y, width, height and id pass through as read. Style values fall
                        // back to vh.gg_ values, except stroke-linejoin.
                        case "rect":
                            rect_id = "";
                            rect_x = "";
                            rect_y = "";
                            rect_width = "";
                            rect_height = "";
                            rect_fill = "";
                            rect_fill_opacity = "";
                            rect_stroke = "";
                            rect_stroke_dasharray = "";
                            rect_stroke_linecap = "";
                            rect_stroke_linejoin = "";
                            rect_stroke_opacity = "";
                            rect_stroke_width = "";
                            rect_transform = "";

                            foreach (XAttribute attr in el.Attributes())
                            {
                                vname = attr.Name.LocalName;
                                vvalue = attr.Value;
                                switch (vname)
                                {
                                    case "id":
                                        rect_id = vvalue;
                                        break;
                                    case "x":
                                        rect_x = vvalue;
                                        break;
                                    case "y":
                                        rect_y = vvalue;
                                        break;
                                    case "width":
                                        rect_width = vvalue;
                                        break;
                                    case "height":
                                        rect_height = vvalue;
                                        break;
                                    case "fill":
                                        rect_fill = vvalue;
                                        rect_fill = rect_fill.Replace("none", "");
                                        break;
                                    case "fill-opacity":
                                        rect_fill_opacity = vvalue;
                                        break;
                                    case "stroke":
                                        rect_stroke = vvalue;
                                        break;
                                    case "stroke-dasharray":
                                        rect_stroke_dasharray = vvalue;
                                        break;
                                    case "stroke-linecap":
                                        rect_stroke_linecap = vvalue;
                                        break;
                                    case "stroke-linejoin":
                                        rect_stroke_linejoin = vvalue;
                                        break;
                                    case "stroke-opacity":
                                        rect_stroke_opacity = vvalue;
                                        break;
                                    case "stroke-width":
                                        rect_stroke_width = vvalue;
                                        break;
                                    case "transform":
                                        rect_transform = vvalue;
                                        break;
                                }
                            }
                            // Same fallback chain as circle; an explicit "none" fill arrives here
                            // empty and takes vh.gg_fill.
                            if (string.IsNullOrEmpty(rect_fill))
                            {
                                rect_fill = vh.gg_fill;
                            }

                            if (string.IsNullOrEmpty(rect_fill_opacity))
                            {
                                rect_fill_opacity = vh.gg_fill_opacity;
                            }

                            if (string.IsNullOrEmpty(rect_stroke))
                            {
                                rect_stroke = vh.gg_stroke;
                            }

                            if (string.IsNullOrEmpty(rect_stroke_dasharray))
                            {
                                rect_stroke_dasharray = vh.gg_stroke_dasharray;
                            }

                            if (string.IsNullOrEmpty(rect_stroke_linecap))
                            {
                                rect_stroke_linecap = vh.gg_stroke_linecap;
                            }

                            if (string.IsNullOrEmpty(rect_stroke_opacity))
                            {
                                rect_stroke_opacity = vh.gg_stroke_opacity;
                            }

                            if (string.IsNullOrEmpty(rect_stroke_width))
                            {
                                rect_stroke_width = vh.gg_stroke_width;
                            }

                            if (string.IsNullOrEmpty(rect_transform))
                            {
                                rect_transform = vh.gg_transform;
                            }

                            // Positional order: fill, fill-opacity, height, id, the five stroke
                            // values including linejoin, stroke-width, transform, width, x, y.
                            vh.DoIwbRectProcess(ref CurSli, ref canvas, rect_fill, rect_fill_opacity, rect_height, rect_id, rect_stroke, rect_stroke_dasharray, rect_stroke_linecap, rect_stroke_linejoin, rect_stroke_opacity, rect_stroke_width, rect_transform, rect_width, rect_x, rect_y);
                            break;

                        // svg sets the default page size on vh, which later page elements use when
                        // they lack width or height. Attributes are applied in document order, so
                        // for each dimension whichever of viewbox, width or height comes last
                        // wins. A page already opened keeps its size.
                        case "svg":
                            foreach (XAttribute attr in el.Attributes())
                            {
                                vname = attr.Name.LocalName;
                                vvalue = attr.Value;
                                switch (vname)
                                {
                                    // Matches only the exact spelling "viewbox", since local names
                                    // compare ordinally and case-sensitively.
                                    case "viewbox":
                                        _t_ = vvalue.Split(' ');
                                        // Width is part 2 minus part 0, and height is part 3 minus
                                        // part 1; both are cast to int, which truncates toward
                                        // zero. "0 0 800 600" gives 800 by 600, "10 20 800 600"
                                        // gives 790 by 580, and "0 0 799.6 600" gives a width of
                                        // 799.
                                        vh.canvasWidth = (int)(CNativeWIN32.ToDouble(_t_[2], 0d) - CNativeWIN32.ToDouble(_t_[0], 0d));
                                        vh.canvasHeight = (int)(CNativeWIN32.ToDouble(_t_[3], 0d) - CNativeWIN32.ToDouble(_t_[1], 0d));
                                        break;
                                    case "width":
                                        // A plain width or height replaces the value viewbox set
                                        // for that dimension, truncated the same way: "1024.9"
                                        // gives 1024.
                                        vh.canvasWidth = (int)CNativeWIN32.ToDouble(vvalue, 0d);
                                        break;
                                    case "height":
                                        vh.canvasHeight = (int)CNativeWIN32.ToDouble(vvalue, 0d);
                                        break;
                                }
                            }
                            break;

                        // tbreak reads no attributes. It restores vh's text position to 0,0, font
                        // size to 12 and font color to opaque black (alpha 255, red, green and
                        // blue 0).
                        case "tbreak":
                            vh.textPropertyX = 0;
                            vh.textPropertyY = 0;
                            vh.textPropertyFontSize = 12;
                            vh.textPropertyFontColor = Color.FromArgb(255, 0, 0, 0);
                            break;
                        // Text: attributes are passed as read, with no group fallback. The element
                        // itself is the last argument, so the callee has its content and children,
                        // not only its attributes.
                        case "text":
                            text_id = "";
                            text_x = "";
                            text_y = "";
                            text_fill = "";
                            text_font_family = "";
                            text_font_size = "";
                            text_font_stretch = "";
                            text_font_style = "";
                            text_font_weight = "";
                            text_transform = "";

                            foreach (XAttribute attr in el.Attributes())
                            {
                                vname = attr.Name.LocalName;
                                vvalue = attr.Value;
                                switch (vname)
                                {
                                    case "id":
                                        text_id = vvalue;
                                        break;
                                    case "x":
                                        text_x = vvalue;
                                        break;
                                    case "y":
                                        text_y = vvalue;
                                        break;
                                    case "fill":
                                        text_fill = vvalue;
                                        // fill="none" reaches DoIwbTextProcess as an empty string,
                                        // since text has no fallback.
                                        text_fill = text_fill.Replace("none", "");
                                        break;
                                    case "font-family":
                                        text_font_family = vvalue;
                                        break;
                                    case "font-size":
                                        text_font_size = vvalue;
                                        break;
                                    case "font-stretch":
                                        text_font_stretch = vvalue;
                                        break;
                                    case "font-style":
                                        text_font_style = vvalue;
                                        break;
                                    case "font-weight":
                                        text_font_weight = vvalue;
                                        break;
                                    case "transform":
                                        text_transform = vvalue;
                                        break;
                                }
                            }
                            vh.DoIwbTextProcess(ref CurSli, ref canvas, text_fill, text_font_family, text_font_size, text_font_stretch, text_font_style, text_font_weight, text_id, text_transform, text_x, text_y, el);
                            break;
                        // Textarea: adds width, height, text-align and text-decoration to the text
                        // attributes. There is no fallback, and the element is passed as well.
                        case "textarea":
                            textarea_id = "";
                            textarea_x = "";
                            textarea_y = "";
                            textarea_width = "";
                            textarea_height = "";
                            textarea_fill = "";
                            textarea_font_family = "";
                            textarea_font_size = "";
                            textarea_font_stretch = "";
                            textarea_font_style = "";
                            textarea_font_weight = "";
                            textarea_text_align = "";
                            textarea_text_decoration = "";
                            textarea_transform = "";

                            foreach (XAttribute attr in el.Attributes())
                            {
                                vname = attr.Name.LocalName;
                                vvalue = attr.Value;
                                switch (vname)
                                {
                                    case "id":
                                        textarea_id = vvalue;
                                        break;
                                    case "x":
                                        textarea_x = vvalue;
                                        break;
                                    case "y":
                                        textarea_y = vvalue;
                                        break;
                                    case "width":
                                        textarea_width = vvalue;
                                        break;
                                    case "height":
                                        textarea_height = vvalue;
                                        break;
                                    case "fill":
                                        textarea_fill = vvalue;
                                        textarea_fill = textarea_fill.Replace("none", "");
                                        break;
                                    case "font-family":
                                        textarea_font_family = vvalue;
                                        break;
                                    case "font-size":
                                        textarea_font_size = vvalue;
                                        break;
                                    case "font-stretch":
                                        textarea_font_stretch = vvalue;
                                        break;
                                    case "font-style":
                                        textarea_font_style = vvalue;
                                        break;
                                    case "font-weight":
                                        textarea_font_weight = vvalue;
                                        break;
                                    case "text-align":
                                        textarea_text_align = vvalue;
                                        break;
                                    case "text-decoration":
                                        textarea_text_decoration = vvalue;
                                        break;
                                    case "transform":
                                        textarea_transform = vvalue;
                                        break;
                                }
                            }

                            // Positional order: fill, the five font values, height, id,
                            // text-align, text-decoration, transform, width, x, y, then the
                            // element.
                            vh.DoIwbTextareaProcess(ref CurSli, ref canvas, textarea_fill, textarea_font_family, textarea_font_size, textarea_font_stretch, textarea_font_style, textarea_font_weight, textarea_height, textarea_id, textarea_text_align, textarea_text_decoration, textarea_transform, textarea_width, textarea_x, textarea_y, el);
                            break;
                        // Tspan: reads the textarea attribute set without width and height.
                        case "tspan":
                            tspan_id = "";
                            tspan_fill = "";
                            tspan_font_family = "";
                            tspan_font_size = "";
                            tspan_font_stretch = "";
                            tspan_font_style = "";
                            tspan_font_weight = "";
                            tspan_text_align = "";
                            tspan_text_decoration = "";
                            tspan_transform = "";
                            tspan_x = "";
                            tspan_y = "";

                            foreach (XAttribute attr in el.Attributes())
                            {
                                vname = attr.Name.LocalName;
                                vvalue = attr.Value;
                                switch (vname)
                                {
                                    case "id":
                                        tspan_id = vvalue;
                                        break;
                                    case "fill":
                                        tspan_fill = vvalue;
                                        tspan_fill = tspan_fill.Replace("none", "");
                                        break;
                                    case "font-family":
                                        tspan_font_family = vvalue;
                                        break;
                                    case "font-size":
                                        tspan_font_size = vvalue;
                                        break;
                                    case "font-stretch":
                                        tspan_font_stretch = vvalue;
                                        break;
                                    case "font-style":
                                        tspan_font_style = vvalue;
                                        break;
                                    case "font-weight":
                                        tspan_font_weight = vvalue;
                                        break;
                                    case "text-align":
                                        tspan_text_align = vvalue;
                                        break;
                                    case "text-decoration":
                                        tspan_text_decoration = vvalue;
                                        break;
                                    case "transform":
                                        tspan_transform = vvalue;
                                        break;
                                    case "x":
                                        tspan_x = vvalue;
                                        break;
                                    case "y":
                                        tspan_y = vvalue;
                                        break;
                                }
                            }
                            // Here the element comes before x and y, unlike text and textarea,
                            // where it is the last argument.
                            vh.DoIwbTspanProcess(ref CurSli, ref canvas, tspan_fill, tspan_font_family, tspan_font_size, tspan_font_stretch, tspan_font_style, tspan_font_weight, tspan_id, tspan_text_align, tspan_text_decoration, tspan_transform, el, tspan_x, tspan_y);
                            break;
                        // Video: href is resolved like image's, and an href outside the import
                        // folder is passed as an empty string. The name matched is
                        // "requiredExtension" (singular).
                        case "video":

                            video_id = "";
                            video_x = "";
                            video_y = "";
                            video_width = "";
                            video_height = "";
                            video_requiredExtension = "";
                            video_transform = "";
                            video_href = "";

                            foreach (XAttribute attr in el.Attributes())
                            {
                                vname = attr.Name.LocalName;
                                vvalue = attr.Value;
                                switch (vname)
                                {
                                    case "id":
                                        video_id = vvalue;
                                        break;
                                    case "x":
                                        video_x = vvalue;
                                        break;
                                    case "y":
                                        video_y = vvalue;
                                        break;
                                    case "width":
                                        video_width = vvalue;
                                        break;
                                    case "height":
                                        video_height = vvalue;
                                        break;
                                    case "requiredExtension":
                                        video_requiredExtension = vvalue;
                                        break;
                                    case "transform":
                                        video_transform = vvalue;
                                        break;
                                    case "href":
                                        video_href = ResolveMediaPath(vvalue);
                                        break;
                                }
                            }
                            // Positional order: height, href, id, requiredExtension, transform,
                            // width, x, y, followed by the import folder path iwb_dirfull.
                            vh.DoIwbVidesProcess(ref CurSli, ref canvas, video_height, video_href, video_id, video_requiredExtension, video_transform, video_width, video_x, video_y, iwb_dirfull);
                            break;
                    }

                    // Runs for every element, matched or not, including a polyline skipped above.
                    // childList is pointed at this element's direct children, and action is
                    // invoked through a new lambda stored in innerAction, so nested elements are
                    // handled by action while the outer foreach keeps its own enumerator. When the
                    // loop ends, childList still refers to the children of the last element
                    // visited.
                    childList = el.Elements();
                    innerAction = () => action();
                    innerAction();
                }
            }

            /// <summary>
            /// Joins href onto the import folder, converting each "/" to Utils.SEPA, then checks
            /// containment by normalizing both with Path.GetFullPath and comparing prefixes,
            /// ignoring case. The joined path is returned as built rather than the normalized form,
            /// and an empty string means the href was rejected.
            /// </summary>
            private string ResolveMediaPath(string href)
            {
                string path = iwb_dirfull + Utils.SEPA + href.Replace("/", Utils.SEPA);
                try
                {
                    // When Utils.SEPA is the directory separator, the trailing separator on root
                    // makes the prefix test require a separator after the folder name. A sibling
                    // folder whose name only begins with the same text then fails the test.
                    string root = Path.GetFullPath(iwb_dirfull + Utils.SEPA);
                    string full = Path.GetFullPath(path);
                    // With folder "imp" and href "a/b.png", the full path ends in imp, a, b.png
                    // and starts with root, so the joined path is returned. With "../x.png",
                    // normalization lands beside imp, and the test fails.
                    if (full.StartsWith(root, StringComparison.OrdinalIgnoreCase))
                        return path;
                }
                catch (Exception)
                {
                }
                // Also reached when GetFullPath throws, for example on a path it cannot accept, so
                // a bad href yields an empty string instead of an exception escaping to
                // ProcessChildElements.
                return "";
            }
        }

    }
}
