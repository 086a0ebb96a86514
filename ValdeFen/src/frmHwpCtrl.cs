using System.Windows.Forms;
using AxHWPCONTROLLib;

namespace ValdeFen
{
    /// <summary>
    /// The hidden Windows Forms window that hosts the HWP word processor control, through which HWP documents
    /// are counted and printed to page images.
    /// </summary>
    public class frmHwpCtrl : Form
    {
        public AxHwpCtrl axHwpCtrl1;

        public frmHwpCtrl()
        {
            axHwpCtrl1 = new AxHwpCtrl();
            axHwpCtrl1.Dock = DockStyle.Fill;
            Controls.Add(axHwpCtrl1);
            ShowInTaskbar = false;
        }
    }
}
