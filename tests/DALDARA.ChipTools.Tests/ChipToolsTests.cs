using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using DALDARA.Backend.Stub;
using DALDARA.Controls;
using DALDARA.Controls.ChipToolsEventArgs;
using DALDARA.Data;
using DALDARA.Data.Entities.Certificates;
using DALDARA.Data.Entities.Location;
using DALDARA.Data.Entities.Users;
using DALDARA.Data.Entities.Utils.Data.Parameters;
using DALDARA.Data.Entities.Utils.FunctionSettings;
using DALDARA.Data.Entities.Utils.UtilBrand;
using DALDARA.Data.Entities.Utils.UtilPcm;
using DALDARA.Data.Entities.Utils.UtilPcmFunction;
using Xunit;

namespace DALDARA.ChipTools.Tests
{
	/// <summary>
	/// The back-end stand-in and the service (no key attached) on the ports of App.config.
	/// </summary>
	public sealed class StandIns : IDisposable
	{
		public StandIns()
		{
			// The back end starts before the service and is stopped after it, so the service never
			// runs without the back end.
			Backend.Start();
			Service.Start();
		}

		/// <summary>
		/// MarkBought posts to this port, so the two must stay the same.
		/// </summary>
		public BackendServer Backend { get; } = new BackendServer(15180);

		public global::DALDARA.Service.Library.Service Service { get; } = new global::DALDARA.Service.Library.Service(15181);

		public void Dispose()
		{
			Service.Stop();
			Backend.Stop();
		}
	}

	/// <summary>
	/// The flows of the program through MainForm and the forms it opens, created without showing
	/// the main window; each test has its own local database.
	/// </summary>
	public class ChipToolsTests : IClassFixture<StandIns>, IDisposable
	{
		/// <summary>
		/// A folder per test instance keeps every test's database.db apart.
		/// </summary>
		private readonly string _folder = Path.Combine(Path.GetTempPath(), "chiptools-" + Guid.NewGuid().ToString("N"));
		/// <summary>
		/// Kept so that Dispose can restore the variable for the rest of the process.
		/// </summary>
		private readonly string _configHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
		private readonly MainForm _mainForm;

		public ChipToolsTests(StandIns standIns)
		{
			// DbWorker keeps database.db in ApplicationData, which Mono reads from XDG_CONFIG_HOME.
			Directory.CreateDirectory(_folder);
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _folder);
			// The schema is written before MainForm is created, so the database it finds already
			// has its tables.
			using (var connection = new SQLiteConnection("Data Source=" + Path.Combine(_folder, "database.db")))
			{
				connection.Open();
				new SQLiteCommand(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "schema.sql")), connection).ExecuteNonQuery();
			}

			_mainForm = new MainForm();
			// With a handle the notifications are posted to this thread, as in the running program.
			Assert.NotEqual(IntPtr.Zero, _mainForm.Handle);
		}

		public void Dispose()
		{
			// ToList is needed because closing a form removes it from OpenForms during the loop.
			// Viewers left open by a test are closed before the main form goes.
			foreach (var form in Application.OpenForms.OfType<FirmwareSearchViewer>().ToList())
			{
				form.Close();
			}
			_mainForm.Dispose();
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _configHome);
			// The folder is deleted last, after the form and the variable no longer point into it.
			Directory.Delete(_folder, true);
		}

		[Fact]
		public void ImportedFunctionIsShownInTheTreeWithItsApplier()
		{
			Assert.True(_mainForm.ImportFunctionSettings(WriteSettings("Bosch", UtilFunctionTypes.IdentificationFunction, "old", new byte[] { 0 })));
			// A second file renames the brand and updates the function of the same pcm and type.
			Assert.True(_mainForm.ImportFunctionSettings(WriteSettings("Bosch Motorsport", UtilFunctionTypes.IdentificationFunction, "Finds the firmware", new byte[] { 1 })));

			var tree = Field<TreeView>(_mainForm, "functionsTreeView");
			// Both files give brand Id 1, so the second import renames the one brand node instead
			// of adding another.
			Assert.Equal(new[] { "Bosch Motorsport" }, tree.Nodes.Cast<TreeNode>().Select(x => x.Text));
			SelectFunction(UtilFunctionTypes.IdentificationFunction);

			// Pcm Id 1 and the same type give one function node, updated in place.
			Assert.Single(tree.Nodes[0].Nodes[0].Nodes);
			Assert.Equal("Finds the firmware", Field<TextBox>(_mainForm, "descriptionTextBox").Text);
			Assert.True(IsShown(Field<Control>(_mainForm, "oneFirmwareFunctionApplier")));
			Assert.False(IsShown(Field<Control>(_mainForm, "identificationAndMoveFunctionApplier")));
			// The applier side of the window leaves the transfer applier its designed width (525 px).
			var splitContainer = Field<SplitContainer>(_mainForm, "splitContainer");
			Assert.True(splitContainer.Width - splitContainer.SplitterDistance - splitContainer.SplitterWidth >= 525);
		}

		[Fact]
		public void IdentifiedFirmwareIsSearchedAndShown()
		{
			var viewer = IdentifyVestaWithStage1Bought();
			var grid = Field<DataGridView>(viewer, "firmwaresDataGridView");
			var rows = grid.Rows.Cast<DataGridViewRow>().ToList();
			// The grid's row order is not part of the check, so the names are sorted first.
			Assert.Equal(new[] { "Lada Vesta 21129-1411020-32 Stage 1", "Lada Vesta 21129-1411020-32 Stock" }, rows.Select(x => (string)x.Cells[0].Value).OrderBy(x => x));
			Assert.Equal("Поиск прошивок выполнен", WaitForStatus("Поиск прошивок выполнен"));

			// The bought firmware offers "Скачать", the unbought one the buy link, both where a mouse reaches them.
			grid.CurrentCell = rows.Single(x => x.Cells[0].Value.Equals("Lada Vesta 21129-1411020-32 Stage 1")).Cells[0];
			Assert.True(IsInsideClientArea(viewer, Field<Button>(viewer, "downloadButton")));
			// Stage 1 names its calibration block and its util page; the stock firmware after it has neither.
			Assert.True(IsShown(Field<Control>(viewer, "calibrationBlockOffsetTextBox")) && IsShown(Field<Control>(viewer, "utilLinkLabel")));
			grid.CurrentCell = rows.Single(x => x.Cells[0].Value.Equals("Lada Vesta 21129-1411020-32 Stock")).Cells[0];
			Assert.True(IsInsideClientArea(viewer, Field<LinkLabel>(viewer, "buyLinkLabel")));
			Assert.False(IsShown(Field<Control>(viewer, "calibrationBlockOffsetTextBox")) || IsShown(Field<Control>(viewer, "utilLinkLabel")));
		}

		[Fact]
		public void UnknownFirmwareIsReportedInTheStatusLine()
		{
			ImportIdentification();
			Identify("00000-0000000-00");

			WaitForStatus("Прошивки не найдены");
			// An unknown version opens no viewer.
			Assert.Empty(Application.OpenForms.OfType<FirmwareSearchViewer>());
		}

		[Fact]
		public void TransferCopiesCalibrationAndVidBlocksFromTheModifiedDump()
		{
			ImportTransfer();
			// The different fills show which dump each byte of the result came from. Both dumps
			// carry the same identifier at offset 0.
			var original = Dump(0x11);
			var modified = Dump(0x22);
			var applier = Field<IdentificationAndMoveFunctionApplier>(_mainForm, "identificationAndMoveFunctionApplier");

			Call(applier, "OnDumpSelected", new DumpEventArgs(original, DumpTypes.Original));
			Call(applier, "OnDumpSelected", new DumpEventArgs(modified, DumpTypes.Modified));
			// Apply is on only because both dumps gave equal identification values.
			Assert.True(Field<Button>(applier, "applyButton").Enabled);

			string result = Path.Combine(_folder, "result.bin");
			Assert.True(_mainForm.TransferCalibrationBlocks(original, modified, result));
			byte[] expected = File.ReadAllBytes(original);
			// The original with the modified dump's calibration block (64..95, 32 bytes) and its
			// VID block (200..207, 8 bytes), as in ImportTransfer.
			Array.Copy(File.ReadAllBytes(modified), 64, expected, 64, 32);
			Array.Copy(File.ReadAllBytes(modified), 200, expected, 200, 8);
			Assert.Equal(expected, File.ReadAllBytes(result));
		}

		[Fact]
		public void DumpOfASizeWithoutDataIsNotIdentified()
		{
			ImportTransfer();
			string dump = Path.Combine(_folder, "short.bin");
			// The transfer settings hold an entry only for 256-byte dumps, so a 100-byte dump
			// matches none.
			File.WriteAllBytes(dump, new byte[100]);

			Call(Field<IdentificationAndMoveFunctionApplier>(_mainForm, "identificationAndMoveFunctionApplier"), "OnDumpSelected", new DumpEventArgs(dump, DumpTypes.Original));

			WaitForStatus(x => x.StartsWith("ОШИБКА") && x.EndsWith("нет данных функции для дампа размером 100 байт"));
			Assert.Empty(Field<DataGridView>(Field<Control>(_mainForm, "identificationAndMoveFunctionApplier"), "parametersDataGridView").Rows);
		}

		[Fact]
		public void DownloadWhoseHashFailsAsksToRetry()
		{
			MarkBought(1);
			// The firmware must be marked bought before the download is prepared.
			var prepared = _mainForm.Api.PrepareFirmwareNoCertificate(1, null).Result;
			Assert.False(prepared.HasError);
			var fileInfo = _mainForm.Api.GetFirmwareFileInfo(prepared.Result.FirmwareDownloadId).Result.Result;

			var downloadingForm = new DownloadingForm(_mainForm, prepared.Result.FirmwareDownloadId, fileInfo.FileLength, fileInfo.FullName, new byte[16]);

			// Retry is the result when the hash check fails, and the status line names the damaged
			// transfer.
			Assert.Equal(DialogResult.Retry, downloadingForm.ShowDialog());
			WaitForStatus("Прошивка была повреждена в ходе передачи");
		}

		[Fact]
		public void DownloadFromTheViewerSavesTheFirmwareOrReportsTheFailedSave()
		{
			var viewer = IdentifyVestaWithStage1Bought();
			var grid = Field<DataGridView>(viewer, "firmwaresDataGridView");
			grid.CurrentCell = grid.Rows.Cast<DataGridViewRow>().Single(x => x.Cells[0].Value.Equals("Lada Vesta 21129-1411020-32 Stage 1")).Cells[0];

			// /proc takes no new files; the second download saves into the test's folder.
			string saved = Path.Combine(_folder, "saved.bin");
			Assert.StartsWith("ОШИБКА: Скачивание прошивки не выполнено: ", DownloadAndSaveAs(viewer, "/proc/firmware.bin"));
			Assert.Equal("Скачивание прошивки выполнено", DownloadAndSaveAs(viewer, saved));
			var download = _mainForm.Api.PrepareFirmwareNoCertificate(1, null).Result.Result;
			// The saved file is checked against the hash the service gives for the same firmware.
			Assert.True(Hasher.Check(saved, _mainForm.Api.GetFirmwareFileInfo(download.FirmwareDownloadId).Result.Result.Hash.ToByteArray()));
		}

		[Fact]
		public void CertificateDialogsGiveTheCertificateAndSaveItsFile()
		{
			var pppForm = new PPPForm("Lada", "Vesta", new DaldaraUser { PhoneNumber = "+79990001122" }, true,
				new List<LicenseProAddress> { new LicenseProAddress { Id = 2, Address = "Tula, Mira st. 5" } });
			var withCertificateButton = Field<Button>(pppForm, "withCertificateButton");
			// The certificate button stays off until the last and first names are filled in.
			Assert.False(withCertificateButton.Enabled);
			Field<TextBox>(pppForm, "lastNameTextBox").Text = "Petrov";
			Field<TextBox>(pppForm, "firstNameTextBox").Text = "Ivan";
			Call(withCertificateButton, "OnClick", EventArgs.Empty);
			// The click closes with Yes and puts the filled Certificate in Tag.
			Assert.Equal(DialogResult.Yes, pppForm.DialogResult);
			var certificate = Assert.IsType<Certificate>(pppForm.Tag);
			// The address Id is that of the only address passed to the form.
			Assert.Equal(("Lada", "Vesta", "Petrov", "Ivan", "+79990001122", 2),
				(certificate.Brand, certificate.Model, certificate.LastName, certificate.FirstName, certificate.ContactPhone, certificate.LicenseProAddress.Id));

			// The download is prepared and confirmed as CertificateConfirmationForm does it.
			MarkBought(3);
			var prepared = _mainForm.Api.PrepareFirmware(3, certificate, null).Result.Result;
			// The number is given without its country code and has 10 digits, as NumberLength
			// asks. The code returned here completes the confirmation.
			var code = _mainForm.Api.BeginCertificateConfirmation(prepared.FirmwareDownloadId, new Country { Code = "7", NumberLength = 10 }, "9990001122", true).Result.Result.Code;
			Assert.True(_mainForm.Api.CompleteCertificateConfirmation(prepared.FirmwareDownloadId, code).Result.Result);

			var typeForm = new PPPCertificateTypeForm();
			Field<RadioButton>(typeForm, "lightRadioButton").Checked = true;
			Call(typeForm, "okButton_Click", null, EventArgs.Empty);
			// The light type is returned in Tag as true.
			Assert.Equal((DialogResult.Yes, (object)true), (typeForm.DialogResult, typeForm.Tag));

			string path = Path.Combine(_folder, "certificate.png");
			var downloadingForm = new PPPCertificateDownloadingForm(_mainForm, prepared.FirmwareDownloadId, (bool)typeForm.Tag, path);
			Assert.Equal(DialogResult.OK, downloadingForm.ShowDialog());
			Assert.True(new FileInfo(path).Length > 0);
			// The storage manager keeps the saved path under the download id.
			Assert.Equal(path, CertificateStorageManager.GetFilePath(prepared.FirmwareDownloadId));

			var emailForm = new PPPEmailForm();
			Field<TextBox>(emailForm, "emailTextBox").Text = "client@";
			// An address with nothing after "@" keeps OK off.
			Assert.False(Field<Button>(emailForm, "okButton").Enabled);
			Field<TextBox>(emailForm, "emailTextBox").Text = " client@example.org ";
			// Email is returned without the spaces around it.
			Assert.Equal((true, "client@example.org"), (Field<Button>(emailForm, "okButton").Enabled, emailForm.Email));
		}

		[Fact]
		public void FailedSignInIsReportedAndTheWindowStaysUsable()
		{
			_mainForm.SignIn().Wait();

			Assert.StartsWith("ОШИБКА: Вход в систему не выполнен: ", WaitForStatus(x => x.StartsWith("ОШИБКА: Вход в систему")));
			Assert.True(_mainForm.ImportFunctionSettings(WriteSettings("Bosch", UtilFunctionTypes.IdentificationFunction, "d", new byte[] { 0 })));
		}

		#region Helpers

		/// <summary>
		/// Buys Stage 1, identifies the Vesta dump and returns the viewer that shows the firmwares found.
		/// </summary>
		private FirmwareSearchViewer IdentifyVestaWithStage1Bought()
		{
			MarkBought(1);
			ImportIdentification();
			Identify("21129-1411020-32");
			// Waits until the viewer has opened on this thread.
			return WaitFor(() => Application.OpenForms.OfType<FirmwareSearchViewer>().FirstOrDefault());
		}

		/// <summary>
		/// Clicks "Скачать без сертификата" and, in the save dialog that follows, saves as the path; returns the status
		/// line once the download form has closed. The download form must live on this, the UI, thread.
		/// </summary>
		private string DownloadAndSaveAs(FirmwareSearchViewer viewer, string path)
		{
			// onUiThread is ANDed over every form seen on every tick, so a single form off this
			// thread makes it false.
			bool onUiThread = true, closed = false;
			// A download form that is still open after the save is closed at this time.
			var until = DateTime.Now.AddSeconds(20);
			// A Windows Forms timer ticks on this thread while WaitFor pumps messages, so it can
			// fill in the modal save dialog.
			using (var timer = new System.Windows.Forms.Timer { Interval = 50 })
			{
				timer.Tick += (sender, e) =>
				{
					foreach (var form in Application.OpenForms.OfType<DownloadingForm>())
					{
						onUiThread &= !form.InvokeRequired;
						// The handler is added again on each tick, which is harmless because it
						// only sets closed to true.
						form.FormClosed += (s, a) => closed = true;
						if (DateTime.Now > until)
							form.Close();
					}
					var dialogForm = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.GetType().Name == "DialogForm");
					if (dialogForm != null)
					{
						// The path is typed into the dialog's own file name box and its save
						// button is pressed, as a user would do it.
						var dialog = Field<SaveFileDialog>(dialogForm, "owner");
						((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog)).Text = path;
						((Button)typeof(FileDialog).GetField("openSaveButton", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog)).PerformClick();
					}
				};
				timer.Start();
				// The click opens the save dialog and the download form; the timer ticks fill in
				// the dialog and watch the download form.
				Call(viewer, "downloadNoCertificateButton_Click", null, EventArgs.Empty);
				WaitFor(() => closed ? "closed" : null);
			}
			Assert.True(onUiThread);
			return _mainForm.Controls.OfType<StatusStrip>().Single().Items["statusLabel"].Text;
		}

		private void ImportIdentification()
		{
			// One fixed parameter: the 16 bytes at offset 16.
			Assert.True(_mainForm.ImportFunctionSettings(WriteSettings("Bosch", UtilFunctionTypes.IdentificationFunction, "Identification",
				Serialize(w => { w.Write(1); WriteFixed(w, "Version", 16, 16); }))));
			SelectFunction(UtilFunctionTypes.IdentificationFunction);
		}

		private void ImportTransfer()
		{
			// One entry for 256-byte dumps: calibration block 64..95, identified by the 8 bytes at 0,
			// one VID block 200..207.
			Assert.True(_mainForm.ImportFunctionSettings(WriteSettings("Bosch", UtilFunctionTypes.IdentificationAndMoveCalibrationBlockFunction, "Transfer",
				Serialize(w =>
				{
					// Order as read back: entry count; dump size, block offset, block length as
					// longs; parameter count and parameters; VID block count, then offset and
					// length of each.
					w.Write(1);
					w.Write(256L); w.Write(64L); w.Write(32L);
					w.Write(1); WriteFixed(w, "Id", 0, 8);
					w.Write(1); w.Write(200L); w.Write(8L);
				}))));
			SelectFunction(UtilFunctionTypes.IdentificationAndMoveCalibrationBlockFunction);
		}

		private void Identify(string version)
		{
			// Both versions used are 16 ASCII characters, so at offset 16 they fill exactly the 16
			// bytes the parameter reads (16..31) of the 64-byte dump.
			var dump = new byte[64];
			Encoding.ASCII.GetBytes(version).CopyTo(dump, 16);
			string path = Path.Combine(_folder, "firmware.bin");
			File.WriteAllBytes(path, dump);

			var applier = Field<OneFirmwareFunctionApplier>(_mainForm, "oneFirmwareFunctionApplier");
			Field<TextBox>(applier, "firmwareTextBox").Text = path;
			Call(applier, "applyButton_Click", null, EventArgs.Empty);
		}

		private string Dump(byte fill)
		{
			// 256 bytes matches the transfer entry's dump size.
			byte[] dump = Enumerable.Repeat(fill, 256).ToArray();
			// "ME17ID01" is 8 bytes, exactly the Id parameter at offset 0 with length 8.
			Encoding.ASCII.GetBytes("ME17ID01").CopyTo(dump, 0);
			// The fill names the file, so 0x11 and 0x22 give 17.bin and 34.bin.
			string path = Path.Combine(_folder, fill + ".bin");
			File.WriteAllBytes(path, dump);
			return path;
		}

		private string WriteSettings(string brand, UtilFunctionTypes type, string description, byte[] data)
		{
			var functionSettings = new FunctionSettings
			{
				Pcm = new UtilPcm { Id = 1, Name = "ME17.9.7", Brand = new UtilBrand { Id = 1, Name = brand } },
				Type = type,
				Name = type.ToString(),
				Description = description,
				Data = data.ToHexString()
			};
			// A new name per call keeps earlier settings files intact.
			string path = Path.Combine(_folder, Guid.NewGuid().ToString("N") + ".xml");
			using (var writer = new StreamWriter(path))
			{
				new XmlSerializer(typeof(FunctionSettings)).Serialize(writer, functionSettings);
			}
			return path;
		}

		private static byte[] Serialize(Action<BinaryWriter> write)
		{
			using (var stream = new MemoryStream())
			{
				using (var writer = new BinaryWriter(stream))
				{
					write(writer);
				}
				// ToArray runs after the writer is disposed, so everything written has been
				// flushed. A closed MemoryStream still returns its bytes.
				return stream.ToArray();
			}
		}

		private static void WriteFixed(BinaryWriter writer, string name, long offset, long length)
		{
			// Write(string) puts a length prefix before the characters.
			writer.Write(name);
			writer.Write((int)ParameterDataTypes.Fixed);
			writer.Write(offset);
			writer.Write(length);
		}

		private void SelectFunction(UtilFunctionTypes type)
		{
			var tree = Field<TreeView>(_mainForm, "functionsTreeView");
			foreach (TreeNode brand in tree.Nodes)
			{
				brand.Expand();
				foreach (TreeNode pcm in brand.Nodes)
				{
					pcm.Expand();
				}
			}
			// Single fails if the type is missing or appears under more than one pcm.
			tree.SelectedNode = tree.Nodes.Cast<TreeNode>().SelectMany(x => x.Nodes.Cast<TreeNode>()).SelectMany(x => x.Nodes.Cast<ExtendedTreeNode>())
				.Single(x => x.UtilFunctionType == type);
		}

		private static void MarkBought(int firmwareId)
		{
			using (var client = new HttpClient())
			{
				var response = client.PostAsync("http://127.0.0.1:15180/Stub/MarkBought",
					new StringContent("{\"Element\":\"Firmware\",\"Id\":" + firmwareId + "}", Encoding.UTF8, "application/json")).Result;
				Assert.True(response.IsSuccessStatusCode);
			}
		}

		private string WaitForStatus(string text)
		{
			return WaitForStatus(x => x == text);
		}

		private string WaitForStatus(Func<string, bool> condition)
		{
			var statusLabel = _mainForm.Controls.OfType<StatusStrip>().Single().Items["statusLabel"];
			// Returning null keeps WaitFor waiting.
			return WaitFor(() => condition(statusLabel.Text) ? statusLabel.Text : null);
		}

		/// <summary>
		/// Pumps this thread's messages, which carry the notifications, until a value comes.
		/// </summary>
		private static T WaitFor<T>(Func<T> value) where T : class
		{
			var until = DateTime.Now.AddSeconds(30);
			T result;
			// Null means "not yet", hence the class constraint.
			while ((result = value()) == null)
			{
				Assert.True(DateTime.Now < until, "Timed out");
				// DoEvents runs the posted notifications and timer ticks.
				Application.DoEvents();
				Thread.Sleep(20);
			}
			return result;
		}

		private static T Field<T>(object owner, string name)
		{
			return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
		}

		private static void Call(object owner, string name, params object[] arguments)
		{
			owner.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(owner, arguments);
		}

		/// <summary>
		/// Whether the control itself is set visible; its window is never shown in the tests.
		/// </summary>
		private static bool IsShown(Control control)
		{
			return (bool)typeof(Control).GetField("is_visible", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(control);
		}

		private static bool IsInsideClientArea(Form form, Control control)
		{
			// The control's client area is mapped into the form's coordinates. Contains is true
			// only if the whole rectangle lies inside the form.
			return control.Visible && form.ClientRectangle.Contains(form.RectangleToClient(control.RectangleToScreen(control.ClientRectangle)));
		}

		#endregion
	}
}
