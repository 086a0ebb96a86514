namespace ValdeFen
{
    using Localization;
    using PenTouchCommon;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Ink;
    using System.Windows.Input;
    using System.Windows.Markup;
    using System.Windows.Media;
    using System.Windows.Threading;
    using System.Xml;
    using System.Xml.Linq;

    public partial class PageNavi2018 : UserControl, INotifyPropertyChanged, IPageNaviPopup, IContentsLibControl
    {
        public void OpenDocuFile(string fileName)
        {
            FileInfo fi = new FileInfo(fileName);
            PowerInkWindow pw = (PowerInkWindow)System.Windows.Application.Current.MainWindow;
            WrapPanel wp;
            Process splashprocess = null;
            try
            {
                splashprocess = PowerInkWindow.playAniGif(splashprocess);

                bool svg = fi.Extension.ToLower() == ".svg";
                if (fi.Extension.ToLower() == ".iwb" || fi.Extension.ToLower() == ".zip" || svg)
                {
                    CurSli = null;
                    canvas = null;

                    string dirname = "iwb" + CNativeWIN32.getYYYYMMDD_HHmmss();
                    iwb_dirfull = PowerInkConfig.DataRootPath + Utils.SEPA + "tmp" + Utils.SEPA + dirname;
                    //1.우선압축풀기
                    // An SVG file is read as a whiteboard file's content: copied in as content.xml.
                    string filezip = svg ? iwb_dirfull + Utils.SEPA + "content.xml" : PowerInkConfig.DataRootPath + Utils.SEPA + "tmp" + Utils.SEPA + CNativeWIN32.TickMillis() + ".zip";
                    try
                    {
                        CNativeWIN32.FileCopy_makedir(fileName, filezip);
                    }
                    catch(IOException e)
                    {

                        if (splashprocess != null)
                        {
                            splashprocess = PowerInkWindow.gifPlay_Program_Kill(splashprocess);
                        }
                        PowerInkWindow.bSplashNotNeed = true;

                        Utils.MessageBoxShow(e.Message + fileName);

                        return;
                    }
                    catch (Exception e)
                    {
                        if (splashprocess != null)
                        {
                            splashprocess = PowerInkWindow.gifPlay_Program_Kill(splashprocess);
                        }

                        PowerInkWindow.bSplashNotNeed = true;
                        throw e;
                    }
                    
                    Thread.Sleep(1000);

                    // The SVG file's media come from the "<name>_FILES" folder beside it.
                    string svgMedia = Path.Combine(fi.DirectoryName, Path.GetFileNameWithoutExtension(fileName) + "_FILES");
                    if (!svg)
                        CNativeWIN32.UnZip(iwb_dirfull, filezip);
                    else if (Directory.Exists(svgMedia))
                        foreach (string f in Directory.GetFiles(svgMedia, "*", SearchOption.AllDirectories))
                            CNativeWIN32.FileCopy_makedir(f, iwb_dirfull + f.Substring(svgMedia.Length));

                    string filecontent = iwb_dirfull + Utils.SEPA + "content.xml";

                    Thread.Sleep(delayzip); //압축해제 대기후

                    FileInfo fiContent = new FileInfo(filecontent);
                    if (fiContent.Exists == false)
                    {
                        if (splashprocess != null)
                        {
                            splashprocess = PowerInkWindow.gifPlay_Program_Kill(splashprocess);
                        }
                        PowerInkWindow.bSplashNotNeed = true;
                        Utils.MessageBoxShow("The file is damaged.: " + fileName);
                        return;
                    }

                    //2.-1 read.xml

                    XDocument doc = null;
                    try
                    {
                        doc = LoadXDocumentSafe(filecontent);
                    }
                    catch (XmlException xmlEx)
                    {
                        string rawText = File.ReadAllText(filecontent);
                        string sanitizedText = CNativeWIN32.sanitizeText(rawText);
                        string sanitizedFile = iwb_dirfull + Utils.SEPA + "content2.xml";
                        File.WriteAllText(sanitizedFile, sanitizedText);

                        doc = LoadXDocumentSafe(sanitizedFile);
                    }
                    childList = doc.Root.Elements().Select(el => el);

                    vname = null;
                    vvalue = null;
                    wp = new WrapPanel();
                    PageDocuFile = mCurFileDoc = "";

                    pageIdx = 0;
                    pageIdx = currentPage;
                    if (pageIdx < 0) { pageIdx = 0; }

                    action = null;
                    innerAction = null;
                    sliList = new List<PageHolder>();
                    pageCnt = 0;

                        action = new System.Action(getSelectedPage);
                        action();

                        canvas.IsModified = true;
                        CurSli.XamlCanvas = XamlWriter.Save(canvas);

                    for (int cnt = pageCnt - 1; 0 <= cnt; cnt--)
                    {
                        m_selectedPageHolder = sliList[cnt];
                        CurSli = m_selectedPageHolder;

                        {
                            if (cnt != pageCnt - 1 && canvas != null)
                            {
                                smartClear(canvas.Children);
                                smartClear(canvas.Strokes);
                            }
                        }

                        canvas = m_selectedPageHolder.canvas;
                        canvas.InvalidateVisual();
                        System.Windows.Forms.Application.DoEvents();

                        CurSli.InvalidateVisual();
                        System.Windows.Forms.Application.DoEvents();

                        PowerInkWindow.Instance.CanvasInitialize(canvas, CurSli);
                        System.Windows.Forms.Application.DoEvents();

                        canvas.IsModified = true;
                        System.Windows.Forms.Application.DoEvents();

                        SaveCanvas(CurSli, canvas);


                        GC.Collect();
                        System.Windows.Forms.Application.DoEvents();
                    }

                    smartClear(sliList);
                    sliList = null;
                    wp = (WrapPanel)this.scrollview.Content;
                    NotifyPropertyChanged("PageCount");

                    pw.ToBeWindowMode = MYBOARD_MODE.NORMAL;
                    if (pw.CurrentWindowMode == MYBOARD_MODE.CAPTURE_MODE)
                        pw.bSkipCapture = true;
                    pw.cmdbGotoMode_Executed(null, null);

                }
                else
                {
                    if (!string.IsNullOrEmpty(mCurFileDoc) && mCurFileDoc.IndexOf("\\tmp.bdf") > -1)
                    {
                        string q1 = (string)LocalizationManager.LocalizationProvider.GetValue("LastSaveQuestionBDF");
                        if (splashprocess != null)
                        {
                            splashprocess = PowerInkWindow.gifPlay_Program_Kill(splashprocess);
                        }
                        PowerInkWindow.bSplashNotNeed = true;
                        if (Utils.MessageBoxShowYN(q1) == System.Windows.MessageBoxResult.Yes)
                        {
                            PowerInkWindow.Instance.bDoNotNotiBDFfirst = true;
                            SaveToNewFile();
                            PowerInkWindow.Instance.bDoNotNotiBDFfirst = false;
                        }
                    }

                    //1.페이지 XAML 열기 (BDF)
                    pw.CurSli = null;
                    StreamReader reader = null;
                    try
                    {
                        reader = new StreamReader(fileName);
                        wp = (WrapPanel)System.Windows.Markup.XamlReader.Load(System.Xml.XmlReader.Create(reader));
                    }
                    catch (FileNotFoundException fnfe)
                    {
                        if (splashprocess != null)
                        {
                            splashprocess = PowerInkWindow.gifPlay_Program_Kill(splashprocess);
                        }
                        PowerInkWindow.bSplashNotNeed = true;
                        Utils.MessageBoxShow(fileName + "\r\n" + fnfe.Message);
                        return;
                    }
                    catch (System.Windows.Markup.XamlParseException xmlpe)
                    {
                        if (splashprocess != null)
                        {
                            splashprocess = PowerInkWindow.gifPlay_Program_Kill(splashprocess);
                        }
                        PowerInkWindow.bSplashNotNeed = true;
                        Utils.MessageBoxShow(fileName + "\r\n" + xmlpe.Message);
                        return;
                    }
                    catch (Exception e)
                    {
                        if (splashprocess != null)
                        {
                            splashprocess = PowerInkWindow.gifPlay_Program_Kill(splashprocess);
                        }
                        PowerInkWindow.bSplashNotNeed = true;
                        Utils.MessageBoxShow(fileName + "\r\n" + e.Message);
                        return;
                    }
                    finally
                    {
                        if (reader != null)
                        {
                            reader.Close();
                        }
                    }

                    this.scrollview.Content = wp;
                    foreach (PageHolder sli in wp.Children)
                    {
                        sli.MouseLeftButtonDown += new MouseButtonEventHandler(sli_MouseLeftButtonDown);
                        sli.MouseLeftButtonUp += new MouseButtonEventHandler(sli_MouseLeftButtonUp);
                        sli.IsSelected = false;
                    }

                    NotifyPropertyChanged("PageCount");

                    if (wp.Children.Count > 0)
                    {
                        ds((PageHolder)wp.Children[0]);
                        currentPage = 1;
                    }

                    this.PageDocuFile = mCurFileDoc = fileName;
                    pw.ToBeWindowMode = MYBOARD_MODE.NORMAL;
                    if (pw.CurrentWindowMode == MYBOARD_MODE.CAPTURE_MODE)
                        pw.bSkipCapture = true;
                    pw.cmdbGotoMode_Executed(null, null);

                    if (Data.bAuth)
                    {
                        DispatcherTimer timer = new DispatcherTimer();
                        timer.Interval = TimeSpan.FromMilliseconds(500);
                        timer.Tick += new EventHandler(timer_Tick);
                        timer.Start();
                    }//if (Data.bAuth)
                    

                }//BDF
            }
            finally
            {
                
                if (splashprocess != null)
                {
                    splashprocess = PowerInkWindow.gifPlay_Program_Kill(splashprocess);
                }
                PowerInkWindow.bSplashNotNeed = true;

            }

            
        }

        private static XDocument LoadXDocumentSafe(string path)
        {
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.DtdProcessing = DtdProcessing.Parse;
            settings.XmlResolver = null;
            settings.IgnoreWhitespace = true;
            using (XmlReader xmlReader = XmlReader.Create(path, settings))
            {
                return XDocument.Load(xmlReader);
            }
        }
        
        private void DoIwbTspanProcess(ref PageHolder CurSli, ref PowerInkCanvas canvas, string tspan_fill, string tspan_font_family, string tspan_font_size, string tspan_font_stretch, string tspan_font_style, string tspan_font_weight, string tspan_id, string tspan_text_align, string tspan_text_decoration, string tspan_transform, XElement xele, string tspan_x, string tspan_y)
        {
            {
                Point transf = getTransform(tspan_transform);

                double x = CNativeWIN32.ToDouble(tspan_x, 0) + transf.X;
                double y = CNativeWIN32.ToDouble(tspan_y, 0) + transf.Y;

                if (xele.Elements().Count() == 0 && !string.IsNullOrEmpty(xele.Value))
                {
                    Rect rect = new Rect(textPropertyX, textPropertyY, 0, 0);
                    Color fontColor;
                    if (string.IsNullOrEmpty(tspan_fill))
                        fontColor = textPropertyFontColor;
                    else
                        fontColor = CNativeWIN32.getRgb2Color(tspan_fill, "1");

                    double fontSize;
                    if (string.IsNullOrEmpty(tspan_font_size))
                        fontSize = textPropertyFontSize;
                    else
                        fontSize = CNativeWIN32.getPixelDouble(tspan_font_size);

                    double rotateAngle = getRotateAngle(tspan_transform);

                        canvas.PenToText2(ratioX, xele.Value, fontSize,
                                            tspan_font_family, rect, fontColor,
                                            "", tspan_font_style, tspan_font_weight,
                                            "", rotateAngle, textPropertyX, textPropertyY,
                                            x, y, false);
                }
                else
                {
                    textPropertyX += x;
                    textPropertyY += y;
                }
            }
        }

        private void DoIwbVidesProcess(ref PageHolder CurSli, ref PowerInkCanvas canvas, string video_height, string video_href, string video_id, string video_requiredExtension, string video_transform, string video_width, string video_x, string video_y, string str_doc_root)
        {
            {

                Point transf = getTransform(video_transform);

                canvas.AddWebBrowserWithFlash(video_height, video_href, video_id, video_requiredExtension, video_transform, video_width, video_x, video_y, str_doc_root);
            }
        }

        private void DoIwbTextareaProcess(ref PageHolder CurSli, ref PowerInkCanvas canvas, string textarea_fill, string textarea_font_family, string textarea_font_size, string textarea_font_stretch, string textarea_font_style, string textarea_font_weight, string textarea_height, string textarea_id, string textarea_text_align, string textarea_text_decoration, string textarea_transform, string textarea_width, string textarea_x, string textarea_y, XElement xele)
        {
            Point transf = getTransform(textarea_transform);

            textPropertyX = transf.X;
            textPropertyY = transf.Y;
            textPropertyFontSize = CNativeWIN32.getPixelDouble(textarea_font_size);
            if (string.IsNullOrEmpty(textarea_fill))
                textPropertyFontColor = Color.FromArgb(255, 0, 0, 0);
            else
                textPropertyFontColor = CNativeWIN32.getRgb2Color(textarea_fill, "1");

            if (xele.Elements().Count() == 0 && !string.IsNullOrEmpty(xele.Value))
            {
                Rect rect = new Rect(textPropertyX, textPropertyY, 0, 0);
                Color fontColor = textPropertyFontColor;

                double rotateAngle = getRotateAngle(textarea_transform);

                canvas.PenToText2(ratioX, xele.Value, CNativeWIN32.ToDouble(textarea_font_size, 10),
                                    textarea_font_family, rect, fontColor,
                                    "", textarea_font_style, textarea_font_weight, 
                                    "", rotateAngle, textPropertyX, textPropertyY,
                                    0, 0, false);

            }//if (xele.Elements().Count() == 0)
        }

        public void DoIwbTextProcess(ref PageHolder CurSli, ref PowerInkCanvas canvas, string text_fill, string text_font_family, string text_font_size, string text_font_stretch, string text_font_style, string text_font_weight, string text_id, string text_transform, string text_x, string text_y, XElement xele)
        {
            Point transf = getTransform(text_transform);

            textPropertyX = CNativeWIN32.ToDouble(text_x, 0) + transf.X;
            textPropertyY = CNativeWIN32.ToDouble(text_y, 0) + transf.Y;
            textPropertyFontSize = CNativeWIN32.getPixelDouble(text_font_size);

            if (string.IsNullOrEmpty(text_fill))
                textPropertyFontColor = Color.FromArgb(255, 0, 0, 0);
            else
                textPropertyFontColor = CNativeWIN32.getRgb2Color(text_fill, "1");

            if (xele.Elements().Count() == 0 && !string.IsNullOrEmpty(xele.Value))
            {
                Rect rect = new Rect(textPropertyX, textPropertyY, 0, 0);
                Color fontColor = textPropertyFontColor;

                double rotateAngle = getRotateAngle(text_transform);

                canvas.PenToText2(ratioX, xele.Value, textPropertyFontSize, 
                                    text_font_family, rect, fontColor,
                                    "", text_font_style, text_font_weight, 
                                    "", rotateAngle, textPropertyX, textPropertyY,
                                    0, 0, -1 < text_id.IndexOf("user_sign") );

            }//if (xele.Elements().Count() == 0)
        }

        private void DoIwbRectProcess(ref PageHolder CurSli, ref PowerInkCanvas canvas, string rect_fill, string rect_fill_opacity, string rect_height, string rect_id, string rect_stroke, string rect_stroke_dasharray, string rect_stroke_linecap, string rect_stroke_linejoin, string rect_stroke_opacity, string rect_stroke_width, string rect_transform, string rect_width, string rect_x, string rect_y)
        {
            {
                if (!string.IsNullOrEmpty(rect_id))
                {
                    if (rect_id.IndexOf("_BG_") > -1)
                    {
                        if (string.IsNullOrEmpty(rect_fill))
                        {
                            rect_fill = "#ffffff";
                        }

                        Color bgColor = rgb2Color(rect_fill, "1");
                        canvas.Background = new SolidColorBrush(bgColor);
                        return;
                    }

                    Point transf = getTransform(rect_transform);
                    double rotateAngle = getRotateAngle(rect_transform);

                    StylusPointCollection strokePoints = new StylusPointCollection();
                    double x1 = CNativeWIN32.ToDouble(rect_x, 0) + transf.X;
                    double y1 = CNativeWIN32.ToDouble(rect_y, 0) + transf.Y;
                    double x2 = CNativeWIN32.ToDouble(rect_width, 10) + x1;
                    double y2 = CNativeWIN32.ToDouble(rect_height, 10) + y1;

                    strokePoints.Add(new StylusPoint(x1, y1));
                    strokePoints.Add(new StylusPoint(x2, y1));
                    strokePoints.Add(new StylusPoint(x2, y2));
                    strokePoints.Add(new StylusPoint(x1, y2));
                    strokePoints.Add(new StylusPoint(x1, y1));

                    Stroke strk = new Stroke(strokePoints);
                    strk.DrawingAttributes.Height = iwbToWidth(rect_stroke_width, 1);
                    strk.DrawingAttributes.Width = strk.DrawingAttributes.Height;
                                        
                    Color strk_color = rgb2Color(rect_stroke, rect_stroke_opacity);
                    strk.DrawingAttributes.Color = strk_color;
                    canvas.Strokes.Add(strk);

                    if (!string.IsNullOrEmpty(rect_fill))
                    {
                        Color fill_color = rgb2Color(rect_fill, rect_fill_opacity);

                        PointCollection ptCol = new PointCollection();
                        ptCol.Add(new Point(x1, y1));
                        ptCol.Add(new Point(x2, y1));
                        ptCol.Add(new Point(x2, y2));
                        ptCol.Add(new Point(x1, y2));
                        ptCol.Add(new Point(x1, y1));

                        canvas.AddPolygon(ptCol, fill_color, CNativeWIN32.ToDouble(rect_fill_opacity, 1), rotateAngle);
                    }
                }
            }
        }

        private void DoIwbPolygonProcess(ref PageHolder CurSli, ref PowerInkCanvas canvas, string polygon_fill, string polygon_fill_opacity, string polygon_id, string[] polygon_points, string polygon_stroke, string polygon_stroke_dasharray, string polygon_stroke_linecap, string polygon_stroke_linejoin, string polygon_stroke_opacity, string polygon_stroke_width, string polygon_transform)
        {
            Point transf = getTransform(polygon_transform);
            double rotateAngle = getRotateAngle(polygon_transform);

            //(Geometryline) 선.
            double width = iwbToWidth(polygon_stroke_width, 0);
            if (!string.IsNullOrEmpty(polygon_stroke_width) && width > 0)
            {
                Stroke strokes = null;
                StylusPointCollection strokePoints = null;
                if (polygon_id.IndexOf("_NormalPenStroke_") > -1)
                {
                    strokePoints = stringArr2StylusPointCollection(polygon_points, ref transf, true);
                    strokes = new NormalPenStroke(strokePoints);
                }
                else if (polygon_id.IndexOf("_PressureStroke_") > -1)
                {
                    strokePoints = stringArr2StylusPointCollection(polygon_points, ref transf, true);
                    strokes = new PressureStroke(strokePoints); ;
                }
                else if (polygon_id.IndexOf("_HighlightPenStroke_") > -1)
                {
                    strokePoints = stringArr2StylusPointCollection(polygon_points, ref transf, true);
                    strokes = new HighlightPenStroke(strokePoints);
                    polygon_stroke_opacity = "0.5";
                    strokes.DrawingAttributes.IsHighlighter = false;
                }
                else
                {
                    strokePoints = stringArr2StylusPointCollection(polygon_points, ref transf, true);
                    strokes = new Stroke(strokePoints);
                }                

                strokes.DrawingAttributes.Height = width;

                if (strokes.DrawingAttributes.IsHighlighter)
                {
                    double h = strokes.DrawingAttributes.Height / 3;
                    if (h < DrawingAttributes.MinWidth) { h = Math.Max(DrawingAttributes.MinWidth, 1); }
                    strokes.DrawingAttributes.Width = h;
                }
                else
                {
                    strokes.DrawingAttributes.Width = strokes.DrawingAttributes.Height;
                }
                
                strokes.DrawingAttributes.Color = rgb2Color(polygon_stroke, polygon_stroke_opacity);
                canvas.Strokes.Add(strokes);
            }
                        
            if (polygon_fill != "none" && !string.IsNullOrEmpty(polygon_fill))
            {
                Color color = rgb2Color(polygon_fill, "1");
                PointCollection ptCol = stringArr2PointCollection(polygon_points, ref transf, true); 
                
                if (-1 < polygon_id.IndexOf("wordblock")) //(Geometryline) 다각형.
                {
                    canvas.AddWordBlock(ptCol, color, CNativeWIN32.ToDouble(polygon_fill_opacity, 1), rotateAngle);
                }
                else
                {
                    canvas.AddPolygon(ptCol, color, CNativeWIN32.ToDouble(polygon_fill_opacity, 1), rotateAngle);
                }
            }
        }

        private PointCollection stringArr2PointCollection(string[] polyline_points, ref Point transf, bool bClose)
        {
            PointCollection strokePoints = new PointCollection();
            Point pt;
            string[] tmpps = null;
            for (int i = 0; i < polyline_points.Length; i++)
            {
                string str_point = polyline_points[i];
                tmpps = str_point.Split(',');
                if (tmpps.Length > 1)
                {
                    pt = new Point(CNativeWIN32.ToDouble(tmpps[0], 0) + transf.X, CNativeWIN32.ToDouble(tmpps[1], 0) + transf.Y);
                    strokePoints.Add(pt);
                }
            }

            if (bClose)
            {
                tmpps = polyline_points[0].Split(',');
                if (tmpps.Length > 1)
                {
                    pt = new Point(CNativeWIN32.ToDouble(tmpps[0], 0) + transf.X, CNativeWIN32.ToDouble(tmpps[1], 0) + transf.Y);
                    strokePoints.Add(pt);
                }
            }
            return strokePoints;
        }

        private void DoIwbLineProcess(ref PageHolder CurSli, ref PowerInkCanvas canvas, string line_id, string line_stroke, string line_stroke_dasharray, string line_stroke_linecap, string line_stroke_opacity, string line_stroke_width, string line_transform, string line_x1, string line_x2, string line_y1, string line_y2)
        {
            Stroke strk = null;
            Point transf = getTransform(line_transform);

            if (line_id.IndexOf("_NormalPenStroke_") > -1)
            {
                StylusPointCollection strokePoints = new StylusPointCollection();
                StylusPoint firstA = new StylusPoint((CNativeWIN32.ToDouble(line_x1, 0) + transf.X), (CNativeWIN32.ToDouble(line_y1, 0) + transf.Y));
                strokePoints.Add(firstA);
                firstA = new StylusPoint((CNativeWIN32.ToDouble(line_x2, 0) + transf.X), (CNativeWIN32.ToDouble(line_y2, 0) + transf.Y));
                strokePoints.Add(firstA);
                
                strk = new NormalPenStroke(strokePoints);
                
            }
            else if (line_id.IndexOf("_PressureStroke_") > -1)
            {
                StylusPointCollection strokePoints = new StylusPointCollection();
                StylusPoint firstA = new StylusPoint((CNativeWIN32.ToDouble(line_x1, 0) + transf.X), (CNativeWIN32.ToDouble(line_y1, 0) + transf.Y));
                strokePoints.Add(firstA);
                firstA = new StylusPoint((CNativeWIN32.ToDouble(line_x2, 0) + transf.X), (CNativeWIN32.ToDouble(line_y2, 0) + transf.Y));
                strokePoints.Add(firstA);
                
                strk = new PressureStroke(strokePoints);                
            }
            else if (line_id.IndexOf("_HighlightPenStroke_") > -1)
            {
                StylusPointCollection strokePoints = new StylusPointCollection();
                StylusPoint firstA = new StylusPoint((CNativeWIN32.ToDouble(line_x1, 0) + transf.X), (CNativeWIN32.ToDouble(line_y1, 0) + transf.Y));
                strokePoints.Add(firstA);
                firstA = new StylusPoint((CNativeWIN32.ToDouble(line_x2, 0) + transf.X), (CNativeWIN32.ToDouble(line_y2, 0) + transf.Y));
                strokePoints.Add(firstA);

                strk = new HighlightPenStroke(strokePoints);
                
            }
            else 
            {
                StylusPointCollection strokePoints = new StylusPointCollection();
                StylusPoint firstA = new StylusPoint((CNativeWIN32.ToDouble(line_x1, 0) + transf.X), (CNativeWIN32.ToDouble(line_y1, 0) + transf.Y));
                strokePoints.Add(firstA);
                firstA = new StylusPoint((CNativeWIN32.ToDouble(line_x2, 0) + transf.X), (CNativeWIN32.ToDouble(line_y2, 0) + transf.Y));
                strokePoints.Add(firstA);
                
                strk = new Stroke(strokePoints);                
                
            }
            strk.DrawingAttributes.Height = iwbToWidth(line_stroke_width, 1);
            strk.DrawingAttributes.Width = strk.DrawingAttributes.Height;
            strk.DrawingAttributes.Color = rgb2Color(line_stroke, line_stroke_opacity);
            canvas.Strokes.Add(strk);
        }

        private void DoIwbImageProcess(ref PageHolder CurSli, ref PowerInkCanvas canvas, string image_id, string image_fill_opacity, string image_height, string image_href, string image_requiredExtension, string image_transform, string image_width, string image_x, string image_y)
        {
            bool IS_BG = false;
            if (image_id.IndexOf("_BG_") > -1) { IS_BG = true; }

            Point transf = getTransform(image_transform);
            double rotateAngle = getRotateAngle(image_transform);
            double ow = CNativeWIN32.ToDouble(image_width, IS_BG? first_page_width: 100);
            if (ow > canvasWidth) { ow = canvasWidth; IS_BG = true; }
            double ratio = 1.0f;
            double ratio2 = 1.0f;
            double x = 0;
            double y = 0;
            double nw = ow * ratio * ratio2;
            double nh = CNativeWIN32.ToDouble(image_height, IS_BG ? first_page_height:100) * ratio * ratio2;
            if (!IS_BG)
            {
                nw *= PowerInkWindow.Instance.zoomView.ExtentWidth / PowerInkWindow.Instance.inkPresenter.Width;
                nh *= PowerInkWindow.Instance.zoomView.ExtentHeight / PowerInkWindow.Instance.inkPresenter.Height;
            }
            x = (CNativeWIN32.ToDouble(image_x, 0) + transf.X);
            y = (CNativeWIN32.ToDouble(image_y, 0) + transf.Y) ;
            bool over1000 = false;
            if (nw <= 100 || nh <= 100) { over1000 = true; }
            PowerInkWindow.Instance.viewer_ImageAttachedEvent2(canvas, image_href, rotateAngle, new Point(nw, nh), new Point(x, y), new Point(0, 0), new Point(1, 1),
                        false, IS_BG, over1000, ( -1 < image_href.IndexOf("_Fill_") )//IS_FILL
                        , false //IS_FIRST
                        );
        }

        private double getRotateAngle(string image_transform)
        {
            double rotateAngle = 0;
            int i = image_transform.IndexOf("rotate");
            if (i > -1)
            {
                string tmp = image_transform.Substring(i + 6);
                int ri = tmp.IndexOf(")");
                tmp = tmp.Substring(0, ri).Replace("(", "").Replace(")", "");
                string[] gap = tmp.Split(',');
                if (gap.Length > 0)
                {
                    rotateAngle = CNativeWIN32.ToDouble(gap[0], 0);
                }
            }
            return rotateAngle;
        }

        private Point getTransform(string image_transform)
        {
            Point transf = new Point(0, 0);
            int i = image_transform.IndexOf("translate");
            if (i > -1)
            {
                string tmp = image_transform.Substring(i + 9);
                int ri = tmp.IndexOf(")");
                tmp = tmp.Substring(0, ri);
                tmp = tmp.Replace("(", "").Replace(")", "");
                string[] gap = tmp.Split(',');
                if (gap.Length > 0)
                {
                    transf.X = CNativeWIN32.ToDouble(gap[0], 0);
                    transf.Y = gap.Length > 1 ? CNativeWIN32.ToDouble(gap[1], 0) : 0;
                }
            }
            return transf;
        }

        private void DoIwbGProcess(ref PageHolder CurSli, ref PowerInkCanvas canvas, string g_fill, string g_fill_opacity, string g_stroke, string g_stroke_dasharray, string g_stroke_linecap, string g_stroke_linejoin, string g_stroke_opacity, string g_stroke_width, string g_transform)
        {
            gg_fill = g_fill;
            gg_fill_opacity = g_fill_opacity;
            gg_stroke = g_stroke;
            gg_stroke_dasharray = g_stroke_dasharray;
            gg_stroke_linecap = g_stroke_linecap;
            gg_stroke_linejoin = g_stroke_linejoin;
            gg_stroke_opacity = g_stroke_opacity;
            gg_stroke_width = g_stroke_width;
            gg_transform = g_transform;
            
        }
        
        private void DoIwbEllipseProcess(ref PageHolder CurSli, ref PowerInkCanvas canvas, string ellipse_cx, string ellipse_cy, string ellipse_fill, string ellipse_fill_opacity, string ellipse_id, string ellipse_rx, string ellipse_ry, string ellipse_stroke, string ellipse_stroke_dasharray, string ellipse_stroke_linecap, string ellipse_stroke_opacity, string ellipse_stroke_width, string ellipse_transform)
        {
            Stroke strk = null;

            StylusPointCollection sPointC = new StylusPointCollection();
            Point transf = getTransform(ellipse_transform);
            double rotateAngle = getRotateAngle(ellipse_transform);

            //rx､ry
            double cx = CNativeWIN32.ToDouble(ellipse_cx, 0) + transf.X;
            double cy = CNativeWIN32.ToDouble(ellipse_cy, 0) + transf.Y;
            double rx = CNativeWIN32.ToDouble(ellipse_rx, 0);
            double ry = CNativeWIN32.ToDouble(ellipse_ry, 0);
            sPointC.Add(new StylusPoint(cx - rx, cy - ry));
            sPointC.Add(new StylusPoint(cx + rx, cy + ry));

            //stroke
            strk = new Stroke(sPointC) ; 
            strk = PowerInkWindow.Instance.getGeoStroke_EllipseShapeBrush(ref strk);
                        
            canvas.Strokes.Add(strk);

            //fill
            if (!string.IsNullOrEmpty(ellipse_fill))
            {
                System.Windows.Media.Color fill_color = rgb2Color(ellipse_fill, ellipse_fill_opacity);

                PointCollection polyline_points = GetPointCollectionByStroke(strk);
                //(Geometryline) 원
                canvas.AddPolygon(polyline_points, fill_color, CNativeWIN32.ToDouble(ellipse_fill_opacity, 1), rotateAngle);
            }
        }

        private PointCollection GetPointCollectionByStroke(Stroke strk)
        {
            PointCollection points = new PointCollection();
            int count = strk.StylusPoints.Count;
            for (int i = 0; i < count; i++)
            {
                StylusPoint sp = strk.StylusPoints[i];
                points.Add(new Point(sp.X, sp.Y));
            }
            return points;
        }

    }
}
