/*
 * Collects a firmware file path, either typed or picked through a file dialog, and raises
 * ApplyFirmware with that path when the apply button is clicked. The button is enabled only while
 * the path is not blank.
 */
using System;
using System.Windows.Forms;
using DALDARA.Controls.ChipToolsEventArgs;

namespace DALDARA.Controls
{
    public partial class OneFirmwareFunctionApplier : UserControl
    {
        public OneFirmwareFunctionApplier()
        {
            InitializeComponent();
        }
        /// <summary>
        /// If the text was not already empty, the resulting TextChanged disables the apply button.
        /// </summary>
        public void Clear()
        {
            firmwareTextBox.Text = string.Empty;
        }
        public event EventHandler<FileEventArgs> ApplyFirmware;

        private void selectFirmwareButton_Click(object sender, EventArgs e)
        {
            using (var openFileDialog = new OpenFileDialog())
            {
                openFileDialog.FileName = firmwareTextBox.Text;
                openFileDialog.Multiselect = false;
                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    firmwareTextBox.Text = openFileDialog.FileName;
                }
            }
        }

        private void firmwareTextBox_TextChanged(object sender, EventArgs e)
        {
            applyButton.Enabled = !string.IsNullOrWhiteSpace(firmwareTextBox.Text);
        }

        private void applyButton_Click(object sender, EventArgs e)
        {
            // With no subscribers the click does nothing.
            ApplyFirmware?.Invoke(this, new FileEventArgs(firmwareTextBox.Text));
        }
    }
}
