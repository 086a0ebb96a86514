/*
 * Handles the events of the settings window and builds usage-time reports from a list of time
 * keys. For a report, gagong collapses the keys into one row per year, month, day or hour,
 * counting 10 minutes per key. The HTML and XML builders then write each row with a hash of the
 * type prefix, machine id, period key and minutes; the combo index 0 to 3 picks the grouping level
 * in both builders and also sets their out file name. Most other handlers write straight into the
 * shared RegiHelperSrc.Instance settings object. They clamp spinner values to fixed ranges, clear
 * a stored credential when its save box is unchecked, or store a picked image path and switch its
 * feature on. OnContentRendered binds that object as the data context once and then sets
 * IsContentLoaded, which the pointer-type handler waits for.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

using System.IO;


using System.Web;



using Excel = Microsoft.Office.Interop.Excel;
using System.Data.OleDb;







using System.Drawing.Imaging;

using Microsoft.Windows.Controls;
using PenTouchCommon;

namespace ValdeFen
{
    /// <summary>
    /// wndConfig.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class wndConfig : Window
    {
        /// <summary>
        /// Returns a complete HTML page: a centred title and output date, then a grid with one row
        /// per period from gagong and a closing total row; the period column header and the out
        /// file name follow cboIdx.
        /// </summary>
        private StringBuilder doReportByRowDataHTML(List<long> lstLongDayFilter,
            StringBuilder sbReport, int cboIdx, out string fileName)
        {
            StringBuilder sbRaw = new StringBuilder();

            sbRaw.Append("<html>\n");
            sbRaw.Append("<head>\n");
            sbRaw.Append("<style type=\"text/css\">\n");
            sbRaw.Append("td{\n");
            sbRaw.Append("\tfont-size:9pt;\n");
            sbRaw.Append("}\n");
            sbRaw.Append("th{\n");
            sbRaw.Append("font-size:9pt;\n");
            sbRaw.Append("}\n");
            sbRaw.Append("</style>\n");
            sbRaw.Append("</head>\n");
            sbRaw.Append("<body>\n");
            sbRaw.Append("<table border=\"0\" align=\"center\">\n");
            sbRaw.Append("<tr><td style=\"text-align:center;font-size:14pt\"><strong>Using time stats</strong></td></tr>\n");
            sbRaw.Append("<tr><td style=\"text-align:right\">Output Date: ").Append(DateTime.Now.ToString("yyyy-MM-dd")).Append("</td></tr>\n");
            sbRaw.Append("<tr><td>\n");

            // The grey background of this wrapper cell shows through the 1px cellspacing of the
            // inner table, which draws the grid lines between cells.
            sbRaw.Append("<table border=\"0\" cellpadding=\"0\" cellspacing=\"0\" ><tr><td style=\"background-color:#666666\">\n");
            sbRaw.Append("<table border=0 cellpadding=4 cellspacing=1 style=\"text-align:center;border:1px black solid;width:680px;\">\n");
            // Column shading by position: Type and MacID white, the period and UsedMinute columns
            // light cyan, MD5 white.
            sbRaw.Append("<colgroup style=\"background-color:#FFFFFF\"><col><col></colgroup>\n");
            sbRaw.Append("<colgroup style=\"background-color:#CCFFFF\"><col><col></colgroup>\n");
            sbRaw.Append("<colgroup style=\"background-color:#FFFFFF\"><col></colgroup>\n");
            sbRaw.Append("<thead><tr style=\"background-color:#eeeeee;font-style:normal\"><th style=\"font-style:normal\">Type</th><th>MacID</th>");

            // fileName is the level prefix followed by the machine id, e.g. cboIdx 2 gives "3D"
            // plus getMacID(); the same string later seeds every row hash.
            if (cboIdx == 0)
            {
                sbRaw.Append("<th>Y</th>");
                fileName = "1Y" + getMacID();
            }
            else if (cboIdx == 1)
            {
                sbRaw.Append("<th>Ym</th>");
                fileName = "2M" + getMacID();
            }
            else if (cboIdx == 2)
            {
                sbRaw.Append("<th>Ymd</th>");
                fileName = "3D" + getMacID();
            }
            else if (cboIdx == 3)
            {
                sbRaw.Append("<th>Ymdh</th>");
                fileName = "4H" + getMacID();
            }
            else
            {
                // Any index outside 0 to 3 throws here, after the page head has been started, so
                // no report is returned.
                fileName = "";
                throw new NotImplementedException();
            }
            sbRaw.Append("<th>UsedMinute</th><th>MD5</th></tr></thead>\n");

            sbRaw.Append("<tbody>\n");
            // Running total of the per-period minutes, shown in the footer row both raw and
            // through getMinuteToHourString.
            long totalSum = 0;
            List<long[]> lstLong = gagong(lstLongDayFilter, cboIdx);
            for (int i = 0; i < lstLong.Count; i++)
            {
                long[] la = lstLong[i];

                // la[0] is the period key and la[1] its minutes, as built by gagong.
                totalSum += la[1];

                if (cboIdx == 0)
                {
                    sbRaw.Append("<tr><td>1Y</td>");
                    sbRaw.Append("<td>").Append(getMacID()).Append("</td>");
                    sbRaw.Append("<td>").Append(la[0]).Append("</td>");
                    sbRaw.Append("<td>").Append(la[1]).Append("</td>");
                    // The hash input is plain concatenation with no separator: for prefix "1Y"
                    // plus id, key 12 and 30 minutes it hashes "1Y<id>1230". The XML builder forms
                    // the same string, so both outputs carry equal hashes for equal rows.
                    string xa = fileName + la[0] + la[1];
                    sbRaw.Append("<td>").Append(CGUIDMake.GetHash(xa)).Append("</td>");
                    sbRaw.Append("</tr>\n");
                }
                else if (cboIdx == 1)
                {
                    sbRaw.Append("<tr><td>2M</td>");
                    sbRaw.Append("<td>").Append(getMacID()).Append("</td>");
                    sbRaw.Append("<td>").Append(la[0]).Append("</td>");
                    sbRaw.Append("<td>").Append(la[1]).Append("</td>");
                    string xa = fileName + la[0] + la[1];
                    sbRaw.Append("<td>").Append(CGUIDMake.GetHash(xa)).Append("</td>");
                    sbRaw.Append("</tr>\n");
                }
                else if (cboIdx == 2)
                {
                    sbRaw.Append("<tr><td>3D</td>");
                    sbRaw.Append("<td>").Append(getMacID()).Append("</td>");
                    sbRaw.Append("<td>").Append(la[0]).Append("</td>");
                    sbRaw.Append("<td>").Append(la[1]).Append("</td>");
                    string xa = fileName + la[0] + la[1];
                    sbRaw.Append("<td>").Append(CGUIDMake.GetHash(xa)).Append("</td>");
                    sbRaw.Append("</tr>\n");
                }
                else if (cboIdx == 3)
                {
                    sbRaw.Append("<tr><td>4H</td>");
                    sbRaw.Append("<td>").Append(getMacID()).Append("</td>");
                    sbRaw.Append("<td>").Append(la[0]).Append("</td>");
                    sbRaw.Append("<td>").Append(la[1]).Append("</td>");
                    string xa = fileName + la[0] + la[1];
                    sbRaw.Append("<td>").Append(CGUIDMake.GetHash(xa)).Append("</td>");
                    sbRaw.Append("</tr>\n");
                }
            }

            // The label spans the Type, MacID and period columns, so the raw total lines up under
            // UsedMinute and the readable form under MD5.
            sbRaw.Append("<tr ><td colspan=\"3\" style=\"background-color:#eeeeee\">Total time</td><td style=\"background-color:#ffffff\">").Append(totalSum).Append("</td><td style=\"background-color:#eeeeee\">").Append(getMinuteToHourString(totalSum)).Append("</td></tr>\n");

            sbRaw.Append("</tbody>\n");

            sbRaw.Append("</table>\n");
            sbRaw.Append("</td></tr></table>\n");


            sbRaw.Append("</td></tr>\n");

            sbRaw.Append("</table>\n");
            sbRaw.Append("</body>\n");
            sbRaw.Append("</html>\n");

            return (sbRaw);
        }
        /// <summary>
        /// Turns minutes into text by whole days (1440), then hours (60), then the rest: 1500 gives
        /// 1440 for one day, 60 left for one hour, so "1 day 1 hr 0 min"; 75 gives "1 hr 15 min";
        /// 59 gives "59 min".
        /// </summary>
        private string getMinuteToHourString(long sum)
        {
            String rr = "";
            if (sum >= 1440)
            {
                long dayX = sum / 1440;
                long rem = sum - (dayX * 1440);
                long hourX = rem / 60;
                rem = rem - (hourX * 60);
                rr = dayX + " day " + hourX + " hr " + rem + " min";
            }
            else if (sum >= 60)
            {
                long hourX = sum / 60;
                long rem = sum - (hourX * 60);
                rr = hourX + " hr " + rem + " min";
            }
            else
            {
                rr = sum + " min";
            }

            return rr;
        }

        /// <summary>
        /// Maps each time key to a coarser period key for the level and merges runs of equal period
        /// keys into [periodKey, minutes] pairs, adding 10 minutes per input key. Keys 5, 5, 7 give
        /// [5, 20] and [7, 10]. Only adjacent equal keys merge, so a period that reappears after
        /// another one starts a new pair; the input must already be in period order for one row per
        /// period.
        /// </summary>
        private List<long[]> gagong(List<long> lstLongDayFilter, int cboIdx)
        {
            List<long[]> lstRe = new List<long[]>();

            long temp = 0;
            long[] hit = null;
            for (int i = 0; i < lstLongDayFilter.Count; i++)
            {
                long rt = 0;
                if (cboIdx == 0)
                {
                    rt = getYear(lstLongDayFilter[i]);
                }
                else if (cboIdx == 1)
                {
                    rt = getYearMonth(lstLongDayFilter[i]);
                }
                else if (cboIdx == 2)
                {
                    rt = getYearMonthDay(lstLongDayFilter[i]);
                }
                else if (cboIdx == 3)
                {
                    rt = getYearMonthDayHour(lstLongDayFilter[i]);
                }

                // A change from the previous period key opens a new pair; temp carries the last
                // key seen between iterations.
                if (rt != temp)
                {
                    hit = new long[2];
                    temp = rt;
                    hit[0] = rt;
                    // The new array starts at zero, so this first entry of a period counts 10
                    // minutes.
                    hit[1] += 10;

                    lstRe.Add(hit);
                }
                else
                {
                    // Same period as the previous entry: hit still points at the pair already in
                    // lstRe, so adding here updates that list element in place.
                    hit[1] += 10;
                }
            }
            return lstRe;
        }

        /// <summary>
        /// Splits ri into the part above GONG8L and the successive quotients by GONG6L, GONG4L and
        /// GONG2L of what remains. It then repacks the four parts with each multiplier moved one
        /// constant down and drops anything below GONG2L, so the key keeps the period down to the
        /// hour part.
        /// </summary>
        private long getYearMonthDayHour(long ri)
        {
            long y8_ = ri / GONG8L;
            long m6_ = Convert.ToInt64((ri - (y8_ * GONG8L)) / GONG6L);
            long d4_ = Convert.ToInt64((ri - (y8_ * GONG8L) - m6_ * GONG6L) / GONG4L);
            long h2_ = Convert.ToInt64((ri - (y8_ * GONG8L) - m6_ * GONG6L - d4_ * GONG4L) / GONG2L);

            return y8_ * GONG6L + m6_ * GONG4L + d4_ * GONG2L + h2_;
        }

        /// <summary>
        /// Same split as getYearMonthDayHour but stops at the GONG4L part, repacking three parts
        /// with multipliers GONG4L, GONG2L and 1.
        /// </summary>
        private long getYearMonthDay(long ri)
        {
            long y8_ = ri / GONG8L;
            long m6_ = Convert.ToInt64((ri - (y8_ * GONG8L)) / GONG6L);
            long d4_ = Convert.ToInt64((ri - (y8_ * GONG8L) - m6_ * GONG6L) / GONG4L);
            return y8_ * GONG4L + m6_ * GONG2L + d4_;
        }
        /// <summary>
        /// Keeps the parts above GONG8L and GONG6L, repacked as top part times GONG2L plus the
        /// second part.
        /// </summary>
        private long getYearMonth(long ri)
        {
            long y8_ = ri / GONG8L;
            long m6_ = Convert.ToInt64((ri - (y8_ * GONG8L)) / GONG6L);
            return y8_ * GONG2L + m6_;
        }
        /// <summary>
        /// The year key is the plain quotient by GONG8L, with no repacking.
        /// </summary>
        private long getYear(long p)
        {
            long y8_ = p / GONG8L;
            return y8_;
        }
        /// <summary>
        /// The id shown in the MacID column and joined into the file name and every row hash.
        /// </summary>
        private string getMacID()
        {
            return Data.mguid_md5;
        }
        /// <summary>
        /// XML form of the same report: one Data element per gagong pair, with the same Type,
        /// MacID, period, UsedMinute and MD5 values as the HTML rows. No total is written.
        /// </summary>
        private StringBuilder doReportByRowDataXML(List<long> lstLongDayFilter,
            StringBuilder sbReport, int cboIdx, out string fileName)
        {
            StringBuilder sbRaw = new StringBuilder();

            sbRaw.Append("<?xml version='1.0' encoding='utf-8'?>\n");
            sbRaw.Append("<root>\n");


            // The file name prefixes match the HTML builder, so both formats for one level share a
            // name stem.
            if (cboIdx == 0)
            {
                fileName = "1Y" + getMacID();
            }
            else if (cboIdx == 1)
            {
                fileName = "2M" + getMacID();
            }
            else if (cboIdx == 2)
            {
                fileName = "3D" + getMacID();
            }
            else if (cboIdx == 3)
            {
                fileName = "4H" + getMacID();
            }
            else
            {
                fileName = "";
                // Indexes outside 0 to 3 throw before any Data element is written.
                throw new NotImplementedException();
            }

            List<long[]> lstRe = gagong(lstLongDayFilter, cboIdx);
            for (int i = 0; i < lstRe.Count; i++)
            {
                // The element name for the period key follows the level: Y, Ym, Ymd or Ymdh.
                if (cboIdx == 0)
                {
                    long[] la = lstRe[i];
                    sbRaw.Append("<Data><Type>1Y</Type>");
                    sbRaw.Append("<MacID>").Append(getMacID()).Append("</MacID>");
                    sbRaw.Append("<Y>").Append(la[0]).Append("</Y>");
                    sbRaw.Append("<UsedMinute>").Append(la[1]).Append("</UsedMinute>");
                    // Same unseparated concatenation as in the HTML rows, so the hashes match
                    // across formats.
                    string xa = fileName + la[0] + la[1];
                    sbRaw.Append("<MD5>").Append(CGUIDMake.GetHash(xa)).Append("</MD5>");
                    sbRaw.Append("</Data>\n");
                }
                else if (cboIdx == 1)
                {
                    long[] la = lstRe[i];
                    sbRaw.Append("<Data><Type>2M</Type>");
                    sbRaw.Append("<MacID>").Append(getMacID()).Append("</MacID>");
                    sbRaw.Append("<Ym>").Append(la[0]).Append("</Ym>");
                    sbRaw.Append("<UsedMinute>").Append(la[1]).Append("</UsedMinute>");
                    string xa = fileName + la[0] + la[1];
                    sbRaw.Append("<MD5>").Append(CGUIDMake.GetHash(xa)).Append("</MD5>");
                    sbRaw.Append("</Data>\n");
                }
                else if (cboIdx == 2)
                {
                    long[] la = lstRe[i];
                    sbRaw.Append("<Data><Type>3D</Type>");
                    sbRaw.Append("<MacID>").Append(getMacID()).Append("</MacID>");
                    sbRaw.Append("<Ymd>").Append(la[0]).Append("</Ymd>");
                    sbRaw.Append("<UsedMinute>").Append(la[1]).Append("</UsedMinute>");
                    string xa = fileName + la[0] + la[1];
                    sbRaw.Append("<MD5>").Append(CGUIDMake.GetHash(xa)).Append("</MD5>");
                    sbRaw.Append("</Data>\n");
                }
                else if (cboIdx == 3)
                {
                    long[] la = lstRe[i];
                    sbRaw.Append("<Data><Type>4H</Type>");
                    sbRaw.Append("<MacID>").Append(getMacID()).Append("</MacID>");
                    sbRaw.Append("<Ymdh>").Append(la[0]).Append("</Ymdh>");
                    sbRaw.Append("<UsedMinute>").Append(la[1]).Append("</UsedMinute>");
                    string xa = fileName + la[0] + la[1];
                    sbRaw.Append("<MD5>").Append(CGUIDMake.GetHash(xa)).Append("</MD5>");
                    sbRaw.Append("</Data>\n");
                }
            }
            sbRaw.Append("</root>");
            return sbRaw;
        }
        /// <summary>
        /// Reads the digit groups of p with the local divisors: p = Y*100000000 + M*1000000 +
        /// D*10000 + rest gives new DateTime(Y, M, D), and the lowest four digits are ignored.
        /// </summary>
        private DateTime ConditionDate(long p)
        {
            const long GONG8L = 100000000;
            const long GONG6L = 1000000;
            const long GONG4L = 10000;

            int y8_ = (int)(p / GONG8L);
            int m6_ = (int)((p - (y8_ * GONG8L)) / GONG6L);
            int d4_ = (int)((p - (y8_ * GONG8L) - m6_ * GONG6L) / GONG4L);

            // The DateTime constructor throws ArgumentOutOfRangeException when a group is not a
            // valid year, month or day, e.g. a month part of 0.
            DateTime gNoi = new DateTime(y8_, m6_, d4_);

            return gNoi;
        }

        private void btnPGMUseReport_Click(object sender, RoutedEventArgs e)
        {
            // The selected index is the grouping level (0 to 3) that the report builders in this
            // class accept.
            int cboIdx = cboSearchType.SelectedIndex;

            doReporting(cboIdx);
        }

        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            dtFrom.SelectedDate = null;
            dtTo.SelectedDate = null;
        }

        /// <summary>
        /// Unchecking a save box forgets what was stored: both stored IDs are cleared here, and the
        /// handlers below clear their own single value the same way.
        /// </summary>
        private void chkSolidOtherNoteSaveID_Unchecked(object sender, RoutedEventArgs e)
        {
            RegiHelperSrc.Instance.SavedSolidOtherNoteID = "";
            RegiHelperSrc.Instance.SavedSolidOtherNoteID2 = "";
        }

        /// <summary>
        /// Both stored password values are cleared together.
        /// </summary>
        private void chkSolidOtherNoteSavePasswd_Unchecked(object sender, RoutedEventArgs e)
        {
            RegiHelperSrc.Instance.SavedSolidOtherNotePasswd = "";
            RegiHelperSrc.Instance.SavedSolidOtherNotePasswd2 = "";
        }

        private void chkMailSaveFrom_Unchecked(object sender, RoutedEventArgs e)
        {
            RegiHelperSrc.Instance.SavedMailFrom = "";
        }

        private void chkMailSavePasswd_Unchecked(object sender, RoutedEventArgs e)
        {
            RegiHelperSrc.Instance.SavedMailPasswd = "";
        }

        private void chkMailSaveTo_Unchecked(object sender, RoutedEventArgs e)
        {
            RegiHelperSrc.Instance.SavedMailTo = "";
        }

        private void chkFTP_SaveID_Unchecked(object sender, RoutedEventArgs e)
        {
            RegiHelperSrc.Instance.FtpSiteID = "";
        }

        private void chkFTP_SavePW_Unchecked(object sender, RoutedEventArgs e)
        {
            RegiHelperSrc.Instance.FtpSitePassword = "";
        }

        /// <summary>
        /// Moves the PowerPoint control opacity by 0.01 per click, keeps it within 0.1 to 1, and
        /// writes it both to the spinner text and to the settings.
        /// </summary>
        private void btnPPTControlOpacity_Spin(object sender, SpinEventArgs e)
        {
            ButtonSpinner spinner = (ButtonSpinner)sender;
            double dat = RegiHelperSrc.Instance.PPTControlOpacity;

            if (e.Direction == SpinDirection.Increase)
            {
                    dat += 0.01;
            }
            else if (e.Direction == SpinDirection.Decrease)
            {
                    dat -= 0.01;

            }
            // The clamp keeps the control from becoming fully transparent: from 0.1 a Decrease
            // stays at 0.1, and from 1 an Increase stays at 1.
            if (dat < 0.1)
            {
                dat = 0.1;
            }
            else if (dat > 1)
            {
                dat = 1;
            }

            // The spinner shows the stored value, so the text follows each click.
            spinner.Content = dat;

            RegiHelperSrc.Instance.PPTControlOpacity = dat;
        }
        /// <summary>
        /// Same 0.01 step and 0.1 to 1 range as btnPPTControlOpacity_Spin, applied to the main
        /// window opacity in PPT mode.
        /// </summary>
        private void btnPPTModeMaintWindowOpacity_Spin(object sender, SpinEventArgs e)
        {
            ButtonSpinner spinner = (ButtonSpinner)sender;
            double dat = RegiHelperSrc.Instance.PPTModeMainWindowOpacity;

            if (e.Direction == SpinDirection.Increase)
            {
                dat += 0.01;
            }
            else if (e.Direction == SpinDirection.Decrease)
            {
                dat -= 0.01;

            }
            if (dat < 0.1)
            {
                dat = 0.1;
            }
            else if (dat > 1)
            {
                dat = 1;
            }

            spinner.Content = dat;

            RegiHelperSrc.Instance.PPTModeMainWindowOpacity = dat;
        }

        /// <summary>
        /// Runs first-time setup after the window content is shown: it binds the settings object,
        /// runs the spinner checks, hides PPT-only options in one product mode and marks the
        /// content loaded.
        /// </summary>
        protected override void OnContentRendered(EventArgs e)
        {
            base.OnContentRendered(e);

            // The setup runs only while no data context is set; once it is assigned, later calls
            // skip the whole block.
            if (LayoutRoot.DataContext == null)
            {
                LayoutRoot.DataContext = RegiHelperSrc.Instance;

                checkSpinThickness();

                checkSpinEMREraserDiameter();

                // In pdMode the PPT main-window auto-minimise and opacity controls are collapsed.
                if (RegiHelperSrc.ProductMode == PenTouchCommon.RegHelperCom.enumProductMode.pdMode)
                {
                    chkPPTMainWindowAutoMin.Visibility = Visibility.Collapsed;
                    stpPPTMainWindowOpacity.Visibility = Visibility.Collapsed;
                }

                // Set only after the data context exists; cbPointerType_SelectionChanged checks
                // this flag so selection changes raised while bindings first apply do not refresh
                // the cursor.
                IsContentLoaded = true;

                // Without authorisation, focus goes to the serial box so it can be typed in right
                // away.
                if(Data.bAuth == false)
                {
                    txtAuthSerial.Focus();
                }
            }
        }

        /// <summary>
        /// Marks the eraser diameter spinner yellow when the stored size is exactly 1 and white for
        /// any other value; the null check skips this when the control is not there.
        /// </summary>
        private void checkSpinEMREraserDiameter()
        {
            if (spinEMREraserDiaMM != null)
            {
                if (RegiHelperSrc.Instance.EMREraserSizeMM == 1)
                {
                    spinEMREraserDiaMM.Background = System.Windows.Media.Brushes.Yellow;
                }
                else
                {
                    spinEMREraserDiaMM.Background = System.Windows.Media.Brushes.White;
                }
            }
        }

        /// <summary>
        /// Resets stored settings, then copies the defaults back into the controls that are not bound to them.
        /// </summary>
        private void btnSetDefault_Click(object sender, RoutedEventArgs e)
        {
            // The reset must come first so the reads below pick up the default values.
            RegiHelperSrc.Instance.setDefault01();
            comboBox1.SelectedIndex = RegiHelperSrc.ProgramMainArray_Static;
            // The controls the settings do not bind show the reset values too.
            sliderScreenNavi.Value = RegiHelperSrc.Instance.ScreenNaviSpeed;
            rdoLandscapeWidth.IsChecked = RegiHelperSrc.Instance.IsLandscape == 1;
            rdoLandscapeHeight.IsChecked = RegiHelperSrc.Instance.IsLandscape == 0;

            // dolPing mode uses its own combo and stored index; other modes update the Lite combo
            // only when it is visible.
            if (RegiHelperSrc.ProductMode == PenTouchCommon.RegHelperCom.enumProductMode.dolPing)
            {
                comboBox_LiteA03.SelectedIndex = RegiHelperSrc.ProgramMainArray_Static_LiteA03;
            }
            else if (comboBox_Lite.IsVisible == true)
            {
                comboBox_Lite.SelectedIndex = RegiHelperSrc.ProgramMainArray_Static_Lite;
            }

            PowerInkConfig.LanguageIndex = -1;

            cbLanguage.SelectedIndex = RegiHelperSrc.LanguageIndex;
            // Re-applies the PPT method and panel state from the reset settings.
            PPTMethodProcess();
        }
        /// <summary>
        /// Applies only to products that allow PowerPoint use: it sets the PPT method if none is
        /// chosen yet, then shows or hides the PPT environment panel and the page-save box.
        /// </summary>
        private void PPTMethodProcess()
        {

            if (PowerInkWindow.IsAllowPowerPPTUseProduct() == true)
            {
                // A method of 0 is taken as not chosen yet: stored "M1" gives 1 and any other
                // stored value gives 2.
                if (PowerInkWindow.PowerPointPPTMethod == 0)
                {
                    if (RegiHelperSrc.Instance.PPT_PresentationMethod == "M1")
                    {
                        PowerInkWindow.PowerPointPPTMethod = 1;
                    }
                    else
                    {
                        PowerInkWindow.PowerPointPPTMethod = 2;
                    }
                }

                // In these three product modes the panel and page-save box stay available whatever
                // the method; in others they are hidden only for the remote-control method, as
                // rdoPPTMethodRemocon_Click does.
                if (RegiHelperSrc.ProductMode == PenTouchCommon.RegHelperCom.enumProductMode.dolPing ||
                    RegiHelperSrc.ProductMode == PenTouchCommon.RegHelperCom.enumProductMode.whitePen ||
                    RegiHelperSrc.ProductMode == PenTouchCommon.RegHelperCom.enumProductMode.whitePenH)
                {
                    spPPTEnv.Visibility = Visibility.Visible;
                    ckPtPageSave1.IsEnabled = true;
                }
                else

                    if (PowerInkWindow.PowerPointPPTMethod == (int)PPTMethod.REMOCON)
                {
                    spPPTEnv.Visibility = Visibility.Collapsed;
                    ckPtPageSave1.IsEnabled = false;
                }
                else
                {
                    spPPTEnv.Visibility = Visibility.Visible;
                    ckPtPageSave1.IsEnabled = true;
                }


            }
        }
        /// <summary>
        /// Opens the serial page in the default browser with the serial, machine id and current
        /// ticks as query values; the page is chosen by the first serial-mode check that matches,
        /// tested in the order L, K, J, I, general, then the fallback.
        /// </summary>
        private void btnWebBrowser_Click(object sender, RoutedEventArgs e)
        {
            string stURL = "";
            if (PowerInkWindow.ckeckSerialMode_L(RegiHelperSrc.ProductMode))
            {
                // The ticks make each request URL different from the last one.
                stURL = string.Format("http://serial.vendor-license.example/serial_L1.jsp?ser={0:s}&mac={1:s}&dummy={2}", txtAuthSerial.Text, txtMachineGuid.Text, DateTime.Now.Ticks);
            }
            else if (PowerInkWindow.ckeckSerialMode_K(RegiHelperSrc.ProductMode))
            {
                stURL = string.Format("http://serial.vendor-license.example/serial_K1.jsp?ser={0:s}&mac={1:s}&dummy={2}", txtAuthSerial.Text, txtMachineGuid.Text, DateTime.Now.Ticks);
            }
            else if (PowerInkWindow.ckeckSerialMode_J(RegiHelperSrc.ProductMode))
            {
                stURL = string.Format("http://serial.vendor-license.example/serial_J1.jsp?ser={0:s}&mac={1:s}&dummy={2}", txtAuthSerial.Text, txtMachineGuid.Text, DateTime.Now.Ticks);
            }
            else if (PowerInkWindow.ckeckSerialMode_I(RegiHelperSrc.ProductMode))
            {
                stURL = string.Format("http://serial.vendor-license.example/serial_I1.jsp?ser={0:s}&mac={1:s}&dummy={2}", txtAuthSerial.Text, txtMachineGuid.Text, DateTime.Now.Ticks);
            }
            else if (PowerInkWindow.ckeckSerialMode(RegiHelperSrc.ProductMode))
            {
                stURL = string.Format("http://serial.vendor-license.example/serial_G1.jsp?ser={0:s}&mac={1:s}&dummy={2}", txtAuthSerial.Text, txtMachineGuid.Text, DateTime.Now.Ticks);
            }
            else
            {
                stURL = string.Format("http://serial.vendor-license.example/serial_F1.jsp?ser={0:s}&mac={1:s}&dummy={2}", txtAuthSerial.Text, txtMachineGuid.Text, DateTime.Now.Ticks);
            }
            // The "open" verb hands the URL to its default handler, and show command 1 displays
            // the window normally.
            int intReturn = ShellExecute(0, "open", stURL, null, null, 1 );
        }


        /// <summary>
        /// Lets the user pick a background image. Confirming stores the path and switches on both
        /// background optimisation flags; cancelling changes nothing.
        /// </summary>
        private void btnOptimizeBGImgSel_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog dialog = new System.Windows.Forms.OpenFileDialog();
            dialog.Filter="Image File | *.jpg;*.png;*.gif;*.jpeg";
            dialog.RestoreDirectory = true;
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                string path = dialog.FileName;
                RegiHelperSrc.Instance.OptimizeBGImgPath = path;
                RegiHelperSrc.Instance.UseBGImgOptimze = true;
                RegiHelperSrc.Instance.UseGestureBGImgOptimze = true;
            }
        }


        /// <summary>
        /// Same picker for the dot-pen background: confirming stores the path and turns DotPenUseBG
        /// on.
        /// </summary>
        private void btnDotPenBGImagePath_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog dialog = new System.Windows.Forms.OpenFileDialog();
            dialog.Filter = "Image File | *.jpg;*.png;*.gif;*.jpeg";
            dialog.RestoreDirectory = true;
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                string path = dialog.FileName;
                RegiHelperSrc.Instance.DotPenBGImagePath = path;
                RegiHelperSrc.Instance.DotPenUseBG = true;
            }

        }

        /// <summary>
        /// With the remote-control method chosen, the PPT environment panel is hidden and page
        /// saving is disabled; any other choice restores both.
        /// </summary>
        private void rdoPPTMethodRemocon_Click(object sender, RoutedEventArgs e)
        {
            if (rdoPPTMethodRemocon.IsChecked == true)
            {
                spPPTEnv.Visibility = Visibility.Collapsed;
                ckPtPageSave1.IsEnabled = false;
            }
            else
            {
                spPPTEnv.Visibility = Visibility.Visible;
                ckPtPageSave1.IsEnabled = true;
            }
        }



        /// <summary>
        /// Changes the menu size ratio by 0.1 per click within 0.3 to 1.5 and writes only the
        /// setting; the spinner itself is not updated here.
        /// </summary>
        private void btnPaltSize2016_Spin(object sender, SpinEventArgs e)
        {
            ButtonSpinner spinner = (ButtonSpinner)sender;
            double dat = 0;

            dat = RegiHelperSrc.Instance.MenuSizeRatio2016;
            if (e.Direction == SpinDirection.Increase)
            {
                dat = dat + 0.1;
                if (dat > 1.5)
                {
                    dat = 1.5;
                }
            }
            else
            {
                dat = dat - 0.1;
                if (dat < 0.3)
                {
                    dat = 0.3;
                }
            }

            RegiHelperSrc.Instance.MenuSizeRatio2016 = dat;
        }
        /// <summary>
        /// Same 0.1 step as the handler above, but capped at 1.2 instead of 1.5.
        /// </summary>
        private void btnPaltSize2018_Spin(object sender, SpinEventArgs e)
        {
            ButtonSpinner spinner = (ButtonSpinner)sender;
            double dat = 0;

            dat = RegiHelperSrc.Instance.MenuSizeRatio2018;
            if (e.Direction == SpinDirection.Increase)
            {
                dat = dat + 0.1;
                if (dat > 1.2)
                {
                    dat = 1.2;
                }
            }
            else
            {
                dat = dat - 0.1;
                if (dat < 0.3)
                {
                    dat = 0.3;
                }
            }

            RegiHelperSrc.Instance.MenuSizeRatio2018 = dat;
        }

        /// <summary>
        /// Changes the maximum number of student windows by 1 per click, kept within 2 to 30.
        /// </summary>
        private void btnDotPenStudentWindowMax_Spin(object sender, SpinEventArgs e)
        {
            int dat = 0;

            dat = RegiHelperSrc.Instance.DotPenMaxStudentWindows;
            if (e.Direction == SpinDirection.Increase)
            {
                dat = dat + 1;
                if (dat > 30)
                {
                    dat = 30;
                }
            }
            else
            {
                dat = dat - 1;
                if (dat < 2)
                {
                    dat = 2;
                }
            }

            RegiHelperSrc.Instance.DotPenMaxStudentWindows = dat;

        }

        /// <summary>
        /// Refreshes the cursor for the new pointer type and applies it app-wide through
        /// Mouse.OverrideCursor, but only once the window is loaded and its setup in
        /// OnContentRendered has finished.
        /// </summary>
        private void cbPointerType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if(this.IsLoaded)
            {
                if(IsContentLoaded)
                {

                    CursorHelper.doRefresh();

                    CursorHelper.InValidate();
                    Mouse.OverrideCursor = CursorHelper.LatestCursor;


                }
            }
        }

        /// <summary>
        /// Each of the five pickers writes its new colour straight to the matching shared dynamic
        /// colour setting.
        /// </summary>
        private void ColorPicker1_SelectedColorChanged(object sender, RoutedPropertyChangedEventArgs<System.Windows.Media.Color> e)
        {
            PenTouchCommon.RegHelperCom.Instance.DynamicColor1 = e.NewValue;
        }
        private void ColorPicker2_SelectedColorChanged(object sender, RoutedPropertyChangedEventArgs<System.Windows.Media.Color> e)
        {
            PenTouchCommon.RegHelperCom.Instance.DynamicColor2 = e.NewValue;
        }
        private void ColorPicker3_SelectedColorChanged(object sender, RoutedPropertyChangedEventArgs<System.Windows.Media.Color> e)
        {
            PenTouchCommon.RegHelperCom.Instance.DynamicColor3 = e.NewValue;
        }
        private void ColorPicker4_SelectedColorChanged(object sender, RoutedPropertyChangedEventArgs<System.Windows.Media.Color> e)
        {
            PenTouchCommon.RegHelperCom.Instance.DynamicColor4 = e.NewValue;
        }
        private void ColorPicker5_SelectedColorChanged(object sender, RoutedPropertyChangedEventArgs<System.Windows.Media.Color> e)
        {
            PenTouchCommon.RegHelperCom.Instance.DynamicColor5 = e.NewValue;
        }

        /// <summary>
        /// The custom colour pickers show only when dynamic colour mode is on, as when the window opens.
        /// </summary>
        private void chkDynamicColorMode_Click(object sender, RoutedEventArgs e)
        {
            if(chkDynamicColorMode.IsChecked == true)
            {
                 stpDynamicColors.Visibility = Visibility.Visible;
            }
            else
            {
                 stpDynamicColors.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Changes the palm eraser minimum size by 1 per click within 20 to 60, shows it on the
        /// spinner and stores it.
        /// </summary>
        private void spinPalmEraserPX_Spin(object sender, SpinEventArgs e)
        {
            ButtonSpinner spinner = sender as ButtonSpinner;
            // The spinner content is unboxed directly, so it must hold an int; any other content
            // type makes this cast throw.
            int dat = (int)spinner.Content;
            if (e.Direction == SpinDirection.Increase)
            {
                dat += 1;
                if (dat > 60)
                {
                    dat = 60;
                }
            }
            else
            {
                dat -= 1;
                if (dat < 20)
                {
                    dat = 20;
                }
            }
            spinner.Content = dat;

            RegiHelperSrc.Instance.PalmMinPX = dat;
        }


        /// <summary>
        /// The flag is cleared before the fill, so later focus events on the tab, including ones
        /// bubbling up from its controls, do not refill the fields.
        /// </summary>
        private void ZenithTabItem_GotFocus(object sender, RoutedEventArgs e)
        {
            if(isZenithFirstLoaded)
            {
                isZenithFirstLoaded = false;
                EdmsSavedSettingAuto();
            }
        }

        /// <summary>
        /// Fills the ID box from the stored ID only when it is empty, and selects the text so
        /// typing replaces it; the password is filled only in that same case and only when its box
        /// is empty and a stored value exists.
        /// </summary>
        private void EdmsSavedSettingAuto()
        {
            if(txtEdmsID.Text == "")
            {
                txtEdmsID.Text = RegiHelperSrc.Instance.SavedEdmsID;
                txtEdmsID.Select(0, txtEdmsID.Text.Length);

                if ((txtEdmsPasswd.Password == "") && (RegiHelperSrc.Instance.SavedEdmsPasswd != ""))
                {
                    // The stored password is AES-decrypted with Data.authCode as the key.
                    txtEdmsPasswd.Password = UtilCrypto.DecryptStringAES(RegiHelperSrc.Instance.SavedEdmsPasswd, Data.authCode);

                    // An empty decryption result clears the stored password, so the next fill does
                    // not retry the same value.
                    if (txtEdmsPasswd.Password == "")
                    {
                        RegiHelperSrc.Instance.SavedEdmsPasswd = "";
                    }
                }
            }

            // Both save boxes end up checked whether or not anything was filled.
            chkEdmsSaveID.IsChecked = true;
            chkEdmsSavePasswd.IsChecked = true;
        }
    }
}
