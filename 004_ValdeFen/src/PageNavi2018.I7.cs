using System;
using System.IO;

namespace ValdeFen
{
    public partial class PageNavi2018
    {
        /// <summary>
        /// Opens dropped or chosen files as pages, each by its kind: whiteboard files (IWB, ZIP),
        /// PDF, XPS, HWP, PowerPoint, Word and Excel documents (through XPS), images. bAllPages
        /// takes every page of a PDF without asking for a range. True when at least one file was
        /// opened; files of other kinds are skipped.
        /// </summary>
        public bool ImportDocFile(string[] files, bool bAllPages = false)
        {
            bool opened = false;
            foreach (string file in files)
            {
                if (!File.Exists(file))
                    continue;
                string xps = null;
                switch (Path.GetExtension(file).ToLowerInvariant())
                {
                    case ".iwb":
                    case ".zip":
                        OpenDocuFile(file);
                        break;
                    case ".pdf":
                        ImportPdf(file, !bAllPages);
                        break;
                    case ".xps":
                        ImportXps(file);
                        break;
                    case ".hwp":
                        ImportHwpToXps(file);
                        break;
                    case ".ppt":
                    case ".pptx":
                    case ".pps":
                    case ".ppsx":
                    case ".pptm":
                        xps = PptToXps(file);
                        break;
                    case ".doc":
                    case ".docx":
                    case ".docm":
                        xps = DocToXps(file);
                        break;
                    case ".xls":
                    case ".xlsx":
                    case ".xlsm":
                        xps = XlsToXps(file);
                        break;
                    case ".bmp":
                    case ".gif":
                    case ".jpg":
                    case ".jpeg":
                    case ".png":
                        ImportImage(file, 0);
                        break;
                    default:
                        continue;
                }
                if (xps != null)
                {
                    if (!File.Exists(xps))
                        continue;
                    ImportXps(xps);
                }
                opened = true;
            }
            return opened;
        }
    }
}
