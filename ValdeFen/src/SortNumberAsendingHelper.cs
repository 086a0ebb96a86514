/*
 * Orders delimited strings in ascending order of the number before the first delimiter.
 */
using System;
using System.Collections;


using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;

using System.Xml.XPath;

using System.Runtime.InteropServices.ComTypes;

namespace ValdeFen
{
    public class SortNumberAsendingHelper : IComparer
    {
        private char delim = '|';
        public SortNumberAsendingHelper()
        {

        }
        public SortNumberAsendingHelper (char p_delim)
        {
            delim = p_delim;
        }
        int IComparer.Compare(object a, object b)
        {
            // Only the part before the first delimiter is converted, so "3|b" sorts before "10|a"
            // because 3 < 10, unlike in plain string order.
            double a1 = Utils.ToDouble(a.ToString().Split(delim)[0],99999);
            double b1 = Utils.ToDouble(b.ToString().Split(delim)[0], 99999);
            
            if (b1 < a1)
                return 1;
            if (a1 < b1)
                return -1;
            else
                return 0;
        }
    }
}
