using System.ComponentModel;
using System.Windows.Forms;

namespace DALDARA.ChipTools
{
    partial class CertificateConfirmationForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(CertificateConfirmationForm));
            this.countriesComboBox = new System.Windows.Forms.ComboBox();
            this.phoneNumberTextBox = new System.Windows.Forms.TextBox();
            this.sendCodeButton = new System.Windows.Forms.Button();
            this.codeTextBox = new System.Windows.Forms.TextBox();
            this.confirmCertificateButton = new System.Windows.Forms.Button();
            this.countryLabel = new System.Windows.Forms.Label();
            this.phoneNumberLabel = new System.Windows.Forms.Label();
            this.codeLabel = new System.Windows.Forms.Label();
            this.retryButton = new System.Windows.Forms.Button();
            this.isClientAgreedCheckBox = new System.Windows.Forms.CheckBox();
            this.firstStepPanel = new System.Windows.Forms.Panel();
            this.secondStepPanel = new System.Windows.Forms.Panel();
            this.cancelConfirmationButton = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.firstStepPanel.SuspendLayout();
            this.secondStepPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // countriesComboBox
            // 
            this.countriesComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.countriesComboBox.FormattingEnabled = true;
            this.countriesComboBox.Location = new System.Drawing.Point(0, 16);
            this.countriesComboBox.Name = "countriesComboBox";
            this.countriesComboBox.Size = new System.Drawing.Size(155, 21);
            this.countriesComboBox.TabIndex = 10;
            this.countriesComboBox.SelectedIndexChanged += new System.EventHandler(this.countriesComboBox_SelectedIndexChanged);
            // 
            // phoneNumberTextBox
            // 
            this.phoneNumberTextBox.Location = new System.Drawing.Point(161, 17);
            this.phoneNumberTextBox.Name = "phoneNumberTextBox";
            this.phoneNumberTextBox.Size = new System.Drawing.Size(152, 20);
            this.phoneNumberTextBox.TabIndex = 20;
            this.phoneNumberTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.phoneNumberTextBox_KeyPress);
            // 
            // sendCodeButton
            // 
            this.sendCodeButton.Location = new System.Drawing.Point(64, 97);
            this.sendCodeButton.Name = "sendCodeButton";
            this.sendCodeButton.Size = new System.Drawing.Size(121, 23);
            this.sendCodeButton.TabIndex = 35;
            this.sendCodeButton.Text = "Получить код";
            this.sendCodeButton.UseVisualStyleBackColor = true;
            this.sendCodeButton.Click += new System.EventHandler(this.sendCodeButton_Click);
            // 
            // codeTextBox
            // 
            this.codeTextBox.Location = new System.Drawing.Point(6, 16);
            this.codeTextBox.MaxLength = 0;
            this.codeTextBox.Name = "codeTextBox";
            this.codeTextBox.Size = new System.Drawing.Size(307, 20);
            this.codeTextBox.TabIndex = 40;
            this.codeTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.codeTextBox_KeyPress);
            // 
            // confirmCertificateButton
            // 
            this.confirmCertificateButton.Location = new System.Drawing.Point(40, 65);
            this.confirmCertificateButton.Name = "confirmCertificateButton";
            this.confirmCertificateButton.Size = new System.Drawing.Size(121, 23);
            this.confirmCertificateButton.TabIndex = 50;
            this.confirmCertificateButton.Text = "Подтвердить";
            this.confirmCertificateButton.UseVisualStyleBackColor = true;
            this.confirmCertificateButton.Click += new System.EventHandler(this.confirmCertificateButton_Click);
            // 
            // countryLabel
            // 
            this.countryLabel.AutoSize = true;
            this.countryLabel.Location = new System.Drawing.Point(3, 0);
            this.countryLabel.Name = "countryLabel";
            this.countryLabel.Size = new System.Drawing.Size(46, 13);
            this.countryLabel.TabIndex = 6;
            this.countryLabel.Text = "Страна:";
            // 
            // phoneNumberLabel
            // 
            this.phoneNumberLabel.AutoSize = true;
            this.phoneNumberLabel.Location = new System.Drawing.Point(161, 1);
            this.phoneNumberLabel.Name = "phoneNumberLabel";
            this.phoneNumberLabel.Size = new System.Drawing.Size(88, 13);
            this.phoneNumberLabel.TabIndex = 7;
            this.phoneNumberLabel.Text = "Номер клиента:";
            // 
            // codeLabel
            // 
            this.codeLabel.AutoSize = true;
            this.codeLabel.Location = new System.Drawing.Point(3, 0);
            this.codeLabel.Name = "codeLabel";
            this.codeLabel.Size = new System.Drawing.Size(111, 13);
            this.codeLabel.TabIndex = 8;
            this.codeLabel.Text = "Код подтверждения:";
            // 
            // retryButton
            // 
            this.retryButton.Location = new System.Drawing.Point(167, 65);
            this.retryButton.Name = "retryButton";
            this.retryButton.Size = new System.Drawing.Size(146, 23);
            this.retryButton.TabIndex = 60;
            this.retryButton.Text = "Повторить попытку";
            this.retryButton.UseVisualStyleBackColor = true;
            this.retryButton.Click += new System.EventHandler(this.retryButton_Click);
            // 
            // isClientAgreedCheckBox
            // 
            this.isClientAgreedCheckBox.AutoSize = true;
            this.isClientAgreedCheckBox.Location = new System.Drawing.Point(0, 43);
            this.isClientAgreedCheckBox.Name = "isClientAgreedCheckBox";
            this.isClientAgreedCheckBox.Size = new System.Drawing.Size(313, 17);
            this.isClientAgreedCheckBox.TabIndex = 30;
            this.isClientAgreedCheckBox.Text = "Клиент согласен участвовать в опросе о качестве услуг";
            this.isClientAgreedCheckBox.UseVisualStyleBackColor = true;
            // 
            // firstStepPanel
            // 
            this.firstStepPanel.Controls.Add(this.label1);
            this.firstStepPanel.Controls.Add(this.cancelConfirmationButton);
            this.firstStepPanel.Controls.Add(this.countryLabel);
            this.firstStepPanel.Controls.Add(this.isClientAgreedCheckBox);
            this.firstStepPanel.Controls.Add(this.phoneNumberTextBox);
            this.firstStepPanel.Controls.Add(this.countriesComboBox);
            this.firstStepPanel.Controls.Add(this.phoneNumberLabel);
            this.firstStepPanel.Controls.Add(this.sendCodeButton);
            this.firstStepPanel.Location = new System.Drawing.Point(12, 12);
            this.firstStepPanel.Name = "firstStepPanel";
            this.firstStepPanel.Size = new System.Drawing.Size(316, 123);
            this.firstStepPanel.TabIndex = 11;
            // 
            // secondStepPanel
            // 
            this.secondStepPanel.Controls.Add(this.codeLabel);
            this.secondStepPanel.Controls.Add(this.codeTextBox);
            this.secondStepPanel.Controls.Add(this.retryButton);
            this.secondStepPanel.Controls.Add(this.confirmCertificateButton);
            this.secondStepPanel.Location = new System.Drawing.Point(12, 12);
            this.secondStepPanel.Name = "secondStepPanel";
            this.secondStepPanel.Size = new System.Drawing.Size(316, 91);
            this.secondStepPanel.TabIndex = 12;
            // 
            // cancelConfirmationButton
            // 
            this.cancelConfirmationButton.Location = new System.Drawing.Point(191, 97);
            this.cancelConfirmationButton.Name = "cancelConfirmationButton";
            this.cancelConfirmationButton.Size = new System.Drawing.Size(121, 23);
            this.cancelConfirmationButton.TabIndex = 36;
            this.cancelConfirmationButton.Text = "Отмена";
            this.cancelConfirmationButton.UseVisualStyleBackColor = true;
            this.cancelConfirmationButton.Click += new System.EventHandler(this.cancelConfirmationButton_Click);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(0, 63);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(312, 31);
            this.label1.TabIndex = 37;
            this.label1.Text = "Если клиента нет рядом, подтвердить сертификат можно позже в разделе «Сертификаты»" +
                ".";
            // 
            // CertificateConfirmationForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(336, 144);
            this.Controls.Add(this.firstStepPanel);
            this.Controls.Add(this.secondStepPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CertificateConfirmationForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Подтвержение сертификата";
            this.Load += new System.EventHandler(this.CertificateConfirmationForm_Load);
            this.firstStepPanel.ResumeLayout(false);
            this.firstStepPanel.PerformLayout();
            this.secondStepPanel.ResumeLayout(false);
            this.secondStepPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.ComboBox countriesComboBox;
        private System.Windows.Forms.TextBox phoneNumberTextBox;
        private System.Windows.Forms.Button sendCodeButton;
        private System.Windows.Forms.TextBox codeTextBox;
        private System.Windows.Forms.Button confirmCertificateButton;
        private System.Windows.Forms.Label countryLabel;
        private System.Windows.Forms.Label phoneNumberLabel;
        private System.Windows.Forms.Label codeLabel;
        private System.Windows.Forms.Button retryButton;
        private CheckBox isClientAgreedCheckBox;
        private Panel firstStepPanel;
        private Panel secondStepPanel;
        private Button cancelConfirmationButton;
        private Label label1;
    }
}
