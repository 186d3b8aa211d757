namespace DALDARA.Controls
{
    partial class IdentificationAndMoveFunctionApplier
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
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.originalDumpTextBox = new System.Windows.Forms.TextBox();
            this.modifiedDumpTextBox = new System.Windows.Forms.TextBox();
            this.originalDumpLabel = new System.Windows.Forms.Label();
            this.modifiedDumpLabel = new System.Windows.Forms.Label();
            this.selectOriginalDumpButton = new System.Windows.Forms.Button();
            this.selectModifiedDumpButton = new System.Windows.Forms.Button();
            this.originalDumpGroupBox = new System.Windows.Forms.GroupBox();
            this.originalDumpFileSizeTextBox = new System.Windows.Forms.TextBox();
            this.originalDumpFileSizeLabel = new System.Windows.Forms.Label();
            this.modifiedDumpGroupBox = new System.Windows.Forms.GroupBox();
            this.modifiedDumpFileSizeLabel = new System.Windows.Forms.Label();
            this.modifiedDumpFileSizeTextBox = new System.Windows.Forms.TextBox();
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.applyButton = new System.Windows.Forms.Button();
            this.parametersGroupBox = new System.Windows.Forms.GroupBox();
            this.parametersDataGridView = new System.Windows.Forms.DataGridView();
            this.ParameterNameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.OriginalDumpValueColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ModifiedDumpValueColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.originalDumpGroupBox.SuspendLayout();
            this.modifiedDumpGroupBox.SuspendLayout();
            this.tableLayoutPanel.SuspendLayout();
            this.parametersGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.parametersDataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // originalDumpTextBox
            // 
            this.originalDumpTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.originalDumpTextBox.Location = new System.Drawing.Point(6, 32);
            this.originalDumpTextBox.Name = "originalDumpTextBox";
            this.originalDumpTextBox.ReadOnly = true;
            this.originalDumpTextBox.Size = new System.Drawing.Size(207, 20);
            this.originalDumpTextBox.TabIndex = 0;
            // 
            // modifiedDumpTextBox
            // 
            this.modifiedDumpTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.modifiedDumpTextBox.Location = new System.Drawing.Point(6, 32);
            this.modifiedDumpTextBox.Name = "modifiedDumpTextBox";
            this.modifiedDumpTextBox.ReadOnly = true;
            this.modifiedDumpTextBox.Size = new System.Drawing.Size(207, 20);
            this.modifiedDumpTextBox.TabIndex = 1;
            // 
            // originalDumpLabel
            // 
            this.originalDumpLabel.AutoSize = true;
            this.originalDumpLabel.Location = new System.Drawing.Point(6, 16);
            this.originalDumpLabel.Name = "originalDumpLabel";
            this.originalDumpLabel.Size = new System.Drawing.Size(77, 13);
            this.originalDumpLabel.TabIndex = 2;
            this.originalDumpLabel.Text = "Путь к дампу:";
            // 
            // modifiedDumpLabel
            // 
            this.modifiedDumpLabel.AutoSize = true;
            this.modifiedDumpLabel.Location = new System.Drawing.Point(6, 16);
            this.modifiedDumpLabel.Name = "modifiedDumpLabel";
            this.modifiedDumpLabel.Size = new System.Drawing.Size(77, 13);
            this.modifiedDumpLabel.TabIndex = 3;
            this.modifiedDumpLabel.Text = "Путь к дампу:";
            // 
            // selectOriginalDumpButton
            // 
            this.selectOriginalDumpButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.selectOriginalDumpButton.Location = new System.Drawing.Point(219, 32);
            this.selectOriginalDumpButton.Name = "selectOriginalDumpButton";
            this.selectOriginalDumpButton.Size = new System.Drawing.Size(31, 20);
            this.selectOriginalDumpButton.TabIndex = 4;
            this.selectOriginalDumpButton.Text = "...";
            this.selectOriginalDumpButton.UseVisualStyleBackColor = true;
            this.selectOriginalDumpButton.Click += new System.EventHandler(this.selectOriginalDumpButton_Click);
            // 
            // selectModifiedDumpButton
            // 
            this.selectModifiedDumpButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.selectModifiedDumpButton.Enabled = false;
            this.selectModifiedDumpButton.Location = new System.Drawing.Point(219, 32);
            this.selectModifiedDumpButton.Name = "selectModifiedDumpButton";
            this.selectModifiedDumpButton.Size = new System.Drawing.Size(31, 20);
            this.selectModifiedDumpButton.TabIndex = 5;
            this.selectModifiedDumpButton.Text = "...";
            this.selectModifiedDumpButton.UseVisualStyleBackColor = true;
            this.selectModifiedDumpButton.Click += new System.EventHandler(this.selectModifiedDumpButton_Click);
            // 
            // originalDumpGroupBox
            // 
            this.originalDumpGroupBox.Controls.Add(this.originalDumpFileSizeTextBox);
            this.originalDumpGroupBox.Controls.Add(this.originalDumpFileSizeLabel);
            this.originalDumpGroupBox.Controls.Add(this.originalDumpLabel);
            this.originalDumpGroupBox.Controls.Add(this.originalDumpTextBox);
            this.originalDumpGroupBox.Controls.Add(this.selectOriginalDumpButton);
            this.originalDumpGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.originalDumpGroupBox.Location = new System.Drawing.Point(3, 3);
            this.originalDumpGroupBox.Name = "originalDumpGroupBox";
            this.originalDumpGroupBox.Size = new System.Drawing.Size(256, 99);
            this.originalDumpGroupBox.TabIndex = 8;
            this.originalDumpGroupBox.TabStop = false;
            this.originalDumpGroupBox.Text = "Оригинальный дамп";
            // 
            // originalDumpFileSizeTextBox
            // 
            this.originalDumpFileSizeTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.originalDumpFileSizeTextBox.Location = new System.Drawing.Point(6, 71);
            this.originalDumpFileSizeTextBox.Name = "originalDumpFileSizeTextBox";
            this.originalDumpFileSizeTextBox.ReadOnly = true;
            this.originalDumpFileSizeTextBox.Size = new System.Drawing.Size(244, 20);
            this.originalDumpFileSizeTextBox.TabIndex = 6;
            // 
            // originalDumpFileSizeLabel
            // 
            this.originalDumpFileSizeLabel.AutoSize = true;
            this.originalDumpFileSizeLabel.Location = new System.Drawing.Point(6, 55);
            this.originalDumpFileSizeLabel.Name = "originalDumpFileSizeLabel";
            this.originalDumpFileSizeLabel.Size = new System.Drawing.Size(116, 13);
            this.originalDumpFileSizeLabel.TabIndex = 5;
            this.originalDumpFileSizeLabel.Text = "Размер дампа (байт):";
            // 
            // modifiedDumpGroupBox
            // 
            this.modifiedDumpGroupBox.Controls.Add(this.modifiedDumpFileSizeLabel);
            this.modifiedDumpGroupBox.Controls.Add(this.modifiedDumpFileSizeTextBox);
            this.modifiedDumpGroupBox.Controls.Add(this.modifiedDumpLabel);
            this.modifiedDumpGroupBox.Controls.Add(this.modifiedDumpTextBox);
            this.modifiedDumpGroupBox.Controls.Add(this.selectModifiedDumpButton);
            this.modifiedDumpGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.modifiedDumpGroupBox.Location = new System.Drawing.Point(265, 3);
            this.modifiedDumpGroupBox.Name = "modifiedDumpGroupBox";
            this.modifiedDumpGroupBox.Size = new System.Drawing.Size(257, 99);
            this.modifiedDumpGroupBox.TabIndex = 0;
            this.modifiedDumpGroupBox.TabStop = false;
            this.modifiedDumpGroupBox.Text = "Модифицированный дамп";
            // 
            // modifiedDumpFileSizeLabel
            // 
            this.modifiedDumpFileSizeLabel.AutoSize = true;
            this.modifiedDumpFileSizeLabel.Location = new System.Drawing.Point(6, 55);
            this.modifiedDumpFileSizeLabel.Name = "modifiedDumpFileSizeLabel";
            this.modifiedDumpFileSizeLabel.Size = new System.Drawing.Size(116, 13);
            this.modifiedDumpFileSizeLabel.TabIndex = 7;
            this.modifiedDumpFileSizeLabel.Text = "Размер дампа (байт):";
            // 
            // modifiedDumpFileSizeTextBox
            // 
            this.modifiedDumpFileSizeTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.modifiedDumpFileSizeTextBox.Location = new System.Drawing.Point(6, 71);
            this.modifiedDumpFileSizeTextBox.Name = "modifiedDumpFileSizeTextBox";
            this.modifiedDumpFileSizeTextBox.ReadOnly = true;
            this.modifiedDumpFileSizeTextBox.Size = new System.Drawing.Size(244, 20);
            this.modifiedDumpFileSizeTextBox.TabIndex = 6;
            // 
            // tableLayoutPanel
            // 
            this.tableLayoutPanel.ColumnCount = 2;
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel.Controls.Add(this.originalDumpGroupBox, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.modifiedDumpGroupBox, 1, 0);
            this.tableLayoutPanel.Controls.Add(this.applyButton, 1, 2);
            this.tableLayoutPanel.Controls.Add(this.parametersGroupBox, 0, 1);
            this.tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.tableLayoutPanel.RowCount = 3;
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 105F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 32F));
            this.tableLayoutPanel.Size = new System.Drawing.Size(525, 465);
            this.tableLayoutPanel.TabIndex = 9;
            // 
            // applyButton
            // 
            this.applyButton.Dock = System.Windows.Forms.DockStyle.Right;
            this.applyButton.Enabled = false;
            this.applyButton.Location = new System.Drawing.Point(447, 436);
            this.applyButton.Name = "applyButton";
            this.applyButton.Size = new System.Drawing.Size(75, 26);
            this.applyButton.TabIndex = 9;
            this.applyButton.Text = "Применить";
            this.applyButton.UseVisualStyleBackColor = true;
            this.applyButton.Click += new System.EventHandler(this.applyButton_Click);
            // 
            // parametersGroupBox
            // 
            this.tableLayoutPanel.SetColumnSpan(this.parametersGroupBox, 2);
            this.parametersGroupBox.Controls.Add(this.parametersDataGridView);
            this.parametersGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.parametersGroupBox.Location = new System.Drawing.Point(3, 108);
            this.parametersGroupBox.Name = "parametersGroupBox";
            this.parametersGroupBox.Size = new System.Drawing.Size(519, 322);
            this.parametersGroupBox.TabIndex = 10;
            this.parametersGroupBox.TabStop = false;
            this.parametersGroupBox.Text = "Параметры";
            // 
            // parametersDataGridView
            // 
            this.parametersDataGridView.AllowUserToAddRows = false;
            this.parametersDataGridView.AllowUserToDeleteRows = false;
            this.parametersDataGridView.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.parametersDataGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.parametersDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.parametersDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ParameterNameColumn,
            this.OriginalDumpValueColumn,
            this.ModifiedDumpValueColumn});
            this.parametersDataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.parametersDataGridView.Location = new System.Drawing.Point(3, 16);
            this.parametersDataGridView.MultiSelect = false;
            this.parametersDataGridView.Name = "parametersDataGridView";
            this.parametersDataGridView.ReadOnly = true;
            this.parametersDataGridView.RowHeadersVisible = false;
            this.parametersDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.parametersDataGridView.Size = new System.Drawing.Size(513, 303);
            this.parametersDataGridView.TabIndex = 0;
            // 
            // ParameterNameColumn
            // 
            this.ParameterNameColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ParameterNameColumn.HeaderText = "Название";
            this.ParameterNameColumn.Name = "ParameterNameColumn";
            this.ParameterNameColumn.ReadOnly = true;
            // 
            // OriginalDumpValueColumn
            // 
            this.OriginalDumpValueColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.OriginalDumpValueColumn.HeaderText = "Оригинальный дамп";
            this.OriginalDumpValueColumn.Name = "OriginalDumpValueColumn";
            this.OriginalDumpValueColumn.ReadOnly = true;
            // 
            // ModifiedDumpValueColumn
            // 
            this.ModifiedDumpValueColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ModifiedDumpValueColumn.HeaderText = "Модифицированный дамп";
            this.ModifiedDumpValueColumn.Name = "ModifiedDumpValueColumn";
            this.ModifiedDumpValueColumn.ReadOnly = true;
            // 
            // IdentificationAndMoveFunctionApplier
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel);
            this.Name = "IdentificationAndMoveFunctionApplier";
            this.Size = new System.Drawing.Size(525, 465);
            this.originalDumpGroupBox.ResumeLayout(false);
            this.originalDumpGroupBox.PerformLayout();
            this.modifiedDumpGroupBox.ResumeLayout(false);
            this.modifiedDumpGroupBox.PerformLayout();
            this.tableLayoutPanel.ResumeLayout(false);
            this.parametersGroupBox.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.parametersDataGridView)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TextBox originalDumpTextBox;
        private System.Windows.Forms.TextBox modifiedDumpTextBox;
        private System.Windows.Forms.Label originalDumpLabel;
        private System.Windows.Forms.Label modifiedDumpLabel;
        private System.Windows.Forms.Button selectOriginalDumpButton;
        private System.Windows.Forms.Button selectModifiedDumpButton;
        private System.Windows.Forms.GroupBox originalDumpGroupBox;
        private System.Windows.Forms.TextBox originalDumpFileSizeTextBox;
        private System.Windows.Forms.Label originalDumpFileSizeLabel;
        private System.Windows.Forms.GroupBox modifiedDumpGroupBox;
        private System.Windows.Forms.Label modifiedDumpFileSizeLabel;
        private System.Windows.Forms.TextBox modifiedDumpFileSizeTextBox;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
        private System.Windows.Forms.Button applyButton;
        private System.Windows.Forms.GroupBox parametersGroupBox;
        private System.Windows.Forms.DataGridView parametersDataGridView;
        private System.Windows.Forms.DataGridViewTextBoxColumn ParameterNameColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn OriginalDumpValueColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn ModifiedDumpValueColumn;
    }
}
