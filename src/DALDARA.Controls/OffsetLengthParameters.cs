/*
 * Edits a byte range through three linked views: a hexadecimal first-byte address, a hexadecimal
 * last-byte address, and a decimal length with a unit selector that scales by powers of 1024. The
 * bound OffsetLengthData holds only the offset and the length. Each Validating or unit-change
 * handler parses the boxes, writes a new offset and length back, and then calls UpdateControls,
 * which rebuilds every box from those two values.
 */
using System;
using System.Windows.Forms;
using DALDARA.Data.Entities.Utils.Data;
using System.ComponentModel;

namespace DALDARA.Controls
{
    public partial class OffsetLengthParameters : UserControl
    {
        private OffsetLengthData _offsetLengthData;
        /// <summary>
        /// Assigning null disables and blanks the inputs. Any assignment runs UpdateControls, and
        /// that call is what first attaches the input handlers, because the constructor does not.
        /// </summary>
        public OffsetLengthData OffsetLengthData
        {
            get { return _offsetLengthData; }
            set 
            {
                _offsetLengthData = value;
                offsetTextBox.Enabled = value != null;
                lengthTextBox.Enabled = value != null;
                lastByteTextBox.Enabled = value != null;
                measureUnitComboBox.Enabled = value != null;
                UpdateControls();
            }
        }

        public OffsetLengthParameters()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Handlers are detached while text and selection are written, so setting SelectedIndex
        /// cannot re-enter measureUnitComboBox_SelectedIndexChanged. The remove-then-add pair
        /// leaves exactly one subscription of each.
        /// </summary>
        internal void UpdateControls()
        {
            
            offsetTextBox.Validating -= offsetTextBox_Validating;
            lengthTextBox.Validating -= lengthTextBox_Validating;
            lastByteTextBox.Validating -= lastByteTextBox_Validating;
            measureUnitComboBox.SelectedIndexChanged -= measureUnitComboBox_SelectedIndexChanged;
            if (_offsetLengthData != null)
            {
                offsetTextBox.Text = _offsetLengthData.BlockOffset.ToString("X");
                // The last byte is inclusive: offset 0x100 with length 2048 (0x800) shows 0x8FF.
                lastByteTextBox.Text = (_offsetLengthData.BlockLength + _offsetLengthData.BlockOffset - 1).ToString("X");
                var length = _offsetLengthData.BlockLength;
                // The length is shown in the largest unit that divides it exactly: 3145728 gives 3
                // with index 2, 2048 gives 2 with index 1, and 1500 gives 1500 with index 0. A
                // length of 0 also passes this first test.
                if (length % (1024*1024) == 0)
                {
                    lengthTextBox.Text = (length/(1024*1024)).ToString();
                    measureUnitComboBox.SelectedIndex = 2;
                }
                else if (length % 1024 == 0)
                {
                    lengthTextBox.Text = (length / 1024).ToString();
                    measureUnitComboBox.SelectedIndex = 1;
                }
                else
                {
                    lengthTextBox.Text = length.ToString();
                    measureUnitComboBox.SelectedIndex = 0;
                }
            }
            else
            {
                offsetTextBox.Text = string.Empty;
                lastByteTextBox.Text = string.Empty;
                lengthTextBox.Text = string.Empty;
                measureUnitComboBox.SelectedIndex = -1;
            }
            offsetTextBox.Validating += offsetTextBox_Validating;
            lengthTextBox.Validating += lengthTextBox_Validating;
            lastByteTextBox.Validating += lastByteTextBox_Validating;
            measureUnitComboBox.SelectedIndexChanged += measureUnitComboBox_SelectedIndexChanged;
        }

        /// <summary>
        /// The number already in the length box is re-read and multiplied by 1024 once per unit
        /// step, so a unit change alters the byte length rather than converting the display. For
        /// example, 1024 in bytes switched to index 1 becomes 1048576 bytes, which UpdateControls
        /// then shows as 1 with index 2.
        /// </summary>
        private void measureUnitComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            var offset = long.Parse(offsetTextBox.Text, System.Globalization.NumberStyles.HexNumber);
            long length = long.Parse(lengthTextBox.Text);
            for (int i = 0; i < measureUnitComboBox.SelectedIndex; i++)
            {
                length *= 1024;
            }
            _offsetLengthData.BlockOffset = offset;
            _offsetLengthData.BlockLength = length;
            UpdateControls();
        }

        private void lastByteTextBox_Validating(object sender, CancelEventArgs e)
        {
            long lastByte;
            // HexNumber takes bare digits without a 0x prefix. A 16-digit value with the top bit
            // set parses as a negative long, which the next check rejects. Setting Cancel keeps
            // focus in the box.
            if (!long.TryParse(lastByteTextBox.Text, System.Globalization.NumberStyles.HexNumber, null, out lastByte))
            {
                MessageBox.Show(@"Введите корректное значение адреса последнего байта");
                e.Cancel = true;
                return;
            }
            if (lastByte < 0)
            {
                MessageBox.Show(@"Адрес последнего байта должен быть неотрицательным");
                e.Cancel = true;
                return;
            }
            var offset = long.Parse(offsetTextBox.Text, System.Globalization.NumberStyles.HexNumber);
            // Pulling the offset down to the new last byte keeps the length at least 1: offset
            // 0x200 with last byte 0x1FF gives offset 0x1FF and length 1.
            if (offset > lastByte)
                offset = lastByte;
            _offsetLengthData.BlockOffset = offset;
            _offsetLengthData.BlockLength = (lastByte - offset) + 1;
            UpdateControls();
        }

        private void lengthTextBox_Validating(object sender, CancelEventArgs e)
        {
            long length;
            if (!long.TryParse(lengthTextBox.Text, out length))
            {
                MessageBox.Show(@"Введите корректное значение длины области");
                e.Cancel = true;
                return;
            }
            if (length < 1)
            {
                MessageBox.Show(@"Длина области не может быть меньше единицы");
                e.Cancel = true;
                return;
            }
            long offset = long.Parse(offsetTextBox.Text, System.Globalization.NumberStyles.HexNumber);
            // Index 1 multiplies by 1024 and index 2 by 1048576. The offset is kept, so the last
            // byte moves.
            for (int i = 0; i < measureUnitComboBox.SelectedIndex; i++)
            {
                length *= 1024;
            }
            _offsetLengthData.BlockOffset = offset;
            _offsetLengthData.BlockLength = length;
            UpdateControls();
        }

        private void offsetTextBox_Validating(object sender, CancelEventArgs e)
        {
            long offset;
            if (!long.TryParse(offsetTextBox.Text, System.Globalization.NumberStyles.HexNumber, null, out offset))
            {
                MessageBox.Show(@"Введите корректное значение адреса первого байта");
                e.Cancel = true;
                return;
            }
            if (offset < 0)
            {
                MessageBox.Show(@"Адрес первого байта должен быть неотрицательным");
                e.Cancel = true;
                return;
            }
            // The last byte stays fixed and the length is recomputed from it. If the last byte is
            // below the offset it is raised to the offset, so at least one byte remains. For
            // example, offset 0x10 with last byte 0x1F gives length 16.
            var lastByte = long.Parse(lastByteTextBox.Text, System.Globalization.NumberStyles.HexNumber);
            if (lastByte < offset)
                lastByte = offset;
            _offsetLengthData.BlockOffset = offset;
            _offsetLengthData.BlockLength = (lastByte - offset) + 1;
            UpdateControls();
        }
    }
}
