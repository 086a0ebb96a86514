/*
 * Loads a board file into the slide navigator. From the file path it works out a media folder and
 * an optional tool folder, then calls clear_content and static_IwbObjWindowManager.DeleteAll. It
 * empties or creates a temp image folder, registers every file under the media folder with
 * ViewerAction.AddMedia, and adds each .png to static_IwbBackImageLoader. It then reads the whole
 * file. Text without "pageset" goes to LoadIWBXmlFromSvgText; other text is parsed as XML whose
 * root must be svg, and a self-calling delegate walks it depth-first. Each element's attributes
 * are copied into class fields and handed to the matching DoIwb handler, with the current page
 * holder and canvas passed by ref; each page element replaces those two. After the walk, if no
 * page element was handled, one default page is built; the reader is then closed and the temp
 * folder passed to clearTemp.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Ink;
using System.Xml.Linq;
using ValdeFen;
using System.IO;
using System.Windows.Markup;
using System.Windows.Input;
using System.Windows.Media.Effects;
using MyCtrlLib;
using System.Windows.Automation;
using System.Drawing;
using Microsoft.Office.Interop.PowerPoint;

/// <summary>
/// 슬라이드 선택 UI
/// </summary>
namespace ValdeFen
{
    public partial class PageNavi2018 : System.Windows.Controls.UserControl, System.ComponentModel.INotifyPropertyChanged, IPageNaviPopup, IContentsLibControl
    {
        /// <summary>
        /// Runs in a fixed order: derive folders, record the file size, open the reader, clear the
        /// current content, prepare the temp folder, register media, then parse and walk. If the
        /// reader cannot be opened, it returns before anything on screen is cleared. It also
        /// returns early, with the content already cleared and no pages built, when the media
        /// folder is missing, when parsing fails or when the root is not svg. Text lacking
        /// "pageset" is handed to LoadIWBXmlFromSvgText, which skips the default page and
        /// clearTemp.
        /// </summary>
        private void resetIWBFileN(string svgFile)
        {
            // Stored before any check, so this field changes even when the file later fails to
            // open.
            iwb_file_fullpath = svgFile;

            // check stays 0 when the name part has no dot. Substring(0, 0) then gives "", so tool
            // becomes the relative name "_TOOL" and the media folder becomes "_TOOL_FILES" or
            // "_FILES".
            int check = 0;
            // LastIndexOf returns -1 when no separator is present, so the scan below then starts
            // at index 0 and covers the whole string.
            int _dirPos = svgFile.LastIndexOf(Utils.SEPA);

            // check is overwritten on every dot, so it ends on the last dot of the name part. For
            // "C:\d\a.b.iwb" the base becomes "C:\d\a.b". Dots in folder names are ignored because
            // the scan starts after the last separator.
            for (int i = _dirPos + 1; i < svgFile.Length; i++)
            {
                if (svgFile[i] == '.')
                {
                    check = i;
                }
            }
            // tool stays "" when there is no tool folder; the temp folder and the image paths
            // built below both start from this value.
            string tool = "";
            try
            {
                // Worked example: "C:\d\lesson.iwb" gives the base "C:\d\lesson", so tool is
                // "C:\d\lesson_TOOL" and the media folder is "C:\d\lesson_TOOL_FILES".
                tool = (svgFile.Substring(0, check)) + "_TOOL";
                iwb_dirfull = tool + "_FILES";
                // Two layouts are chosen only by whether the _TOOL folder exists. Without it, tool
                // is cleared and the media folder becomes "C:\d\lesson_FILES".
                if (!Directory.Exists(tool))
                {
                    tool = "";
                    iwb_dirfull = svgFile.Substring(0, check) + "_FILES";
                }
            }
            catch (Exception e)
            {

            }

            // Declared outside the try blocks so the Close calls on the later exit paths can reach
            // it.
            StreamReader streamReader=null;
            // iwbload is set to false here and is not set back to true anywhere in this method.
            iwbload = false;

            // prev_filepath is recorded before the file is opened. The File.Exists guard means
            // prev_filesize keeps its earlier value when the file is missing.
            prev_filepath = svgFile;
            if (File.Exists(svgFile)) prev_filesize = new FileInfo(svgFile).Length;

            try
            {
                // Any exception from the constructor, such as a missing file or denied access,
                // ends the method at this point. The pages and windows already shown stay as they
                // were.
                streamReader = new StreamReader(svgFile);
            }
            catch (Exception ex)
            {
                return;
            }

            // pageIdx counts handled page elements from zero. The page case increments it and the
            // default-page check after the walk reads it.
            pageIdx = 0;

            //iwb 콘텐츠 선택시 삭제
            clear_content();

            // switchRR is set to 0 right before the test, so DeleteAll runs on every call that
            // gets this far, and switchRR always ends at 1.
            switchRR = 0;
            if (switchRR == 0)
            {
                static_IwbObjWindowManager.DeleteAll();
                switchRR = 1;
            }

            string iwbImageTempDir;
            iwbImageTempDir = "_tempsvg";
            string iwbFileName;
            // GetFileName keeps the extension, for example "lesson.iwb". tool has the extension
            // cut off, for example "C:\d\lesson_TOOL". The Replace below therefore changes tool
            // only where the full name, extension included, occurs inside it; otherwise the temp
            // folder is the tool folder itself.
            iwbFileName = Path.GetFileName(svgFile);
            // The temp folder for rendered PNGs is derived from the tool path by substituting
            // "_tempsvg" for the file name. Without a tool folder it is empty, and none is made.
            iwbImageTempDir = tool.Replace(iwbFileName, iwbImageTempDir);

            string[] filenum;

            // For an existing folder, only top-level files matching *_temp*.png are deleted.
            // Subfolders and other files are kept, and a file that cannot be deleted is skipped
            // silently.
            if (Directory.Exists(iwbImageTempDir) == true)
            {
                filenum = Directory.GetFiles(iwbImageTempDir, "*_temp*.png", SearchOption.TopDirectoryOnly);
                for (int i = 0; i < filenum.Length; i++)
                {
                    try
                    {
                        File.Delete(filenum[i]);
                    }
                    catch (Exception e)
                    {
                    }
                }
            }
            else if (iwbImageTempDir != "")
            {
                // Reached only for a non-empty path that does not exist yet. With no tool folder
                // the path is "", and no folder is made.
                Directory.CreateDirectory(iwbImageTempDir);
            }

            // CurSli and canvas start as null and are replaced by each page element. They are
            // passed by ref to every DoIwb handler, so all handlers share the current page.
            PageHolder CurSli = null;
            PowerInkCanvas canvas = null;

            string image_temp_id;

            try
            {
                // This return leaves the navigator cleared with no page. It also skips the default
                // page and clearTemp.
                if (!Directory.Exists(iwb_dirfull))
                {
                    KTSmartPenUtility.Log("File Directory Not Found! : " + iwb_dirfull);
                    return;
                }

                // The listing is recursive, so files in subfolders of the media folder are
                // registered as well.
                string[] filenumbs = (Directory.GetFiles(iwb_dirfull, "*", SearchOption.AllDirectories));
                string fieldname = "";

                
                // Ensures holder 0 exists before the walk. The first page element then takes this
                // holder instead of adding a second one.
                AddEmplyPage(0);

                for (int i = 0; i < filenumbs.Length; i++)
                {
                    FileInfo fi = new FileInfo(filenumbs[i]);

                    // Worked example: "C:\d\lesson_FILES\img\a.png" becomes "img\a.png" once the
                    // media folder prefix and its separator are removed.
                    fieldname = fi.FullName.Replace(iwb_dirfull + Utils.SEPA, "");

                    // Remove then Insert keeps the length the same, so index j stays valid while
                    // the loop runs. "img\a.png" becomes "img/a.png".
                    for (int j = 0; j < fieldname.Length; j++)
                    {
                        if (fieldname[j] == '\\')
                        {
                            fieldname = fieldname.Remove(j, 1);
                            fieldname = fieldname.Insert(j, "/");
                        }
                    }
                    // Every file is registered, not only images, under its relative name with
                    // forward slashes.
                    ViewerAction.AddMedia(fieldname);

                    for (int k = 0; k < fieldname.Length; k++)
                    {
                        // Contains is case-sensitive. ".PNG" does not match, while a name such as
                        // "a.png.bak" does.
                        if (fieldname.Contains(".png"))
                        {
                            // The id is cut at the first dot of the relative name: "img/a.png"
                            // gives "img/a", and "img/a.v2.png" also gives "img/a".
                            image_temp_id = fieldname.Substring(0, (int)fieldname.IndexOf("."));

                            // Path.Combine joins the media folder with the forward-slash relative
                            // name to form the source path registered for that id.
                            string origin_path = Path.Combine(iwb_dirfull, fieldname);
                            
                            static_IwbBackImageLoader.Add(image_temp_id, origin_path);

                            // "_temp" goes in front of the first ".png": "img/a.png" becomes tool
                            // followed by "img/a_temp.png". Only the parent folder of this path is
                            // made here; no file is written.
                            string img_path = tool + fieldname.Insert(fieldname.IndexOf(".png"), "_temp");

                            string info = "";
                            // An exception from GetParent leaves info as "". A null parent also
                            // turns into "" through the string concatenation.
                            try
                            {
                                info = Directory.GetParent(img_path) + "";
                            }
                            catch (Exception q)
                            {
                            }

                            // Directory.Exists("") is false and CreateDirectory("") throws. That
                            // exception lands in the outer catch, which logs it and ends the load
                            // at this file.
                            if (!Directory.Exists(info))
                            {
                                Directory.CreateDirectory(info);
                            }
                        }
                    }
                }

                // iwb_filepath is set only after the media listing has finished without an
                // exception.
                iwb_filepath = svgFile;
                // The whole file is read into one string, which serves both the "pageset" test and
                // the parse.
                string xaml_text = streamReader.ReadToEnd(); // 한번에 읽어들이기 (문자열 전체)
                // A plain substring test: "pageset" anywhere in the text counts, whether in an
                // element name, an attribute or text content.
                if (!xaml_text.Contains("pageset"))
                {
                    streamReader.Close();
                    // The reader is closed before the hand-off. This path returns without the
                    // default page and without calling clearTemp.
                    LoadIWBXmlFromSvgText(xaml_text);
                    return;
                }
                XElement Document;
                try
                {
                    // XElement.Parse throws on malformed XML. The user then gets a message box and
                    // the method returns with the reader closed.
                    Document = XElement.Parse(xaml_text);
                }
                catch (Exception e)
                {
                	MessageBox.Show("Parsing failed. Please fix the file and try again.");
                    streamReader.Close();
                    return;
                }
                XElement Document_1;
                // Only the local name is compared, so a namespaced svg root is accepted. The
                // root's own attributes are never read, because the walk starts at its children.
                if (Document.Name.LocalName == "svg")
                {
                    Document_1 = Document;
                }
                else
                {
                	MessageBox.Show("Not properly written as XML. Please fix the file and try again.");
                    streamReader.Close();
                    return;
                }
                // Elements() gives direct children only; the delegate below reaches deeper levels
                // by calling itself.
                IEnumerable<XElement> childList = Document_1.Elements();

                // Both delegates start as null so the lambda bodies can refer to them before they
                // are assigned.
                Action action = null;
                Action innerAction = null;

                #region Iterator

                // Depth-first, pre-order walk. Each element is handled, then childList is switched
                // to that element's children and action runs again. The running foreach keeps the
                // enumerator it started with, so reassigning the captured childList does not
                // disturb the remaining siblings. For svg > page > (rect, g > line), the order is
                // page, rect, g, line. Deep nesting means deep recursion.
                action = delegate()
                {
                    foreach (XElement element in childList)
                    {
                        // Matching is by local name, so prefixed elements match too. Unlisted
                        // names do nothing in the switch, but their children are still walked.
                        switch (element.Name.LocalName)
                        {
                            case "a":
                                {

                                    #region svg:a
                                    // These a_ values are class fields. Resetting them for each
                                    // element keeps values from an earlier a element from carrying
                                    // over.
                                    a_id = "";
                                    a_requiredExtensions = "";
                                    a_href = "";
                                    XAttribute forattr3;
                                    // Visits each attribute in document order, the same as the
                                    // foreach loops used in the other cases.
                                    for (System.Collections.IEnumerator enumerator = element.Attributes().GetEnumerator(); enumerator.MoveNext();)
                                    {
                                        forattr3 = ((XAttribute)enumerator.Current);
                                        vname = forattr3.Name.LocalName;
                                        vvalue = forattr3.Value;

                                        switch (vname)
                                        {
                                            case "id":
                                                a_id = vvalue;
                                                break;
                                            case "requiredExtensions":
                                                a_requiredExtensions = vvalue;
                                                break;
                                            case "href":
                                                // href is matched by local name, so both xlink:href
                                                // and href land here. The resolved path is "" when
                                                // it points outside the media folder or cannot be
                                                // resolved.
                                                a_href = ResolveIwbHref(iwb_dirfull, vvalue);
                                                break;
                                        }
                                    }
                                    // By-ref passing lets the handler replace the current holder
                                    // or canvas for the elements that follow.
                                    DoIwbAProcess(ref CurSli, ref canvas, a_id, a_requiredExtensions, a_href);

                                    #endregion

                                    break;
                                }

                            case "circle":
                                {

                                    #region svg:circle

                                    // All twelve circle fields are cleared so that an attribute
                                    // missing on this circle cannot inherit a value from the
                                    // previous one.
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

                                    // Each attribute sets its own field; names that are not listed
                                    // are ignored.
                                    foreach (XAttribute repeatattr3 in element.Attributes())
                                    {
                                        vname = repeatattr3.Name.LocalName;
                                        vvalue = repeatattr3.Value;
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
                                                // Replace strips the substring "none", so
                                                // fill="none" becomes "" and then takes gg_fill in
                                                // the fallback below. The circle ends up unfilled
                                                // only when gg_fill is also empty.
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
                                    // Each circle style value left empty takes its gg_
                                    // counterpart. The gg_ fields are not assigned in this method,
                                    // so they hold whatever earlier code left in them. cx, cy, r
                                    // and id get no fallback.
                                    if (string.IsNullOrEmpty(circle_fill))
                                    {
                                        circle_fill = gg_fill;
                                    }
                                    if (string.IsNullOrEmpty(circle_fill_opacity))
                                    {
                                        circle_fill_opacity = gg_fill_opacity;
                                    }
                                    if (string.IsNullOrEmpty(circle_stroke))
                                    {
                                        circle_stroke = gg_stroke;
                                    }
                                    if (string.IsNullOrEmpty(circle_stroke_dasharray))
                                    {
                                        circle_stroke_dasharray = gg_stroke_dasharray;
                                    }
                                    if (string.IsNullOrEmpty(circle_stroke_linecap))
                                    {
                                        circle_stroke_linecap = gg_stroke_linecap;
                                    }
                                    if (string.IsNullOrEmpty(circle_stroke_opacity))
                                    {
                                        circle_stroke_opacity = gg_stroke_opacity;
                                    }
                                    if (string.IsNullOrEmpty(circle_stroke_width))
                                    {
                                        circle_stroke_width = gg_stroke_width;
                                    }
                                    if (string.IsNullOrEmpty(circle_transform))
                                    {
                                        circle_transform = gg_transform;
                                    }

                                    // The strings are passed unparsed, and the argument order
                                    // differs from the order of the reset block; keep it
                                    // positional when editing.
                                    DoIwbCircleProcess(ref CurSli, ref canvas, circle_cx, circle_cy, circle_fill, circle_fill_opacity, circle_id, circle_r, circle_stroke, circle_stroke_dasharray, circle_stroke_linecap, circle_stroke_opacity, circle_stroke_width, circle_transform);

                                    break;
                                    #endregion
                                }

                            // Same pattern as circle, with separate rx and ry radii in place of r.
                            case "ellipse":
                                {

                                    #region svg:ellipse

                                    // All thirteen ellipse fields are cleared per element for the
                                    // same carry-over reason as circle.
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
                                    foreach (XAttribute repeatattr3 in element.Attributes())
                                    {
                                        vname = repeatattr3.Name.LocalName;
                                        vvalue = repeatattr3.Value;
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
                                                // As with circle, "none" turns into "" here and then
                                                // takes gg_fill.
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
                                    // The same eight style values as circle fall back to gg_;
                                    // geometry and id do not.
                                    if (string.IsNullOrEmpty(ellipse_fill))
                                    {
                                        ellipse_fill = gg_fill;
                                    }
                                    if (string.IsNullOrEmpty(ellipse_fill_opacity))
                                    {
                                        ellipse_fill_opacity = gg_fill_opacity;
                                    }
                                    if (string.IsNullOrEmpty(ellipse_stroke))
                                    {
                                        ellipse_stroke = gg_stroke;
                                    }
                                    if (string.IsNullOrEmpty(ellipse_stroke_dasharray))
                                    {
                                        ellipse_stroke_dasharray = gg_stroke_dasharray;
                                    }
                                    if (string.IsNullOrEmpty(ellipse_stroke_linecap))
                                    {
                                        ellipse_stroke_linecap = gg_stroke_linecap;
                                    }
                                    if (string.IsNullOrEmpty(ellipse_stroke_opacity))
                                    {
                                        ellipse_stroke_opacity = gg_stroke_opacity;
                                    }
                                    if (string.IsNullOrEmpty(ellipse_stroke_width))
                                    {
                                        ellipse_stroke_width = gg_stroke_width;
                                    }
                                    if (string.IsNullOrEmpty(ellipse_transform))
                                    {
                                        ellipse_transform = gg_transform;
                                    }

                                    // rx comes before ry in the argument list; the values stay
                                    // strings for the handler to parse.
                                    DoIwbEllipseProcess(ref CurSli, ref canvas, ellipse_cx, ellipse_cy, ellipse_fill, ellipse_fill_opacity, ellipse_id, ellipse_rx, ellipse_ry, ellipse_stroke, ellipse_stroke_dasharray, ellipse_stroke_linecap, ellipse_stroke_opacity, ellipse_stroke_width, ellipse_transform);

                                    break;
                                    #endregion
                                }

                            // The g case reads stroke-linejoin, which circle and ellipse ignore,
                            // and none of its values fall back to gg_.
                            case "g":
                                {

                                    #region svg:g

                                    // The g_ fields are cleared for each group, so a group without
                                    // a given attribute passes "" for it.
                                    g_fill = "";
                                    g_fill_opacity = "";
                                    g_stroke = "";
                                    g_stroke_dasharray = "";
                                    g_stroke_linecap = "";
                                    g_stroke_linejoin = "";
                                    g_stroke_opacity = "";
                                    g_stroke_width = "";
                                    g_transform = "";
                                    foreach (XAttribute repeatattr3 in element.Attributes())
                                    {
                                        vname = repeatattr3.Name.LocalName;
                                        vvalue = repeatattr3.Value;
                                        switch (vname)
                                        {
                                            case "fill":
                                                g_fill = vvalue;
                                                // "none" becomes "" for groups as well; unlike the
                                                // shapes, an empty value stays empty here.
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

                                    // Pre-order walking means this handler runs before any child
                                    // of the group is handled, so anything it records is already
                                    // in place when the children are processed.
                                    DoIwbGProcess(ref CurSli, ref canvas, g_fill, g_fill_opacity, g_stroke, g_stroke_dasharray, g_stroke_linecap, g_stroke_linejoin, g_stroke_opacity, g_stroke_width, g_transform);

                                    break;
                                    #endregion
                                }

                            // No gg_ fallback for images. This case reads requiredExtension
                            // (singular), while the a case reads requiredExtensions.
                            case "image":
                                {

                                    #region svg:image
                                    // All nine image fields are cleared per element.
                                    image_id = "";
                                    image_x = "";
                                    image_y = "";
                                    image_width = "";
                                    image_height = "";
                                    image_requiredExtension = "";
                                    image_transform = "";
                                    image_href = "";
                                    image_fill_opacity = "";

                                    foreach (XAttribute repeatattr3 in element.Attributes())
                                    {
                                        vname = repeatattr3.Name.LocalName;
                                        vvalue = repeatattr3.Value;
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
                                                // Resolved against the media folder, as for a and
                                                // video, so an out-of-folder reference reaches the
                                                // handler as "".
                                                image_href = ResolveIwbHref(iwb_dirfull, vvalue);
                                                break;
                                        }
                                    }

                                    // Geometry and opacity are passed as raw strings in the order
                                    // the handler expects.
                                    DoIwbImageProcess(ref CurSli, ref canvas, image_id, image_fill_opacity, image_height, image_href, image_requiredExtension, image_transform, image_width, image_x, image_y);

                                    break;
                                    #endregion
                                }

                            // The line case reads no fill and gets no gg_ fallback: an empty
                            // stroke or width reaches the handler as "".
                            case "line":
                                {

                                    #region svg:line

                                    // All eleven line fields are cleared per element.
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
                                    foreach (XAttribute repeatattr3 in element.Attributes())
                                    {
                                        vname = repeatattr3.Name.LocalName;
                                        vvalue = repeatattr3.Value;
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

                                    // The endpoints are passed as x1, x2, y1, y2, in that order.
                                    DoIwbLineProcess(ref CurSli, ref canvas, line_id, line_stroke, line_stroke_dasharray, line_stroke_linecap, line_stroke_opacity, line_stroke_width, line_transform, line_x1, line_x2, line_y1, line_y2);

                                    break;
                                    #endregion
                                }

                            // A page element starts a new page: it saves the previous canvas,
                            // takes or adds a holder, makes a new canvas and sizes it.
                            case "page":
                                {

                                    #region iwb:page

                                    // The page size fields are cleared, so a page without width or
                                    // height uses the size taken from the svg element.
                                    page_id = "";
                                    page_width = "";
                                    page_height = "";
                                    foreach (XAttribute repeatattr3 in element.Attributes())
                                    {
                                        vname = repeatattr3.Name.LocalName;
                                        vvalue = repeatattr3.Value;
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
                                    // preseve previous
                                    if (pageCnt != 0)
                                    {
                                        // pageCnt counts page elements and is not reset in this
                                        // method. When it is non-zero, the canvas of the page
                                        // being left is serialized to XAML text with
                                        // XamlWriter.Save before CurSli and canvas are replaced.
                                        CurSli.XamlCanvas = XamlWriter.Save(canvas);
                                    }

                                    pageCnt++;

                                    // Makes sure a page is at the current index (the first element
                                    // takes the page made before the walk), then advances it.
                                    // Element n (starting at 1) targets holder n-1.
                                    AddEmplyPage(pageIdx++);                                    
                                    // The index is clamped so the lookup below stays inside Children.
                                    int wCount = ((WrapPanel)((scrollview).Content)).Children.Count;                                    
                                    // Clamp example: with one child and pageIdx 2, pageIdx drops
                                    // to 1 and holder 0 is reused.
                                    if (wCount <= (pageIdx - 1))
                                    {
                                        pageIdx = wCount;
                                    }
                                    // The cast expects every WrapPanel child to be a PageHolder. A
                                    // failed cast throws into the outer catch.
                                    CurSli = (PageHolder)((WrapPanel)((scrollview).Content)).Children[pageIdx - 1];
                                    // One entry is added per page element, even when the clamp
                                    // makes two entries the same holder.
                                    sliList.Add(CurSli);

                                    // Each page gets a fresh canvas; handlers that follow draw on
                                    // it through the by-ref canvas.
                                    CurSli.canvas = new PowerInkCanvas();
                                    canvas = CurSli.canvas;

                                    canvas.IsModified = true;
                                    // Brushes is fully qualified because System.Drawing, also
                                    // imported, has its own Brushes class.
                                    canvas.Background = System.Windows.Media.Brushes.White;

                                    
                                    //여타 object(svg/image/등) 초기 설정 값보다 page elements의 width, height 값이 우선        

                                    if (String.IsNullOrEmpty(page_width))
                                    {
                                        // canvasWidth comes from a nested svg element handled
                                        // earlier in the walk, or else keeps whatever value it
                                        // held before this call.
                                        canvas.Width = (double)canvasWidth;
                                    }
                                    else
                                    {
                                        // The page attribute string is converted with 0d as the
                                        // second argument.
                                        canvas.Width = CNativeWIN32.ToDouble(page_width, 0d);
                                    } //end page/@width

                                    if (String.IsNullOrEmpty(page_height))
                                    {
                                        canvas.Height = (double)canvasHeight;
                                    }
                                    else
                                    {
                                        canvas.Height = CNativeWIN32.ToDouble(page_height, 0d);
                                    } //end page/@height



                                    // A minimum, not a fit: a page 800 wide with SWidth 1280
                                    // becomes 1280, while a page wider than SWidth keeps its own
                                    // width.
                                    if (canvas.Width < PowerInkWindow.SWidth())
                                        canvas.Width = PowerInkWindow.SWidth();
                                    if (canvas.Height < PowerInkWindow.SHeight())
                                        canvas.Height = PowerInkWindow.SHeight();

                                    //1페이지 크기를 저장함(GPU 표시 문제)
                                    first_page_width = canvas.Width;
                                    // These fields are set on every page element, from the width
                                    // and height just computed.
                                    first_page_height = canvas.Height;

                                    // Handlers are attached on each page element, so a holder
                                    // reused through the clamp receives them again.
                                    CurSli.MouseLeftButtonDown += new MouseButtonEventHandler(sli_MouseLeftButtonDown);
                                    CurSli.MouseLeftButtonUp += new MouseButtonEventHandler(sli_MouseLeftButtonUp);


                                    break;
                                    #endregion
                                }


                            // polygon has no early exit; a missing points attribute reaches the
                            // handler as null.
                            case "polygon":
                                {

                                    #region svg:polygon

                                    // polygon_points is reset to null rather than "" because it
                                    // holds an array.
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
                                    foreach (XAttribute repeatattr3 in element.Attributes())
                                    {
                                        vname = repeatattr3.Name.LocalName;
                                        vvalue = repeatattr3.Value;
                                        switch (vname)
                                        {
                                            case "id":
                                                polygon_id = vvalue;
                                                break;
                                            case "points":
                                                // Split on single spaces: "0,0 10,0 10,10" gives
                                                // three entries. Two spaces in a row give an empty
                                                // entry.
                                                polygon_points = vvalue.Split(new char[] { ' ' });
                                                break;
                                            case "fill":
                                                polygon_fill = vvalue;
                                                // As with the other shapes, "none" becomes "" here
                                                // and then takes gg_fill.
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
                                    // Eight style values fall back to gg_. stroke-linejoin and the
                                    // points do not.
                                    if (string.IsNullOrEmpty(polygon_fill))
                                    {
                                        polygon_fill = gg_fill;
                                    }
                                    if (string.IsNullOrEmpty(polygon_fill_opacity))
                                    {
                                        polygon_fill_opacity = gg_fill_opacity;
                                    }
                                    if (string.IsNullOrEmpty(polygon_stroke))
                                    {
                                        polygon_stroke = gg_stroke;
                                    }
                                    if (string.IsNullOrEmpty(polygon_stroke_dasharray))
                                    {
                                        polygon_stroke_dasharray = gg_stroke_dasharray;
                                    }
                                    if (string.IsNullOrEmpty(polygon_stroke_linecap))
                                    {
                                        polygon_stroke_linecap = gg_stroke_linecap;
                                    }
                                    if (string.IsNullOrEmpty(polygon_stroke_opacity))
                                    {
                                        polygon_stroke_opacity = gg_stroke_opacity;
                                    }
                                    if (string.IsNullOrEmpty(polygon_stroke_width))
                                    {
                                        polygon_stroke_width = gg_stroke_width;
                                    }
                                    if (string.IsNullOrEmpty(polygon_transform))
                                    {
                                        polygon_transform = gg_transform;
                                    }


                                    // Points reach the handler still in "x,y" string form.
                                    DoIwbPolygonProcess(ref CurSli, ref canvas, polygon_fill, polygon_fill_opacity, polygon_id, polygon_points, polygon_stroke, polygon_stroke_dasharray, polygon_stroke_linecap, polygon_stroke_linejoin, polygon_stroke_opacity, polygon_stroke_width, polygon_transform);

                                    break;
                                    #endregion
                                }

                            // The polyline case reads no fill, and it adds per-point pressure data
                            // through the pressures attribute.
                            case "polyline":
                                {

                                    #region svg:polyline

                                    polyline_id = "";
                                    polyline_points = null;
                                    polyline_stroke = "";
                                    polyline_stroke_dasharray = "";
                                    polyline_stroke_linecap = "";
                                    polyline_stroke_linejoin = "";
                                    polyline_stroke_opacity = "";
                                    polyline_stroke_width = "";
                                    polyline_transform = "";
                                    // pressures is cleared with the rest, so a stroke without it
                                    // is handed "" rather than the previous stroke's values.
                                    polyline_pressures = "";

                                    foreach (XAttribute repeatattr3 in element.Attributes())
                                    {
                                        vname = repeatattr3.Name.LocalName;
                                        vvalue = repeatattr3.Value;
                                        switch (vname)
                                        {
                                            case "id":
                                                polyline_id = vvalue;
                                                break;
                                            case "points":
                                                // Same single-space split as polygon.
                                                polyline_points = vvalue.Split(new char[] { ' ' });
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
                                                break; //폴리라인 1지점마다 압력 포함
                                        }
                                    }
                                    // Without points the handler is skipped. break leaves only the
                                    // switch, so the element's children are still walked.
                                    if (polyline_points == null)
                                    {
                                        break;
                                    }

                                    // Six style values fall back to gg_; stroke-linejoin does not.
                                    if (string.IsNullOrEmpty(polyline_stroke))
                                    {
                                        polyline_stroke = gg_stroke;
                                    }
                                    if (string.IsNullOrEmpty(polyline_stroke_dasharray))
                                    {
                                        polyline_stroke_dasharray = gg_stroke_dasharray;
                                    }
                                    if (string.IsNullOrEmpty(polyline_stroke_linecap))
                                    {
                                        polyline_stroke_linecap = gg_stroke_linecap;
                                    }
                                    if (string.IsNullOrEmpty(polyline_stroke_opacity))
                                    {
                                        polyline_stroke_opacity = gg_stroke_opacity;
                                    }
                                    if (string.IsNullOrEmpty(polyline_stroke_width))
                                    {
                                        polyline_stroke_width = gg_stroke_width;
                                    }
                                    if (string.IsNullOrEmpty(polyline_transform))
                                    {
                                        polyline_transform = gg_transform;
                                    }
                                    // An empty pressures value stays "" and is not filled from any
                                    // group value.
                                    if (string.IsNullOrEmpty(polyline_pressures))
                                    {
                                        polyline_pressures = "";
                                    }                                    

                                    // pressures is passed by ref, so the handler can change the
                                    // field.
                                    DoIwbPolylineProcess(ref CurSli, ref canvas, polyline_id, polyline_points, polyline_stroke, polyline_stroke_dasharray, polyline_stroke_linecap, polyline_stroke_linejoin, polyline_stroke_opacity, polyline_stroke_width, polyline_transform, ref polyline_pressures);

                                    break;
                                    #endregion
                                }

                            // rect reads both a fill and a stroke-linejoin, and takes the same gg_
                            // fallback as polygon.
                            case "rect":
                                {

                                    #region svg:rect

                                    // All fourteen rect fields are cleared per element.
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
                                    foreach (XAttribute repeatattr3 in element.Attributes())
                                    {
                                        vname = repeatattr3.Name.LocalName;
                                        vvalue = repeatattr3.Value;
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
                                                // "none" becomes "" and then takes gg_fill, the same
                                                // as for the other shapes.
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
                                    // Position, size, id and stroke-linejoin get no fallback; the
                                    // eight style values do.
                                    if (string.IsNullOrEmpty(rect_fill))
                                    {
                                        rect_fill = gg_fill;
                                    }
                                    if (string.IsNullOrEmpty(rect_fill_opacity))
                                    {
                                        rect_fill_opacity = gg_fill_opacity;
                                    }
                                    if (string.IsNullOrEmpty(rect_stroke))
                                    {
                                        rect_stroke = gg_stroke;
                                    }
                                    if (string.IsNullOrEmpty(rect_stroke_dasharray))
                                    {
                                        rect_stroke_dasharray = gg_stroke_dasharray;
                                    }
                                    if (string.IsNullOrEmpty(rect_stroke_linecap))
                                    {
                                        rect_stroke_linecap = gg_stroke_linecap;
                                    }
                                    if (string.IsNullOrEmpty(rect_stroke_opacity))
                                    {
                                        rect_stroke_opacity = gg_stroke_opacity;
                                    }
                                    if (string.IsNullOrEmpty(rect_stroke_width))
                                    {
                                        rect_stroke_width = gg_stroke_width;
                                    }
                                    if (string.IsNullOrEmpty(rect_transform))
                                    {
                                        rect_transform = gg_transform;
                                    }


                                    // x, y, width and height come last in the argument list, after
                                    // transform.
                                    DoIwbRectProcess(ref CurSli, ref canvas, rect_fill, rect_fill_opacity, rect_height, rect_id, rect_stroke, rect_stroke_dasharray, rect_stroke_linecap, rect_stroke_linejoin, rect_stroke_opacity, rect_stroke_width, rect_transform, rect_width, rect_x, rect_y);

                                    break;
                                    #endregion
                                }

                            // Only nested svg elements reach this case, since the root's
                            // attributes are skipped. canvasWidth and canvasHeight are fields
                            // shared with the page case and the default page.
                            case "svg":
                                {

                                    #region svg:svg

                                    string[] viewbox_string;
                                    foreach (XAttribute repeatattr3 in element.Attributes())
                                    {
                                        vname = repeatattr3.Name.LocalName;
                                        vvalue = repeatattr3.Value;
                                        switch (vname)
                                        {
                                            // The string switch is exact and case-sensitive, so
                                            // only the lowercase name "viewbox" matches. Trace:
                                            // "10 20 1034 788" gives a width of 1034 − 10 = 1024
                                            // and a height of 788 − 20 = 768. Fewer than four
                                            // parts throws into the outer catch.
                                            case "viewbox":
                                                viewbox_string = vvalue.Split(new char[] { ' ' });
                                                // The int cast truncates, so 1024.7 becomes 1024.
                                                canvasWidth = (int)(CNativeWIN32.ToDouble(viewbox_string[2], 0d) - CNativeWIN32.ToDouble(viewbox_string[0], 0d));
                                                canvasHeight = (int)(CNativeWIN32.ToDouble(viewbox_string[3], 0d) - CNativeWIN32.ToDouble(viewbox_string[1], 0d));
                                                break;
                                            // Attributes are applied in document order, so
                                            // whichever of viewbox, width or height comes later
                                            // decides the final size.
                                            case "width":
                                                canvasWidth = (int)CNativeWIN32.ToDouble(vvalue, 0d);
                                                break;
                                            case "height":
                                                canvasHeight = (int)CNativeWIN32.ToDouble(vvalue, 0d);
                                                break;
                                        }
                                    }

                                    break;
                                    #endregion
                                }

                            // tbreak ignores its attributes. It resets the shared text position to
                            // 0,0, the size to 12 and the colour to opaque black.
                            case "tbreak":
                                {
                                    textPropertyX = 0;
                                    textPropertyY = 0;
                                    textPropertyFontSize = 12;
                                    // Color is fully qualified because System.Drawing.Color is
                                    // also in scope.
                                    textPropertyFontColor = System.Windows.Media.Color.FromArgb(255, 0, 0, 0);
                                    break;
                                }

                            // The text case gets no fill fallback. The element itself is passed on
                            // along with its attributes.
                            case "text":
                                {

                                    #region svg:text

                                    // All ten text fields are cleared per element.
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

                                    foreach (XAttribute repeatattr3 in element.Attributes())
                                    {
                                        vname = repeatattr3.Name.LocalName;
                                        vvalue = repeatattr3.Value;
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
                                                // "none" becomes "" and stays empty, since text has
                                                // no gg_ fallback.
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

                                    // The element is the last argument here; tspan places it
                                    // before x and y.
                                    DoIwbTextProcess(ref CurSli, ref canvas, text_fill, text_font_family, text_font_size, text_font_stretch, text_font_style, text_font_weight, text_id, text_transform, text_x, text_y, element);

                                    break;
                                    #endregion
                                }

                            // textarea adds a box size, text-align and text-decoration to the text
                            // fields.
                            case "textarea":
                                {

                                    #region svg:textarea

                                    // All fourteen textarea fields are cleared per element.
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

                                    foreach (XAttribute repeatattr3 in element.Attributes())
                                    {
                                        vname = repeatattr3.Name.LocalName;
                                        vvalue = repeatattr3.Value;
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

                                    // As with text, the element itself is passed so the handler
                                    // has access to its content.
                                    DoIwbTextareaProcess(ref CurSli, ref canvas, textarea_fill, textarea_font_family, textarea_font_size, textarea_font_stretch, textarea_font_style, textarea_font_weight, textarea_height, textarea_id, textarea_text_align, textarea_text_decoration, textarea_transform, textarea_width, textarea_x, textarea_y, element);

                                    break;
                                    #endregion
                                }

                            // tspan reads the same styling as textarea but no width or height. The
                            // walk reaches it as a child, after its parent text has been handled.
                            case "tspan":
                                {

                                    #region svg:tspan

                                    // All twelve tspan fields are cleared per element.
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

                                    foreach (XAttribute repeatattr3 in element.Attributes())
                                    {
                                        vname = repeatattr3.Name.LocalName;
                                        vvalue = repeatattr3.Value;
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

                                    // The argument order puts element before tspan_x and tspan_y.
                                    DoIwbTspanProcess(ref CurSli, ref canvas, tspan_fill, tspan_font_family, tspan_font_size, tspan_font_stretch, tspan_font_style, tspan_font_weight, tspan_id, tspan_text_align, tspan_text_decoration, tspan_transform, element, tspan_x, tspan_y);

                                    break;
                                    #endregion
                                }

                            // The video case reads geometry, requiredExtension (singular),
                            // transform and a resolved href.
                            case "video":
                                {

                                    #region svg:video
                                    // All eight video fields are cleared per element.
                                    video_id = "";
                                    video_x = "";
                                    video_y = "";
                                    video_width = "";
                                    video_height = "";
                                    video_requiredExtension = "";
                                    video_transform = "";
                                    video_href = "";

                                    foreach (XAttribute repeatattr3 in element.Attributes())
                                    {
                                        vname = repeatattr3.Name.LocalName;
                                        vvalue = repeatattr3.Value;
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
                                                // Resolved against the media folder, so a reference
                                                // outside it reaches the handler as "".
                                                video_href = ResolveIwbHref(iwb_dirfull, vvalue);
                                                break;
                                        }
                                    }


                                    // Unlike the other handlers, this one also receives the media
                                    // folder path.
                                    DoIwbVidesProcess(ref CurSli, ref canvas, video_height, video_href, video_id, video_requiredExtension, video_transform, video_width, video_x, video_y,iwb_dirfull);
                                    break;
                                    #endregion
                                }
                                #endregion//'iterator' region(end)
                        }

                        // The captured list now points at this element's children. The outer
                        // foreach keeps its own enumerator, so the siblings still follow.
                        childList = element.Elements();
                        // Calling the wrapper runs action again over the new childList, one level
                        // deeper.
                        innerAction = delegate()
                        {
                            action();
                        };
                        innerAction();

                    }
                };

                // Starts the walk at the root's direct children.
                action();
            }
            catch (Exception ex)
            {
                // Any exception during the listing or the walk ends the rest of the walk. Pages
                // built so far stay, and the log line holds the exception text and the file path.
                KTSmartPenUtility.Log(ex.ToString() + " File: " + svgFile+ Environment.NewLine);

            }
            finally
            {
            }

            // pageIdx is still 0 only when no page element was handled, either because the file
            // has none or because an exception came first.
            if (pageIdx <= 0)
            {
                // Ensures holder 0 exists; it was also requested before the walk.
                AddEmplyPage(0);
                // The fallback takes the first holder, as the page case takes a WrapPanel child.
                CurSli = (PageHolder)((WrapPanel)scrollview.Content).Children[0];
                sliList.Add(CurSli);
                CurSli.canvas = new PowerInkCanvas();
                canvas = CurSli.canvas;
                canvas.IsModified = true;
                canvas.Background = System.Windows.Media.Brushes.White;
                // No SWidth or SHeight minimum is applied here, unlike the page case. Without a
                // nested svg element the size keeps the previous field values.
                canvas.Width = canvasWidth;
                canvas.Height = canvasHeight;

                //1페이지 크기를 저장함(GPU 표시 문제)
                first_page_width = canvas.Width;
                first_page_height = canvas.Height;

                // Only the button-down handler is attached on this path, while the page case
                // attaches both down and up.
                CurSli.MouseLeftButtonDown += new MouseButtonEventHandler(sli_MouseLeftButtonDown);
            }
            // Reached after the walk and after the default page, on the paths that did not return
            // early.
            streamReader.Close();

            // The temp folder may be "" when there is no tool folder; clearTemp receives it either
            // way.
            clearTemp(iwbImageTempDir);
        }

        /// <summary>
        /// Joins baseDir and an href, taking SEPA as a backslash for the examples. The joined path
        /// is returned only if its full form stays under baseDir; otherwise the result is "". With
        /// baseDir "C:\d\lesson_FILES", "img/a.png" gives "C:\d\lesson_FILES\img\a.png", while
        /// "../x.png" resolves to "C:\d\x.png" and gives "".
        /// </summary>
        private static string ResolveIwbHref(string baseDir, string value)
        {
            // Forward slashes in the href are turned into SEPA before joining.
            string combined = baseDir + Utils.SEPA + value.Replace("/", Utils.SEPA);
            try
            {
                // GetFullPath collapses "." and ".." segments. It throws on malformed paths, and
                // the catch below turns that into "".
                string full = Path.GetFullPath(combined);
                // The trailing separator keeps a sibling folder from passing as a prefix:
                // "C:\d\lesson_FILES2\x.png" does not start with "C:\d\lesson_FILES\".
                string root = Path.GetFullPath(baseDir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                // The comparison is ordinal and ignores case, so a difference in letter case alone
                // does not reject a path.
                if (full.StartsWith(root, StringComparison.OrdinalIgnoreCase))
                {
                    // The joined string is returned, not the normalized one, so "img/../a.png" is
                    // accepted and keeps its ".." segment.
                    return combined;
                }
            }
            catch (Exception)
            {
            }
            // Both a path outside baseDir and a resolution failure produce "", which is what the
            // href handlers then receive.
            return "";
        }
    }
}
