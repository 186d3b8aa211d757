namespace DALDARA.Controls
{
    partial class OffsetLengthParameters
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
            this.offsetLabel = new System.Windows.Forms.Label();
            this.offsetTextBox = new System.Windows.Forms.TextBox();
            this.lengthLabel = new System.Windows.Forms.Label();
            this.lengthTextBox = new System.Windows.Forms.TextBox();
            this.lastByteTextBox = new System.Windows.Forms.TextBox();
            this.lastByteLabel = new System.Windows.Forms.Label();
            this.measureUnitComboBox = new System.Windows.Forms.ComboBox();
            this.throughAllDump = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            this.offsetLabel.AutoSize = true;
            this.offsetLabel.Location = new System.Drawing.Point(-3, 0);
            this.offsetLabel.Name = "offsetLabel";
            this.offsetLabel.Size = new System.Drawing.Size(148, 13);
            this.offsetLabel.TabIndex = 0;
            this.offsetLabel.Text = "Адрес первого байта (HEX):";
            this.offsetTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.offsetTextBox.Location = new System.Drawing.Point(0, 16);
            this.offsetTextBox.Name = "offsetTextBox";
            this.offsetTextBox.Size = new System.Drawing.Size(300, 20);
            this.offsetTextBox.TabIndex = 1;
            this.lengthLabel.AutoSize = true;
            this.lengthLabel.Location = new System.Drawing.Point(-3, 78);
            this.lengthLabel.Name = "lengthLabel";
            this.lengthLabel.Size = new System.Drawing.Size(87, 13);
            this.lengthLabel.TabIndex = 2;
            this.lengthLabel.Text = "Длина области:";
            this.lengthTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lengthTextBox.Location = new System.Drawing.Point(0, 94);
            this.lengthTextBox.Name = "lengthTextBox";
            this.lengthTextBox.Size = new System.Drawing.Size(235, 20);
            this.lengthTextBox.TabIndex = 3;
            this.lastByteTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lastByteTextBox.Location = new System.Drawing.Point(0, 55);
            this.lastByteTextBox.Name = "lastByteTextBox";
            this.lastByteTextBox.Size = new System.Drawing.Size(300, 20);
            this.lastByteTextBox.TabIndex = 2;
            this.lastByteLabel.AutoSize = true;
            this.lastByteLabel.Location = new System.Drawing.Point(-3, 39);
            this.lastByteLabel.Name = "lastByteLabel";
            this.lastByteLabel.Size = new System.Drawing.Size(166, 13);
            this.lastByteLabel.TabIndex = 4;
            this.lastByteLabel.Text = "Адрес последнего байта (HEX):";
            this.measureUnitComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.measureUnitComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.measureUnitComboBox.FormattingEnabled = true;
            this.measureUnitComboBox.Items.AddRange(new object[] {
            "байтов",
            "КБ",
            "МБ"});
            this.measureUnitComboBox.Location = new System.Drawing.Point(241, 94);
            this.measureUnitComboBox.Name = "measureUnitComboBox";
            this.measureUnitComboBox.Size = new System.Drawing.Size(59, 21);
            this.measureUnitComboBox.TabIndex = 6;
            this.throughAllDump.AutoSize = true;
            this.throughAllDump.Location = new System.Drawing.Point(0, 120);
            this.throughAllDump.Name = "throughAllDump";
            this.throughAllDump.Size = new System.Drawing.Size(108, 17);
            this.throughAllDump.TabIndex = 7;
            this.throughAllDump.Text = "По всему дампу";
            this.throughAllDump.UseVisualStyleBackColor = true;
            this.throughAllDump.Visible = false;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.throughAllDump);
            this.Controls.Add(this.measureUnitComboBox);
            this.Controls.Add(this.lastByteTextBox);
            this.Controls.Add(this.lastByteLabel);
            this.Controls.Add(this.lengthTextBox);
            this.Controls.Add(this.lengthLabel);
            this.Controls.Add(this.offsetTextBox);
            this.Controls.Add(this.offsetLabel);
            this.Name = "OffsetLengthParameters";
            this.Size = new System.Drawing.Size(300, 116);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label offsetLabel;
        private System.Windows.Forms.TextBox offsetTextBox;
        private System.Windows.Forms.Label lengthLabel;
        private System.Windows.Forms.TextBox lengthTextBox;
        private System.Windows.Forms.TextBox lastByteTextBox;
        private System.Windows.Forms.Label lastByteLabel;
        private System.Windows.Forms.ComboBox measureUnitComboBox;
        private System.Windows.Forms.CheckBox throughAllDump;
    }
}
