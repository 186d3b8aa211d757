/*
 * Edits an inclusive byte range as hexadecimal first and last addresses, stored directly in
 * OffsetParametersData. Each Validating handler parses its own box and reads the other one. If the
 * range would invert, it moves the other bound, then stores both values and calls UpdateControls
 * to rewrite the boxes.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace DALDARA.Controls
{
    public partial class OffsetParameters : UserControl
    {
        /// <summary>
        /// Both bounds are inclusive addresses, and start equal to end is allowed; no length is
        /// stored.
        /// </summary>
        public class OffsetParametersData
        {
            public long BlockStart { get; set; }
            public long BlockEnd { get; set; }
        }

        private OffsetParametersData _offsetParametersData;
        public OffsetParametersData ParametersData
        {
            get { return _offsetParametersData; }
            // A null value disables and blanks both boxes.
            set
            {
                _offsetParametersData = value;
                offsetTextBox.Enabled = value != null;
                lastByteTextBox.Enabled = value != null;
                UpdateControls();
            }
        }

        public OffsetParameters()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Handlers are detached while the text is written and reattached afterwards. This leaves
        /// one subscription of each, even though the designer code already attached them.
        /// </summary>
        internal void UpdateControls()
        {
            offsetTextBox.Validating -= offsetTextBox_Validating;
            lastByteTextBox.Validating -= lastByteTextBox_Validating;
            if (_offsetParametersData != null)
            {
                offsetTextBox.Text = _offsetParametersData.BlockStart.ToString("X");
                lastByteTextBox.Text = _offsetParametersData.BlockEnd.ToString("X");
            }
            else
            {
                offsetTextBox.Text = string.Empty;
                lastByteTextBox.Text = string.Empty;
            }
            offsetTextBox.Validating += offsetTextBox_Validating;
            lastByteTextBox.Validating += lastByteTextBox_Validating;
        }

        private void offsetTextBox_Validating(object sender, CancelEventArgs e)
        {
            long start;
            if (!long.TryParse(offsetTextBox.Text, System.Globalization.NumberStyles.HexNumber, null, out start))
            {
                MessageBox.Show(@"Введите корректное значение адреса первого байта");
                e.Cancel = true;
                return;
            }
            if (start < 0)
            {
                MessageBox.Show(@"Адрес первого байта должен быть неотрицательным");
                e.Cancel = true;
                return;
            }
            var end = long.Parse(lastByteTextBox.Text, System.Globalization.NumberStyles.HexNumber);
            // If the new start passes the end, the end follows it: start 0x300 with end 0x2FF
            // becomes a one-byte range at 0x300.
            if (end < start)
                end = start;
            _offsetParametersData.BlockStart = start;
            _offsetParametersData.BlockEnd = end;
            UpdateControls();
        }

        private void lastByteTextBox_Validating(object sender, CancelEventArgs e)
        {
            long end;
            // A hex value with the top bit set parses as negative and is rejected below. Cancel
            // keeps focus in the box.
            if (!long.TryParse(lastByteTextBox.Text, System.Globalization.NumberStyles.HexNumber, null, out end))
            {
                MessageBox.Show(@"Введите корректное значение адреса последнего байта");
                e.Cancel = true;
                return;
            }
            if (end < 0)
            {
                MessageBox.Show(@"Адрес последнего байта должен быть неотрицательным");
                e.Cancel = true;
                return;
            }
            var start = long.Parse(offsetTextBox.Text, System.Globalization.NumberStyles.HexNumber);
            // This mirrors the start handler: an end below the start pulls the start down to it.
            if (end < start)
                start = end;
            _offsetParametersData.BlockStart = start;
            _offsetParametersData.BlockEnd = end;
            UpdateControls();
        }
    }
}
