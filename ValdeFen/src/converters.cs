using MyCtrlLib;
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Ink;
using System.Windows.Media;

namespace ValdeFen
{
    /// <summary>
    /// MyImageViewerControl의 이미지 정렬을 위한 IComparer이다.
    /// 이미지 파일의 마지막 인덱서 . 이전까지의 문자열에서 '_'으로 구별다 이미지 넘버를 구분
    /// </summary>
    public class ImgFileNameComparer : IComparer
    {
        /// <summary>
        /// This Comparer Used to Sort Image File Name. The Image file name include image number at the last. 
        /// So that have to sort file number at the last.
        /// ex : image_0001.png
        /// </summary>
        /// <param name="x">first MyImageViewerControl</param>
        /// <param name="y">second MyImageViewerControl</param>
        /// <returns>compare result. equal return 0, x is higher then return 1, x is lower then return -1</returns>
        public int Compare(object x, object y)
        {
            // Non-thumbnail pairs, or viewers not both in mode 888, compare as equal, so their
            // relative order is left to the sort.
            int result = 0;

            if (x is MyImageViewerControl && y is MyImageViewerControl)
            {
                MyImageViewerControl mImgViewerX = x as MyImageViewerControl;
                MyImageViewerControl mImgViewerY = y as MyImageViewerControl;

                if(mImgViewerX.getViewerMode() == 888 && mImgViewerY.getViewerMode() == 888)
                {
                    // Get Image File Name include index number
                    int startX = mImgViewerX.ImageFile.LastIndexOf("_") + 1;
                    // The number is the text between the last '_' and the last '.'; for
                    // "image_0001.png" that is "0001", which parses to 1 and sorts before
                    // "image_0010.png" (10).
                    int endX = mImgViewerX.ImageFile.LastIndexOf(".");
                    int startY = mImgViewerY.ImageFile.LastIndexOf("_") + 1;
                    int endY = mImgViewerY.ImageFile.LastIndexOf(".");
                    string xNum = mImgViewerX.ImageFile.Substring(startX, endX - startX);
                    string yNum = mImgViewerY.ImageFile.Substring(startY, endY - startY);
                    // Throws if the extracted text is not an integer, so every mode-888 file name
                    // must end in "_<digits>.<ext>".
                    int xNumber = Convert.ToInt32(xNum);
                    int yNumber = Convert.ToInt32(yNum);
                    result = xNumber == yNumber ? 0 : (xNumber < yNumber ? -1 : 1);
                }

            }
            return result;
        }
    }

    /// <summary>
    /// 다중터치를 결정하는 프로퍼티 바인딩 컨버터이다.
    /// BoolToObject1Converter로부터 boolean 형변환
    /// </summary>
    public class BoolToObject1Converter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            object result = null;

            // The converted result is null for a true input; a false input yields the
            // multi-touch flag.
            if (!System.Convert.ToBoolean(value))
            {
                result = PowerInkWindow.Instance.bMultiTouchEnable;
            }

            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Converting back reports true exactly when the ink presenter has a cache mode set,
            // regardless of the incoming value.
            bool result = PowerInkWindow.Instance.inkPresenter.CacheMode != null;

            return result;
        }
    }

    /// <summary>
    /// alphabet sort 가 아닌 alphanum 으로 정렬, 숫자를 기준으로 해당 숫자에 해당하는 문자값을 같이 정렬한다.
    /// </summary>
    public class AlphanumComparatorFast : IComparer
    {
        public int Compare(object p_firstString, object p_secondString)
        {
            // A null on either side counts as equal rather than ordering nulls first or last.
            if (p_secondString == null || p_firstString == null)
            {
                return 0;
            }

            string s1 = p_firstString.ToString();
            string s2 = p_secondString.ToString();

            int firstIndex = s1.LastIndexOf(Utils.SEPA);
            int secondIndex = s2.LastIndexOf(Utils.SEPA);

            // Only when both names contain the separator are they cut to the part from the last
            // separator on, so folder prefixes do not affect the order.
            if ( (-1 < firstIndex) && (-1 < secondIndex) )
            {
                s1 = s1.Substring(firstIndex);
                s2 = s2.Substring(secondIndex);
            }

            int len1 = s1.Length;
            int len2 = s2.Length;

            int marker1 = 0;
            int marker2 = 0;
            // Each pass takes one run of digits or one run of non-digits from each string and
            // compares those runs; "page9" sorts before "page10" because 9 < 10.
            while (marker1 < len1 && marker2 < len2)
            {
                string ch1 = s1.Substring(marker1, 1);
                string ch2 = s2.Substring(marker2, 1);

                // Working on strings containing digit(s).
                string[] space1 = new string[len1];
                int loc1 = 0;
                string[] space2 = new string[len2];
                int loc2 = 0;
                do
                {
                    // The run buffers are sized to the whole string, so a run can never overflow
                    // them; unused slots stay null and Join skips them.
                    space1[loc1++] = ch1;
                    marker1++;
                    if (marker1 >= len1)
                    {
                        break;
                    }
                    ch1 = s1.Substring(marker1, 1);
                }
                while (char.IsDigit(ch1, 0) == char.IsDigit(space1[0], 0));

                do
                {
                    space2[loc2++] = ch2;
                    marker2++;
                    if (marker2 >= len2)
                    {
                        break;
                    }
                    ch2 = s2.Substring(marker2, 1);
                }
                while (char.IsDigit(ch2, 0) == char.IsDigit(space2[0], 0));

                // If we have collected numbers, compare them numerically.
                // Otherwise, if we have strings, compare them alphabetically.
                string str1 = String.Join("", space1);
                string str2 = String.Join("", space2);

                int result;

                if (char.IsDigit(space1[0], 0) && char.IsDigit(space2[0], 0))
                {
                    // Decimal is used so long digit runs still compare numerically; "007" and "7"
                    // are equal here and fall through to the length check.
                    decimal firstNumericChunk = Convert.ToDecimal(str1.Trim());
                    decimal secondNumericChunk = Convert.ToDecimal(str2.Trim());
                    result = firstNumericChunk.CompareTo(secondNumericChunk);
                }
                else
                {
                    result = str1.CompareTo(str2);
                }

                if (result != 0)
                {
                    return result;
                }
            }

            // With all compared runs equal, the shorter string sorts first.
            return len1 - len2;
        }
    }

    /// <summary>
    /// 사용자 페이지 순으로 정렬
    /// </summary>
    public class UserViewerControlCompair : IComparer
    {
        public int Compare(object p_v1, object p_v2)
        {
            int nResult = 0;

            if (p_v1 == null || p_v2 == null)
            {
                return nResult;
            }

            MyUserViewerControll v1 = p_v1 as MyUserViewerControll;
            MyUserViewerControll v2 = p_v2 as MyUserViewerControll;
            // Both items must be user viewers: a non-null object of another type becomes null here
            // and throws.
            int order1 = v1.getSortOrder();
            int order2 = v2.getSortOrder();

            if (order1 < order2)
            {
                nResult = -1;
            }
            else if (order1 > order2)
            {
                nResult = 1;
            }
            else
            {
                // Equal sort orders fall back to the culture-sensitive user name comparison; a
                // null user1 throws.
                string user1 = v1.getUserName();
                string user2 = v2.getUserName();

                nResult = user1.CompareTo(user2);
            }

            return nResult;
        }
    }
}
