/*
 * Checks two ArrayList comparers and the request bodies that PostData builds from its Params list.
 * SortingTests pass mixed keys to SortNumberAsendingHelper, which compares the number before a
 * delimiter ('|' unless one is given), and to AlphanumComparatorFast, which compares number runs
 * by value. PostDataTests call GetPostData with two flags. The second flag picks a multipart body
 * or a name=value form body. The first flag, as the tests show, picks UTF-8 or the Korean code
 * page for the values. File parts read their bytes when the body is built, so those tests create
 * and delete a temp file.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using ValdeFen;
using Xunit;

namespace Tests.PageNavi
{
    public class SortingTests
    {
        [Fact]
        public void SortNumberAsendingOrdersByTheNumberBeforeTheDelimiter()
        {
            // Numeric keys sort by value, giving 1.5 < 2 < 10 instead of text order, and "x",
            // which has no number, is expected last.
            ArrayList list = new ArrayList { "10|ten", "2|two", "x|none", "1.5|one and a half" };
            list.Sort(new SortNumberAsendingHelper());
            Assert.Equal(new object[] { "1.5|one and a half", "2|two", "10|ten", "x|none" }, list.ToArray());

            // The constructor argument replaces the default delimiter, so with '-' the numbers 3
            // and 1 put "1-a" first.
            ArrayList dashed = new ArrayList { "3-c", "1-a" };
            dashed.Sort(new SortNumberAsendingHelper('-'));
            Assert.Equal("1-a", dashed[0]);
        }

        [Fact]
        public void AlphanumOrdersNumberRunsByValue()
        {
            // The expected order follows the part after SEPA, page1 < page9 < page10 by value,
            // even though the prefixes a, b, c would order the names the other way.
            string sep = PenTouchCommon.Utils.SEPA;
            ArrayList names = new ArrayList { "a" + sep + "page10.png", "b" + sep + "page9.png", "c" + sep + "page1.png" };
            names.Sort(new AlphanumComparatorFast());
            Assert.Equal(new object[] { "c" + sep + "page1.png", "b" + sep + "page9.png", "a" + sep + "page10.png" }, names.ToArray());
            // A null operand compares as equal (0) rather than throwing.
            Assert.Equal(0, new AlphanumComparatorFast().Compare(null, "x"));
        }
    }

    public class PostDataTests
    {
        [Fact]
        public void MultipartBodyHoldsTextAndFileParts()
        {
            // GetTempFileName creates the file, so the file part has three known bytes to copy
            // into the body.
            string file = Path.GetTempFileName();
            File.WriteAllBytes(file, new byte[] { 1, 2, 3 });
            try
            {
                PostData pd = new PostData();
                pd.Params.Add(new PostDataParam("title", "캡처", PostDataParamType.Text));
                pd.Params.Add(new PostDataParam("upload", "shot.png", file, PostDataParamType.File));
                byte[] body = pd.GetPostData(true, true).ToArray();
                string text = Encoding.UTF8.GetString(body);

                // Each part starts with -- and the static PostData.boundary, then its headers, a
                // blank line, the value and CRLF, and the Korean value survives the UTF-8 decode.
                Assert.StartsWith("--" + PostData.boundary + "\r\nContent-Disposition: form-data; name=\"title\"\r\n\r\n캡처\r\n", text);
                // A file part adds a filename and a generic octet-stream type, and its raw bytes
                // 1, 2, 3 sit between the blank line and the closing CRLF.
                Assert.Contains("name=\"upload\"; filename=\"shot.png\"\r\nContent-Type: application/octet-stream\r\n\r\n\u0001\u0002\u0003\r\n", text);
                Assert.EndsWith("--" + PostData.boundary + "--\r\n", text);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void FileNamesAreUtf8AndAMissingFileFails()
        {
            string file = Path.GetTempFileName();
            try
            {
                PostData pd = new PostData();
                pd.Params.Add(new PostDataParam("upload", "캡처.png", file, PostDataParamType.File));
                Assert.Contains("filename=\"캡처.png\"", Encoding.UTF8.GetString(pd.GetPostData(true, true).ToArray()));
                // A file part's Value is a path that is read while the body is built, so a path
                // that doesn't exist makes GetPostData throw FileNotFoundException.
                pd.Params[0].Value = file + ".missing";
                Assert.Throws<FileNotFoundException>(() => pd.GetPostData(true, true));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void FormBodyJoinsPairsAndRefusesFiles()
        {
            PostData pd = new PostData();
            pd.Params.Add(new PostDataParam("a", "1", PostDataParamType.Text));
            pd.Params.Add(new PostDataParam("b", "x y", PostDataParamType.Text));
            // With multipart off, the pairs are joined as name=value with '&', and the space in "x
            // y" stays unencoded.
            Assert.Equal("a=1&b=x y", Encoding.ASCII.GetString(pd.GetPostData(true, false).ToArray()));

            pd.Params.Add(new PostDataParam("f", "c:\\x.png", PostDataParamType.File));
            // A form body refuses a file part, and Assert.Throws<Exception> requires exactly the
            // type Exception, not a subclass.
            Assert.Throws<Exception>(() => pd.GetPostData(true, false));
        }

        [Fact]
        public void AnsiValuesUseTheKoreanCodePage()
        {
            PostData pd = new PostData();
            pd.Params.Add(new PostDataParam("n", "가", PostDataParamType.Text));
            byte[] body = pd.GetPostData(false, false).ToArray();
            // With the first flag false, the value is encoded in the Korean code page, where 가
            // becomes the two bytes B0 A1, while the name and '=' stay single bytes.
            Assert.Equal(new byte[] { (byte)'n', (byte)'=', 0xB0, 0xA1 }, body);
        }
    }
}
