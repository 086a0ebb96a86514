using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Markup;
using System.ComponentModel;

using System.Xml.Linq;
using System.Xml;

using System.Threading;
using System.Windows.Ink;

namespace ValdeFen
{
    /// <summary>
    /// PageNaviPopup.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class PageNaviPopup : UserControl, INotifyPropertyChanged, IPageNaviPopup
    {
        public void OpenDocuFile(string fileName)
        {

            System.IO.FileInfo fi = new System.IO.FileInfo(fileName);
            PowerInkWindow mainw = (PowerInkWindow)Application.Current.MainWindow;

            WrapPanel newContent;
            System.Diagnostics.Process pr = null;

            try
            {
                pr = PowerInkWindow.playAniGif(pr);

                if (fi.Extension.ToLower() == ".iwb" || fi.Extension.ToLower() == ".zip")
                {
                    PageHolder CurSli = null;
                    PowerInkCanvas canvas = null;
                    string iwb_dirfull;
                    IEnumerable<XElement> childList;
                    int pageIdx;
                    Action action;
                    Action innerAction;
                    List<PageHolder> sliList;
                    int pageCnt;

                    string antiPath = PowerInkConfig.DataRootPath + Utils.SEPA + "tmp" + Utils.SEPA + CNativeWIN32.TickMillis() + ".zip";

                    try
                    {
                        CNativeWIN32.FileCopy_makedir(fileName, antiPath);
                    }
                    catch (System.IO.IOException ex)
                    {
                        if (pr != null) pr = PowerInkWindow.gifPlay_Program_Kill(pr);
                        PowerInkWindow.bSplashNotNeed = true;

                        Utils.MessageBoxShow(ex.Message + fileName);
                        return;
                    }
                    catch (Exception ex)
                    {
                        if (pr != null) pr = PowerInkWindow.gifPlay_Program_Kill(pr);
                        PowerInkWindow.bSplashNotNeed = true;
                        throw ex;
                    }


                    System.Threading.Thread.Sleep(1000);

                    string sTick = "iwb" + CNativeWIN32.getYYYYMMDD_HHmmss();
                    iwb_dirfull = PowerInkConfig.DataRootPath + Utils.SEPA + "tmp" + Utils.SEPA + sTick;
                    str_doc_root = iwb_dirfull;
                    CNativeWIN32.UnZip(iwb_dirfull, antiPath);

                    string xmlpath = iwb_dirfull + Utils.SEPA + "content.xml";
                    System.Threading.Thread.Sleep(delayzip);

                    System.IO.FileInfo fxml = new System.IO.FileInfo(xmlpath);
                    if (!fxml.Exists)
                    {

                        if (pr != null) pr = PowerInkWindow.gifPlay_Program_Kill(pr);
                        PowerInkWindow.bSplashNotNeed = true;

                        Utils.MessageBoxShow("The file is damaged.: " + fileName);
                        return;
                    }


                    XDocument xmlDoc = null;
                    try
                    {
                        xmlDoc = LoadXmlWithoutExternalEntities(xmlpath);
                    }
                    catch (System.Xml.XmlException)
                    {
                        string clean = System.IO.File.ReadAllText(xmlpath);
                        string clean2 = CNativeWIN32.sanitizeText(clean);
                        string xmlpath2 = iwb_dirfull + Utils.SEPA + "content2.xml";
                        System.IO.File.WriteAllText(xmlpath2, clean2);
                        xmlDoc = LoadXmlWithoutExternalEntities(xmlpath2);
                    }


                    childList = from el in xmlDoc.Root.Elements()
                                select el;

                    String vname = null, vvalue = null;
                    newContent = new WrapPanel();


                    PageDocuFile = "";

                    pageIdx = 0;

                    pageIdx = this.currentPage;
                    if (pageIdx < 0)
                        pageIdx = 0;

                    action = null;
                    innerAction = null;
                    sliList = new List<PageHolder>();
                    pageCnt = 0;
                    action = () =>
                    {

                        PageHolder sli = new PageHolder();

                        if (sliList != null && sliList.Count > 0)
                            m_selectedPageHolder = sliList[pageCnt - 1];

                        canvas = PowerInkWindow.Instance.CanvasInitial_Create2();

                        canvas.PageHolder = sli;
                        sli.canvas = canvas;

                        PowerInkWindow.Instance.CommonInitial_FirstStart();
                        canvas.defaultIni2(canvas);

                        PowerInkCanvas.Await_Render();

                        PowerInkWindow.Instance.CanvasInitialize(canvas, CurSli);

                        PowerInkCanvas.Await_Render();


                        CurSli = sli;
                        sliList.Add(sli);

                        pageCnt++;

                        innerAction = () =>
                        {
                            vname = null;
                            vvalue = null;
                            bool IsInknote = false;


                            foreach (var item in childList)
                            {


                                if ((item.Name + "").IndexOf("flag_svg") > -1)
                                {
                                    IsInknote = true;
                                }


                                if (IsInknote)
                                {

                                    if ((item.Name + "").IndexOf("g") > -1 || (item.Name + "").IndexOf("Angle") > -1)
                                    {

                                        #region g

                                        if ((item.Name + "") == "g" || (item.Name + "").IndexOf("Angle") > -1)
                                        {
                                            vname = "g";
                                            vvalue = "";

                                            string g_groupfill = "";
                                            string g_fill = "";
                                            string g_fill_opacity = "";
                                            string g_stroke = "";
                                            string g_stroke_dasharray = "";
                                            string g_stroke_linecap = "";
                                            string g_stroke_linejoin = "";
                                            string g_stroke_opacity = "";
                                            string g_stroke_width = "";
                                            string g_transform = "";


                                            XElement xmlele = (XElement)item;

                                            var xv1 = from xv in CNativeWIN32.ToP(xmlele)
                                                      select xv;
                                            foreach (var val in xv1)
                                            {
                                                vname = val.Name + "";
                                                vvalue = val.Value + "";

                                                switch (vname)
                                                {
                                                    case "fill":
                                                        g_fill = vvalue;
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

                                                }//end switch
                                            }//end foreach

                                            #region g attributes 처리
                                            DoIwbGProcess(ref sli, ref canvas,
                                                g_fill,
                                                g_fill_opacity,
                                                g_stroke,
                                                g_stroke_dasharray,
                                                g_stroke_linecap,
                                                g_stroke_linejoin,
                                                g_stroke_opacity,
                                                g_stroke_width,
                                                g_transform);
                                            #endregion

                                        }
                                        #endregion
                                    }
                                    else if ((item.Name + "").IndexOf("path") > -1)
                                    {

                                        #region path
                                        if ((item.Name + "") == "path")
                                        {
                                            vname = "path";
                                            vvalue = "";

                                            string path_d = "";
                                            string path_fill = "";
                                            string path_fill_opacity = "";


                                            string path_id = "";

                                            string path_stroke = "";
                                            string path_stroke_dasharray = "";
                                            string path_stroke_linecap = "";
                                            string path_stroke_linejoin = "";
                                            string path_stroke_opacity = "";
                                            string path_stroke_width = "";
                                            string path_transform = "";



                                            XElement xmlele = (XElement)item;

                                            var xv1 = from xv in CNativeWIN32.ToP(xmlele)
                                                      select xv;
                                            foreach (var val in xv1)
                                            {
                                                vname = val.Name + "";
                                                vvalue = val.Value + "";

                                                switch (vname)
                                                {
                                                    case "d":
                                                        path_d = vvalue;
                                                        break;

                                                    case "fill":
                                                        path_fill = vvalue;
                                                        break;

                                                    case "fill-opacity":
                                                        path_fill_opacity = vvalue;
                                                        break;

                                                    case "id":
                                                        path_id = vvalue;
                                                        break;

                                                    case "stroke":
                                                        path_stroke = vvalue;
                                                        break;

                                                    case "stroke-dasharray":
                                                        path_stroke_dasharray = vvalue;
                                                        break;

                                                    case "stroke-linecap":
                                                        path_stroke_linecap = vvalue;
                                                        break;

                                                    case "stroke-linejoin":
                                                        path_stroke_linejoin = vvalue;
                                                        break;

                                                    case "stroke-opacity":
                                                        path_stroke_opacity = vvalue;
                                                        break;

                                                    case "stroke-width":
                                                        path_stroke_width = vvalue;
                                                        break;

                                                    case "transform":
                                                        path_transform = vvalue;
                                                        break;

                                                }//end switch
                                            }//end foreach

                                            #region path
                                            is_path = true;

                                            #region path attributes 처리
                                            DoIwbPathProcess(ref sli, ref canvas,
                                                path_d,
                                                path_fill,
                                                path_fill_opacity,
                                                path_stroke,
                                                path_stroke_dasharray,
                                                path_stroke_linecap,
                                                path_stroke_linejoin,
                                                path_stroke_opacity,
                                                path_stroke_width,
                                                path_transform
                                            );
                                            #endregion

                                            is_path = false;

                                            #endregion
                                        }
                                        #endregion
                                    }
                                }
                                else
                                {

                                    if ((item.Name + "").IndexOf("tspan") > -1)
                                    {

                                        #region tspan
                                        if ((item.Name + "") == "tspan")
                                        {
                                            vname = "tspan";
                                            vvalue = "";



                                            string tspan_fill = "";

                                            string tspan_font_family = "";
                                            string tspan_font_size = "";
                                            string tspan_font_stretch = "";
                                            string tspan_font_style = "";
                                            string tspan_font_weight = "";

                                            string tspan_id = "";

                                            string tspan_text_align = "";
                                            string tspan_text_decoration = "";

                                            string tspan_transform = "";


                                            string tspan_x = "";
                                            string tspan_y = "";

                                            XElement xmlele = (XElement)item;

                                            var xv1 = from xv in CNativeWIN32.ToP(xmlele)
                                                      select xv;
                                            foreach (var val in xv1)
                                            {
                                                vname = val.Name + "";
                                                vvalue = val.Value + "";

                                                switch (vname)
                                                {
                                                    case "fill":
                                                        tspan_fill = vvalue;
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

                                                    case "id":
                                                        tspan_id = vvalue;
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

                                                }//end switch
                                            }//end foreach

                                            #region tspan attributes 처리
                                            DoIwbTspanProcess(ref sli, ref canvas,
                                                tspan_fill,
                                                tspan_font_family,
                                                tspan_font_size,
                                                tspan_font_stretch,
                                                tspan_font_style,
                                                tspan_font_weight,
                                                tspan_id,
                                                tspan_text_align,
                                                tspan_text_decoration,
                                                tspan_transform,
                                                xmlele,
                                                tspan_x,
                                                tspan_y);
                                            #endregion

                                        }
                                        #endregion
                                    }
                                    else if ((item.Name + "").IndexOf("video") > -1)
                                    {

                                        #region video
                                        if ((item.Name + "") == "video")
                                        {
                                            vname = "video";
                                            vvalue = "";


                                            string video_height = "";
                                            string video_href = "";

                                            string video_id = "";
                                            string video_requiredExtension = "";
                                            string video_transform = "0";
                                            string video_width = "";

                                            string video_x = "";
                                            string video_y = "";



                                            XElement xmlele = (XElement)item;

                                            var xv1 = from xv in CNativeWIN32.ToP(xmlele)
                                                      select xv;
                                            foreach (var val in xv1)
                                            {
                                                vname = val.Name + "";
                                                vvalue = val.Value + "";

                                                switch (vname)
                                                {
                                                    case "height":
                                                        video_height = vvalue;
                                                        break;

                                                    case "href":
                                                        video_href = vvalue;
                                                        break;

                                                    case "id":
                                                        video_id = vvalue;
                                                        break;

                                                    case "requiredExtension":
                                                        video_requiredExtension = vvalue;
                                                        break;

                                                    case "transform":
                                                        video_transform = vvalue;
                                                        break;

                                                    case "width":
                                                        video_width = vvalue;
                                                        break;

                                                    case "x":
                                                        video_x = vvalue;
                                                        break;

                                                    case "y":
                                                        video_y = vvalue;
                                                        break;

                                                }//end switch
                                            }//end foreach

                                            #region video attributes 처리
                                            DoIwbVidesProcess(ref sli, ref canvas,
                                                video_height,
                                                video_href,

                                                video_id,
                                                video_requiredExtension,
                                                video_transform,
                                                video_width,

                                                video_x,
                                                video_y,
                                                str_doc_root);

                                            #endregion

                                        }
                                        #endregion

                                    }
                                    else if ((item.Name + "").IndexOf("textarea") > -1)
                                    {

                                        #region textarea
                                        if ((item.Name + "") == "textarea")
                                        {
                                            vname = "textarea";
                                            vvalue = "";



                                            string textarea_fill = "";

                                            string textarea_font_family = "";
                                            string textarea_font_size = "";
                                            string textarea_font_stretch = "";
                                            string textarea_font_style = "";
                                            string textarea_font_weight = "";

                                            string textarea_height = "";
                                            string textarea_id = "";

                                            string textarea_text_align = "";
                                            string textarea_text_decoration = "";

                                            string textarea_transform = "";

                                            string textarea_width = "";

                                            string textarea_x = "";
                                            string textarea_y = "";


                                            XElement xmlele = (XElement)item;

                                            var xv1 = from xv in CNativeWIN32.ToP(xmlele)
                                                      select xv;
                                            foreach (var val in xv1)
                                            {
                                                vname = val.Name + "";
                                                vvalue = val.Value + "";

                                                switch (vname)
                                                {
                                                    case "fill":
                                                        textarea_fill = vvalue;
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

                                                    case "height":
                                                        textarea_height = vvalue;
                                                        break;

                                                    case "id":
                                                        textarea_id = vvalue;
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

                                                    case "width":
                                                        textarea_width = vvalue;
                                                        break;

                                                    case "x":
                                                        textarea_x = vvalue;
                                                        break;

                                                    case "y":
                                                        textarea_y = vvalue;
                                                        break;

                                                }//end switch
                                            }//end foreach


                                            #region textarea attributes 처리
                                            DoIwbTextareaProcess(ref sli, ref canvas,
                                                textarea_fill,
                                                textarea_font_family,
                                                textarea_font_size,
                                                textarea_font_stretch,
                                                textarea_font_style,
                                                textarea_font_weight,
                                                textarea_height,
                                                textarea_id,
                                                textarea_text_align,
                                                textarea_text_decoration,
                                                textarea_transform,
                                                textarea_width,
                                                textarea_x,
                                                textarea_y,
                                                xmlele);

                                            #endregion
                                        }
                                        #endregion

                                    }
                                    else if ((item.Name + "").IndexOf("text") > -1)
                                    {

                                        #region text
                                        if ((item.Name + "") == "text")
                                        {
                                            vname = "text";
                                            vvalue = "";


                                            string text_fill = "";

                                            string text_font_family = "";
                                            string text_font_size = "";
                                            string text_font_stretch = "";
                                            string text_font_style = "";
                                            string text_font_weight = "";

                                            string text_id = "";

                                            string text_transform = "";

                                            string text_x = "";
                                            string text_y = "";



                                            XElement xmlele = (XElement)item;

                                            var xv1 = from xv in CNativeWIN32.ToP(xmlele)
                                                      select xv;
                                            foreach (var val in xv1)
                                            {
                                                vname = val.Name + "";
                                                vvalue = val.Value + "";

                                                switch (vname)
                                                {
                                                    case "fill":
                                                        text_fill = vvalue;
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

                                                    case "id":
                                                        text_id = vvalue;
                                                        break;

                                                    case "transform":
                                                        text_transform = vvalue;
                                                        break;

                                                    case "x":
                                                        text_x = vvalue;
                                                        break;

                                                    case "y":
                                                        text_y = vvalue;
                                                        break;

                                                }//end switch
                                            }//end foreach

                                            #region text attributes 처리
                                            DoIwbTextProcess(ref sli, ref canvas,
                                                text_fill,
                                                text_font_family,
                                                text_font_size,
                                                text_font_stretch,
                                                text_font_style,
                                                text_font_weight,
                                                text_id,
                                                text_transform,
                                                text_x,
                                                text_y,
                                                xmlele);

                                            #endregion

                                        }
                                        #endregion

                                    }
                                    else if ((item.Name + "").IndexOf("rect") > -1)
                                    {

                                        #region rect
                                        if ((item.Name + "") == "rect")
                                        {
                                            vname = "rect";
                                            vvalue = "";


                                            string rect_fill = "";
                                            string rect_fill_opacity = "";
                                            string rect_height = "";
                                            string rect_id = "";
                                            string rect_stroke = "";
                                            string rect_stroke_dasharray = "";
                                            string rect_stroke_linecap = "";
                                            string rect_stroke_linejoin = "";
                                            string rect_stroke_opacity = "";
                                            string rect_stroke_width = "";
                                            string rect_transform = "";
                                            string rect_width = "";

                                            string rect_x = "";
                                            string rect_y = "";


                                            XElement xmlele = (XElement)item;

                                            var xv1 = from xv in CNativeWIN32.ToP(xmlele)
                                                      select xv;
                                            foreach (var val in xv1)
                                            {
                                                vname = val.Name + "";
                                                vvalue = val.Value + "";

                                                switch (vname)
                                                {
                                                    case "fill":
                                                        rect_fill = vvalue;
                                                        break;

                                                    case "fill-opacity":
                                                        rect_fill_opacity = vvalue;
                                                        break;

                                                    case "height":
                                                        rect_height = vvalue;
                                                        break;

                                                    case "id":
                                                        rect_id = vvalue;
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

                                                    case "width":
                                                        rect_width = vvalue;
                                                        break;

                                                    case "x":
                                                        rect_x = vvalue;
                                                        break;

                                                    case "y":
                                                        rect_y = vvalue;
                                                        break;

                                                }//end switch
                                            }//end foreach

                                            #region rect attributes 처리
                                            DoIwbRectProcess(ref sli, ref canvas,
                                                rect_fill,
                                                rect_fill_opacity,
                                                rect_height,
                                                rect_id,
                                                rect_stroke,
                                                rect_stroke_dasharray,
                                                rect_stroke_linecap,
                                                rect_stroke_linejoin,
                                                rect_stroke_opacity,
                                                rect_stroke_width,
                                                rect_transform,
                                                rect_width,
                                                rect_x,
                                                rect_y);
                                            #endregion

                                        }
                                        #endregion

                                    }
                                    else if ((item.Name + "").IndexOf("polygon") > -1)
                                    {

                                        #region polygon
                                        if ((item.Name + "") == "polygon")
                                        {
                                            vname = "polygon";
                                            vvalue = "";



                                            string[] polygon_points = null;

                                            string polygon_fill = "";
                                            string polygon_fill_opacity = "";

                                            string polygon_id = "";

                                            string polygon_stroke = "";
                                            string polygon_stroke_dasharray = "";
                                            string polygon_stroke_linecap = "";
                                            string polygon_stroke_linejoin = "";
                                            string polygon_stroke_opacity = "";
                                            string polygon_stroke_width = "";

                                            string polygon_transform = "";


                                            XElement xmlele = (XElement)item;

                                            var xv1 = from xv in CNativeWIN32.ToP(xmlele)
                                                      select xv;
                                            foreach (var val in xv1)
                                            {
                                                vname = val.Name + "";
                                                vvalue = val.Value + "";

                                                switch (vname)
                                                {
                                                    case "points":

                                                        string[] splitps = vvalue.Split(' ');
                                                        polygon_points = splitps;

                                                        break;

                                                    case "fill":
                                                        polygon_fill = vvalue;
                                                        break;

                                                    case "fill-opacity":
                                                        polygon_fill_opacity = vvalue;
                                                        break;

                                                    case "id":
                                                        polygon_id = vvalue;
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

                                                }//end switch
                                            }//end foreach


                                            #region polygon attributes 처리
                                            DoIwbPolygonProcess(ref sli, ref canvas,
                                                polygon_fill,
                                                polygon_fill_opacity,
                                                polygon_id,
                                                polygon_points,
                                                polygon_stroke,
                                                polygon_stroke_dasharray,
                                                polygon_stroke_linecap,
                                                polygon_stroke_linejoin,
                                                polygon_stroke_opacity,
                                                polygon_stroke_width,
                                                polygon_transform);
                                            #endregion
                                        }
                                        #endregion
                                    }
                                    else if ((item.Name + "").IndexOf("line") > -1)
                                    {
                                        #region line
                                        if ((item.Name + "") == "line")
                                        {
                                            vname = "line";
                                            vvalue = "";


                                            string line_id = "";
                                            string line_stroke = "";
                                            string line_stroke_dasharray = "";
                                            string line_stroke_linecap = "";
                                            string line_stroke_opacity = "";
                                            string line_stroke_width = "";
                                            string line_transform = "";

                                            string line_x1 = "";
                                            string line_x2 = "";
                                            string line_y1 = "";
                                            string line_y2 = "";


                                            XElement xmlele = (XElement)item;

                                            var xv1 = from xv in CNativeWIN32.ToP(xmlele)
                                                      select xv;
                                            foreach (var val in xv1)
                                            {
                                                vname = val.Name + "";
                                                vvalue = val.Value + "";

                                                switch (vname)
                                                {
                                                    case "id":
                                                        line_id = vvalue;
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

                                                    case "x1":
                                                        line_x1 = vvalue;
                                                        break;

                                                    case "x2":
                                                        line_x2 = vvalue;
                                                        break;

                                                    case "y1":
                                                        line_y1 = vvalue;
                                                        break;

                                                    case "y2":
                                                        line_y2 = vvalue;
                                                        break;


                                                }//end switch
                                            }//end foreach

                                            #region line attributes 처리
                                            DoIwbLineProcess(ref sli, ref canvas,
                                                line_id,
                                                line_stroke,
                                                line_stroke_dasharray,
                                                line_stroke_linecap,
                                                line_stroke_opacity,
                                                line_stroke_width,
                                                line_transform,
                                                line_x1,
                                                line_x2,
                                                line_y1,
                                                line_y2);
                                            #endregion

                                        }

                                        #endregion
                                    }
                                    else if ((item.Name + "").IndexOf("image") > -1)
                                    {
                                        #region image
                                        if ((item.Name + "") == "image")
                                        {
                                            vname = "image";
                                            vvalue = "";


                                            string image_id = "";

                                            string image_fill_opacity = "1";

                                            string image_height = "";

                                            string image_href = "";
                                            string image_requiredExtension = "";

                                            string image_transform = "";

                                            string image_width = "";


                                            string image_x = "";
                                            string image_y = "";


                                            XElement xmlele = (XElement)item;

                                            var xv1 = from xv in CNativeWIN32.ToP(xmlele)
                                                      select xv;
                                            foreach (var val in xv1)
                                            {

                                                vname = val.Name + "";
                                                vvalue = val.Value + "";

                                                switch (vname)
                                                {
                                                    case "id":
                                                        image_id = vvalue;
                                                        break;

                                                    case "fill-opacity":
                                                        image_fill_opacity = vvalue;
                                                        break;


                                                    case "height":
                                                        image_height = vvalue;
                                                        break;

                                                    case "href":
                                                        image_href = vvalue;
                                                        break;

                                                    case "requiredExtension":
                                                        image_requiredExtension = vvalue;
                                                        break;

                                                    case "transform":
                                                        image_transform = vvalue;
                                                        break;

                                                    case "width":
                                                        image_width = vvalue;
                                                        break;

                                                    case "x":
                                                        image_x = vvalue;
                                                        break;

                                                    case "y":
                                                        image_y = vvalue;
                                                        break;

                                                }//end switch
                                            }//end foreach


                                            #region image attributes 처리
                                            DoIwbImageProcess(ref sli, ref canvas,
                                                image_id,
                                                image_fill_opacity,
                                                image_height,
                                                image_href,
                                                image_requiredExtension,
                                                image_transform,
                                                image_width,
                                                image_x,
                                                image_y);

                                            #endregion

                                        }

                                        #endregion

                                    }
                                    else if ((item.Name + "").IndexOf("ellipse") > -1)
                                    {
                                        #region ellipse
                                        if ((item.Name + "") == "ellipse")
                                        {
                                            vname = "ellipse";
                                            vvalue = "";


                                            string ellipse_cx = "";
                                            string ellipse_cy = "";

                                            string ellipse_fill = "";
                                            string ellipse_fill_opacity = "";

                                            string ellipse_id = "";

                                            string ellipse_rx = "";
                                            string ellipse_ry = "";

                                            string ellipse_stroke = "";
                                            string ellipse_stroke_dasharray = "";
                                            string ellipse_stroke_linecap = "";
                                            string ellipse_stroke_linejoin = "";
                                            string ellipse_stroke_opacity = "";
                                            string ellipse_stroke_width = "";

                                            string ellipse_transform = "";

                                            XElement xmlele = (XElement)item;

                                            var xv1 = from xv in CNativeWIN32.ToP(xmlele)
                                                      select xv;
                                            foreach (var val in xv1)
                                            {
                                                vname = val.Name + "";
                                                vvalue = val.Value + "";

                                                switch (vname)
                                                {
                                                    case "cx":
                                                        ellipse_cx = vvalue;
                                                        break;

                                                    case "cy":
                                                        ellipse_cy = vvalue;
                                                        break;


                                                    case "fill":
                                                        ellipse_fill = vvalue;
                                                        break;

                                                    case "fill-opacity":
                                                        ellipse_fill_opacity = vvalue;
                                                        break;

                                                    case "id":
                                                        ellipse_id = vvalue;
                                                        break;

                                                    case "rx":
                                                        ellipse_rx = vvalue;
                                                        break;

                                                    case "ry":
                                                        ellipse_ry = vvalue;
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

                                                    case "stroke-linejoin":
                                                        ellipse_stroke_linejoin = vvalue;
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



                                                }//end switch
                                            }//end foreach


                                            #region ellipse attributes 처리
                                            DoIwbEllipseProcess(ref sli, ref canvas,
                                                ellipse_cx,
                                                ellipse_cy,
                                                ellipse_fill,
                                                ellipse_fill_opacity,
                                                ellipse_id,
                                                ellipse_rx,
                                                ellipse_ry,
                                                ellipse_stroke,
                                                ellipse_stroke_dasharray,
                                                ellipse_stroke_linecap,
                                                ellipse_stroke_opacity,
                                                ellipse_stroke_width,
                                                ellipse_transform);
                                            #endregion
                                        }
                                        #endregion


                                    }
                                }
                            }//end foreach

                        };//end innerAction

                        innerAction();

                    };//end action                    
                    // A document of pages (svg/pageset/page) is read page by page onto new pages of the list;
                    // any other content goes onto one page.
                    if (xmlDoc.Root.Descendants().Any(el => el.Name.LocalName == "page"))
                    {
                        IwbImportContext iwbContext = new IwbImportContext(this, childList, iwb_dirfull, pageIdx);
                        iwbContext.action();
                        CurSli = iwbContext.CurSli; canvas = iwbContext.canvas; sliList = iwbContext.sliList; pageCnt = iwbContext.pageCnt;
                    }
                    else
                        action();



                    canvas.IsModified = true;

                    CurSli.XamlCanvas = XamlWriter.Save(canvas);

                    for (int i = pageCnt - 1; i >= 0; i--)
                    {
                        m_selectedPageHolder = sliList[i];
                        CurSli = m_selectedPageHolder;
                        if (i != pageCnt - 1)
                        {
                            if (null != canvas)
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
                    newContent = (WrapPanel)this.scrollview.Content;
                    this.NotifyPropertyChanged("PageCount");

                    mainw.ToBeWindowMode = PenTouchCommon.MYBOARD_MODE.FREEHAND_ANNOTATION;
                    if (mainw.CurrentWindowMode == PenTouchCommon.MYBOARD_MODE.NONE)
                    {
                        mainw.bSkipCapture = true;
                    }
                    mainw.cmdbGotoMode_Executed(null, null);

                }//end if "iwb" 또는 "zip"


                else
                {
                    String sMsg;
                    if (!string.IsNullOrEmpty(this.mCurFileDoc) && this.mCurFileDoc.IndexOf("\\tmp.bdf") > -1)
                    {
                        sMsg = (string)Localization.LocalizationManager.LocalizationProvider.GetValue("LastSaveQuestionBDF");

                        if (pr != null) pr = PowerInkWindow.gifPlay_Program_Kill(pr);
                        PowerInkWindow.bSplashNotNeed = true;

                        if (Utils.MessageBoxShowYN(sMsg) == MessageBoxResult.Yes)
                        {
                            //그 예...저장 다른 이름으로 (첨부) 보여줌....
                            PowerInkWindow.Instance.bDoNotNotiBDFfirst = true;

                            this.SaveToNewFile();

                            PowerInkWindow.Instance.bDoNotNotiBDFfirst = false;

                        }
                    }

                    mainw.CurSli = null;


                    #region .pensrel
                    using (System.IO.StreamReader read = new System.IO.StreamReader(fileName))
                    {

                        newContent = null;
                        try
                        {
                            newContent = (WrapPanel)XamlReader.Load(XmlReader.Create(read));

                        }
                        catch (System.IO.FileNotFoundException ex)
                        {
                            if (pr != null) pr = PowerInkWindow.gifPlay_Program_Kill(pr);
                            PowerInkWindow.bSplashNotNeed = true;

                            Utils.MessageBoxShow(fileName + "\r\n" + ex.Message);
                            return;
                        }
                        catch (System.Windows.Markup.XamlParseException ex)
                        {
                            if (pr != null) pr = PowerInkWindow.gifPlay_Program_Kill(pr);
                            PowerInkWindow.bSplashNotNeed = true;

                            Utils.MessageBoxShow(fileName + "\r\n" + ex.Message);
                            return;
                        }
                        catch (Exception ex)
                        {
                            if (pr != null) pr = PowerInkWindow.gifPlay_Program_Kill(pr);
                            PowerInkWindow.bSplashNotNeed = true;

                            Utils.MessageBoxShow(fileName + "\r\n" + ex.Message);
                            return;
                        }
                    }//end using
                    #endregion

                    this.scrollview.Content = newContent;

                    foreach (PageHolder e in newContent.Children)
                    {
                        e.MouseLeftButtonDown += new MouseButtonEventHandler(sli_MouseLeftButtonDown);
                        e.MouseLeftButtonUp += new MouseButtonEventHandler(sli_MouseLeftButtonUp);

                        e.IsSelected = false;
                    }
                    this.NotifyPropertyChanged("PageCount");


                    if (newContent.Children.Count > 0)
                    {
                        this.hw((PageHolder)newContent.Children[0]);

                        currentPage = 0 + 1;//초기화
                    }

                    PageDocuFile = fileName;


                    mainw.ToBeWindowMode = PenTouchCommon.MYBOARD_MODE.FREEHAND_ANNOTATION;
                    if (mainw.CurrentWindowMode == PenTouchCommon.MYBOARD_MODE.NONE)
                    {
                        mainw.bSkipCapture = true;
                    }
                    mainw.cmdbGotoMode_Executed(null, null);



                    if (Data.bAuth == true)
                    {
                        System.Windows.Threading.DispatcherTimer dt = new System.Windows.Threading.DispatcherTimer();
                        dt.Interval = TimeSpan.FromMilliseconds(500);
                        dt.Tick += new EventHandler(timer_Tick);
                        dt.Start();
                    }
                }
            }
            finally
            {
                if (pr != null) pr = PowerInkWindow.gifPlay_Program_Kill(pr);

                PowerInkWindow.bSplashNotNeed = true;

            }
        }

        void DoIwbTspanProcess(ref PageHolder CurSli, ref PowerInkCanvas canvas,
            string tspan_fill,
            string tspan_font_family,
            string tspan_font_size,
            string tspan_font_stretch,
            string tspan_font_style,
            string tspan_font_weight,
            string tspan_id,
            string tspan_text_align,
            string tspan_text_decoration,
            string tspan_transform,
            XElement xele,
            string tspan_x,
            string tspan_y)
        {

            Point transf = getTransform(tspan_transform);
            double CentX = CNativeWIN32.ToDouble(tspan_x, 0) + transf.X;
            double CentY = CNativeWIN32.ToDouble(tspan_y, 0) + transf.Y;

            #region <tspan>요소의 하위에 또 다른 하위 요소없이 실제 텍스트가 있을 때만...
            if (xele.Elements().Count() == 0 && !string.IsNullOrEmpty(xele.Value))
            {

                Rect rc = new Rect(textPropertyX, textPropertyY, 0, 0);
                Color cText;
                if (string.IsNullOrEmpty(tspan_fill) == false)
                {
                    cText = CNativeWIN32.getRgb2Color(tspan_fill, "1");
                }
                else
                {
                    cText = textPropertyFontColor;
                }

                double tspan_font_size2;
                if (string.IsNullOrEmpty(tspan_font_size))
                {
                    tspan_font_size2 = textPropertyFontSize;
                }
                else
                {
                    tspan_font_size2 = CNativeWIN32.getPixelDouble(tspan_font_size);
                }

                double angle = getRotateAngle(tspan_transform);

                canvas.PenToText2(ratioX, xele.Value, tspan_font_size2, tspan_font_family, rc, cText, "",
                    tspan_font_style, tspan_font_weight, "", angle,
                    this.textPropertyX, this.textPropertyY, CentX, CentY, false);

            }
            else
            {

                textPropertyX += CentX;
                textPropertyY += CentY;
            }
            #endregion


        }


        void DoIwbVidesProcess(ref PageHolder CurSli, ref PowerInkCanvas canvas,
                                        string video_height,
                                        string video_href,

                                        string video_id,
                                        string video_requiredExtension,
                                        string video_transform,
                                        string video_width,

                                        string video_x,
                                        string video_y, string str_doc_root)
        {

            Point transf = getTransform(video_transform);

            canvas.AddWebBrowserWithFlash(video_height, video_href, video_id, video_requiredExtension, video_transform, video_width, video_x, video_y, str_doc_root);
        }
        void DoIwbTextareaProcess(ref PageHolder CurSli, ref PowerInkCanvas canvas,
    string textarea_fill,
    string textarea_font_family,
    string textarea_font_size,
    string textarea_font_stretch,
    string textarea_font_style,
    string textarea_font_weight,
    string textarea_height,
    string textarea_id,
    string textarea_text_align,
    string textarea_text_decoration,
    string textarea_transform,
    string textarea_width,
    string textarea_x,
    string textarea_y, XElement xele)
        {

            Point transf = getTransform(textarea_transform);
            textPropertyX = transf.X;
            textPropertyY = transf.Y;

            textPropertyFontSize = CNativeWIN32.getPixelDouble(textarea_font_size);

            if (string.IsNullOrEmpty(textarea_fill))
            {
                textPropertyFontColor = System.Windows.Media.Color.FromArgb(255, 0, 0, 0);
            }
            else
            {
                textPropertyFontColor = CNativeWIN32.getRgb2Color(textarea_fill, "1");
            }


            #region <textarea>요소의 하위에 또 다른 하위 요소없이 실제 텍스트가 있을 때만...
            if (xele.Elements().Count() == 0 && !string.IsNullOrEmpty(xele.Value))
            {

                Rect rc = new Rect(textPropertyX, textPropertyY, 0, 0);
                Color cText = this.textPropertyFontColor;
                double angle = getRotateAngle(textarea_transform);

                canvas.PenToText2(ratioX, xele.Value, CNativeWIN32.ToDouble(textarea_font_size, 10d), textarea_font_family, rc, cText, "",
                    textarea_font_style, textarea_font_weight, "", angle,
                    this.textPropertyX, this.textPropertyY, 0, 0, false);
            }
            #endregion

        }

        public void DoIwbTextProcess(ref PageHolder CurSli, ref PowerInkCanvas canvas,
            string text_fill,
            string text_font_family,
            string text_font_size,
            string text_font_stretch,
            string text_font_style,
            string text_font_weight,
            string text_id,
            string text_transform,
            string text_x,
            string text_y, XElement xele)
        {

            Point transf = getTransform(text_transform);
            textPropertyX = CNativeWIN32.ToDouble(text_x, 0) + transf.X;
            textPropertyY = CNativeWIN32.ToDouble(text_y, 0) + transf.Y;


            textPropertyFontSize = CNativeWIN32.getPixelDouble(text_font_size);

            if (string.IsNullOrEmpty(text_fill))
            {
                textPropertyFontColor = System.Windows.Media.Color.FromArgb(255, 0, 0, 0);
            }
            else
            {
                textPropertyFontColor = CNativeWIN32.getRgb2Color(text_fill, "1");
            }


            #region <text>요소의 하위에 또 다른 하위 요소없이 실제 텍스트가 있을 때만...
            if (xele.Elements().Count() == 0 && !string.IsNullOrEmpty(xele.Value))
            {

                Rect rc = new Rect(textPropertyX, textPropertyY, 0, 0);
                Color cText = this.textPropertyFontColor;
                double angle = getRotateAngle(text_transform);

                canvas.PenToText2(ratioX, xele.Value, this.textPropertyFontSize, text_font_family, rc, cText, "",
                    text_font_style, text_font_weight, "", angle,
                    this.textPropertyX, this.textPropertyY, 0, 0, (text_id.IndexOf("user_sign") > -1 ? true : false));

            }
            #endregion


        }

        void DoIwbRectProcess(ref PageHolder CurSli, ref PowerInkCanvas canvas,
            string rect_fill,
            string rect_fill_opacity,
            string rect_height,
            string rect_id,
            string rect_stroke,
            string rect_stroke_dasharray,
            string rect_stroke_linecap,
            string rect_stroke_linejoin,
            string rect_stroke_opacity,
            string rect_stroke_width,
            string rect_transform,
            string rect_width,
            string rect_x,
            string rect_y)
        {

            if (string.IsNullOrEmpty(rect_id) == false)
            {
                if (rect_id.IndexOf("_BG_") > -1)
                {

                    if (string.IsNullOrEmpty(rect_fill))
                    {
                        rect_fill = "#ffffff";
                    }

                    Color clrFill = rgb2Color(rect_fill, "1");
                    canvas.Background = new SolidColorBrush(clrFill);
                }
                else
                {
                    Point transg = getTransform(rect_transform);
                    double angle = getRotateAngle(rect_transform);

                    #region convert

                    #region convert : rect
                    double X, Y, W, H;
                    X = CNativeWIN32.ToDouble(rect_x, 0) + transg.X;
                    Y = CNativeWIN32.ToDouble(rect_y, 0) + transg.Y;
                    W = CNativeWIN32.ToDouble(rect_width, 10) + X;
                    H = CNativeWIN32.ToDouble(rect_height, 10) + Y;


                    StylusPointCollection stpc = new StylusPointCollection();
                    stpc.Add(new StylusPoint(X, Y));
                    stpc.Add(new StylusPoint(W, Y));
                    stpc.Add(new StylusPoint(W, H));
                    stpc.Add(new StylusPoint(X, H));
                    stpc.Add(new StylusPoint(X, Y));


                    Stroke strkd = new Stroke(stpc);
                    strkd.DrawingAttributes.Height = iwbToWidth(rect_stroke_width, 1);
                    //iwb에서는 0으로 제공되지만, ink note에서는 선이 보여야 함으로...
                    strkd.DrawingAttributes.Width = strkd.DrawingAttributes.Height;

                    Color clr = rgb2Color(rect_stroke, rect_stroke_opacity);
                    strkd.DrawingAttributes.Color = clr;

                    canvas.Strokes.Add(strkd);


                    #endregion

                    PointCollection pc;

                    #region convert : rect's fill

                    if (string.IsNullOrEmpty(rect_fill) == false)
                    {

                        Color clrFill = rgb2Color(rect_fill, rect_fill_opacity);

                        pc = new PointCollection();

                        pc.Add(new Point(X, Y));
                        pc.Add(new Point(W, Y));
                        pc.Add(new Point(W, H));
                        pc.Add(new Point(X, H));
                        pc.Add(new Point(X, Y));

                        canvas.AddPolygon(pc, clrFill, CNativeWIN32.ToDouble(rect_fill_opacity, 1), angle);
                    }
                    #endregion

                    #endregion

                }

            }

        }

        void DoIwbPolygonProcess(ref PageHolder CurSli, ref PowerInkCanvas canvas,
            string polygon_fill,
            string polygon_fill_opacity,
            string polygon_id,
            string[] polygon_points,
            string polygon_stroke,
            string polygon_stroke_dasharray,
            string polygon_stroke_linecap,
            string polygon_stroke_linejoin,
            string polygon_stroke_opacity,
            string polygon_stroke_width,
            string polygon_transform)
        {

            Point transf = getTransform(polygon_transform);
            double angle = getRotateAngle(polygon_transform);

            double nstrokewidth = iwbToWidth(polygon_stroke_width, 0);
            if (string.IsNullOrEmpty(polygon_stroke_width) == false && nstrokewidth > 0)
            {
                Stroke strkd = null;
                StylusPointCollection stpc = null;
                if (polygon_id.IndexOf("_NormalPenStroke_") > -1)
                {
                    stpc = stringArr2StylusPointCollection(polygon_points, ref transf, true);
                    strkd = new NormalPenStroke(stpc);
                }
                else if (polygon_id.IndexOf("_PressureStroke_") > -1)
                {
                    stpc = stringArr2StylusPointCollection(polygon_points, ref transf, true);
                    strkd = new PressureStroke(stpc);
                }
                else if (polygon_id.IndexOf("_HighlightPenStroke_") > -1)
                {
                    stpc = stringArr2StylusPointCollection(polygon_points, ref transf, true);
                    strkd = new HighlightPenStroke(stpc);
                    polygon_stroke_opacity = "0.5";
                    strkd.DrawingAttributes.IsHighlighter = false;
                }
                else
                {
                    stpc = stringArr2StylusPointCollection(polygon_points, ref transf, true);
                    strkd = new Stroke(stpc);
                }

                strkd.DrawingAttributes.Height = nstrokewidth;
                if (strkd.DrawingAttributes.IsHighlighter)
                {
                    double ntmpWidth = strkd.DrawingAttributes.Height / 3.0;
                    if (ntmpWidth < DrawingAttributes.MinWidth)
                    {
                        ntmpWidth = Math.Max(DrawingAttributes.MinWidth, 1);
                    }
                    strkd.DrawingAttributes.Width = ntmpWidth;
                }
                else
                {
                    strkd.DrawingAttributes.Width = strkd.DrawingAttributes.Height;
                }

                strkd.DrawingAttributes.Color = rgb2Color(polygon_stroke, polygon_stroke_opacity);

                canvas.Strokes.Add(strkd);


            }

            if (polygon_fill != "none" && string.IsNullOrEmpty(polygon_fill) == false)
            {

                Color clrFill = rgb2Color(polygon_fill, "1");
                PointCollection pc = stringArr2PointCollection(polygon_points, ref transf, true);


                if (polygon_id.IndexOf("wordblock") > -1)
                {
                    canvas.AddWordBlock(pc, clrFill, CNativeWIN32.ToDouble(polygon_fill_opacity, 1), angle);

                }
                else
                {
                    canvas.AddPolygon(pc, clrFill, CNativeWIN32.ToDouble(polygon_fill_opacity, 1), angle);

                }
            }


        }
        PointCollection stringArr2PointCollection(string[] polyline_points, ref Point transf, bool bClose)
        {

            PointCollection pc = new PointCollection();
            Point pt1;
            string[] array = null;
            for (int i = 0; i < polyline_points.Length; i++)
            {
                array = polyline_points[i].Split(',');
                if (array.Length > 1)
                {

                    pt1 = new Point(CNativeWIN32.ToDouble(array[0], 0) + transf.X, CNativeWIN32.ToDouble(array[1], 0) + transf.Y);
                    pc.Add(pt1);
                }
            }
            if (bClose)
            {
                array = polyline_points[0].Split(',');
                if (array.Length > 1)
                {
                    pt1 = new Point(CNativeWIN32.ToDouble(array[0], 0) + transf.X, CNativeWIN32.ToDouble(array[1], 0) + transf.Y);
                    pc.Add(pt1);
                }
            }

            return pc;
        }

        void DoIwbLineProcess(ref PageHolder CurSli, ref PowerInkCanvas canvas,
            string line_id,
            string line_stroke,
            string line_stroke_dasharray,
            string line_stroke_linecap,
            string line_stroke_opacity,
            string line_stroke_width,
            string line_transform,
            string line_x1,
            string line_x2,
            string line_y1,
            string line_y2)
        {

            Stroke strkd = null;

            Point transg = getTransform(line_transform);

            #region convert

            if (line_id.IndexOf("_NormalPenStroke_") > -1)
            {
                StylusPointCollection stpc = new StylusPointCollection();
                StylusPoint spt;
                spt = new StylusPoint(CNativeWIN32.ToDouble(line_x1, 0) + transg.X, CNativeWIN32.ToDouble(line_y1, 0) + transg.Y);
                stpc.Add(spt);
                spt = new StylusPoint(CNativeWIN32.ToDouble(line_x2, 0) + transg.X, CNativeWIN32.ToDouble(line_y2, 0) + transg.Y);
                stpc.Add(spt);

                strkd = new NormalPenStroke(stpc);
            }
            else if (line_id.IndexOf("_PressureStroke_") > -1)
            {
                StylusPointCollection stpc = new StylusPointCollection();

                StylusPoint spt;
                spt = new StylusPoint(CNativeWIN32.ToDouble(line_x1, 0) + transg.X, CNativeWIN32.ToDouble(line_y1, 0) + transg.Y);
                stpc.Add(spt);
                spt = new StylusPoint(CNativeWIN32.ToDouble(line_x2, 0) + transg.X, CNativeWIN32.ToDouble(line_y2, 0) + transg.Y);
                stpc.Add(spt);

                strkd = new PressureStroke(stpc);
            }
            else if (line_id.IndexOf("_HighlightPenStroke_") > -1)
            {
                StylusPointCollection stpc = new StylusPointCollection();
                StylusPoint spt;
                spt = new StylusPoint(CNativeWIN32.ToDouble(line_x1, 0) + transg.X, CNativeWIN32.ToDouble(line_y1, 0) + transg.Y);
                stpc.Add(spt);
                spt = new StylusPoint(CNativeWIN32.ToDouble(line_x2, 0) + transg.X, CNativeWIN32.ToDouble(line_y2, 0) + transg.Y);
                stpc.Add(spt);

                strkd = new HighlightPenStroke(stpc);
            }
            else
            {
                StylusPointCollection stpc = new StylusPointCollection();
                StylusPoint spt;
                spt = new StylusPoint(CNativeWIN32.ToDouble(line_x1, 0) + transg.X, CNativeWIN32.ToDouble(line_y1, 0) + transg.Y);
                stpc.Add(spt);
                spt = new StylusPoint(CNativeWIN32.ToDouble(line_x2, 0) + transg.X, CNativeWIN32.ToDouble(line_y2, 0) + transg.Y);
                stpc.Add(spt);

                strkd = new Stroke(stpc);
            }

            strkd.DrawingAttributes.Height = iwbToWidth(line_stroke_width, 1);
            strkd.DrawingAttributes.Width = strkd.DrawingAttributes.Height;
            strkd.DrawingAttributes.Color = rgb2Color(line_stroke, line_stroke_opacity);

            canvas.Strokes.Add(strkd);

            #endregion
        }

        void DoIwbImageProcess(ref PageHolder CurSli, ref PowerInkCanvas canvas,
            string image_id,
            string image_fill_opacity,
            string image_height,
            string image_href,
            string image_requiredExtension,
            string image_transform,
            string image_width,
            string image_x,
            string image_y)
        {

            bool bFirstCanvas = false;
            if (image_id.IndexOf("_BG_") > -1)
            {
                bFirstCanvas = true;
            }

            Point transf = getTransform(image_transform);
            double angle = getRotateAngle(image_transform);


            #region 공통영역
            Double w, h, x, y;
            w = CNativeWIN32.ToDouble(image_width, (bFirstCanvas ? first_page_width : 100));
            if (w > canvasWidth)
            {
                w = canvasWidth;
                bFirstCanvas = true;
            }

            h = CNativeWIN32.ToDouble(image_height, (bFirstCanvas ? first_page_height : 100));
            if (bFirstCanvas == false)
            {
                w *= PowerInkWindow.Instance.zoomView.ExtentWidth / PowerInkWindow.Instance.inkPresenter.Width;
                h *= PowerInkWindow.Instance.zoomView.ExtentHeight / PowerInkWindow.Instance.inkPresenter.Height;
            }

            x = CNativeWIN32.ToDouble(image_x, 0) + transf.X;
            y = CNativeWIN32.ToDouble(image_y, 0) + transf.Y;

            bool bIsSmallImage = false;
            if (w <= 100 || h <= 100)
            {
                bIsSmallImage = true;
            }

            //채우기용(_Fill_) 이미지는 무조건 이미지로 삽입돼야 함.
            bool isCanvasImageForce = (image_href.IndexOf("_Fill_") > -1);

            PowerInkWindow.Instance.viewer_ImageAttachedEvent2(canvas, image_href, angle, new Point(w, h), new Point(x, y), new Point(0, 0), new Point(1, 1), false, bFirstCanvas, bIsSmallImage, isCanvasImageForce, false);

            #endregion

        }

        double getRotateAngle(string image_transform)
        {
            double angle = 0;

            int index = image_transform.IndexOf("rotate");
            if (index > -1)
            {
                string angletxt = image_transform.Substring(index + 6);
                int lastindex = angletxt.IndexOf(")");
                angletxt = angletxt.Substring(0, lastindex);
                angletxt = angletxt.Replace("(", "").Replace(")", "");
                string[] array = angletxt.Split(',');
                if (array.Length > 0)
                {
                    angle = CNativeWIN32.ToDouble(array[0], 0);
                }

            }

            return angle;
        }
        Point getTransform(string image_transform)
        {
            Point ptTransf = new Point(0, 0);

            int index = image_transform.IndexOf("translate");
            if (index > -1)
            {
                string angletxt = image_transform.Substring(index + 9);
                int lastindex = angletxt.IndexOf(")");
                angletxt = angletxt.Substring(0, lastindex);
                angletxt = angletxt.Replace("(", "").Replace(")", "");
                string[] array = angletxt.Split(',');
                if (array.Length > 0)
                {
                    ptTransf.X = CNativeWIN32.ToDouble(array[0], 0);
                    ptTransf.Y = array.Length > 1 ? CNativeWIN32.ToDouble(array[1], 0) : 0;
                }

            }

            return ptTransf;
        }
        void DoIwbGProcess(ref PageHolder CurSli, ref PowerInkCanvas canvas,
            string g_fill,
            string g_fill_opacity,
            string g_stroke,
            string g_stroke_dasharray,
            string g_stroke_linecap,
            string g_stroke_linejoin,
            string g_stroke_opacity,
            string g_stroke_width,
            string g_transform)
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
        void DoIwbEllipseProcess(ref PageHolder CurSli, ref PowerInkCanvas canvas,
            string ellipse_cx,
            string ellipse_cy,
            string ellipse_fill,
            string ellipse_fill_opacity,
            string ellipse_id,
            string ellipse_rx,
            string ellipse_ry,
            string ellipse_stroke,
            string ellipse_stroke_dasharray,
            string ellipse_stroke_linecap,
            string ellipse_stroke_opacity,
            string ellipse_stroke_width,
            string ellipse_transform)
        {

            Stroke strkd = null;

            #region convert

            #region getGeoStroke_Ellipse
            StylusPointCollection stpc = new StylusPointCollection();
            Point transg = getTransform(ellipse_transform);
            double angle = getRotateAngle(ellipse_transform);
            double cx, cy, rx, ry;
            cx = CNativeWIN32.ToDouble(ellipse_cx, 0) + transg.X;
            cy = CNativeWIN32.ToDouble(ellipse_cy, 0) + transg.Y;
            rx = CNativeWIN32.ToDouble(ellipse_rx, 0);
            ry = CNativeWIN32.ToDouble(ellipse_ry, 0);

            stpc.Add(new StylusPoint(cx - rx, cy - ry));
            stpc.Add(new StylusPoint(cx + rx, cy + ry));

            strkd = new Stroke(stpc);


            #region ellipse 변환은 getGeoStroke_EllipseShapeBrush에서 처리
            strkd = PowerInkWindow.Instance.getGeoStroke_EllipseShapeBrush(ref strkd);
            #endregion


            canvas.Strokes.Add(strkd);


            #endregion


            #region get fill
            if (string.IsNullOrEmpty(ellipse_fill) == false)
            {

                Color clrFill = rgb2Color(ellipse_fill, ellipse_fill_opacity);

                PointCollection pc = GetPointCollectionByStroke(strkd);

                canvas.AddPolygon(pc, clrFill, CNativeWIN32.ToDouble(ellipse_fill_opacity, 1.0), angle);


            }
            #endregion

            #endregion
        }
        PointCollection GetPointCollectionByStroke(Stroke strk)
        {
            PointCollection result = new PointCollection();
            {
                int num = strk.StylusPoints.Count;
                StylusPoint stylusPoint;
                for (int i = 0; i < num; i++)
                {
                    stylusPoint = strk.StylusPoints[i];
                    result.Add(new Point(stylusPoint.X, stylusPoint.Y));
                }
            }
            return result;
        }

        static XDocument LoadXmlWithoutExternalEntities(string path)
        {
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.DtdProcessing = DtdProcessing.Parse;
            settings.MaxCharactersFromEntities = 10000000;
            settings.IgnoreWhitespace = true;
            settings.XmlResolver = null;

            using (System.IO.FileStream fs = System.IO.File.OpenRead(path))
            using (XmlReader reader = XmlReader.Create(fs, settings))
            {
                return XDocument.Load(reader, LoadOptions.None);
            }
        }
    }//end partial class
}//end namespace
