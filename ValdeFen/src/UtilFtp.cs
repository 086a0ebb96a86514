/*
 * Uploads a local file into a folder on an FTP server, and checks whether a file of a given name
 * is already there and when it was last changed. The constructor stores the server details, and
 * FolderUri builds the folder address from them and ftpFolder. Request makes a fresh, fully set-up
 * FtpWebRequest for each operation. Upload sends the file in 64 KB chunks, moves the progress bar,
 * and checks the static doCancel flag between chunks. ftpFolder, objProgress and usePassive are
 * read when each request is made, so they must be set before the calls.
 */
using System;
using System.IO;
using System.Net;
using System.Windows.Controls;

namespace ValdeFen
{
    /// <summary>
    /// Uploads a file to an FTP server folder, showing the progress on a ProgressBar. Setting the
    /// static doCancel stops a running upload.
    /// </summary>
    public class UtilFtp
    {
        /// <summary>
        /// Static, so one flag stops the uploads of every instance. This class never clears it:
        /// while it stays true, each later Upload of a non-empty file stops at its first chunk, but
        /// an empty file still goes through because the loop never runs.
        /// </summary>
        public static bool doCancel = false;

        /// <summary>
        /// Slashes at both ends are trimmed in FolderUri, so "/in/" and "in" both give ".../in/".
        /// Empty means the server's root folder.
        /// </summary>
        public string ftpFolder = "";
        public ProgressBar objProgress;
        public bool usePassive = true;

        private readonly string host;
        private readonly string user;
        private readonly string password;
        private readonly string port;

        public UtilFtp(string host, string user, string password, string port)
        {
            this.host = host;
            this.user = user;
            this.password = password;
            this.port = port;
        }

        private string FolderUri()
        {
            string uri = "ftp://" + host + (string.IsNullOrEmpty(port) ? "" : ":" + port) + "/";
            if (!string.IsNullOrEmpty(ftpFolder))
                uri += ftpFolder.Trim('/') + "/";
            return uri;
        }

        private FtpWebRequest Request(string uri, string method)
        {
            // An FtpWebRequest serves only one operation, so each call builds a new one. KeepAlive
            // false closes the control connection after each operation.
            FtpWebRequest req = (FtpWebRequest)WebRequest.Create(uri);
            req.Method = method;
            req.Credentials = new NetworkCredential(user, password);
            req.UsePassive = usePassive;
            // Binary mode sends the file's bytes unchanged.
            req.UseBinary = true;
            req.KeepAlive = false;
            return req;
        }

        /// <summary>
        /// True when the server folder holds a file of that name; its time is then put in fileTime.
        /// </summary>
        public bool GetFilesInfo(string fileName, ref DateTime fileTime)
        {
            // Some servers return listing entries with a path in front, so only the last part of
            // each trimmed line is compared. The comparison is exact and case-sensitive.
            FtpWebRequest list = Request(FolderUri(), WebRequestMethods.Ftp.ListDirectory);
            bool found = false;
            using (FtpWebResponse resp = (FtpWebResponse)list.GetResponse())
            using (StreamReader reader = new StreamReader(resp.GetResponseStream()))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (Path.GetFileName(line.Trim()) == fileName)
                        found = true;
                }
            }
            if (found)
            {
                // The timestamp is asked for only on a match, so fileTime keeps the caller's value
                // when the file is not found. The name is escaped so that spaces and similar
                // characters form a valid URI.
                FtpWebRequest stamp = Request(FolderUri() + Uri.EscapeDataString(fileName), WebRequestMethods.Ftp.GetDateTimestamp);
                using (FtpWebResponse resp = (FtpWebResponse)stamp.GetResponse())
                {
                    fileTime = resp.LastModified;
                }
            }
            return found;
        }

        /// <summary>
        /// Sends the file under its own name; false when doCancel stopped it.
        /// </summary>
        public bool Upload(string localPath)
        {
            FileInfo fi = new FileInfo(localPath);
            FtpWebRequest req = Request(FolderUri() + Uri.EscapeDataString(fi.Name), WebRequestMethods.Ftp.UploadFile);
            req.ContentLength = fi.Length;
            if (objProgress != null)
            {
                objProgress.Minimum = 0;
                // The maximum is at least 1, so an empty file still gives the bar a valid range.
                objProgress.Maximum = Math.Max(1, fi.Length);
                objProgress.Value = 0;
                objProgress.Visibility = System.Windows.Visibility.Visible;
            }
            byte[] buffer = new byte[64 * 1024];
            long sent = 0;
            using (FileStream fs = fi.OpenRead())
            {
                // Getting the request stream opens the data connection and starts the transfer.
                Stream ftp = req.GetRequestStream();
                try
                {
                    int n;
                    while ((n = fs.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        if (doCancel)
                        {
                            // Abort drops the transfer, and no server response is read. The
                            // finally block below still runs and closes the stream.
                            req.Abort();
                            return false;
                        }
                        ftp.Write(buffer, 0, n);
                        sent += n;
                        if (objProgress != null)
                            objProgress.Value = sent;
                        // Lets the window repaint the bar and take a click on the cancel button.
                        System.Windows.Forms.Application.DoEvents();
                    }
                }
                finally
                {
                    // Closing an aborted request can throw a WebException, so that error is
                    // swallowed here.
                    try { ftp.Close(); }
                    catch (WebException) { }
                }
            }
            // The server's reply is read only after the data stream is closed. Status 226
            // (ClosingData) or 250 (FileActionOK) counts as a successful upload.
            using (FtpWebResponse resp = (FtpWebResponse)req.GetResponse())
            {
                return resp.StatusCode == FtpStatusCode.ClosingData || resp.StatusCode == FtpStatusCode.FileActionOK;
            }
        }
    }
}
