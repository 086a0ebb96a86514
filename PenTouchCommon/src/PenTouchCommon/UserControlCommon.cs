namespace PenTouchCommon
{
    /// <summary>
    /// The message numbers the menus and the main program exchange over EventCommon (uClass
    /// messages: 1-18 and 80-83 single messages, 100, 200, 300 and 400 the ranges).
    /// </summary>
    public static class UserControlCommon
    {
        public const int N1 = 1;
        public const int N2 = 2;
        public const int N5 = 5;
        public const int N6 = 6;
        public const int N9 = 9;
        public const int N10 = 10;
        public const int N11 = 11;
        public const int N12 = 12;
        public const int N13 = 13;
        public const int N14 = 14;
        public const int N15 = 15;
        public const int N16 = 16;
        public const int N17 = 17;
        public const int N18 = 18;
        public const int N80 = 80;
        public const int N81 = 81;
        public const int N82 = 82;
        public const int N83 = 83;
        public const int N100 = 100;
        public const int N200 = 200;
        public const int N300 = 300;
        public const int N400 = 400;
    }
}
