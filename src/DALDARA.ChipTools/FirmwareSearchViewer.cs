/*
 * Lists firmware search results in a grid and fills a read-only detail panel for the selected row.
 * The panel shows a price adjusted by the current user's price settings and offers download, buy
 * or request actions. SetSearchResult fills the grid, and each row carries its SearchResult in a
 * hidden column. Selecting a row goes through SetInfoPanel, which stores the row in _searchResult
 * and then calls UpdatePrice and SetSpecifications. The download buttons read _searchResult and
 * call DownloadFirmware, which may first show PPPForm with the _isPro and _addresses state that
 * UpdateProInformation refreshes, then prepares the file, fetches its file info, shows
 * DownloadingForm and, after a successful download, runs the certificate dialogs. API calls run as
 * tasks whose continuations reach the controls through Invoke or the captured synchronization
 * context.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DALDARA.API;
using DALDARA.API.Result;
using DALDARA.Common.Operations;
using DALDARA.Data;
using DALDARA.Data.Attributes;
using DALDARA.Data.Entities.Catalog;
using DALDARA.Data.Entities.Catalog.Specifications;
using DALDARA.Data.Entities.Certificates;
using DALDARA.Data.Entities.Common;
using DALDARA.Data.Entities.File;
using DALDARA.Data.Entities.Location;
using DALDARA.Data.Entities.Users;

namespace DALDARA.ChipTools
{
	/// <summary>
	/// Window that lists firmware search results on the left and shows details, price and download
	/// actions for the selected row on the right. It closes itself when the main form closes.
	/// </summary>
	public class FirmwareSearchViewer : Form
	{
		/// <summary>
		/// Supplies the API client, the current user and the operation notifications used
		/// throughout, and its Closing event also closes this window.
		/// </summary>
		private readonly MainForm _mainForm;
		/// <summary>
		/// The row last shown in the info panel, null until the first row is selected.
		/// </summary>
		private SearchResult _searchResult;
		/// <summary>
		/// Base address for the shop page in buyLinkLabel_LinkClicked. It ends with a slash, so the
		/// path is appended without one.
		/// </summary>
		private readonly string _meldebexHost = "https://firmware-shop.example/";
		/// <summary>
		/// Set from the API by UpdateProInformation and passed to PPPForm. It stays false until a
		/// non-stock download has refreshed it.
		/// </summary>
		private bool _isPro;
		/// <summary>
		/// Filled in place by UpdateProInformation and handed to PPPForm by reference, and left
		/// empty when the user is not pro.
		/// </summary>
		private List<LicenseProAddress> _addresses = new List<LicenseProAddress>();
		/// <summary>
		/// Each LabeledTextBox pairs a label with its text box so SetSpecifications can hide, fill
		/// and show both as one unit. The pairs are built in the constructor from controls that
		/// InitializeComponent creates.
		/// </summary>
		private readonly LabeledTextBox _supportedFlashersLabeledTextBox;
		private readonly LabeledTextBox _checkSumLabeledTextBox;
		private readonly LabeledTextBox _calibrationsLabeledTextBox;
		private readonly LabeledTextBox _calibrationBlockLabeledTextBox;
		private readonly LabeledTextBox _powerIncreaseLabeledTextBox;
		private readonly LabeledTextBox _torqueIncreaseLabeledTextBox;
		private readonly LabeledTextBox _disabledSystemsLabeledTextBox;
		private readonly LabeledTextBox _toxicityLevelLabeledTextBox;
		private readonly LabeledTextBox _gboLabeledTextBox;
		private readonly LabeledTextBox _descriptionLabeledTextBox;
		private readonly LabeledTextBox _necessarilyLabeledTextBox;
		private readonly LabeledTextBox _possiblyLabeledTextBox;
		private readonly LabeledTextBox _forbiddenLabeledTextBox;
		private readonly LabeledTextBox _fileUpdatedAtLabeledTextBox;
		/// <summary>
		/// Price of the selected row before the user's coefficient is applied. While it is null,
		/// UpdatePrice changes only visibility and not the price text.
		/// </summary>
		private decimal? _lastPrice;

		private IContainer components;
		/// <summary>
		/// Controls created and placed by InitializeComponent, none of which exists before the
		/// constructor has called it.
		/// </summary>
		private DataGridView firmwaresDataGridView;
		private SplitContainer splitContainer;
		private DataGridViewTextBoxColumn FirmwareNameColumn;
		private DataGridViewCheckBoxColumn FirmwareBoughtColumn;
		/// <summary>
		/// Hidden column that holds each row's SearchResult object. The selection handler reads the
		/// cell by this column's Name, so renaming the column breaks that lookup.
		/// </summary>
		private DataGridViewTextBoxColumn ResultObjectColumn;
		private LinkLabel buyLinkLabel;
		private Button downloadButton;
		private Button downloadNoCertificateButton;
		private Panel dockedPanel;
		private TextBox descriptionTextBox;
		private Label descriptionLabel;
		private TextBox gboTextBox;
		private Label gboLabel;
		private TextBox toxicityLevelTextBox;
		private Label toxicityLevelLabel;
		private TextBox disabledSystemsTextBox;
		private Label disabledSystemsLabel;
		private TextBox torqueIncreaseTextBox;
		private Label torqueIncreaseLabel;
		private TextBox powerIncreaseTextBox;
		private Label powerIncreaseLabel;
		private TextBox shouldMoveCalibrationsTextBox;
		private Label shouldMoveCalibrationsLabel;
		private TextBox checkSumTextBox;
		private Label checkSumLabel;
		private TextBox supportedFlashersTextBox;
		private Label supportedFlashersLabel;
		private TextBox fileSizeTextBox;
		private Label fileSizeLabel;
		private TextBox extensionTextBox;
		private Label extensionLabel;
		private TextBox authorNameTextBox;
		private Label authorLabel;
		private TextBox priceTextBox;
		private Label priceLabel;
		private TextBox firmwareTextBox;
		private Label firmwareLabel;
		private TextBox versionTextBox;
		private Label versionLabel;
		private TextBox modelTextBox;
		private Label modelLabel;
		private TextBox pcmTextBox;
		private Label pcmLabel;
		private TextBox brandTextBox;
		private Label brandLabel;
		private GroupBox guideGroupBox;
		private TextBox forbiddenTextBox;
		private Label forbiddenLabel;
		private TextBox possiblyTextBox;
		private Label possiblyLabel;
		private TextBox necessarilyTextBox;
		private Label necessarilyLabel;
		/// <summary>
		/// An empty 4 px label that spaces guideGroupBox from the field above it, shown and hidden
		/// together with the group.
		/// </summary>
		private Label guideOffsetLabel;
		private LinkLabel utilLinkLabel;
		private TextBox calibrationBlockOffsetTextBox;
		private Label calibrationBlockOffsetLabel;
		private LinkLabel firmwareRequestLinkLabel;
		private TextBox fileUpdatedAtTextBox;
		private Label fileUpdatedAtLabel;

		public FirmwareSearchViewer(MainForm mainForm)
		{
			_mainForm = mainForm;
			// The handler is removed again in MainFormOnClosing or in Dispose, and removing a
			// handler that is no longer attached has no effect, so both paths can run.
			_mainForm.Closing += MainFormOnClosing;
			InitializeComponent();
			Size = new Size(Width, 600);
			// Under Mono, hidden anchored controls keep their place in the 1307 px design when the window
			// shrinks above; the ones that start hidden go just under "Скачать без сертификата", as designed.
			downloadButton.Top = buyLinkLabel.Top = firmwareRequestLinkLabel.Top = downloadNoCertificateButton.Bottom + 3;
			// Matches the value FirmwareSearchViewer_Resize computes for the 600 px base height,
			// so the description starts at its base size.
			descriptionTextBox.Height = 120;
			
			// These pairs must be built after InitializeComponent, because they wrap controls that
			// exist only after it runs.
			_supportedFlashersLabeledTextBox = new LabeledTextBox(supportedFlashersLabel, supportedFlashersTextBox);
			_checkSumLabeledTextBox = new LabeledTextBox(checkSumLabel, checkSumTextBox);
			_calibrationsLabeledTextBox = new LabeledTextBox(shouldMoveCalibrationsLabel, shouldMoveCalibrationsTextBox);
			_calibrationBlockLabeledTextBox = new LabeledTextBox(calibrationBlockOffsetLabel, calibrationBlockOffsetTextBox);
			_necessarilyLabeledTextBox = new LabeledTextBox(necessarilyLabel, necessarilyTextBox);
			_possiblyLabeledTextBox = new LabeledTextBox(possiblyLabel, possiblyTextBox);
			_forbiddenLabeledTextBox = new LabeledTextBox(forbiddenLabel, forbiddenTextBox);
			_powerIncreaseLabeledTextBox = new LabeledTextBox(powerIncreaseLabel, powerIncreaseTextBox);
			_torqueIncreaseLabeledTextBox = new LabeledTextBox(torqueIncreaseLabel, torqueIncreaseTextBox);
			_disabledSystemsLabeledTextBox = new LabeledTextBox(disabledSystemsLabel, disabledSystemsTextBox);
			_toxicityLevelLabeledTextBox = new LabeledTextBox(toxicityLevelLabel, toxicityLevelTextBox);
			_gboLabeledTextBox = new LabeledTextBox(gboLabel, gboTextBox);
			_descriptionLabeledTextBox = new LabeledTextBox(descriptionLabel, descriptionTextBox);
			_fileUpdatedAtLabeledTextBox = new LabeledTextBox(fileUpdatedAtLabel, fileUpdatedAtTextBox);
			
			// UpdatePrice reads _mainForm.CurrentUser without a null check, so the main form must
			// already have a current user when this window is built.
			_lastPrice = null;
			UpdatePrice();
		}

		private void MainFormOnClosing(object sender, CancelEventArgs cancelEventArgs)
		{
			// Unsubscribes before closing, so the main form is not left holding a handler on this
			// disposed window.
			_mainForm.Closing -= MainFormOnClosing;
			Close();
		}

		public void SetSearchResult(SearchResults firmwareSearchResults)
		{
			// A null set, or a set of any other element type, is ignored and the rows already
			// shown stay in place.
			if (firmwareSearchResults?.ElementType != ElementTypes.Firmware)
			{
				return;
			}

			// Clearing the rows can raise SelectionChanged with nothing selected, which the
			// handler ignores.
			firmwaresDataGridView.Rows.Clear();
			// Rows keep the order in which Results yields them.
			foreach (SearchResult searchResult in firmwareSearchResults.Results)
			{
				// The third value fills the hidden ResultObjectColumn with the SearchResult
				// itself, which is how the selection handler gets the object back.
				firmwaresDataGridView.Rows.Add(searchResult.Name, searchResult.Bought, searchResult);
			}
		}

		private void firmwaresDataGridView_SelectionChanged(object sender, EventArgs e)
		{
			// The grid is single-select with full-row selection, so at most one row is selected
			// and only that row is used.
			if (firmwaresDataGridView.SelectedRows.Count < 1)
			{
				return;
			}

			// The row's full SearchResult is read from the hidden column rather than looked up
			// again by name.
			var searchResult = firmwaresDataGridView.SelectedRows[0].Cells["ResultObjectColumn"]?.Value as SearchResult;
			// A row whose hidden cell holds no SearchResult leaves the panel as it was.
			if (searchResult == null)
			{
				return;
			}

			SetInfoPanel(searchResult);
		}
		
		private void SetInfoPanel(SearchResult searchResult)
		{
			// Kept as the current selection for the buy link and both download buttons.
			_searchResult = searchResult;
			brandTextBox.Text = searchResult.BrandName;
			pcmTextBox.Text = searchResult.PcmName;
			modelTextBox.Text = searchResult.ModelName;
			versionTextBox.Text = searchResult.VersionName;
			firmwareTextBox.Text = searchResult.Name;
			descriptionTextBox.Text = searchResult.Description;
			// Set before UpdatePrice, which reads this field to compute the price it shows.
			_lastPrice = searchResult.Price;
			UpdatePrice();
			// Author is dereferenced without a check, so every SearchResult shown here must carry
			// an author.
			authorNameTextBox.Text = searchResult.Author.AuthorName;
			extensionTextBox.Text = searchResult.Extension;
			// A null size gives the not-available text from GetSizeString instead of a number.
			fileSizeTextBox.Text = GetSizeString(searchResult.Size);

			// downloadButton, buyLinkLabel and firmwareRequestLinkLabel share one position below
			// the no-certificate button, and each branch below leaves at most one of them visible.
			if (searchResult.CanBeDownloaded)
			{
				downloadButton.Visible = true;
				downloadButton.Enabled = true;
				downloadNoCertificateButton.Enabled = true;
				downloadNoCertificateButton.Visible = true;
				buyLinkLabel.Visible = false;
				firmwareRequestLinkLabel.Visible = false;
			}
			else
			{
				downloadButton.Visible = false;
				downloadButton.Enabled = false;
				downloadNoCertificateButton.Enabled = false;
				downloadNoCertificateButton.Visible = false;

				// A file that cannot be downloaded gets one of three links: buy it if not bought,
				// show the request link if a custom encrypted request exists, otherwise ask for
				// loader data.
				if (!searchResult.Bought)
				{
					// The not-bought case and the no-request case both reuse buyLinkLabel with
					// different text, and its click handler opens the same shop page in either
					// case.
					buyLinkLabel.Visible = true;
					buyLinkLabel.Tag = ElementTypes.Firmware;
					buyLinkLabel.Text = "Купить на сайте firmware-shop.example";
					firmwareRequestLinkLabel.Visible = false;
				}
				else if (searchResult.CustomEncryptedFirmwareRequestId.HasValue)
				{
					buyLinkLabel.Visible = false;
					firmwareRequestLinkLabel.Visible = true;
					firmwareRequestLinkLabel.Tag = searchResult.CustomEncryptedFirmwareRequestId;
				}
				else
				{
					buyLinkLabel.Visible = true;
					buyLinkLabel.Tag = ElementTypes.Firmware;
					buyLinkLabel.Text = "Указать данные загрузчика";
					firmwareRequestLinkLabel.Visible = false;
				}
			}
			
			// Runs after the basic fields, so the optional fields are reset and refilled for this
			// row.
			SetSpecifications(searchResult.FirmwareSpecifications, searchResult.UtilPcm, searchResult.FileUpdatedAt);
		}

		/// <summary>
		/// Opens the shop page for the selected firmware by id; for example, id 42 gives the host
		/// followed by shop/firmware/42. It does nothing before a row has been chosen.
		/// </summary>
		private void buyLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			if (_searchResult == null)
			{
				return;
			}

			OpenUrl($"{_meldebexHost}shop/firmware/{_searchResult.Id}");
		}

		private void downloadButton_Click(object sender, EventArgs e)
		{
			// Stock firmware always goes straight to the no-certificate download without
			// refreshing the licence or user info.
			if (_searchResult.IsStock)
			{
				// Passing true as withoutCertificate means PPPForm is never shown for stock
				// firmware.
				DownloadFirmware(_searchResult.Id, true, _searchResult.CustomEncryptedFirmwareId);
			}
			else
			{
				// Non-stock firmware first refreshes the pro status, addresses and user info in
				// parallel. The download is then marshalled back to the UI thread, because it
				// opens a modal form that needs that state.
				Task.Factory.ContinueWhenAll(new Task[] { UpdateProInformation(), _mainForm.UpdateUserInfo() },
					(results) => Invoke((MethodInvoker) (() =>
						DownloadFirmware(_searchResult.Id, _searchResult.IsStock, _searchResult.CustomEncryptedFirmwareId))));
			}
		}

		/// <summary>
		/// Skips the certificate dialog for any firmware, stock or not, and does not refresh the
		/// pro status first.
		/// </summary>
		private void downloadNoCertificateButton_Click(object sender, EventArgs e)
		{
			DownloadFirmware(_searchResult.Id, true, _searchResult.CustomEncryptedFirmwareId);
		}

		/// <summary>
		/// Nothing in this class passes false, and every outcome of a started download ends by
		/// passing true.
		/// </summary>
		public void ChangeDownloadButtonState(bool enabled)
		{
			// Called from task continuations, so it goes through Invoke to touch the buttons on
			// the UI thread.
			Invoke((MethodInvoker)(() =>
			{
				downloadButton.Enabled = enabled;
				downloadNoCertificateButton.Enabled = enabled;
			}));
		}

		private string GetSizeString(long? size)
		{
			if (!size.HasValue)
			{
				return "Н/Д";
			}
			
			// The divisor works out to 1024, so bytes become binary kilobytes rounded to two
			// places, e.g. 1000 bytes gives 0.98.
			decimal sizeInKb = Math.Round(size.Value / (1024 * 10 / (decimal) 10), 2, MidpointRounding.AwayFromZero);
			// The number is formatted with the current culture, so the decimal separator follows
			// the user's settings.
			return $"{sizeInKb} КБ";
		}

		private void SetSpecifications(FirmwareSpecifications specifications, DALDARA.Data.Entities.Utils.UtilPcm.UtilPcm utilPcm, DateTime? fileUpdatedAt)
		{
			// Every optional field is hidden first and shown again only when the new selection has
			// a value, so nothing is left over from the previous row.
			_supportedFlashersLabeledTextBox.Hide();
			_checkSumLabeledTextBox.Hide();
			_calibrationsLabeledTextBox.Hide();
			_calibrationBlockLabeledTextBox.Hide();
			utilLinkLabel.Hide();
			guideOffsetLabel.Hide();
			guideGroupBox.Hide();
			_necessarilyLabeledTextBox.Hide();
			_possiblyLabeledTextBox.Hide();
			_forbiddenLabeledTextBox.Hide();
			_powerIncreaseLabeledTextBox.Hide();
			_torqueIncreaseLabeledTextBox.Hide();
			_disabledSystemsLabeledTextBox.Hide();
			_toxicityLevelLabeledTextBox.Hide();
			_gboLabeledTextBox.Hide();
			_fileUpdatedAtLabeledTextBox.Hide();
			// The description is the one optional field that is always shown.
			_descriptionLabeledTextBox.Show();

			if (fileUpdatedAt.HasValue)
			{
				// Shows the date only, day first with dots as separators, and drops the time of
				// day.
				_fileUpdatedAtLabeledTextBox.SetValueAndShow(fileUpdatedAt.Value.ToString("dd.MM.yyyy"));
			}

			if (specifications != null)
			{
				// Null keeps the field hidden. True and false are both shown, as text that
				// BoolNamedTypes picks for the checksum key.
				if (specifications.WasChecksumRecalculated != null)
				{
					_checkSumLabeledTextBox.SetValueAndShow(BoolNamedTypes.GetDisplayName(specifications.WasChecksumRecalculated, "checksum"));
				}
				// An empty list is treated like null and keeps the field hidden.
				if (specifications.SupportedFlashers?.Any() == true)
				{
					_supportedFlashersLabeledTextBox.SetValueAndShow(
						string.Join(", ", specifications.SupportedFlashers.Select(x => x.Name)));
				}

				if (specifications.ShouldMoveCalibrations != null)
				{
					_calibrationsLabeledTextBox.SetValueAndShow(BoolNamedTypes.GetDisplayName(
						specifications.ShouldMoveCalibrations, "calibration"));
					// The block address is offered only when calibrations must be moved, and a
					// blank address keeps it hidden.
					if (specifications.ShouldMoveCalibrations == true)
					{
						string calibrationBlockAddress = specifications.CalibrationBlockAddress;
						if (!string.IsNullOrWhiteSpace(calibrationBlockAddress))
						{
							_calibrationBlockLabeledTextBox.SetValueAndShow(calibrationBlockAddress);
						}
					}
				}

				// The link needs both the flag and a UtilPcm. Its address, which includes the
				// UtilPcm id, is kept in Tag for utilLinkLabel_LinkClicked.
				if (specifications.CanUseUtils && utilPcm != null)
				{
					utilLinkLabel.Tag = $"https://firmware-shop.example/utils/pcm/{utilPcm.Id}";
					utilLinkLabel.Show();
					utilLinkLabel.BringToFront();
				}

				// Power and torque ranges go through the same local formatter.
				string powerIncreaseString = GetPercentString(specifications.PowerIncreaseFrom,
					specifications.PowerIncreaseTo);
				if (!string.IsNullOrWhiteSpace(powerIncreaseString))
				{
					_powerIncreaseLabeledTextBox.SetValueAndShow(powerIncreaseString);
				}

				string torqueIncreaseString = GetPercentString(specifications.TorqueIncreaseFrom,
					specifications.TorqueIncreaseTo);
				if (!string.IsNullOrWhiteSpace(torqueIncreaseString))
				{
					_torqueIncreaseLabeledTextBox.SetValueAndShow(torqueIncreaseString);
				}

				// The level's text comes from the GetDisplayName extension on the nullable enum.
				if (specifications.ToxicityLevel.HasValue)
				{
					_toxicityLevelLabeledTextBox.SetValueAndShow(specifications.ToxicityLevel.GetDisplayName());
				}

				if (specifications.IsGboCompatible.HasValue)
				{
					_gboLabeledTextBox.SetValueAndShow(
						BoolNamedTypes.GetDisplayName(specifications.IsGboCompatible, "gbo"));
				}

				// Connector guidance is built only when the firmware lists disabled systems and
				// also has connector info. Otherwise the guide group stays hidden.
				if (specifications.DisabledSystems?.Any() == true)
				{
					_disabledSystemsLabeledTextBox.SetValueAndShow(
						string.Join(", ",specifications.DisabledSystems.Select(x => x.Name)));

					if (specifications.RemovingConnectorsInfo?.Any() == true)
					{
						// Groups connector entries by disabled-system id. One connector tied to
						// several systems appears under each of them.
						var connectorsBasedOnDisableSystems = new Dictionary<int, List<RemovingConnectorInfo>>();
						foreach (var removingConnectorInfo in specifications.RemovingConnectorsInfo)
						{
							foreach (DisabledSystem disabledSystem in removingConnectorInfo.RemovingConnector
								.DisabledSystems)
							{
								if (!connectorsBasedOnDisableSystems.ContainsKey(disabledSystem.Id))
								{
									connectorsBasedOnDisableSystems[disabledSystem.Id] = new List<RemovingConnectorInfo>();
								}

								connectorsBasedOnDisableSystems[disabledSystem.Id].Add(removingConnectorInfo);
							}
						}

						// This holds whenever any connector lists at least one disabled system.
						// The group box is then shown even if none of those systems is disabled by
						// this firmware, in which case its three fields stay hidden.
						if (connectorsBasedOnDisableSystems.Count > 0)
						{
							var necessarilyRemovingConnectors = new HashSet<string>();
							var possiblyRemovingConnectors = new HashSet<string>();
							var forbiddenRemovingConnectors = new HashSet<string>();

							guideOffsetLabel.Show();
							guideOffsetLabel.BringToFront();
							guideGroupBox.Show();
							guideGroupBox.BringToFront();

							// Only systems this firmware actually disables are looked up, so
							// connectors tied only to other systems are ignored. The hash sets
							// merge a name that several systems require into one entry. Options
							// other than the three listed are skipped.
							foreach (DisabledSystem disabledSystem in specifications.DisabledSystems)
							{
								if (connectorsBasedOnDisableSystems.ContainsKey(disabledSystem.Id))
								{
									foreach (RemovingConnectorInfo removingConnectorInfo in
										connectorsBasedOnDisableSystems[disabledSystem.Id])
									{
										switch (removingConnectorInfo.RemovingOption)
										{
											case ConnectorsRemovingOptions.Required:
												necessarilyRemovingConnectors.Add(removingConnectorInfo.RemovingConnector.Name);
												break;
											case ConnectorsRemovingOptions.Optional:
												possiblyRemovingConnectors.Add(removingConnectorInfo.RemovingConnector.Name);
												break;
											case ConnectorsRemovingOptions.Forbidden:
												forbiddenRemovingConnectors.Add(removingConnectorInfo.RemovingConnector.Name);
												break;
										}
									}
								}
							}

							// Names are joined in the order the set enumerates them, and HashSet
							// does not promise insertion order.
							if (necessarilyRemovingConnectors.Count > 0)
							{
								_necessarilyLabeledTextBox.SetValueAndShow(
									string.Join(", ", necessarilyRemovingConnectors));
							}

							if (possiblyRemovingConnectors.Count > 0)
							{
								_possiblyLabeledTextBox.SetValueAndShow(string.Join(", ", possiblyRemovingConnectors));
							}

							if (forbiddenRemovingConnectors.Count > 0)
							{
								_forbiddenLabeledTextBox.SetValueAndShow(string.Join(", ", forbiddenRemovingConnectors));
							}
						}
					}
				}
			}
			else
			{
				// Without specifications, only the base fields, the file date when there is one,
				// and the description remain visible.
				_descriptionLabeledTextBox.Show();
			}

			// Formats a range as a percentage, e.g. 10 and 20 give "10–20%", 15 and 15 give "15%",
			// only 20 gives "20%", and both null give null, which hides the field.
			string GetPercentString(decimal? from, decimal? to)
			{
				if (!from.HasValue && !to.HasValue)
				{
					return null;
				}

				if (from.HasValue && to.HasValue)
				{
					return from != to ? $"{from}–{to}%" : $"{from}%";
				}

				return $"{from ?? to}%";
			}
		}

		/// <summary>
		/// Runs the checks on a pool thread and returns the task, so callers can wait for the pro
		/// status and address list before PPPForm needs them.
		/// </summary>
		private Task UpdateProInformation()
		{
			return Task.Factory.StartNew(() =>
			{
				Operation checkProLicenseOperation = Operation.Female("Проверка статуса");
				_mainForm.NotifyOperationStart(checkProLicenseOperation);
				// Blocking on Result is acceptable here because this runs on a pool thread, not
				// the UI thread.
				_isPro = _mainForm.Api.IsPro(_mainForm.CurrentUser.Id).Result.Result == true;
				// Cleared and refilled in place, so a non-pro user ends up with an empty list. The
				// same list instance is what DownloadFirmware hands to PPPForm.
				_addresses.Clear();
				if (_isPro)
				{
					Operation getAddressesOperation = Operation.Other("Получение списка адресов");
					_mainForm.NotifyOperationStart(getAddressesOperation);
					foreach (LicenseProAddress licenseProAddress in _mainForm.Api.GetMyActiveLicenseProAddresses()
						.Result.Result)
					{
						_addresses.Add(licenseProAddress);
					}
				}
			});
		}

		private void DownloadFirmware(int firmwareId, bool withoutCertificate, int? customEncryptedFirmwareId)
		{
            // Starts as No, so a download without a certificate takes the no-certificate branch
            // below. With a certificate, only Yes from PPPForm prepares a download. Any other
            // result leaves task null and nothing further runs.
            var dialogResult = DialogResult.No;
            Task<IApiResult<FirmwareDownloadInfo>> task = null;
            var certificate = default(Certificate);
            var firmwareDownloadId = 0;
            var validationCode = "";

			// PPPForm takes brand and model from the text boxes, so it reflects the row shown in
			// the info panel at this moment.
			if (!withoutCertificate)
			{
                var formPpp = new PPPForm(brandTextBox.Text, modelTextBox.Text, _mainForm.CurrentUser, _isPro, _addresses);
                dialogResult = formPpp.ShowDialog();
				// PPPForm leaves its chosen Certificate in Tag, and any other value there gives a
				// null certificate.
				certificate = formPpp.Tag as Certificate;
			}

			// One operation object covers both API calls and is reported as failed from whichever
			// continuation sees the error.
			var downloadFirmwareOperation = Operation.Other("Скачивание прошивки");
			// Yes sends the certificate with the prepare call. No, whether chosen in PPPForm or
			// left as the default, uses the no-certificate call.
			if (dialogResult == DialogResult.Yes)
			{
				_mainForm.NotifyOperationStart(downloadFirmwareOperation);
				task = _mainForm.Api.PrepareFirmware(firmwareId, certificate, customEncryptedFirmwareId);
			}
			else if (dialogResult == DialogResult.No)
			{
				_mainForm.NotifyOperationStart(downloadFirmwareOperation);
				task = _mainForm.Api.PrepareFirmwareNoCertificate(firmwareId, customEncryptedFirmwareId);
			}

			// The first continuation runs off the UI thread, so forms that must be shown on it are
			// reached through Invoke; the second runs on the UI thread.
			task?.ContinueWith(t =>
			{
				IApiResult<FirmwareDownloadInfo> result = t.Result;
				if (result.HasError)
				{
					_mainForm.NotifyOperationFail(downloadFirmwareOperation);
					ChangeDownloadButtonState(true);

					// Only ApiException messages are shown to the user. Other errors are reported
					// only through the failed operation.
					if (result.Exception is ApiException)
					{
						Invoke((MethodInvoker) (() =>
							MessageBox.Show(result.Exception.Message, "DALDARA ChipTools", MessageBoxButtons.OK, MessageBoxIcon.Warning)));
					}
					// Returns a failed result so the next continuation takes its error branch
					// instead of reading file info.
					return new ApiResult<FirmwareFileInfo>(null, new Exception());
				}

				FirmwareDownloadInfo firmwareDownloadInfo = result.Result;
				// These locals are written here and read in the next continuation, which
				// ContinueWith orders after this one.
				firmwareDownloadId = firmwareDownloadInfo.FirmwareDownloadId;
				validationCode = firmwareDownloadInfo.ValidationCode;
				// Blocks this pool thread until the file info arrives, so the next continuation
				// receives a finished result.
				return _mainForm.Api.GetFirmwareFileInfo(firmwareDownloadInfo.FirmwareDownloadId).Result;
			}).ContinueWith(t =>
			{
				IApiResult<FirmwareFileInfo> result = t.Result;
				if (result.HasError)
				{
					_mainForm.NotifyOperationFail(downloadFirmwareOperation);
					ChangeDownloadButtonState(true);
					return;
				}
				FirmwareFileInfo firmwareFileInfo = result.Result;
				// DownloadingForm receives the download id, file length, name and hash bytes, and
				// its dialog result picks the branch below.
				var downloadingForm = new DownloadingForm(_mainForm,
						firmwareDownloadId,
						firmwareFileInfo.FileLength,
						firmwareFileInfo.FullName,
						firmwareFileInfo.Hash.ToByteArray());
				// Every branch re-enables the download buttons, and only OK goes on to the
				// certificate steps.
				switch (downloadingForm.ShowDialog()) {
				case DialogResult.Retry:
					MessageBox.Show("В ходе передачи прошивка была повреждена.\r\nСистеме автоматического восстановления не удалось вернуть прошивке исходный вид.\r\nПожалуйста, попробуйте скачать прошивку еще раз.", "DALDARA ChipTools", MessageBoxButtons.OK, MessageBoxIcon.Warning);
						ChangeDownloadButtonState(true);
					break;
				case DialogResult.Ignore:
					MessageBox.Show("В ходе сохранения прошивка была модифицирована.\r\nПожалуйста, проверьте систему на наличие вредоносного программного обеспечения и повторите скачивание.", "DALDARA ChipTools", MessageBoxButtons.OK, MessageBoxIcon.Warning);
						ChangeDownloadButtonState(true);
					break;
				case DialogResult.OK:
					// A certificate is offered only when the server returned a validation code and
					// the user confirmed it.
					if (!string.IsNullOrEmpty(validationCode) && ConfirmCertificate(firmwareDownloadId))
						AskAndDownloadCertificate(firmwareDownloadId, validationCode);
					ChangeDownloadButtonState(true);
					break;
				default: ChangeDownloadButtonState(true);
					break;
				}
			}, TaskScheduler.FromCurrentSynchronizationContext());
		}

		/// <summary>
		/// Repeatedly shows PPPCertificateQuestionForm. Yes leads to a typed certificate download,
		/// OK to a light download followed by printing, and Retry to sending by e-mail.
		/// </summary>
		private void AskAndDownloadCertificate(int firmwareDownloadId, string validationCode)
		{
			DialogResult result = DialogResult.Cancel;
			// The same form instance is shown on every pass.
			var form = new PPPCertificateQuestionForm(_mainForm, validationCode);

			// The question form is shown again after each action, so the user can save, print and
			// e-mail in turn. Only No or Cancel leaves the loop.
			do
			{
				switch (result = form.ShowDialog())
				{
					case DialogResult.Yes:
						{
							var pppCertificateTypeForm = new PPPCertificateTypeForm();
							if (pppCertificateTypeForm.ShowDialog() == DialogResult.Yes)
							{
								// The type form's Tag carries the isLight flag as a bool.
								DownloadPPPCertificate(firmwareDownloadId, (bool)pppCertificateTypeForm.Tag);
							}
						}
						break;

					case DialogResult.OK:
						{
							// Printing reads the light certificate saved to this temp path. It is
							// printed only when that download finished with OK.
							string filePath = CertificateStorageManager.GetTempFilePath(firmwareDownloadId);
							if (DownloadPPPCertificate(firmwareDownloadId, true, filePath) == DialogResult.OK)
							{
								PrintCertificate(firmwareDownloadId);
							}
						}
						break;

					case DialogResult.Retry:
						var pppEmailForm = new PPPEmailForm();
						if (pppEmailForm.ShowDialog() == DialogResult.OK)
						{
							SendCertificate(firmwareDownloadId, pppEmailForm.Email);
						}
						break;
				}
				// Resets the form's result after each pass. The loop test reads the local result,
				// not this property.
				form.DialogResult = DialogResult.No;
			} while (result != DialogResult.No && result != DialogResult.Cancel);
		}

		/// <summary>
		/// Only the print branch passes a path, and the typed download relies on the default.
		/// </summary>
		private DialogResult DownloadPPPCertificate(int firmwareDownloadId, bool isLight, string filePath = "")
		{
			var downloadingForm = new PPPCertificateDownloadingForm(_mainForm, firmwareDownloadId, isLight, filePath);
			return downloadingForm.ShowDialog();
		}

		/// <summary>
		/// Print runs before the using scopes dispose the printer and the dialog.
		/// </summary>
		private void PrintCertificate(int firmwareDownloadId)
		{
			using var certificatePrinter = new CertificatePrinter(firmwareDownloadId);
			using var printDialog = new PrintDialog{ Document = certificatePrinter.Document };
			if (printDialog.ShowDialog() == DialogResult.OK)
			{
				certificatePrinter.Document.Print();
			}
		}

		/// <summary>
		/// Returns at once. The continuation only reports success or failure through the main form.
		/// </summary>
		private void SendCertificate(int firmwareDownloadId, string email)
		{
			var sendCertificateOperation = Operation.Female("Отправка сертификата по e-mail");
			_mainForm.NotifyOperationStart(sendCertificateOperation);
			_mainForm.Api.SendCertificate(firmwareDownloadId, email).ContinueWith(t =>
			{
				if (t.Result.HasError)
				{
					_mainForm.NotifyOperationFail(sendCertificateOperation);
				}
				else
				{
					_mainForm.NotifyOperationSuccess(sendCertificateOperation);
				}
			});
        }

		private bool ConfirmCertificate(int firmwareDownloadId)
		{
			var formResult = false;
			// Shown through Invoke because this is called from a download continuation. The result
			// is copied out of the delegate before returning.
			Invoke((MethodInvoker)(() =>
			{
				var confirmationForm = new CertificateConfirmationForm(_mainForm, firmwareDownloadId);
				formResult = confirmationForm.ShowDialog() == DialogResult.OK;
			}));
			// Invoke waits for the dialog to close, so formResult already holds its answer here.
			return formResult;
		}

		private void OpenUrl(string url)
		{
			try
			{
				// If the shell cannot open the URL, the link is shown in a helper form instead.
				System.Diagnostics.Process.Start(url);
			}
			catch
			{
				// Any exception from Process.Start lands here, whatever its cause.
				var urlHelperForm = new UrlHelperForm(url);
				urlHelperForm.ShowDialog();
			}
		}
		
		private void FirmwareSearchViewer_Resize(object sender, EventArgs e)
		{
			// Keeps the description 120 px tall at the default 600 px height and grows or shrinks
			// it with the window, never below 50 px. For example, a height of 700 gives 220.
			descriptionTextBox.Height = Math.Max(Height - 600 + 120, 50);
		}

		/// <summary>
		/// The Tag holds the address set in SetSpecifications, and without one the click does
		/// nothing.
		/// </summary>
		private void utilLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			if (!(utilLinkLabel.Tag is string tag))
			{
				return;
			}
			
			OpenUrl(tag);
		}

		/// <summary>
		/// Sets the price label and box visibility from the current user's price option. When a
		/// price is known and not hidden, it writes that price scaled by the user's coefficient.
		/// </summary>
		private void UpdatePrice()
		{
			// Users with no price settings see the plain firmware price.
			PriceSettingsOptions priceOption = _mainForm.CurrentUser.PriceSettings?.Option ?? PriceSettingsOptions.FirmwarePrice;
			// Stays 1 for the plain price option, so the price is shown unchanged.
			var coefficient = 1.0m;
			switch (priceOption)
			{
				case PriceSettingsOptions.FirmwarePrice:
					priceLabel.Text = @"Цена:";
					priceLabel.Show();
					priceTextBox.Show();
					break;

				case PriceSettingsOptions.DiscountedPrice:
					priceLabel.Text = @"Цена:";
					// A missing coefficient falls back to 1, i.e. no discount.
					coefficient = _mainForm.CurrentUser.PriceSettings?.Coefficient ?? 1.0m;
					priceLabel.Show();
					priceTextBox.Show();
					break;

				case PriceSettingsOptions.DoNotShow:
					priceLabel.Hide();
					priceTextBox.Hide();
					break;
			}
			
			// The constructor calls this with no price, only to set label visibility. The text box
			// keeps its old text in that case.
			if (_lastPrice != null && priceOption != PriceSettingsOptions.DoNotShow)
			{
				// E.g. a price of 1000 with a 0.85 coefficient shows "850.00". Halves round away
				// from zero, so 10.005 shows "10.01".
				var price = Math.Round(_lastPrice.Value * coefficient, 2, MidpointRounding.AwayFromZero);
				// F2 always shows two decimals, using the current culture's separator.
				priceTextBox.Text = price.ToString("F2");
			}
		}

		protected override void Dispose(bool disposing)
		{
			// A viewer closed by the user no longer waits for the main form to close.
			_mainForm.Closing -= MainFormOnClosing;
			// components is disposed only on an explicit dispose, and only if it was created.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the designed layout: the grid in the left split panel, and in the right one the
		/// scrollable dockedPanel of top-docked label and text box pairs plus the bottom-anchored
		/// download buttons and links. Top-docked controls stack in reverse of the order they are
		/// added, so brandLabel, added last, sits at the top and the description at the bottom. The
		/// layout is designed 1307 px tall, which the constructor then shrinks.
		/// </summary>
		private void InitializeComponent()
		{
			var columnHeadersCellStyle = new DataGridViewCellStyle();
			var resources = new ComponentResourceManager(typeof(FirmwareSearchViewer));
			firmwaresDataGridView = new DataGridView();
			FirmwareNameColumn = new DataGridViewTextBoxColumn();
			FirmwareBoughtColumn = new DataGridViewCheckBoxColumn();
			ResultObjectColumn = new DataGridViewTextBoxColumn();
			splitContainer = new SplitContainer();
			firmwareRequestLinkLabel = new LinkLabel();
			dockedPanel = new Panel();
			descriptionTextBox = new TextBox();
			descriptionLabel = new Label();
			guideGroupBox = new GroupBox();
			forbiddenTextBox = new TextBox();
			forbiddenLabel = new Label();
			possiblyTextBox = new TextBox();
			possiblyLabel = new Label();
			necessarilyTextBox = new TextBox();
			necessarilyLabel = new Label();
			disabledSystemsTextBox = new TextBox();
			disabledSystemsLabel = new Label();
			gboTextBox = new TextBox();
			gboLabel = new Label();
			toxicityLevelTextBox = new TextBox();
			toxicityLevelLabel = new Label();
			torqueIncreaseTextBox = new TextBox();
			torqueIncreaseLabel = new Label();
			powerIncreaseTextBox = new TextBox();
			powerIncreaseLabel = new Label();
			utilLinkLabel = new LinkLabel();
			calibrationBlockOffsetTextBox = new TextBox();
			calibrationBlockOffsetLabel = new Label();
			guideOffsetLabel = new Label();
			shouldMoveCalibrationsTextBox = new TextBox();
			shouldMoveCalibrationsLabel = new Label();
			supportedFlashersTextBox = new TextBox();
			supportedFlashersLabel = new Label();
			checkSumTextBox = new TextBox();
			checkSumLabel = new Label();
			fileSizeTextBox = new TextBox();
			fileSizeLabel = new Label();
			extensionTextBox = new TextBox();
			extensionLabel = new Label();
			authorNameTextBox = new TextBox();
			authorLabel = new Label();
			priceTextBox = new TextBox();
			priceLabel = new Label();
			firmwareTextBox = new TextBox();
			firmwareLabel = new Label();
			versionTextBox = new TextBox();
			versionLabel = new Label();
			modelTextBox = new TextBox();
			modelLabel = new Label();
			pcmTextBox = new TextBox();
			pcmLabel = new Label();
			brandTextBox = new TextBox();
			brandLabel = new Label();
			buyLinkLabel = new LinkLabel();
			downloadNoCertificateButton = new Button();
			downloadButton = new Button();
			fileUpdatedAtTextBox = new TextBox();
			fileUpdatedAtLabel = new Label();
			((ISupportInitialize)firmwaresDataGridView).BeginInit();
			((ISupportInitialize)splitContainer).BeginInit();
			splitContainer.Panel1.SuspendLayout();
			splitContainer.Panel2.SuspendLayout();
			splitContainer.SuspendLayout();
			dockedPanel.SuspendLayout();
			guideGroupBox.SuspendLayout();
			SuspendLayout();
			// 
			// firmwaresDataGridView
			// 
			firmwaresDataGridView.AllowUserToAddRows = false;
			firmwaresDataGridView.AllowUserToDeleteRows = false;
			firmwaresDataGridView.AllowUserToResizeRows = false;
			firmwaresDataGridView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			columnHeadersCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
			columnHeadersCellStyle.BackColor = SystemColors.Control;
			columnHeadersCellStyle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 204);
			columnHeadersCellStyle.ForeColor = SystemColors.WindowText;
			columnHeadersCellStyle.SelectionBackColor = SystemColors.Highlight;
			columnHeadersCellStyle.SelectionForeColor = SystemColors.HighlightText;
			columnHeadersCellStyle.WrapMode = DataGridViewTriState.True;
			firmwaresDataGridView.ColumnHeadersDefaultCellStyle = columnHeadersCellStyle;
			firmwaresDataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			firmwaresDataGridView.Columns.AddRange(new DataGridViewColumn[] { FirmwareNameColumn, FirmwareBoughtColumn, ResultObjectColumn });
			firmwaresDataGridView.Location = new Point(12, 12);
			firmwaresDataGridView.MultiSelect = false;
			firmwaresDataGridView.Name = "firmwaresDataGridView";
			firmwaresDataGridView.RowHeadersVisible = false;
			firmwaresDataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			firmwaresDataGridView.Size = new Size(474, 1283);
			firmwaresDataGridView.TabIndex = 0;
			firmwaresDataGridView.SelectionChanged += firmwaresDataGridView_SelectionChanged;
			// 
			// FirmwareNameColumn
			// 
			FirmwareNameColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			FirmwareNameColumn.HeaderText = "Название";
			FirmwareNameColumn.Name = "FirmwareNameColumn";
			FirmwareNameColumn.ReadOnly = true;
			// 
			// FirmwareBoughtColumn
			// 
			FirmwareBoughtColumn.HeaderText = "Куплено";
			FirmwareBoughtColumn.Name = "FirmwareBoughtColumn";
			FirmwareBoughtColumn.ReadOnly = true;
			// 
			// ResultObjectColumn
			// 
			ResultObjectColumn.HeaderText = "ResultObjectColumn";
			ResultObjectColumn.Name = "ResultObjectColumn";
			ResultObjectColumn.ReadOnly = true;
			ResultObjectColumn.Visible = false;
			// 
			// splitContainer
			// 
			splitContainer.Dock = DockStyle.Fill;
			splitContainer.Location = new Point(0, 0);
			splitContainer.Name = "splitContainer";
			splitContainer.Panel1.Controls.Add(firmwaresDataGridView);
			splitContainer.Panel2.Controls.Add(firmwareRequestLinkLabel);
			splitContainer.Panel2.Controls.Add(dockedPanel);
			splitContainer.Panel2.Controls.Add(buyLinkLabel);
			splitContainer.Panel2.Controls.Add(downloadNoCertificateButton);
			splitContainer.Panel2.Controls.Add(downloadButton);
			splitContainer.Size = new Size(784, 1307);
			splitContainer.SplitterDistance = 489;
			splitContainer.TabIndex = 1;
			// 
			// firmwareRequestLinkLabel
			// 
			firmwareRequestLinkLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			firmwareRequestLinkLabel.Location = new Point(3, 1272);
			firmwareRequestLinkLabel.Name = "firmwareRequestLinkLabel";
			firmwareRequestLinkLabel.Size = new Size(285, 23);
			firmwareRequestLinkLabel.TabIndex = 41;
			firmwareRequestLinkLabel.TabStop = true;
			firmwareRequestLinkLabel.Text = "Добавляем данные загрузчика";
			firmwareRequestLinkLabel.TextAlign = ContentAlignment.MiddleCenter;
			firmwareRequestLinkLabel.Visible = false;
			// 
			// dockedPanel
			// 
			dockedPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			dockedPanel.AutoScroll = true;
			dockedPanel.Controls.Add(descriptionTextBox);
			dockedPanel.Controls.Add(descriptionLabel);
			dockedPanel.Controls.Add(guideGroupBox);
			dockedPanel.Controls.Add(guideOffsetLabel);
			dockedPanel.Controls.Add(disabledSystemsTextBox);
			dockedPanel.Controls.Add(disabledSystemsLabel);
			dockedPanel.Controls.Add(gboTextBox);
			dockedPanel.Controls.Add(gboLabel);
			dockedPanel.Controls.Add(toxicityLevelTextBox);
			dockedPanel.Controls.Add(toxicityLevelLabel);
			dockedPanel.Controls.Add(torqueIncreaseTextBox);
			dockedPanel.Controls.Add(torqueIncreaseLabel);
			dockedPanel.Controls.Add(powerIncreaseTextBox);
			dockedPanel.Controls.Add(powerIncreaseLabel);
			dockedPanel.Controls.Add(utilLinkLabel);
			dockedPanel.Controls.Add(calibrationBlockOffsetTextBox);
			dockedPanel.Controls.Add(calibrationBlockOffsetLabel);
			dockedPanel.Controls.Add(shouldMoveCalibrationsTextBox);
			dockedPanel.Controls.Add(shouldMoveCalibrationsLabel);
			dockedPanel.Controls.Add(supportedFlashersTextBox);
			dockedPanel.Controls.Add(supportedFlashersLabel);
			dockedPanel.Controls.Add(checkSumTextBox);
			dockedPanel.Controls.Add(checkSumLabel);
			dockedPanel.Controls.Add(fileUpdatedAtTextBox);
			dockedPanel.Controls.Add(fileUpdatedAtLabel);
			dockedPanel.Controls.Add(fileSizeTextBox);
			dockedPanel.Controls.Add(fileSizeLabel);
			dockedPanel.Controls.Add(extensionTextBox);
			dockedPanel.Controls.Add(extensionLabel);
			dockedPanel.Controls.Add(authorNameTextBox);
			dockedPanel.Controls.Add(authorLabel);
			dockedPanel.Controls.Add(priceTextBox);
			dockedPanel.Controls.Add(priceLabel);
			dockedPanel.Controls.Add(firmwareTextBox);
			dockedPanel.Controls.Add(firmwareLabel);
			dockedPanel.Controls.Add(versionTextBox);
			dockedPanel.Controls.Add(versionLabel);
			dockedPanel.Controls.Add(modelTextBox);
			dockedPanel.Controls.Add(modelLabel);
			dockedPanel.Controls.Add(pcmTextBox);
			dockedPanel.Controls.Add(pcmLabel);
			dockedPanel.Controls.Add(brandTextBox);
			dockedPanel.Controls.Add(brandLabel);
			dockedPanel.Location = new Point(3, 12);
			dockedPanel.Name = "dockedPanel";
			dockedPanel.Size = new Size(285, 1228);
			dockedPanel.TabIndex = 40;
			// 
			// descriptionTextBox
			// 
			descriptionTextBox.Dock = DockStyle.Top;
			descriptionTextBox.Location = new Point(0, 1090);
			descriptionTextBox.Multiline = true;
			descriptionTextBox.Name = "descriptionTextBox";
			descriptionTextBox.ReadOnly = true;
			descriptionTextBox.ScrollBars = ScrollBars.Vertical;
			descriptionTextBox.Size = new Size(285, 133);
			descriptionTextBox.TabIndex = 27;
			// 
			// descriptionLabel
			// 
			descriptionLabel.Dock = DockStyle.Top;
			descriptionLabel.Location = new Point(0, 1072);
			descriptionLabel.Name = "descriptionLabel";
			descriptionLabel.Size = new Size(285, 18);
			descriptionLabel.TabIndex = 26;
			descriptionLabel.Text = "Описание:";
			descriptionLabel.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// guideGroupBox
			// 
			guideGroupBox.AutoSize = true;
			guideGroupBox.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			guideGroupBox.Controls.Add(forbiddenTextBox);
			guideGroupBox.Controls.Add(forbiddenLabel);
			guideGroupBox.Controls.Add(possiblyTextBox);
			guideGroupBox.Controls.Add(possiblyLabel);
			guideGroupBox.Controls.Add(necessarilyTextBox);
			guideGroupBox.Controls.Add(necessarilyLabel);
			guideGroupBox.Dock = DockStyle.Top;
			guideGroupBox.Location = new Point(0, 818);
			guideGroupBox.Name = "guideGroupBox";
			guideGroupBox.Size = new Size(285, 254);
			guideGroupBox.TabIndex = 59;
			guideGroupBox.TabStop = false;
			guideGroupBox.Text = "Инструкции для работы";
			guideGroupBox.Visible = false;
			// 
			// forbiddenTextBox
			// 
			forbiddenTextBox.Dock = DockStyle.Top;
			forbiddenTextBox.Location = new Point(3, 190);
			forbiddenTextBox.Multiline = true;
			forbiddenTextBox.Name = "forbiddenTextBox";
			forbiddenTextBox.ReadOnly = true;
			forbiddenTextBox.ScrollBars = ScrollBars.Vertical;
			forbiddenTextBox.Size = new Size(279, 61);
			forbiddenTextBox.TabIndex = 11;
			// 
			// forbiddenLabel
			// 
			forbiddenLabel.Dock = DockStyle.Top;
			forbiddenLabel.Location = new Point(3, 172);
			forbiddenLabel.Name = "forbiddenLabel";
			forbiddenLabel.Size = new Size(279, 18);
			forbiddenLabel.TabIndex = 10;
			forbiddenLabel.Text = "Запрещено:";
			forbiddenLabel.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// possiblyTextBox
			// 
			possiblyTextBox.Dock = DockStyle.Top;
			possiblyTextBox.Location = new Point(3, 111);
			possiblyTextBox.Multiline = true;
			possiblyTextBox.Name = "possiblyTextBox";
			possiblyTextBox.ReadOnly = true;
			possiblyTextBox.ScrollBars = ScrollBars.Vertical;
			possiblyTextBox.Size = new Size(279, 61);
			possiblyTextBox.TabIndex = 9;
			// 
			// possiblyLabel
			// 
			possiblyLabel.Dock = DockStyle.Top;
			possiblyLabel.Location = new Point(3, 93);
			possiblyLabel.Name = "possiblyLabel";
			possiblyLabel.Size = new Size(279, 18);
			possiblyLabel.TabIndex = 8;
			possiblyLabel.Text = "Возможно:";
			possiblyLabel.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// necessarilyTextBox
			// 
			necessarilyTextBox.Dock = DockStyle.Top;
			necessarilyTextBox.Location = new Point(3, 32);
			necessarilyTextBox.Multiline = true;
			necessarilyTextBox.Name = "necessarilyTextBox";
			necessarilyTextBox.ReadOnly = true;
			necessarilyTextBox.ScrollBars = ScrollBars.Vertical;
			necessarilyTextBox.Size = new Size(279, 61);
			necessarilyTextBox.TabIndex = 7;
			// 
			// necessarilyLabel
			// 
			necessarilyLabel.Dock = DockStyle.Top;
			necessarilyLabel.Location = new Point(3, 16);
			necessarilyLabel.Name = "necessarilyLabel";
			necessarilyLabel.Size = new Size(279, 16);
			necessarilyLabel.TabIndex = 6;
			necessarilyLabel.Text = "Обязательно:";
			// 
			// disabledSystemsTextBox
			// 
			disabledSystemsTextBox.Dock = DockStyle.Top;
			disabledSystemsTextBox.Location = new Point(0, 758);
			disabledSystemsTextBox.Multiline = true;
			disabledSystemsTextBox.Name = "disabledSystemsTextBox";
			disabledSystemsTextBox.ReadOnly = true;
			disabledSystemsTextBox.ScrollBars = ScrollBars.Vertical;
			disabledSystemsTextBox.Size = new Size(285, 56);
			disabledSystemsTextBox.TabIndex = 52;
			disabledSystemsTextBox.Visible = false;
			// 
			// disabledSystemsLabel
			// 
			disabledSystemsLabel.Dock = DockStyle.Top;
			disabledSystemsLabel.Location = new Point(0, 740);
			disabledSystemsLabel.Name = "disabledSystemsLabel";
			disabledSystemsLabel.Size = new Size(285, 18);
			disabledSystemsLabel.TabIndex = 51;
			disabledSystemsLabel.Text = "Отключенные системы:";
			disabledSystemsLabel.TextAlign = ContentAlignment.MiddleLeft;
			disabledSystemsLabel.Visible = false;
			// 
			// gboTextBox
			// 
			gboTextBox.Dock = DockStyle.Top;
			gboTextBox.Location = new Point(0, 720);
			gboTextBox.Name = "gboTextBox";
			gboTextBox.ReadOnly = true;
			gboTextBox.Size = new Size(285, 20);
			gboTextBox.TabIndex = 56;
			gboTextBox.Visible = false;
			// 
			// gboLabel
			// 
			gboLabel.Dock = DockStyle.Top;
			gboLabel.Location = new Point(0, 702);
			gboLabel.Name = "gboLabel";
			gboLabel.Size = new Size(285, 18);
			gboLabel.TabIndex = 55;
			gboLabel.Text = "Совместима с ГБО:";
			gboLabel.TextAlign = ContentAlignment.MiddleLeft;
			gboLabel.Visible = false;
			// 
			// toxicityLevelTextBox
			// 
			toxicityLevelTextBox.Dock = DockStyle.Top;
			toxicityLevelTextBox.Location = new Point(0, 682);
			toxicityLevelTextBox.Name = "toxicityLevelTextBox";
			toxicityLevelTextBox.ReadOnly = true;
			toxicityLevelTextBox.Size = new Size(285, 20);
			toxicityLevelTextBox.TabIndex = 54;
			toxicityLevelTextBox.Visible = false;
			// 
			// toxicityLevelLabel
			// 
			toxicityLevelLabel.Dock = DockStyle.Top;
			toxicityLevelLabel.Location = new Point(0, 664);
			toxicityLevelLabel.Name = "toxicityLevelLabel";
			toxicityLevelLabel.Size = new Size(285, 18);
			toxicityLevelLabel.TabIndex = 53;
			toxicityLevelLabel.Text = "Нормы токсичности:";
			toxicityLevelLabel.TextAlign = ContentAlignment.MiddleLeft;
			toxicityLevelLabel.Visible = false;
			// 
			// torqueIncreaseTextBox
			// 
			torqueIncreaseTextBox.Dock = DockStyle.Top;
			torqueIncreaseTextBox.Location = new Point(0, 644);
			torqueIncreaseTextBox.Name = "torqueIncreaseTextBox";
			torqueIncreaseTextBox.ReadOnly = true;
			torqueIncreaseTextBox.Size = new Size(285, 20);
			torqueIncreaseTextBox.TabIndex = 50;
			torqueIncreaseTextBox.Visible = false;
			// 
			// torqueIncreaseLabel
			// 
			torqueIncreaseLabel.Dock = DockStyle.Top;
			torqueIncreaseLabel.Location = new Point(0, 626);
			torqueIncreaseLabel.Name = "torqueIncreaseLabel";
			torqueIncreaseLabel.Size = new Size(285, 18);
			torqueIncreaseLabel.TabIndex = 49;
			torqueIncreaseLabel.Text = "Расчетное увеличение крутящего момента:";
			torqueIncreaseLabel.TextAlign = ContentAlignment.MiddleLeft;
			torqueIncreaseLabel.Visible = false;
			// 
			// powerIncreaseTextBox
			// 
			powerIncreaseTextBox.Dock = DockStyle.Top;
			powerIncreaseTextBox.Location = new Point(0, 606);
			powerIncreaseTextBox.Name = "powerIncreaseTextBox";
			powerIncreaseTextBox.ReadOnly = true;
			powerIncreaseTextBox.Size = new Size(285, 20);
			powerIncreaseTextBox.TabIndex = 48;
			powerIncreaseTextBox.Visible = false;
			// 
			// powerIncreaseLabel
			// 
			powerIncreaseLabel.Dock = DockStyle.Top;
			powerIncreaseLabel.Location = new Point(0, 588);
			powerIncreaseLabel.Name = "powerIncreaseLabel";
			powerIncreaseLabel.Size = new Size(285, 18);
			powerIncreaseLabel.TabIndex = 47;
			powerIncreaseLabel.Text = "Расчетное увеличение мощности:";
			powerIncreaseLabel.TextAlign = ContentAlignment.MiddleLeft;
			powerIncreaseLabel.Visible = false;
			// 
			// utilLinkLabel
			// 
			utilLinkLabel.Dock = DockStyle.Top;
			utilLinkLabel.Location = new Point(0, 564);
			utilLinkLabel.Name = "utilLinkLabel";
			utilLinkLabel.Size = new Size(285, 24);
			utilLinkLabel.TabIndex = 64;
			utilLinkLabel.TabStop = true;
			utilLinkLabel.Text = "Утилита для работы с прошивкой";
			utilLinkLabel.TextAlign = ContentAlignment.MiddleLeft;
			utilLinkLabel.Visible = false;
			utilLinkLabel.LinkClicked += utilLinkLabel_LinkClicked;
			// 
			// calibrationBlockOffsetTextBox
			// 
			calibrationBlockOffsetTextBox.Dock = DockStyle.Top;
			calibrationBlockOffsetTextBox.Location = new Point(0, 544);
			calibrationBlockOffsetTextBox.Name = "calibrationBlockOffsetTextBox";
			calibrationBlockOffsetTextBox.ReadOnly = true;
			calibrationBlockOffsetTextBox.Size = new Size(285, 20);
			calibrationBlockOffsetTextBox.TabIndex = 63;
			calibrationBlockOffsetTextBox.Visible = false;
			// 
			// calibrationBlockOffsetLabel
			// 
			calibrationBlockOffsetLabel.Dock = DockStyle.Top;
			calibrationBlockOffsetLabel.Location = new Point(0, 528);
			calibrationBlockOffsetLabel.Name = "calibrationBlockOffsetLabel";
			calibrationBlockOffsetLabel.Size = new Size(285, 16);
			calibrationBlockOffsetLabel.TabIndex = 62;
			calibrationBlockOffsetLabel.Text = "Область калибровок:";
			calibrationBlockOffsetLabel.TextAlign = ContentAlignment.MiddleLeft;
			calibrationBlockOffsetLabel.Visible = false;
			// 
			// guideOffsetLabel
			// 
			guideOffsetLabel.Dock = DockStyle.Top;
			guideOffsetLabel.Location = new Point(0, 814);
			guideOffsetLabel.Name = "guideOffsetLabel";
			guideOffsetLabel.Size = new Size(285, 4);
			guideOffsetLabel.TabIndex = 60;
			guideOffsetLabel.Visible = false;
			// 
			// shouldMoveCalibrationsTextBox
			// 
			shouldMoveCalibrationsTextBox.Dock = DockStyle.Top;
			shouldMoveCalibrationsTextBox.Location = new Point(0, 508);
			shouldMoveCalibrationsTextBox.Name = "shouldMoveCalibrationsTextBox";
			shouldMoveCalibrationsTextBox.ReadOnly = true;
			shouldMoveCalibrationsTextBox.Size = new Size(285, 20);
			shouldMoveCalibrationsTextBox.TabIndex = 44;
			shouldMoveCalibrationsTextBox.Visible = false;
			// 
			// shouldMoveCalibrationsLabel
			// 
			shouldMoveCalibrationsLabel.Dock = DockStyle.Top;
			shouldMoveCalibrationsLabel.Location = new Point(0, 490);
			shouldMoveCalibrationsLabel.Name = "shouldMoveCalibrationsLabel";
			shouldMoveCalibrationsLabel.Size = new Size(285, 18);
			shouldMoveCalibrationsLabel.TabIndex = 43;
			shouldMoveCalibrationsLabel.Text = "Перенос калибровок:";
			shouldMoveCalibrationsLabel.TextAlign = ContentAlignment.MiddleLeft;
			shouldMoveCalibrationsLabel.Visible = false;
			// 
			// supportedFlashersTextBox
			// 
			supportedFlashersTextBox.Dock = DockStyle.Top;
			supportedFlashersTextBox.Location = new Point(0, 434);
			supportedFlashersTextBox.Multiline = true;
			supportedFlashersTextBox.Name = "supportedFlashersTextBox";
			supportedFlashersTextBox.ReadOnly = true;
			supportedFlashersTextBox.ScrollBars = ScrollBars.Vertical;
			supportedFlashersTextBox.Size = new Size(285, 56);
			supportedFlashersTextBox.TabIndex = 40;
			supportedFlashersTextBox.Visible = false;
			// 
			// supportedFlashersLabel
			// 
			supportedFlashersLabel.Dock = DockStyle.Top;
			supportedFlashersLabel.Location = new Point(0, 416);
			supportedFlashersLabel.Name = "supportedFlashersLabel";
			supportedFlashersLabel.Size = new Size(285, 18);
			supportedFlashersLabel.TabIndex = 39;
			supportedFlashersLabel.Text = "Подходящие флешеры:";
			supportedFlashersLabel.TextAlign = ContentAlignment.MiddleLeft;
			supportedFlashersLabel.Visible = false;
			// 
			// checkSumTextBox
			// 
			checkSumTextBox.Dock = DockStyle.Top;
			checkSumTextBox.Location = new Point(0, 396);
			checkSumTextBox.Name = "checkSumTextBox";
			checkSumTextBox.ReadOnly = true;
			checkSumTextBox.Size = new Size(285, 20);
			checkSumTextBox.TabIndex = 42;
			checkSumTextBox.Visible = false;
			// 
			// checkSumLabel
			// 
			checkSumLabel.Dock = DockStyle.Top;
			checkSumLabel.Location = new Point(0, 378);
			checkSumLabel.Name = "checkSumLabel";
			checkSumLabel.Size = new Size(285, 18);
			checkSumLabel.TabIndex = 41;
			checkSumLabel.Text = "Контрольная сумма:";
			checkSumLabel.TextAlign = ContentAlignment.MiddleLeft;
			checkSumLabel.Visible = false;
			// 
			// fileSizeTextBox
			// 
			fileSizeTextBox.Dock = DockStyle.Top;
			fileSizeTextBox.Location = new Point(0, 320);
			fileSizeTextBox.Name = "fileSizeTextBox";
			fileSizeTextBox.ReadOnly = true;
			fileSizeTextBox.Size = new Size(285, 20);
			fileSizeTextBox.TabIndex = 38;
			// 
			// fileSizeLabel
			// 
			fileSizeLabel.Dock = DockStyle.Top;
			fileSizeLabel.Location = new Point(0, 302);
			fileSizeLabel.Name = "fileSizeLabel";
			fileSizeLabel.Size = new Size(285, 18);
			fileSizeLabel.TabIndex = 37;
			fileSizeLabel.Text = "Размер:";
			fileSizeLabel.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// extensionTextBox
			// 
			extensionTextBox.Dock = DockStyle.Top;
			extensionTextBox.Location = new Point(0, 282);
			extensionTextBox.Name = "extensionTextBox";
			extensionTextBox.ReadOnly = true;
			extensionTextBox.Size = new Size(285, 20);
			extensionTextBox.TabIndex = 36;
			// 
			// extensionLabel
			// 
			extensionLabel.Dock = DockStyle.Top;
			extensionLabel.Location = new Point(0, 264);
			extensionLabel.Name = "extensionLabel";
			extensionLabel.Size = new Size(285, 18);
			extensionLabel.TabIndex = 35;
			extensionLabel.Text = "Расширение:";
			extensionLabel.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// authorNameTextBox
			// 
			authorNameTextBox.Dock = DockStyle.Top;
			authorNameTextBox.Location = new Point(0, 244);
			authorNameTextBox.Name = "authorNameTextBox";
			authorNameTextBox.ReadOnly = true;
			authorNameTextBox.Size = new Size(285, 20);
			authorNameTextBox.TabIndex = 33;
			// 
			// authorLabel
			// 
			authorLabel.Dock = DockStyle.Top;
			authorLabel.Location = new Point(0, 226);
			authorLabel.Name = "authorLabel";
			authorLabel.Size = new Size(285, 18);
			authorLabel.TabIndex = 32;
			authorLabel.Text = "Автор:";
			authorLabel.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// priceTextBox
			// 
			priceTextBox.Dock = DockStyle.Top;
			priceTextBox.Location = new Point(0, 206);
			priceTextBox.Name = "priceTextBox";
			priceTextBox.ReadOnly = true;
			priceTextBox.Size = new Size(285, 20);
			priceTextBox.TabIndex = 30;
			// 
			// priceLabel
			// 
			priceLabel.Dock = DockStyle.Top;
			priceLabel.Location = new Point(0, 188);
			priceLabel.Name = "priceLabel";
			priceLabel.Size = new Size(285, 18);
			priceLabel.TabIndex = 29;
			priceLabel.Text = "Цена:";
			priceLabel.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// firmwareTextBox
			// 
			firmwareTextBox.Dock = DockStyle.Top;
			firmwareTextBox.Location = new Point(0, 168);
			firmwareTextBox.Name = "firmwareTextBox";
			firmwareTextBox.ReadOnly = true;
			firmwareTextBox.Size = new Size(285, 20);
			firmwareTextBox.TabIndex = 25;
			// 
			// firmwareLabel
			// 
			firmwareLabel.Dock = DockStyle.Top;
			firmwareLabel.Location = new Point(0, 150);
			firmwareLabel.Name = "firmwareLabel";
			firmwareLabel.Size = new Size(285, 18);
			firmwareLabel.TabIndex = 24;
			firmwareLabel.Text = "Прошивка:";
			firmwareLabel.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// versionTextBox
			// 
			versionTextBox.Dock = DockStyle.Top;
			versionTextBox.Location = new Point(0, 130);
			versionTextBox.Name = "versionTextBox";
			versionTextBox.ReadOnly = true;
			versionTextBox.Size = new Size(285, 20);
			versionTextBox.TabIndex = 23;
			// 
			// versionLabel
			// 
			versionLabel.Dock = DockStyle.Top;
			versionLabel.Location = new Point(0, 112);
			versionLabel.Name = "versionLabel";
			versionLabel.Size = new Size(285, 18);
			versionLabel.TabIndex = 22;
			versionLabel.Text = "Версия:";
			versionLabel.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// modelTextBox
			// 
			modelTextBox.Dock = DockStyle.Top;
			modelTextBox.Location = new Point(0, 92);
			modelTextBox.Name = "modelTextBox";
			modelTextBox.ReadOnly = true;
			modelTextBox.Size = new Size(285, 20);
			modelTextBox.TabIndex = 21;
			// 
			// modelLabel
			// 
			modelLabel.Dock = DockStyle.Top;
			modelLabel.Location = new Point(0, 74);
			modelLabel.Name = "modelLabel";
			modelLabel.Size = new Size(285, 18);
			modelLabel.TabIndex = 20;
			modelLabel.Text = "Модель:";
			modelLabel.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// pcmTextBox
			// 
			pcmTextBox.Dock = DockStyle.Top;
			pcmTextBox.Location = new Point(0, 54);
			pcmTextBox.Name = "pcmTextBox";
			pcmTextBox.ReadOnly = true;
			pcmTextBox.Size = new Size(285, 20);
			pcmTextBox.TabIndex = 19;
			// 
			// pcmLabel
			// 
			pcmLabel.Dock = DockStyle.Top;
			pcmLabel.Location = new Point(0, 36);
			pcmLabel.Name = "pcmLabel";
			pcmLabel.Size = new Size(285, 18);
			pcmLabel.TabIndex = 18;
			pcmLabel.Text = "ЭБУ:";
			pcmLabel.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// brandTextBox
			// 
			brandTextBox.Dock = DockStyle.Top;
			brandTextBox.Location = new Point(0, 16);
			brandTextBox.Name = "brandTextBox";
			brandTextBox.ReadOnly = true;
			brandTextBox.Size = new Size(285, 20);
			brandTextBox.TabIndex = 17;
			// 
			// brandLabel
			// 
			brandLabel.Dock = DockStyle.Top;
			brandLabel.Location = new Point(0, 0);
			brandLabel.Name = "brandLabel";
			brandLabel.Size = new Size(285, 16);
			brandLabel.TabIndex = 16;
			brandLabel.Text = "Марка:";
			// 
			// buyLinkLabel
			// 
			buyLinkLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			buyLinkLabel.Location = new Point(3, 1272);
			buyLinkLabel.Name = "buyLinkLabel";
			buyLinkLabel.Size = new Size(285, 23);
			buyLinkLabel.TabIndex = 14;
			buyLinkLabel.TabStop = true;
			buyLinkLabel.Text = "Купить на сайте firmware-shop.example";
			buyLinkLabel.TextAlign = ContentAlignment.MiddleCenter;
			buyLinkLabel.Visible = false;
			buyLinkLabel.LinkClicked += buyLinkLabel_LinkClicked;
			// 
			// downloadNoCertificateButton
			// 
			downloadNoCertificateButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			downloadNoCertificateButton.Location = new Point(3, 1246);
			downloadNoCertificateButton.Name = "downloadNoCertificateButton";
			downloadNoCertificateButton.Size = new Size(285, 23);
			downloadNoCertificateButton.TabIndex = 16;
			downloadNoCertificateButton.Text = "Скачать без сертификата";
			downloadNoCertificateButton.UseVisualStyleBackColor = true;
			downloadNoCertificateButton.Click += downloadNoCertificateButton_Click;
			// 
			// downloadButton
			// 
			downloadButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			downloadButton.Location = new Point(3, 1272);
			downloadButton.Name = "downloadButton";
			downloadButton.Size = new Size(285, 23);
			downloadButton.TabIndex = 15;
			downloadButton.Text = "Скачать";
			downloadButton.UseVisualStyleBackColor = true;
			downloadButton.Visible = false;
			downloadButton.Click += downloadButton_Click;
			// 
			// fileUpdatedAtTextBox
			// 
			fileUpdatedAtTextBox.Dock = DockStyle.Top;
			fileUpdatedAtTextBox.Location = new Point(0, 358);
			fileUpdatedAtTextBox.Name = "fileUpdatedAtTextBox";
			fileUpdatedAtTextBox.ReadOnly = true;
			fileUpdatedAtTextBox.Size = new Size(285, 20);
			fileUpdatedAtTextBox.TabIndex = 66;
			fileUpdatedAtTextBox.Visible = false;
			// 
			// fileUpdatedAtLabel
			// 
			fileUpdatedAtLabel.Dock = DockStyle.Top;
			fileUpdatedAtLabel.Location = new Point(0, 340);
			fileUpdatedAtLabel.Name = "fileUpdatedAtLabel";
			fileUpdatedAtLabel.Size = new Size(285, 18);
			fileUpdatedAtLabel.TabIndex = 65;
			fileUpdatedAtLabel.Text = "Дата обновления:";
			fileUpdatedAtLabel.TextAlign = ContentAlignment.MiddleLeft;
			fileUpdatedAtLabel.Visible = false;
			// 
			// FirmwareSearchViewer
			// 
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(784, 1307);
			Controls.Add(splitContainer);
			Icon = (Icon)resources.GetObject("$this.Icon");
			Name = "FirmwareSearchViewer";
			StartPosition = FormStartPosition.CenterScreen;
			Text = "Поиск прошивок";
			Resize += FirmwareSearchViewer_Resize;
			((ISupportInitialize)firmwaresDataGridView).EndInit();
			splitContainer.Panel1.ResumeLayout(false);
			splitContainer.Panel2.ResumeLayout(false);
			((ISupportInitialize)splitContainer).EndInit();
			splitContainer.ResumeLayout(false);
			dockedPanel.ResumeLayout(false);
			dockedPanel.PerformLayout();
			guideGroupBox.ResumeLayout(false);
			guideGroupBox.PerformLayout();
			ResumeLayout(false);
		}
    }
}
