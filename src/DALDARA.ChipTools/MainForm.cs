using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DALDARA.API;
using DALDARA.ChipTools.Database;
using DALDARA.Common.Operations;
using DALDARA.Common.Updates;
using DALDARA.Controls;
using DALDARA.Controls.ChipToolsEventArgs;
using DALDARA.Data;
using DALDARA.Data.Entities.Software;
using DALDARA.Data.Entities.Users;
using DALDARA.Data.Entities.Utils.Data;
using DALDARA.Data.Entities.Utils.Data.IdentificationAndMoveCalibrationBlock;
using DALDARA.Data.Entities.Utils.FunctionSettings;
using DALDARA.Data.Entities.Utils.Processors;
using DALDARA.Data.Entities.Utils.Processors.Identification;
using DALDARA.Data.Entities.Utils.UtilBrand;
using DALDARA.Data.Entities.Utils.UtilPcm;
using DALDARA.Data.Entities.Utils.UtilPcmFunction;
using DALDARA.Data.Entities.Utils.UtilPcmFunction.Data;
using DALDARA.Data.Entities.Utils.UtilPcmFunction.Result;

namespace DALDARA.ChipTools
{
    /// <summary>
    /// Main window: the util-function tree of the local database on the left, the selected
    /// function's description and applier on the right, and the operation texts in the status
    /// line. The Notify methods may be called from any thread.
    /// </summary>
    public class MainForm : Form
    {
        private readonly IDbWorker _dbWorker;

        private MenuStrip menuStrip;
        private ToolStripMenuItem fileMenuItem;
        private ToolStripMenuItem importMenuItem;
        private ToolStripMenuItem exitMenuItem;
        private StatusStrip statusStrip;
        private ToolStripStatusLabel statusLabel;
        private ToolStripStatusLabel userLabel;
        private SplitContainer splitContainer;
        private TreeView functionsTreeView;
        private TextBox descriptionTextBox;
        private OneFirmwareFunctionApplier oneFirmwareFunctionApplier;
        private IdentificationAndMoveFunctionApplier identificationAndMoveFunctionApplier;

        public MainForm()
        {
            Api = new DaldaraWebApi(new SecurityProvider());
            // An empty user until sign-in succeeds, so the windows that read it work without one.
            CurrentUser = new DaldaraUser();
            _dbWorker = new DbWorker();

            InitializeComponent();
            LoadBrands();
        }

        public DaldaraWebApi Api { get; }

        public DaldaraUser CurrentUser { get; private set; }

        /// <summary>
        /// Function nodes are the leaves under the pcm nodes; the brand and pcm nodes give null.
        /// </summary>
        private ExtendedTreeNode SelectedFunctionNode =>
            functionsTreeView.SelectedNode is ExtendedTreeNode node && node.NodeType == ElementTypes.Firmware ? node : null;

        #region Start

        private void MainForm_Shown(object sender, EventArgs e)
        {
            // The checker may show its question and the updating dialog, so it runs on the UI
            // thread.
            var updateOperation = Operation.Female("Проверка обновлений");
            NotifyOperationStart(updateOperation);
            switch (new SoftwareUpdateChecker(this, Api, SoftwareTypes.ChipTools).CheckAndDownloadUpdate())
            {
                case CheckResults.UpToDate:
                    NotifyOperationSuccess(updateOperation);
                    break;
                case CheckResults.UpdateNeeded:
                    // The new version was downloaded and is installed in place of this one.
                    Close();
                    return;
                case CheckResults.UpdateDiscarded:
                    NotifyOperationCancel(updateOperation);
                    break;
                default:
                    NotifyOperationFail(updateOperation);
                    break;
            }

            SignIn();
        }

        /// <summary>
        /// Signs in through the local service, then loads the current user. A failed sign-in is
        /// reported in the status line and the window stays usable.
        /// </summary>
        internal Task SignIn()
        {
            var operation = Operation.Male("Вход в систему");
            NotifyOperationStart(operation);
            return Api.Authenticate().ContinueWith(t =>
            {
                if (t.Result.HasError || !t.Result.Result)
                {
                    NotifyOperationFail(operation, t.Result.Exception?.GetBaseException().Message);
                    return Task.FromResult(0);
                }

                NotifyOperationSuccess(operation);
                return UpdateUserInfo();
            }).Unwrap();
        }

        public Task UpdateUserInfo()
        {
            var operation = Operation.Female("Загрузка данных пользователя");
            NotifyOperationStart(operation);
            return Api.GetCurrentUser().ContinueWith(t =>
            {
                if (t.Result.HasError || t.Result.Result == null)
                {
                    NotifyOperationFail(operation);
                    return;
                }

                CurrentUser = t.Result.Result;
                RunOnUiThread(() => userLabel.Text = CurrentUser.DisplayName);
                NotifyOperationSuccess(operation);
            });
        }

        #endregion

        #region Status line

        public void NotifyOperationStart(Operation operation)
        {
            NotifyOperationCustom(operation.OnStartText, Color.Black);
        }

        public void NotifyOperationSuccess(Operation operation)
        {
            NotifyOperationCustom(operation.OnSuccessText, Color.DarkGreen);
        }

        public void NotifyOperationFail(Operation operation)
        {
            NotifyOperationCustom(operation.OnFailText, Color.Red);
        }

        /// <summary>
        /// The fail text with the reason after it.
        /// </summary>
        internal void NotifyOperationFail(Operation operation, string reason)
        {
            NotifyOperationCustom(operation.OnFailText + ": " + reason, Color.Red);
        }

        public void NotifyOperationCancel(Operation operation)
        {
            NotifyOperationCustom(operation.OnCancelText, Color.Black);
        }

        public void NotifyOperationCustom(string text, Color color)
        {
            RunOnUiThread(() =>
            {
                statusLabel.Text = text;
                statusLabel.ForeColor = color;
            });
        }

        /// <summary>
        /// Once the window exists every change is posted to its thread without waiting, so the
        /// texts keep their order and a caller that the UI thread waits for cannot deadlock.
        /// </summary>
        private void RunOnUiThread(Action action)
        {
            if (IsDisposed)
            {
                return;
            }

            if (IsHandleCreated)
            {
                BeginInvoke(action);
            }
            else
            {
                action();
            }
        }

        #endregion

        #region Import

        private void importMenuItem_Click(object sender, EventArgs e)
        {
            using (var dialog = new OpenFileDialog { Filter = @"Настройки функции (*.xml)|*.xml|Все файлы (*.*)|*.*" })
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    ImportFunctionSettings(dialog.FileName);
                }
            }
        }

        /// <summary>
        /// Brand and pcm are added or renamed by id, the function is added or updated by (pcm,
        /// type); the tree is then read again.
        /// </summary>
        internal bool ImportFunctionSettings(string fileName)
        {
            var functionSettings = FunctionSettings.Load(fileName);
            if (functionSettings?.Pcm?.Brand == null)
            {
                MessageBox.Show(@"Не удалось прочитать настройки функции из файла", @"DALDARA ChipTools", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            var operation = Operation.Male("Импорт функции");
            NotifyOperationStart(operation);
            UtilPcm pcm = functionSettings.Pcm;
            bool imported =
                AddOrUpdate(_dbWorker.BrandExists(pcm.Brand.Id), () => _dbWorker.AddBrand(pcm.Brand), () => _dbWorker.UpdateBrand(pcm.Brand))
                && AddOrUpdate(_dbWorker.PcmExists(pcm.Id), () => _dbWorker.AddPcm(pcm), () => _dbWorker.UpdatePcm(pcm))
                && AddOrUpdate(_dbWorker.UtilPcmFunctionExists(pcm.Id, functionSettings.Type),
                    () => _dbWorker.AddUtilFunction(functionSettings, out _), () => _dbWorker.UpdateUtilFunction(functionSettings));

            if (!imported)
            {
                NotifyOperationFail(operation);
                return false;
            }

            LoadBrands();
            NotifyOperationSuccess(operation);
            return true;
        }

        /// <summary>
        /// A failed existence query (null) fails the import.
        /// </summary>
        private static bool AddOrUpdate(bool? exists, Func<bool> add, Func<bool> update)
        {
            return exists.HasValue && (exists.Value ? update() : add());
        }

        #endregion

        #region Tree

        private void LoadBrands()
        {
            functionsTreeView.Nodes.Clear();
            foreach (UtilBrand brand in _dbWorker.GetBrands() ?? Enumerable.Empty<UtilBrand>())
            {
                functionsTreeView.Nodes.Add(new ExtendedTreeNode(brand.Id, ElementTypes.Brand, brand.Name, true));
            }

            ShowSelectedFunction();
        }

        private void functionsTreeView_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            // Only the first expand finds the placeholder child; it is replaced by the children
            // from the database.
            if (!(e.Node is ExtendedTreeNode node) || node.Nodes.Count != 1 || node.Nodes[0] is ExtendedTreeNode)
            {
                return;
            }

            node.Nodes.Clear();
            if (node.NodeType == ElementTypes.Brand)
            {
                foreach (UtilPcm pcm in _dbWorker.GetPcms(node.Id) ?? Enumerable.Empty<UtilPcm>())
                {
                    node.Nodes.Add(new ExtendedTreeNode(pcm.Id, ElementTypes.Pcm, pcm.Name, true));
                }
            }
            else if (node.NodeType == ElementTypes.Pcm)
            {
                // The functions are the leaves of the tree, the place firmwares take in the catalog.
                foreach (UtilPcmFunction function in _dbWorker.GetUtilPcmFunctions(node.Id) ?? Enumerable.Empty<UtilPcmFunction>())
                {
                    node.Nodes.Add(new ExtendedTreeNode(function.Id, ElementTypes.Firmware, function.Name, false)
                    {
                        UtilFunctionType = function.Type,
                        Description = function.Description
                    });
                }
            }
        }

        private void functionsTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            ShowSelectedFunction();
        }

        /// <summary>
        /// Shows the description of the selected function and the applier of its type; types
        /// without an applier show the description only.
        /// </summary>
        private void ShowSelectedFunction()
        {
            ExtendedTreeNode node = SelectedFunctionNode;
            descriptionTextBox.Text = node?.Description ?? string.Empty;

            oneFirmwareFunctionApplier.Clear();
            identificationAndMoveFunctionApplier.Clear();
            oneFirmwareFunctionApplier.Visible = node?.UtilFunctionType == UtilFunctionTypes.IdentificationFunction;
            identificationAndMoveFunctionApplier.Visible = node?.UtilFunctionType == UtilFunctionTypes.IdentificationAndMoveCalibrationBlockFunction;
        }

        #endregion

        #region Identification

        private void oneFirmwareFunctionApplier_ApplyFirmware(object sender, FileEventArgs e)
        {
            var operation = Operation.Female("Идентификация прошивки");
            NotifyOperationStart(operation);

            IdentificationData data = ReadFunctionData(SelectedFunctionNode, IdentificationData.Deserialize);
            byte[] firmware = ReadFile(e.FileName, operation);
            if (data == null || firmware == null)
            {
                NotifyOperationFail(operation);
                return;
            }

            IEnumerable<ParameterResult> parameters = Identify(new IdentificationContext(firmware,
                data.FixedParameterIdentificationDatas, data.FloatParameterIdentificationDatas,
                data.RelativeParameterIdentificationDatas), operation);
            if (parameters == null)
            {
                return;
            }

            NotifyOperationSuccess(operation);
            SearchFirmwares(parameters.Where(x => x.IsValuable).Select(x => x.Value).ToList());
        }

        private Task SearchFirmwares(IEnumerable<string> identificators)
        {
            var operation = Operation.Male("Поиск прошивок");
            NotifyOperationStart(operation);
            return Api.SearchByIdentificators(identificators).ContinueWith(t =>
            {
                // The result has no value when the answer holds no firmware section.
                var result = t.Result;
                if (result.HasError)
                {
                    NotifyOperationFail(operation);
                    return;
                }

                if (result.Result?.Results == null || result.Result.Results.Count == 0)
                {
                    NotifyOperationCustom(@"Прошивки не найдены", Color.Black);
                    return;
                }

                NotifyOperationSuccess(operation);
                RunOnUiThread(() =>
                {
                    var firmwareSearchViewer = new FirmwareSearchViewer(this);
                    firmwareSearchViewer.SetSearchResult(result.Result);
                    firmwareSearchViewer.Show();
                });
            });
        }

        #endregion

        #region Identification and calibration-block transfer

        private void identificationAndMoveFunctionApplier_DumpSelected(object sender, DumpEventArgs e)
        {
            var operation = Operation.Female("Идентификация дампа");
            NotifyOperationStart(operation);

            byte[] dump = ReadFile(e.FileName, operation);
            IdentificationAndMoveCalibrationBlockFunctionData functionData = dump == null ? null : FindFunctionData(dump.Length, operation);
            if (functionData == null)
            {
                return;
            }

            IEnumerable<ParameterResult> parameters = Identify(new IdentificationContext(dump,
                functionData.FixedParameters, functionData.FloatParameters, functionData.RelativeParameters), operation);
            if (parameters == null)
            {
                return;
            }

            NotifyOperationSuccess(operation);
            identificationAndMoveFunctionApplier.SetParameterResults(e.Type, parameters);
        }

        private void identificationAndMoveFunctionApplier_ApplyFunction(object sender, FilesEventArgs e)
        {
            using (var dialog = new SaveFileDialog { Title = @"Сохранить результат", FileName = Path.GetFileName(e.Original) })
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    TransferCalibrationBlocks(e.Original, e.Modified, dialog.FileName);
                }
            }
        }

        /// <summary>
        /// Copies the calibration block and the VID blocks of the entry for the original's size
        /// from the modified dump into the original, and writes the result to resultFileName.
        /// </summary>
        internal bool TransferCalibrationBlocks(string originalFileName, string modifiedFileName, string resultFileName)
        {
            var operation = Operation.Male("Перенос калибровок");
            NotifyOperationStart(operation);

            byte[] original = ReadFile(originalFileName, operation);
            byte[] modified = ReadFile(modifiedFileName, operation);
            IdentificationAndMoveCalibrationBlockFunctionData functionData =
                original == null || modified == null ? null : FindFunctionData(original.Length, operation);
            if (functionData == null)
            {
                return false;
            }

            foreach (OffsetLengthData block in new OffsetLengthData[] { functionData.CalibrationBlockData }.Concat(functionData.VidBlocks))
            {
                if (block.BlockOffset < 0 || block.BlockLength < 0 || block.BlockOffset + block.BlockLength > Math.Min(original.Length, modified.Length))
                {
                    NotifyOperationFail(operation, ApplyErrors.BlockIsOutOfRange());
                    return false;
                }

                Array.Copy(modified, block.BlockOffset, original, block.BlockOffset, block.BlockLength);
            }

            try
            {
                File.WriteAllBytes(resultFileName, original);
            }
            catch (Exception ex)
            {
                NotifyOperationFail(operation, ex.Message);
                return false;
            }

            NotifyOperationSuccess(operation);
            return true;
        }

        /// <summary>
        /// Each entry of the stored data describes the dumps of one size.
        /// </summary>
        private IdentificationAndMoveCalibrationBlockFunctionData FindFunctionData(long dumpLength, Operation operation)
        {
            var functionData = ReadFunctionData(SelectedFunctionNode, IdentificationAndMoveCalibrationBlockData.Deserialize)?
                .FunctionData.FirstOrDefault(x => x.DumpSize == dumpLength);
            if (functionData == null)
            {
                NotifyOperationFail(operation, $"нет данных функции для дампа размером {dumpLength} байт");
            }

            return functionData;
        }

        #endregion

        #region Function data

        /// <summary>
        /// The function's stored data, read from the database by its pcm (the parent node) and
        /// type; null when missing or unreadable.
        /// </summary>
        private T ReadFunctionData<T>(ExtendedTreeNode node, Func<BinaryReader, T> deserialize) where T : class
        {
            byte[] data = node == null ? null : _dbWorker.GetUtilPcmFunctionData(node.ParentId, node.UtilFunctionType);
            if (data == null)
            {
                return null;
            }

            try
            {
                using (var reader = new BinaryReader(new MemoryStream(data)))
                {
                    return deserialize(reader);
                }
            }
            catch
            {
                return null;
            }
        }

        private byte[] ReadFile(string fileName, Operation operation)
        {
            try
            {
                return File.ReadAllBytes(fileName);
            }
            catch (Exception ex)
            {
                NotifyOperationFail(operation, ex.Message);
                return null;
            }
        }

        private IEnumerable<ParameterResult> Identify(IdentificationContext context, Operation operation)
        {
            FunctionApplyResult<IEnumerable<ParameterResult>> result = new IdentificationProcessor().Process(context);
            if (!result.IsSuccessful)
            {
                NotifyOperationFail(operation, result.Reason);
                return null;
            }

            return result.Result;
        }

        #endregion

        private void exitMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void InitializeComponent()
        {
            menuStrip = new MenuStrip();
            fileMenuItem = new ToolStripMenuItem();
            importMenuItem = new ToolStripMenuItem();
            exitMenuItem = new ToolStripMenuItem();
            statusStrip = new StatusStrip();
            statusLabel = new ToolStripStatusLabel();
            userLabel = new ToolStripStatusLabel();
            splitContainer = new SplitContainer();
            functionsTreeView = new TreeView();
            descriptionTextBox = new TextBox();
            oneFirmwareFunctionApplier = new OneFirmwareFunctionApplier();
            identificationAndMoveFunctionApplier = new IdentificationAndMoveFunctionApplier();
            SuspendLayout();

            fileMenuItem.Text = "Файл";
            fileMenuItem.DropDownItems.AddRange(new ToolStripItem[] { importMenuItem, exitMenuItem });
            importMenuItem.Text = "Импорт настроек функции...";
            importMenuItem.Click += importMenuItem_Click;
            exitMenuItem.Text = "Выход";
            exitMenuItem.Click += exitMenuItem_Click;
            menuStrip.Items.Add(fileMenuItem);

            statusLabel.Name = "statusLabel";
            statusLabel.Spring = true;
            statusLabel.TextAlign = ContentAlignment.MiddleLeft;
            userLabel.Name = "userLabel";
            statusStrip.Items.AddRange(new ToolStripItem[] { statusLabel, userLabel });

            functionsTreeView.Name = "functionsTreeView";
            functionsTreeView.Dock = DockStyle.Fill;
            functionsTreeView.HideSelection = false;
            functionsTreeView.BeforeExpand += functionsTreeView_BeforeExpand;
            functionsTreeView.AfterSelect += functionsTreeView_AfterSelect;
            splitContainer.Panel1.Controls.Add(functionsTreeView);

            descriptionTextBox.Name = "descriptionTextBox";
            descriptionTextBox.Dock = DockStyle.Top;
            descriptionTextBox.Multiline = true;
            descriptionTextBox.ReadOnly = true;
            descriptionTextBox.ScrollBars = ScrollBars.Vertical;
            descriptionTextBox.Height = 80;

            oneFirmwareFunctionApplier.Name = "oneFirmwareFunctionApplier";
            oneFirmwareFunctionApplier.Dock = DockStyle.Fill;
            oneFirmwareFunctionApplier.Visible = false;
            oneFirmwareFunctionApplier.ApplyFirmware += oneFirmwareFunctionApplier_ApplyFirmware;

            identificationAndMoveFunctionApplier.Name = "identificationAndMoveFunctionApplier";
            identificationAndMoveFunctionApplier.Dock = DockStyle.Fill;
            identificationAndMoveFunctionApplier.Visible = false;
            identificationAndMoveFunctionApplier.DumpSelected += identificationAndMoveFunctionApplier_DumpSelected;
            identificationAndMoveFunctionApplier.ApplyFunction += identificationAndMoveFunctionApplier_ApplyFunction;

            splitContainer.Panel2.Controls.Add(identificationAndMoveFunctionApplier);
            splitContainer.Panel2.Controls.Add(oneFirmwareFunctionApplier);
            splitContainer.Panel2.Controls.Add(descriptionTextBox);
            splitContainer.Dock = DockStyle.Fill;
            splitContainer.Size = new Size(900, 554);
            splitContainer.SplitterDistance = 280;

            ClientSize = new Size(900, 600);
            Controls.Add(splitContainer);
            Controls.Add(statusStrip);
            Controls.Add(menuStrip);
            MainMenuStrip = menuStrip;
            Name = "MainForm";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "DALDARA ChipTools";
            Shown += MainForm_Shown;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
