/*
 * Plain data holders with public fields and no behavior: Book_Info carries a start page, an end
 * page and an auWidth/auHeight pair, while Link_Info describes one rectangular area on a page,
 * given by its left-top and right-bottom corners.
 */
using System;
using System.Resources;

namespace FenveRia
{
    class Book_Info
    {
        public UInt64        start_page;
        public UInt64        end_page;
        public int          auWidth;
        public int          auHeight;        
    };
        
    public class Link_Info
    {
        public UInt64        page;
        public int          left_top_x;
        public int          left_top_y;
        public int          right_bottom_x;
        public int          right_bottom_y;
        public CON_TYPE     con_type;
        public String       FileOrURL;
        public String       Action;
        public int          evt_gu_seq;
    };     

}
