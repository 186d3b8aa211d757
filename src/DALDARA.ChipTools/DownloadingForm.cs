/*
 * Downloads a firmware image into memory on a background worker, shows progress, checks it against
 * an expected hash and lets the user save it. Showing the form calls PerformDownload, which wires
 * the BackgroundWorker handlers and then starts it. DoWork fills _firmware from the API stream
 * chunk by chunk and reports the running byte count, which ProgressChanged shows in the label and
 * bar. RunWorkerCompleted picks the DialogResult (Abort when cancelled, Retry on a bad transfer
 * hash, Ignore when the saved file fails the check, OK after a good save, otherwise None) and
 * closes the form. Both the cancel button and closing the form only request cancellation, which
 * the worker sees between chunks.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.ComponentModel;
using DALDARA.Common.Operations;
using DALDARA.Data;
using DALDARA.API.Result;

namespace DALDARA.ChipTools
{
    public class DownloadingForm : Form
    {
        private readonly MainForm _form;

        private readonly int _firmwareDownloadId;
        private readonly long _fileSize;
        private readonly string _firmwareName;
        private readonly byte[] _hash;

        /// <summary>
        /// Each read asks for up to 262144 bytes.
        /// </summary>
        private const int BufferLength = 256*1024;
        private BackgroundWorker _worker;
        /// <summary>
        /// Written by DoWork and read by the completion handler; an empty array is how DoWork
        /// signals failure.
        /// </summary>
        private byte[] _firmware;

        private IContainer components;
        private ProgressBar progressBar;
        private Label downloadedLabel;
        private Button cancelButton;

        private readonly Operation _operation = Operation.Other("Скачивание прошивки");

        public DownloadingForm(MainForm form, int firmwareDownloadId, long fileSize, string firmwareName, byte[] hash)
        {
            InitializeComponent();

            _form = form;

            _firmwareDownloadId = firmwareDownloadId;
            _fileSize = fileSize;
            _firmwareName = firmwareName;
            _hash = hash;

            // The bar counts bytes, so its maximum is the expected file size and its value is the
            // running total.
            progressBar.Maximum = (int) fileSize;
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            // Disabled so the request is made once; the worker stops only when it next checks
            // CancellationPending.
            cancelButton.Enabled = false;
            if (_worker.IsBusy)
                _worker.CancelAsync();
        }

        private void DownloadingForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (_worker.IsBusy)
                _worker.CancelAsync();
        }

        private void PerformDownload()
        {
            _worker = new BackgroundWorker();
            _worker.DoWork += downloadFirmwareWorker_DoWork;
            _worker.RunWorkerCompleted += downloadFirmwareWorker_RunWorkerCompleted;
            _worker.ProgressChanged += downloadFirmwareWorker_ProgressChanged;
            _worker.WorkerReportsProgress = true;
            _worker.WorkerSupportsCancellation = true;

            _form.NotifyOperationStart(_operation);
            _worker.RunWorkerAsync();
        }

        private void downloadFirmwareWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // ReportProgress passes the boxed running total as UserState; the percentage argument
            // is always 0 and unused.
            var totalDownloaded = (long) e.UserState;

            downloadedLabel.Text = string.Format("Загружено: {0} из {1} байт", totalDownloaded, _fileSize);
            progressBar.Value = (int) totalDownloaded;
        }

        private void downloadFirmwareWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Tag = null;
            // None is the default, kept by every path that sets no other result.
            DialogResult = DialogResult.None;
            if (e.Cancelled)
            {
                _form.NotifyOperationCancel(_operation);
                DialogResult = DialogResult.Abort;
            }
            else
            {
                // Either the worker left nothing or its catch block replaced the buffer with an
                // empty array.
                if (_firmware == null || _firmware.Length == 0)
                {
                    _form.NotifyOperationFail(_operation);
                    Close();
                    return;
                }

                if (!Hasher.Check(_firmware, _hash))
                {
                    _form.NotifyOperationCustom("Прошивка была повреждена в ходе передачи", System.Drawing.Color.Black);
                    DialogResult = DialogResult.Retry;
                }
                else
                {
                    // Success is reported only once the transfer passed the hash check.
                    _form.NotifyOperationSuccess(_operation);
                    // Invoke runs the save dialog and file writing on the main form's thread.
                    _form.Invoke(new MethodInvoker(() =>
                    {
                        using var dialog = new SaveFileDialog();
                        // For a name like "fw.bin" this gives ".bin"; a name without an extension
                        // gives an empty string, so AddExtension stays off.
                        dialog.DefaultExt = Path.GetExtension(_firmwareName);
                        if (dialog.DefaultExt.Length > 0)
                        {
                            dialog.AddExtension = true;
                        }
                        dialog.FileName = _firmwareName;
                        if (dialog.ShowDialog() == DialogResult.OK)
                        {
                            try
                            {
                                File.WriteAllBytes(dialog.FileName, _firmware);
                            }
                            catch (Exception exception) when (exception is IOException || exception is UnauthorizedAccessException)
                            {
                                // The file could not be written: the save failed and None is the result.
                                _form.NotifyOperationFail(_operation, exception.Message);
                                return;
                            }

                            // The written file is read back and hashed again, so a good transfer
                            // can still end as Ignore.
                            if (!Hasher.Check(dialog.FileName, _hash))
                            {
                                _form.NotifyOperationCustom("Прошивка была модифицирована в ходе сохранения",
                                                            System.Drawing.Color.Black);
                                DialogResult = DialogResult.Ignore;
                                return;
                            }

                            DialogResult = DialogResult.OK;
                        }
                    }));
                }
            }
            Close();
        }

        private void downloadFirmwareWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Sized from the expected length so each chunk can be copied in at offset
                // totalReaded.
                _firmware = new byte[_fileSize];
                byte[] buffer = new byte[BufferLength];
                long readed = 0;
                long totalReaded = 0;

                // Result blocks this worker thread until the API call finishes.
                IApiResult<Stream> apiResult = _form.Api.DownloadFirmware(_firmwareDownloadId).Result;
                if (apiResult.HasError)
                {
                    // An API error is routed into the catch block below.
                    throw new Exception();
                }

                using (Stream stream = apiResult.Result)
                {
                    while ((readed = stream.Read(buffer, 0, BufferLength)) > 0)
                    {
                        // The chunk just read is dropped when cancellation is pending.
                        if (_worker.CancellationPending)
                        {
                            e.Cancel = true;
                            return;
                        }

                        Array.Copy(buffer, 0, _firmware, totalReaded, readed);

                        totalReaded += readed;
                        // After two full reads the reported totals are 262144 and then 524288.
                        _worker.ReportProgress(0, totalReaded);
                    }

                    e.Result = true;
                }
            }
            catch
            {
                // Any exception, including the API error above, ends here and leaves an empty
                // buffer.
                _form.NotifyOperationFail(_operation);
                _firmware = new byte[0];
                e.Result = false;
            }
        }

        private void DownloadingForm_Shown(object sender, EventArgs e)
        {
            // Starting on Shown makes the form visible before the download begins.
            PerformDownload();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(DownloadingForm));
            progressBar = new ProgressBar();
            downloadedLabel = new Label();
            cancelButton = new Button();
            SuspendLayout();

            progressBar.Location = new System.Drawing.Point(12, 47);
            progressBar.Name = "progressBar";
            progressBar.Size = new System.Drawing.Size(372, 23);
            progressBar.TabIndex = 0;

            downloadedLabel.AutoSize = true;
            downloadedLabel.Location = new System.Drawing.Point(12, 18);
            downloadedLabel.Name = "downloadedLabel";
            downloadedLabel.Size = new System.Drawing.Size(0, 13);
            downloadedLabel.TabIndex = 1;

            cancelButton.Location = new System.Drawing.Point(309, 76);
            cancelButton.Name = "cancelButton";
            cancelButton.Size = new System.Drawing.Size(75, 23);
            cancelButton.TabIndex = 2;
            cancelButton.Text = "Отмена";
            cancelButton.UseVisualStyleBackColor = true;
            cancelButton.Click += cancelButton_Click;

            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(396, 108);
            Controls.Add(cancelButton);
            Controls.Add(downloadedLabel);
            Controls.Add(progressBar);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Icon = (System.Drawing.Icon) resources.GetObject("$this.Icon");
            MaximumSize = new System.Drawing.Size(412, 147);
            MinimumSize = new System.Drawing.Size(412, 147);
            Name = "DownloadingForm";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Скачивание прошивки";
            FormClosing += DownloadingForm_FormClosing;
            Shown += DownloadingForm_Shown;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
