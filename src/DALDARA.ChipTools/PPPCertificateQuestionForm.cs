using System.Drawing;
using System.Windows.Forms;

namespace DALDARA.ChipTools
{
    /// <summary>
    /// Asked after a download with a certificate, and again after each action: Yes saves the
    /// certificate, OK prints it, Retry e-mails it, No (or closing, Cancel) ends.
    /// </summary>
    public class PPPCertificateQuestionForm : Form
    {
        private readonly MainForm _mainForm;

        public PPPCertificateQuestionForm(MainForm mainForm, string validationCode)
        {
            _mainForm = mainForm;
            InitializeComponent(validationCode);
        }

        private void InitializeComponent(string validationCode)
        {
            var questionLabel = new Label
            {
                Name = "questionLabel",
                Dock = DockStyle.Fill,
                Padding = new Padding(8),
                Text = "Прошивка скачана. Код проверки сертификата: " + validationCode + "\r\n\r\nЧто сделать с сертификатом?"
            };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Padding = new Padding(8) };
            buttons.Controls.AddRange(new Control[]
            {
                new Button { Name = "closeButton", Text = "Закрыть", AutoSize = true, DialogResult = DialogResult.No },
                new Button { Name = "emailButton", Text = "Отправить на e-mail", AutoSize = true, DialogResult = DialogResult.Retry },
                new Button { Name = "printButton", Text = "Печать", AutoSize = true, DialogResult = DialogResult.OK },
                new Button { Name = "saveButton", Text = "Сохранить", AutoSize = true, DialogResult = DialogResult.Yes }
            });

            Controls.Add(questionLabel);
            Controls.Add(buttons);
            ClientSize = new Size(460, 150);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Icon = _mainForm?.Icon;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Сертификат";
        }
    }
}
