using System;
using System.Net;
using System.Net.Mail;

namespace ValdeFen
{
    /// <summary>
    /// Sends mail through the SMTP server stored for the sender's domain (the list the settings
    /// window keeps in RegiHelperSrc).
    /// </summary>
    public class PoSMTP
    {
        /// <summary>One stored SMTP server: host, port, SSL, and the attachment limit in MB (0 = unknown).</summary>
        public struct structSMTPHost
        {
            public string strDomain;
            public string strHost;
            public int port;
            public bool isUseSSL;
            public int MaxCapaMB;

            public structSMTPHost(string domain, string host, int port, bool isUseSSL, int maxCapaMB)
            {
                strDomain = domain;
                strHost = host;
                this.port = port;
                this.isUseSSL = isUseSSL;
                MaxCapaMB = maxCapaMB;
            }

            /// <summary>The form the settings list shows and stores: "domain/server/port/ssl/attachLimit".</summary>
            public override string ToString()
            {
                return strDomain + "/" + strHost + "/" + port + "/" + isUseSSL + "/" + MaxCapaMB;
            }

            /// <summary>Reads the stored form back; an entry without the fifth field has no known limit.</summary>
            public static structSMTPHost Parse(string s)
            {
                string[] v = s.Split('/');
                return new structSMTPHost(v[0], v[1], Convert.ToInt32(v[2]), Convert.ToBoolean(v[3]), v.Length > 4 ? Convert.ToInt32(v[4]) : 0);
            }
        }

        private readonly structSMTPHost host;

        public PoSMTP(structSMTPHost host)
        {
            this.host = host;
        }

        /// <summary>Sends one message; empty recipients are skipped. Throws on a server or network error.</summary>
        public void Send(string subject, string body, string[] to, string from, string password, string[] attachments)
        {
            using (MailMessage msg = new MailMessage())
            {
                msg.From = new MailAddress(from);
                foreach (string t in to)
                {
                    if (t.Trim() != "")
                        msg.To.Add(t.Trim());
                }
                msg.Subject = subject;
                msg.Body = body;
                if (attachments != null)
                {
                    foreach (string a in attachments)
                        msg.Attachments.Add(new Attachment(a));
                }
                using (SmtpClient client = new SmtpClient(host.strHost, host.port))
                {
                    client.EnableSsl = host.isUseSSL;
                    client.DeliveryMethod = SmtpDeliveryMethod.Network;
                    client.Credentials = new NetworkCredential(from, password);
                    client.Send(msg);
                }
            }
        }
    }
}
