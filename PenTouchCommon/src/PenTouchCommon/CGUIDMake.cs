using System.Security.Cryptography;
using System.Text;

namespace PenTouchCommon
{
    /// <summary>
    /// Check values for identities and report rows: the MD5 of a text's UTF-8 bytes, as 32
    /// lower-case hex digits.
    /// </summary>
    public static class CGUIDMake
    {
        public static string GetHash(string text)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(text));
                StringBuilder sb = new StringBuilder(hash.Length * 2);
                foreach (byte b in hash)
                    sb.Append(b.ToString("x2"));
                return sb.ToString();
            }
        }
    }
}
