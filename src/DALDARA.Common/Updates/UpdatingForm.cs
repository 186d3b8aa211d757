using System;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DALDARA.API;
using DALDARA.Data.Entities.Software;

namespace DALDARA.Common.Updates
{
    /// <summary>
    /// Shows the update instructions, downloads the current software file through the API into
    /// a file the user chooses and sets UpdateDownloaded when the whole file was saved.
    /// </summary>
    public class UpdatingForm : Form
    {
        private readonly DaldaraWebApi _api;
        private readonly SoftwareTypes _softwareType;
        private readonly long _fileLength;
        private readonly string _fileName;

        private readonly ProgressBar _progressBar;
        private readonly Button _downloadButton;
        private CancellationTokenSource _cancellation;

        public bool UpdateDownloaded { get; private set; }

        public UpdatingForm(Form owner, DaldaraWebApi api, SoftwareTypes type, long fileLength, string fileName, string instructions)
        {
            _api = api;
            _softwareType = type;
            _fileLength = fileLength;
            _fileName = fileName;

            Owner = owner;
            Text = string.Format("Обновление DALDARA {0}", type);
            StartPosition = owner != null ? FormStartPosition.CenterParent : FormStartPosition.CenterScreen;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            ClientSize = new Size(460, 260);

            var instructionsTextBox = new TextBox
            {
                Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical,
                Text = (instructions ?? string.Empty).Replace("\r\n", "\n").Replace("\n", "\r\n"),
                Location = new Point(12, 12), Size = new Size(436, 170)
            };
            _progressBar = new ProgressBar { Location = new Point(12, 190), Size = new Size(436, 20), Maximum = 100 };
            _downloadButton = new Button { Text = "Загрузить", Location = new Point(292, 222), Size = new Size(75, 26) };
            var cancelButton = new Button { Text = "Отмена", Location = new Point(373, 222), Size = new Size(75, 26) };
            _downloadButton.Click += downloadButton_Click;
            cancelButton.Click += (s, e) => Close();
            FormClosing += (s, e) => _cancellation?.Cancel();
            Controls.AddRange(new Control[] { instructionsTextBox, _progressBar, _downloadButton, cancelButton });
            AcceptButton = _downloadButton;
            CancelButton = cancelButton;
        }

        private async void downloadButton_Click(object sender, EventArgs e)
        {
            string filePath;
            using (var dialog = new SaveFileDialog { FileName = _fileName, Title = "Сохранить новую версию" })
            {
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;
                filePath = dialog.FileName;
            }

            _downloadButton.Enabled = false;
            _progressBar.Value = 0;
            _cancellation = new CancellationTokenSource();
            var token = _cancellation.Token;
            var progress = new Progress<int>(percent => _progressBar.Value = percent);
            try
            {
                var result = await _api.DownloadCurrentSoftwareFile(_softwareType);
                if (result.HasError)
                    throw result.Exception;
                await Task.Run(() => Save(result.Result, filePath, progress, token));
                UpdateDownloaded = true;
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                try { File.Delete(filePath); } catch { }
                if (token.IsCancellationRequested)
                    return;
                MessageBox.Show(this, "Не удалось загрузить обновление: " + ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                _downloadButton.Enabled = true;
            }
        }

        /// <summary>
        /// Copies the stream into the file and checks that the announced length arrived whole.
        /// </summary>
        private void Save(Stream source, string filePath, IProgress<int> progress, CancellationToken token)
        {
            long written = 0;
            using (source)
            using (var target = File.Create(filePath))
            {
                var buffer = new byte[81920];
                int read;
                while ((read = source.Read(buffer, 0, buffer.Length)) > 0)
                {
                    token.ThrowIfCancellationRequested();
                    target.Write(buffer, 0, read);
                    written += read;
                    if (_fileLength > 0)
                        progress.Report((int)Math.Min(100, written * 100 / _fileLength));
                }
            }
            if (_fileLength > 0 && written != _fileLength)
                throw new IOException(string.Format("получено {0} байт из {1}", written, _fileLength));
        }
    }
}
