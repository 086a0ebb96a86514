using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace ValdeFen
{
    /// <summary>
    /// Builds a POST body either as name=value pairs joined by '&amp;' or as multipart form data.
    /// Parts are written in list order.
    /// </summary>
    public class PostData
    {
        //POST 전송으로 사용될 파라메터

        private List<PostDataParam> m_Params;

        /// <summary>
        /// 기본생성자
        /// </summary>
        public PostData()
        {
            m_Params = new List<PostDataParam>();
        }

        /// <summary>
        /// POST Data에 대한 getter/setter
        /// </summary>
        public List<PostDataParam> Params
        {
            // Assigning null here makes GetPostData throw at its foreach.
            get { return m_Params; }
            set { m_Params = value; }
        }

        /// <summary>
        /// POST Data에 사용될 Boundary 구분 문자열에 대한 getter
        /// </summary>
        private static string _boundary;
        public static string boundary
        {
            get
            {
                // Created on first use and kept static, so every body built in this process uses
                // the same boundary. A Content-Type header read from this property therefore
                // matches any body.
                if (_boundary == null)
                {
                    //Boundary값은 일반 문자열에서 사용되지 않을 문자열이면 아무거나 상관없다.
                    //고유한 문자열을 만들려면 GUID를 사용 (System.Guid.NewGuid().ToString())
                    _boundary = "POWR" + Guid.NewGuid().ToString();
                }
                return _boundary;
            }
        }

        /// <summary>
        /// 문자열의 문자 배열을 그대로 2바이트씩 복사한 바이트 배열을 반환한다.
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static byte[] GetBytes(string str)
        {
            // Copies each char's two bytes in memory order. On a little-endian machine "A" gives
            // 0x41, 0x00.
            byte[] btArr = new byte[str.Length * 2];
            Buffer.BlockCopy(str.ToCharArray(), 0, btArr, 0, btArr.Length);
            return btArr;
        }

        /// <summary>
        /// 바이트 배열을 POST Data에 추가한다.
        /// </summary>
        /// <param name="arr"></param>
        /// <param name="retVal"></param>
        private static void GetBytesUniToAnsi(byte[] arr, List<byte> retVal)
        {
            for (int i = 0; i < arr.Length; i++)
            {
                retVal.Add(arr[i]);
            }
        }

        /// <summary>
        /// 문자열(isText) 또는 파일 내용을 POST Data에 추가한다.
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        private static void GetBytesUniToAnsi(string str, List<byte> retVal, bool isText)
        {
            // Any exception is passed on to the caller, so a missing or unreadable file stops the
            // body from being built.
            try
            {
                // Chars up to 255 become one byte. Higher chars are written as UTF-8.
                if (isText)
                {
                    char[] te;
                    for (int i = 0; i < str.Length; i++)
                    {
                        te = str.Substring(i, 1).ToCharArray();
                        for (int k = 0; k < te.Length; k++)
                        {
                            if (te[0] > 255)
                            {
                                string s = (char.IsHighSurrogate(te[0]) && i + 1 < str.Length) ? str.Substring(i++, 2) : str.Substring(i, 1);
                                retVal.AddRange(Encoding.UTF8.GetBytes(s));
                            }
                            else
                            {
                                byte ke = (byte)te[k];
                                if (ke == 0 && k % 2 == 1)
                                {

                                }
                                else
                                {
                                    retVal.Add(ke);
                                }
                            }
                         }
                    }
                }
                else
                {
                    // Here str is a file path, and the whole file is loaded into memory.
                    byte[] arr = System.IO.File.ReadAllBytes(str);
                    for (int i = 0; i < arr.Length; i++)
                    {
                        retVal.Add(arr[i]);
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Encodes with Korean code page 949. Used for values when UTF-8 is not requested.
        /// </summary>
        private static void GetBytesUniToAnsi(string str, List<byte> retVal)
        {
            /*
             * unicode -> ansi 
             */
            Encoding enUni = Encoding.GetEncoding(949);
            byte[] enTemp;
            enTemp = enUni.GetBytes(str);
            GetBytesUniToAnsi(enTemp, retVal);
        }

        /// <summary>
        /// POST Data를 가져온다.
        /// </summary>
        /// <returns></returns>
        public List<byte> GetPostData(bool isUTF8,bool bUseFile)
        {
            Encoding enUtf8 = Encoding.UTF8;
            List<byte> retVal = new List<byte>();

            //Parameter 사이의 구분자
            if (bUseFile)
            {
                // Each part is "--" + boundary + CRLF, then headers, a blank line, the content,
                // and CRLF.
                foreach (PostDataParam p in m_Params)
                {
                    GetBytesUniToAnsi("--", retVal, true);
                    GetBytesUniToAnsi(boundary, retVal, true);
                    GetBytesUniToAnsi("\r\n", retVal, true);

                    // Name and file name pass through the one-or-two-byte text path, not through
                    // the chosen value encoding.
                    if (p.Type == PostDataParamType.File)
                    {
                        /*
                         * 파일 파라메터인 경우 Boundary 구분 문자열 다음에 name 필드,
                         * Content-Disposition 필드 다음에 file 필드 명,
                         * Content-Type 필드 다음에 파일의 Binary 데이터 값이 옴.
                        */
                        GetBytesUniToAnsi(String.Format("Content-Disposition: form-data; name=\"{0}\"; filename=\"{1}\"", p.Name, p.FileName), retVal, true);

                        GetBytesUniToAnsi("\r\n", retVal, true);

                        GetBytesUniToAnsi("Content-Type: application/octet-stream", retVal, true);  //file

                        // The first CRLF ends the Content-Type line. The second is the blank line
                        // that separates headers from the file bytes.
                        GetBytesUniToAnsi("\r\n", retVal, true);
                        GetBytesUniToAnsi("\r\n", retVal, true);
                        // For file parts, Value is the path to read. FileName is only what the
                        // server is told.
                        GetBytesUniToAnsi(p.Value, retVal, false);

                        GetBytesUniToAnsi("\r\n", retVal, true);
                    }
                    else
                    {
                        /*
                         * 일반 text 파라메터일 경우 Boundary 구분 문자열 다음에
                         * name 필드, 필드 명, 필드 값이 옴.
                        */
                        GetBytesUniToAnsi("Content-Disposition: form-data; name=\"", retVal, true);
                        GetBytesUniToAnsi(p.Name, retVal, true);
                        GetBytesUniToAnsi("\"", retVal, true);
                        GetBytesUniToAnsi("\r\n", retVal, true);
                        GetBytesUniToAnsi("\r\n", retVal, true);

                        if (isUTF8)
                        {
                            GetBytesUniToAnsi(enUtf8.GetBytes(p.Value), retVal);
                        }
                        else
                        {                          
                            GetBytesUniToAnsi(p.Value, retVal);                            
                        }
                        GetBytesUniToAnsi("\r\n", retVal, true);
                    }
                }  //end foreach

                // The closing delimiter "--boundary--" CRLF is always written. With no parameters
                // it is the entire body.
                GetBytesUniToAnsi("--", retVal, true);
                GetBytesUniToAnsi(boundary, retVal, true);
                GetBytesUniToAnsi("--", retVal, true);
                GetBytesUniToAnsi("\r\n", retVal, true);
            }
            else
            {
                // Names and values are appended without percent-encoding, so any escaping must
                // already be in them.
                int idx = 0;
                foreach (PostDataParam p in m_Params)
                {
                    // Any file parameter throws here, even after earlier pairs have been written.
                    if (p.Type == PostDataParamType.File)
                        throw new Exception("file을 사용하려면 두번째 파라메터를 true로 설정하세요.");

                    //실제 post로 넘어가는 param은 name=value로 넘어가며 이 형식을 QueryString 과 동일하다. (name1=value1&name2=value2)
                    if (idx++ > 0)
                    {
                        GetBytesUniToAnsi("&", retVal, true);
                    }

                    GetBytesUniToAnsi(p.Name, retVal, true);
                    GetBytesUniToAnsi("=", retVal, true);
                    if (isUTF8)
                    {
                        GetBytesUniToAnsi(enUtf8.GetBytes(p.Value), retVal);
                    }
                    else
                    {
                        GetBytesUniToAnsi(p.Value, retVal);
                    }
                }
            }
            return retVal;
        }
    }

    /// <summary>
    /// POST 전송 파라메터
    /// </summary>
    public class PostDataParam
    {
        public string Name;
        public string FileName;
        public string Value;
        public PostDataParamType Type;

        /// <summary>
        /// 파일 파라메터인 경우 value를 파일명으로도 사용한다.
        /// </summary>
        public PostDataParam(string name, string value, PostDataParamType type)
        {
            // With this constructor a text parameter leaves FileName null. A file parameter uses
            // its path as both Value and FileName.
            if (type == PostDataParamType.File)
            {
                FileName = value;
            }
            Name = name;
            Value = value;
            Type = type;
        }

        public PostDataParam(string name, string filename, string value, PostDataParamType type)
        {
            Name = name;
            Value = value;
            FileName = filename;
            Type = type;
        }
    }
}
