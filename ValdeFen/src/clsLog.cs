/*
 * Appends an exception's message and stack trace to a per-day log file under the roaming
 * application data folder. The folder and the day's file are created when missing, then the file
 * is opened for appending with the system default encoding. Any failure while logging is shown in
 * a message box instead of being thrown.
 */
using System;
using System.IO;
using System.Text;
using System.Diagnostics;
using System.Windows.Forms;
using System.Globalization;

namespace ValdeFen
{
	public static class clsLog
	{
        //Log Write
        public static void writeLog(Exception exception)
        {
            try
            {
                StreamWriter sw = null;
                DateTime now = DateTime.Now;
                // The invariant culture keeps the file name as year, month and day digits whatever
                // the user's locale.
                String NowDate = now.ToString("yyyyMMdd", DateTimeFormatInfo.InvariantInfo);
                String sLogFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + Utils.SEPA + "PentouchPen" + Utils.SEPA + "Log" + Utils.SEPA;

                if (Directory.Exists(sLogFolder) == false)
                {
                    Directory.CreateDirectory(sLogFolder);
                }

                if (File.Exists(sLogFolder + NowDate + ".log") == false)
                {
                    FileStream file = File.Create(sLogFolder + NowDate + ".log");
                    file.Close();
                    file.Dispose();
                    file = null;
                }

                sw = new StreamWriter(new FileStream(sLogFolder + NowDate + ".log", FileMode.Append), Encoding.Default);

                // The timestamp is one entry picked by position from the current culture's list of
                // date-time formats.
                sw.WriteLine("[" + now.GetDateTimeFormats()[104] + "]");
                sw.WriteLine(exception.Message);
                sw.WriteLine(exception.StackTrace);
                sw.Close();
                sw.Dispose();
                sw = null;
            }
            catch (Exception e)
            {
                // Logging errors never propagate to the caller; the user sees only the message
                // text.
                System.Windows.Forms.MessageBox.Show(e.Message);
            }
        }
    }
}
