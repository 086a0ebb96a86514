using System;
using ValdeFen;

namespace PenTouchCommon
{
    /// <summary>
    /// Settings shared by the programs (singleton Instance), kept in the registry (HKCU) under
    /// PowerInkConfig's key, and the COM port status of the running program. Other parts add
    /// their members in further partial files.
    /// </summary>
    public partial class RegHelperCom
    {
        public static RegHelperCom Instance { get; } = new RegHelperCom();

        /// <summary>Last open result of the COM port: "baud, data bits" or "CommError".</summary>
        public string ComPortSummary { get; set; } = "";

        /// <summary>Message of the last COM port open failure, "" when none.</summary>
        public string ComPortError { get; set; } = "";

        int? m_ComBaudRateIndex;
        /// <summary>
        /// Index 0 to 6 into the COMPORTBR_* baud rates; 230400 (6) by default.
        /// </summary>
        public int ComBaudRateIndex
        {
            get
            {
                if (m_ComBaudRateIndex == null)
                    m_ComBaudRateIndex = Convert.ToInt32(PowerInkConfig.ReadOrInit("ComBaudRateIndex", 6));
                return m_ComBaudRateIndex.Value;
            }
            set
            {
                PowerInkConfig.Write("ComBaudRateIndex", value);
                m_ComBaudRateIndex = value;
            }
        }

        /// <summary>
        /// The baud rate offered at each index, as text; a registry value of the same name
        /// replaces the default.
        /// </summary>
        public string COMPORTBR_0_9600 { get { return BaudRate("COMPORTBR_0_9600", "9600"); } }
        public string COMPORTBR_1_14400 { get { return BaudRate("COMPORTBR_1_14400", "14400"); } }
        public string COMPORTBR_2_19200 { get { return BaudRate("COMPORTBR_2_19200", "19200"); } }
        public string COMPORTBR_3_38400 { get { return BaudRate("COMPORTBR_3_38400", "38400"); } }
        public string COMPORTBR_4_57600 { get { return BaudRate("COMPORTBR_4_57600", "57600"); } }
        public string COMPORTBR_5_115200 { get { return BaudRate("COMPORTBR_5_115200", "115200"); } }
        public string COMPORTBR_6_230400 { get { return BaudRate("COMPORTBR_6_230400", "230400"); } }

        static string BaudRate(string name, string defaultRate)
        {
            return Convert.ToString(PowerInkConfig.ReadOrInit(name, defaultRate));
        }

        int? m_PreDrawColorModelIndex;
        /// <summary>
        /// How pen packets go out over the COM port: 0 transparent (whole packet), 1 pre-ink and
        /// 2 USB monitor (packet cut after its last byte). 0 by default.
        /// </summary>
        public int PreDrawColorModelIndex
        {
            get
            {
                if (m_PreDrawColorModelIndex == null)
                    m_PreDrawColorModelIndex = Convert.ToInt32(PowerInkConfig.ReadOrInit("PreDrawColorModelIndex", 0));
                return m_PreDrawColorModelIndex.Value;
            }
            set
            {
                PowerInkConfig.Write("PreDrawColorModelIndex", value);
                m_PreDrawColorModelIndex = value;
            }
        }
    }
}
