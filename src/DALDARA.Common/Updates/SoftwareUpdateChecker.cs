/*
 * Asks the web API, blocking the calling thread, whether the running version is current. If it is
 * not, the user is asked whether to download the update through a modal UpdatingForm. The outcome
 * comes back as a CheckResults value: UpToDate, UpdateNeeded after a completed download,
 * UpdateDiscarded on refusal or an incomplete download, or Error.
 */
using System.Windows.Forms;
using DALDARA.Data.Entities.Software;
using DALDARA.API;

namespace DALDARA.Common.Updates
{
    public class SoftwareUpdateChecker
    {
        #region Fields

        private readonly Form _form;
        private readonly DaldaraWebApi _api;
        private readonly SoftwareTypes _softwareType;
        private readonly string _currentVersion;

        #endregion

        #region Constructor

        public SoftwareUpdateChecker(Form form, DaldaraWebApi api, SoftwareTypes softwareType)
        {
            _form = form;
            _api = api;
            _softwareType = softwareType;
            // The assembly's product version is read once here and is the version every check
            // compares.
            _currentVersion = Application.ProductVersion;
        }

        #endregion

        #region Methods

        public CheckResults CheckAndDownloadUpdate()
        {
            // A result that is neither true nor false skips both branches and ends at Error.
            var isUpToDate = _api.CheckSoftwareIsUpToDate(_currentVersion, _softwareType).Result.Result;

            if (isUpToDate == true)
                return CheckResults.UpToDate;

            if (isUpToDate == false)
                if (MessageBox.Show(string.Format("Для продолжения работы необходимо обновить DALDARA {0}.\r\n\r\n", _softwareType) +
                        "Загрузить новую версию сейчас?", 
                        string.Format("DALDARA {0}", _softwareType),
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Asterisk)
                    == DialogResult.Yes)
                {
                    var info = _api.GetCurrentSoftwareInfo(_softwareType).Result.Result;
                    var fileInfo = _api.GetCurrentSoftwareFileInfo(_softwareType).Result.Result;

                    bool downloaded;

                    // Any exception from building, showing or disposing the form yields Error.
                    try
                    {
                        using var updatingForm = new UpdatingForm(_form, _api, _softwareType, fileInfo.FileLength, fileInfo.FileName, info.Instructions);
                        updatingForm.ShowDialog();
                        downloaded = updatingForm.UpdateDownloaded;
                    }
                    catch
                    {
                        return CheckResults.Error;
                    }

                    // The form itself reports whether the download finished.
                    if (!downloaded)
                        return CheckResults.UpdateDiscarded;

                    return CheckResults.UpdateNeeded;
                }
                else
                    return CheckResults.UpdateDiscarded;

            return CheckResults.Error;
        }

        #endregion
    }
}
