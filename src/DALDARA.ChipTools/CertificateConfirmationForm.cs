/*
 * A two-step dialog that confirms the certificate of one firmware download with an SMS code. On
 * load it disables every input, shows the first panel and fetches countries through the main
 * form's API, closing itself if that load fails. The first step checks the country and a
 * digits-only number of the country's NumberLength, then calls BeginCertificateConfirmation and
 * swaps to the second panel. The second step sends the code with CompleteCertificateConfirmation;
 * success puts the full number in Tag, sets DialogResult.OK and closes, while any failure goes
 * through PerformRetry back to the first panel. Replies are handled in task continuations, so
 * control changes are marshalled with Invoke.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DALDARA.API;
using DALDARA.API.Result;
using DALDARA.Common.Operations;
using DALDARA.Data.Entities.Certificates;
using DALDARA.Data.Entities.Location;

namespace DALDARA.ChipTools
{
    public partial class CertificateConfirmationForm : Form
    {
        private readonly MainForm _mainForm;

        public CertificateConfirmationForm(MainForm mainForm, int firmwareDownloadId)
        {
            _mainForm = mainForm;
            // The same download id is sent with both the begin and the complete request.
            FirmwareDownloadId = firmwareDownloadId;

            InitializeComponent();
        }

        /// <summary>
        /// Read through _mainForm on every access, so this dialog shares the main form's API
        /// client.
        /// </summary>
        private DaldaraWebApi Api => _mainForm.Api;

        /// <summary>
        /// Set only by the combo box selection handler; sendCodeButton_Click refuses to continue
        /// while it is null.
        /// </summary>
        private Country SelectedCountry { get; set; }
        
        private string PhoneNumber => phoneNumberTextBox.Text;

        private string Code => codeTextBox.Text;
        
        private int FirmwareDownloadId { get; }

        /// <summary>
        /// Built only after a successful send, as "+" plus the country code plus the local digits,
        /// for example code 7 and 9001234567 give +79001234567; handed back through Tag on success.
        /// </summary>
        private string LastPhoneNumber { get; set; }

        private void CertificateConfirmationForm_Load(object sender, EventArgs e)
        {
            Initialize();
        }

        private void countriesComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            SelectedCountry = (Country) countriesComboBox.SelectedItem;
        }

        private void sendCodeButton_Click(object sender, EventArgs e)
        {
            if (SelectedCountry == null)
            {
                _mainForm.Invoke((MethodInvoker)(() => MessageBox.Show("Выберите страну", "DALDARA Client", MessageBoxButtons.OK, MessageBoxIcon.Warning)));
                return;
            }

            if (string.IsNullOrWhiteSpace(PhoneNumber))
            {
                _mainForm.Invoke((MethodInvoker)(() => MessageBox.Show("Выберите страну и напишите номер телефона", "DALDARA Client", MessageBoxButtons.OK, MessageBoxIcon.Warning)));
                return;
            }

            // KeyPress filtering does not cover pasted text, so digits are checked again here,
            // together with the exact length, for example NumberLength 10 rejects a 9-digit entry.
            if (PhoneNumber.ToCharArray().Any(x => !char.IsDigit(x)) || PhoneNumber.Length != SelectedCountry.NumberLength)
            {
                _mainForm.Invoke((MethodInvoker)(() => MessageBox.Show("Выберите страну и напишите номер телефона без кода", "DALDARA Client", MessageBoxButtons.OK, MessageBoxIcon.Warning)));
                return;
            }

            var operation = Operation.Female("Отправка кода");

            // Both control groups stay disabled while the request runs; the second panel is
            // already shown but its controls only become usable once the reply arrives.
            DisableControls();

            firstStepPanel.Visible = false;
            secondStepPanel.Visible = true;

            _mainForm.NotifyOperationStart(operation);

            Api.BeginCertificateConfirmation(FirmwareDownloadId, SelectedCountry, PhoneNumber, isClientAgreedCheckBox.Checked)
               .ContinueWith(t =>
                {
                    var result = t.Result;
                    // On failure the message is shown and PerformRetry returns to the first panel
                    // with the phone controls enabled again.
                    if (result.HasError)
                    {
                        _mainForm.Invoke((MethodInvoker) (() =>
                        {
                            MessageBox.Show("Не удалось отправить код. Повторите попытку", "DALDARA Client", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            PerformRetry();
                        }));
                        return;
                    }

                    Invoke((MethodInvoker) (() =>
                    {
                        LastPhoneNumber = "+" + SelectedCountry.Code + PhoneNumber;
                        // The code length from the reply becomes the text box limit, and
                        // confirmCertificateButton_Click later demands exactly this length.
                        codeTextBox.MaxLength = result.Result.CodeLength;
                        EnableCodeControls();
                        // When the reply already holds a code, it is filled in and submitted at
                        // once through the confirm button, with no manual entry.
                        if (!string.IsNullOrWhiteSpace(result.Result.Code))
                        {
                            codeTextBox.Text = result.Result.Code;
                            confirmCertificateButton.PerformClick();
                        }
                    }));

                    _mainForm.NotifyOperationSuccess(operation);
                });
        }

        private void confirmCertificateButton_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(Code))
            {
                _mainForm.Invoke((MethodInvoker)(() => MessageBox.Show("Напишите код подтверждения из SMS-сообщения", "DALDARA Client", MessageBoxButtons.OK, MessageBoxIcon.Warning)));
                return;
            }

            // The entry must have the length set from the send reply and contain only digits.
            if (Code.Length != codeTextBox.MaxLength || !Code.All(char.IsDigit))
            {
                _mainForm.Invoke((MethodInvoker) (() => MessageBox.Show("Напишите код подтверждения из SMS-сообщения", "DALDARA Client", MessageBoxButtons.OK, MessageBoxIcon.Warning)));
                return;
            }

            var operation = Operation.Other("Подтверждение сертификата");
            // Copied before DisableControls, because DisableCodeControls clears the code text box.
            var code = Code;

            _mainForm.NotifyOperationStart(operation);

            DisableControls();

            Api.CompleteCertificateConfirmation(FirmwareDownloadId, code)
               .ContinueWith(t =>
                {
                    var result = t.Result;
                    if (result.HasError)
                    {
                        // Clears and disables the code controls before returning to the first
                        // step.
                        Invoke((MethodInvoker)DisableCodeControls);
                        _mainForm.Invoke((MethodInvoker) (() =>
                                                          {
                                                              MessageBox.Show("Что-то пошло не так. Повторите попытку", "DALDARA Client", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                                              PerformRetry();
                                                          }));
                        return;
                    }

                    // A reply without an error whose value is false means the code was not
                    // accepted, which is handled below as a failed operation.
                    if (result.Result)
                    {
                        _mainForm.NotifyOperationSuccess(operation);

                        // The caller reads the confirmed full number from Tag after an OK result.
                        Tag = LastPhoneNumber;
                        DialogResult = DialogResult.OK;
                        _mainForm.Invoke((MethodInvoker) Close);

                        return;
                    }
                    _mainForm.NotifyOperationFail(operation);

                    Invoke((MethodInvoker) DisableCodeControls);

                    _mainForm.Invoke((MethodInvoker) (() =>
                                                          {
                                                              MessageBox.Show("Неправильный код подтверждения. Повторите попытку", "DALDARA Client", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                                              PerformRetry();
                                                          }));
                });
        }
        
        private void Initialize()
        {
            DisableControls();

            secondStepPanel.Visible = false;
            firstStepPanel.Visible = true;

            LoadCountries();
        }

        private void LoadCountries()
        {
            var operation = Operation.Female("Загрузка стран");

            // Shared between the two continuations: the first fills it and returns whether the
            // load succeeded, the second reads it.
            IEnumerable<Country> countries = null;
            _mainForm.NotifyOperationStart(operation);

            Api.GetCountries().ContinueWith(t =>
                              {
                                  var c = t.Result; 
                                  if (c.HasError)
                                  {
                                      _mainForm.NotifyOperationFail(operation);
                                      return false;
                                  }

                                  countries = c.Result;

                                  _mainForm.NotifyOperationSuccess(operation);

                                  return true;
                              })
                .ContinueWith(t =>
                              {
                                  // Any other outcome closes the dialog, because the first step
                                  // cannot be used without a country list.
                                  if (t.Result && countries != null)
                                  {
                                      Invoke((MethodInvoker) (() =>
                                                              {
                                                                  // Countries are sorted by OrderString, and selecting
                                                                  // index 0 raises SelectedIndexChanged, which sets
                                                                  // SelectedCountry before the phone controls are
                                                                  // enabled.
                                                                  countriesComboBox.Items.AddRange(countries.OrderBy(x => x.OrderString).Cast<Object>().ToArray());
                                                                  countriesComboBox.SelectedIndex = 0;

                                                                  EnablePhoneNumberControls();
                                                              }));
                                      return;
                                  }
                                  Invoke((MethodInvoker)Close);
                              });
        }

        /// <summary>
        /// Disables both steps; this also clears any typed code through DisableCodeControls.
        /// </summary>
        private void DisableControls()
        {
            DisablePhoneNumberControls();
            DisableCodeControls();
        }

        private void DisablePhoneNumberControls()
        {
            countriesComboBox.Enabled = false;
            phoneNumberTextBox.Enabled = false;
            sendCodeButton.Enabled = false;
        }

        private void EnablePhoneNumberControls()
        {
            countriesComboBox.Enabled = true;
            phoneNumberTextBox.Enabled = true;
            sendCodeButton.Enabled = true;

            phoneNumberTextBox.Focus();
        }

        /// <summary>
        /// Clearing the text as well means every return to the second step starts with an empty
        /// code box.
        /// </summary>
        private void DisableCodeControls()
        {
            codeTextBox.Text = string.Empty;
            codeTextBox.Enabled = false;

            confirmCertificateButton.Enabled = false;

            retryButton.Enabled = false;
        }

        private void EnableCodeControls()
        {
            codeTextBox.Enabled = true;

            confirmCertificateButton.Enabled = true;

            retryButton.Enabled = true;

            codeTextBox.Focus();
        }

        private void phoneNumberTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Each key is rejected by default, and only digits and control keys such as Backspace
            // are let through; Enter is swallowed and sends the code request instead.
            e.Handled = true;
            if (char.IsDigit(e.KeyChar))
            {
                e.Handled = false;
            }
            else if (char.IsControl(e.KeyChar))
            {
                e.Handled = false;
                if (e.KeyChar == '\r')
                {
                    e.Handled = true;
                    sendCodeButton.PerformClick();
                }
            }
        }

        /// <summary>
        /// Same filter as the phone box, except that Enter submits the code.
        /// </summary>
        private void codeTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
            if (char.IsDigit(e.KeyChar))
            {
                e.Handled = false;
            }
            else if (char.IsControl(e.KeyChar))
            {
                e.Handled = false;
                if (e.KeyChar == '\r')
                {
                    e.Handled = true;
                    confirmCertificateButton.PerformClick();
                }
            }
        }

        private void retryButton_Click(object sender, EventArgs e)
        {
            PerformRetry();
        }

        /// <summary>
        /// Goes back to the first step and keeps the chosen country and the typed number, so the
        /// user can resend or correct them; the code is cleared.
        /// </summary>
        private void PerformRetry()
        {
            DisableCodeControls();
            EnablePhoneNumberControls();

            firstStepPanel.Visible = true;
            secondStepPanel.Visible = false;
        }

        private void cancelConfirmationButton_Click(object sender, EventArgs e)
        {
            // Closes without setting Tag or DialogResult.OK, so the caller receives no confirmed
            // number.
            Close();
        }
    }
}
