namespace DALDARA.Controls
{
    partial class OneFirmwareFunctionApplier
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.firmwareTextBox = new System.Windows.Forms.TextBox();
            this.selectFirmwareButton = new System.Windows.Forms.Button();
            this.fileLabel = new System.Windows.Forms.Label();
            this.applyButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.firmwareTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.firmwareTextBox.Location = new System.Drawing.Point(0, 16);
            this.firmwareTextBox.Name = "firmwareTextBox";
            this.firmwareTextBox.Size = new System.Drawing.Size(240, 20);
            this.firmwareTextBox.TabIndex = 0;
            this.firmwareTextBox.TextChanged += new System.EventHandler(this.firmwareTextBox_TextChanged);
            this.selectFirmwareButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.selectFirmwareButton.Location = new System.Drawing.Point(246, 14);
            this.selectFirmwareButton.Name = "selectFirmwareButton";
            this.selectFirmwareButton.Size = new System.Drawing.Size(33, 23);
            this.selectFirmwareButton.TabIndex = 1;
            this.selectFirmwareButton.Text = "...";
            this.selectFirmwareButton.UseVisualStyleBackColor = true;
            this.selectFirmwareButton.Click += new System.EventHandler(this.selectFirmwareButton_Click);
            this.fileLabel.AutoSize = true;
            this.fileLabel.Location = new System.Drawing.Point(0, 0);
            this.fileLabel.Name = "fileLabel";
            this.fileLabel.Size = new System.Drawing.Size(92, 13);
            this.fileLabel.TabIndex = 2;
            this.fileLabel.Text = "Файл прошивки:";
            this.applyButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.applyButton.Enabled = false;
            this.applyButton.Location = new System.Drawing.Point(204, 42);
            this.applyButton.Name = "applyButton";
            this.applyButton.Size = new System.Drawing.Size(75, 23);
            this.applyButton.TabIndex = 3;
            this.applyButton.Text = "Применить";
            this.applyButton.UseVisualStyleBackColor = true;
            this.applyButton.Click += new System.EventHandler(this.applyButton_Click);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.applyButton);
            this.Controls.Add(this.fileLabel);
            this.Controls.Add(this.selectFirmwareButton);
            this.Controls.Add(this.firmwareTextBox);
            this.Name = "OneFirmwareFunctionApplier";
            this.Size = new System.Drawing.Size(279, 65);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.TextBox firmwareTextBox;
        private System.Windows.Forms.Button selectFirmwareButton;
        private System.Windows.Forms.Label fileLabel;
        private System.Windows.Forms.Button applyButton;
    }
}
