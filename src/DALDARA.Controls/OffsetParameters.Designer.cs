namespace DALDARA.Controls
{
    partial class OffsetParameters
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
            this.lastByteTextBox = new System.Windows.Forms.TextBox();
            this.lastByteLabel = new System.Windows.Forms.Label();
            this.offsetTextBox = new System.Windows.Forms.TextBox();
            this.offsetLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            this.lastByteTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lastByteTextBox.Location = new System.Drawing.Point(0, 55);
            this.lastByteTextBox.Name = "lastByteTextBox";
            this.lastByteTextBox.Size = new System.Drawing.Size(300, 20);
            this.lastByteTextBox.TabIndex = 7;
            this.lastByteTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.lastByteTextBox_Validating);
            this.lastByteLabel.AutoSize = true;
            this.lastByteLabel.Location = new System.Drawing.Point(-3, 39);
            this.lastByteLabel.Name = "lastByteLabel";
            this.lastByteLabel.Size = new System.Drawing.Size(166, 13);
            this.lastByteLabel.TabIndex = 8;
            this.lastByteLabel.Text = "Адрес последнего байта (HEX):";
            this.offsetTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.offsetTextBox.Location = new System.Drawing.Point(0, 16);
            this.offsetTextBox.Name = "offsetTextBox";
            this.offsetTextBox.Size = new System.Drawing.Size(300, 20);
            this.offsetTextBox.TabIndex = 6;
            this.offsetTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.offsetTextBox_Validating);
            this.offsetLabel.AutoSize = true;
            this.offsetLabel.Location = new System.Drawing.Point(-3, 0);
            this.offsetLabel.Name = "offsetLabel";
            this.offsetLabel.Size = new System.Drawing.Size(148, 13);
            this.offsetLabel.TabIndex = 5;
            this.offsetLabel.Text = "Адрес первого байта (HEX):";
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lastByteTextBox);
            this.Controls.Add(this.lastByteLabel);
            this.Controls.Add(this.offsetTextBox);
            this.Controls.Add(this.offsetLabel);
            this.Name = "OffsetParameters";
            this.Size = new System.Drawing.Size(300, 75);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.TextBox lastByteTextBox;
        private System.Windows.Forms.Label lastByteLabel;
        private System.Windows.Forms.TextBox offsetTextBox;
        private System.Windows.Forms.Label offsetLabel;
    }
}
