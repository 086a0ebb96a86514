using System;
using System.IO;

namespace PenTouchCommon
{
    public static partial class Cmd
    {
        /// <summary>
        /// Takes the start options from the command line (App.Args, the arguments alone):
        /// "/open:&lt;file&gt;" or a bare path of an existing file opens it, "/mode:board|desktop|presentation"
        /// picks the first board mode, "/firstdoc" skips the page-layout dialog when a document is opened (each of its
        /// pages becomes a page of its own), "/log" turns logging
        /// on and "/noupdate" skips the update check. Other arguments are left to their readers.
        /// </summary>
        public static void Parse(string[] args)
        {
            if (args == null)
                return;
            for (int i = 0; i < args.Length; i++)
            {
                string arg = args[i].Trim().Trim('"');
                if (File.Exists(arg))
                {
                    CmdOpen = arg;
                    continue;
                }
                if (!arg.StartsWith("/"))
                    continue;
                int colon = arg.IndexOf(':');
                string name = (colon < 0 ? arg.Substring(1) : arg.Substring(1, colon - 1)).ToLowerInvariant();
                string value = colon < 0 ? "" : arg.Substring(colon + 1).Trim('"');
                switch (name)
                {
                    case "open":
                        CmdOpen = value;
                        break;
                    case "mode":
                        MYBOARD_MODE mode;
                        if (Enum.TryParse(value, true, out mode) && (mode == MYBOARD_MODE.BOARD || mode == MYBOARD_MODE.DESKTOP || mode == MYBOARD_MODE.PRESENTATION))
                            firstBoardMode = mode;
                        break;
                    case "firstdoc":
                        useFirstDoc = true;
                        break;
                    case "log":
                        CmdLog = true;
                        break;
                    case "noupdate":
                        CmdNoUpdate = true;
                        break;
                }
            }
        }
    }
}
