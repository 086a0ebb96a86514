using System;
using System.Globalization;
using System.Windows.Forms;

namespace powerRecorder
{
    /// <summary>
    /// A text box that takes only digits (and spaces when AllowSpace is set). On leaving it, a
    /// number outside MinValue..MaxValue is set back to the nearest bound.
    /// </summary>
    public class NumericTextBox : TextBox
    {
        public bool AllowSpace { get; set; }
        public decimal MinValue { get; set; } = decimal.MinValue;
        public decimal MaxValue { get; set; } = decimal.MaxValue;

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (!(char.IsDigit(e.KeyChar) || char.IsControl(e.KeyChar) || (AllowSpace && e.KeyChar == ' ')))
            {
                e.Handled = true;
            }
        }

        protected override void OnLeave(EventArgs e)
        {
            decimal value;
            if (decimal.TryParse(Text, NumberStyles.Number, CultureInfo.CurrentCulture, out value))
            {
                if (value < MinValue)
                {
                    Text = MinValue.ToString(CultureInfo.CurrentCulture);
                }
                else if (MaxValue < value)
                {
                    Text = MaxValue.ToString(CultureInfo.CurrentCulture);
                }
            }
            base.OnLeave(e);
        }
    }
}
