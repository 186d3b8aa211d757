/*
 * Lets the user pick an original dump and then a modified dump, raising DumpSelected with each
 * path and its DumpTypes value. Parameter results for each dump come back through
 * SetParameterResults and are merged into one grid by parameter name. Original results must arrive
 * first: they wipe the grid and the modified state, then unlock the modified picker. Apply is
 * enabled only after modified results, when every row holds equal non-empty values for both dumps.
 * Pressing it raises ApplyFunction with both stored paths.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DALDARA.Controls.ChipToolsEventArgs;
using DALDARA.Data.Entities.Utils.UtilPcmFunction.Result;

namespace DALDARA.Controls
{
    public partial class IdentificationAndMoveFunctionApplier : UserControl
    {
        /// <summary>
        /// Set by the pickers and reset to "" by Clear and PartialClear; applyButton_Click passes
        /// them on unchanged.
        /// </summary>
        private string _originalDumpFileName, _modifiedDumpFileName;

        private long _originalDumpFileLength, _modifiedDumpFileLength;

        public IdentificationAndMoveFunctionApplier()
        {
            InitializeComponent();
        }

        public event EventHandler<DumpEventArgs> DumpSelected;

        public event EventHandler<FilesEventArgs> ApplyFunction;

        protected virtual void OnDumpSelected(DumpEventArgs e)
        {
            DumpSelected?.Invoke(this, e);
        }

        protected virtual void OnApplyFunction(FilesEventArgs e)
        {
            ApplyFunction?.Invoke(this, e);
        }

        /// <summary>
        /// Example: original A=1, B=2, then modified A=1, B=3 gives the B row differing values, so
        /// apply stays disabled and the warning is shown.
        /// </summary>
        public void SetParameterResults(DumpTypes dumpType, System.Collections.Generic.IEnumerable<ParameterResult> parameterResults)
        {
            if (dumpType == DumpTypes.Original)
            {
                // Starting over here means modified results always land on rows built from the
                // current original.
                PartialClear();
                selectModifiedDumpButton.Enabled = true;
            }

            foreach (var parameterResult in parameterResults)
            {
                // Rows are matched on the name in column 0. If a name appears twice in one batch,
                // the later value overwrites the same cell.
                var row = parametersDataGridView.Rows.Cast<DataGridViewRow>()
                    .FirstOrDefault(x => x.Cells[0].Value as string == parameterResult.Name);

                if (row == null)
                {
                    // The value columns start as "". A parameter seen only in the modified dump
                    // therefore leaves its Original cell empty, which blocks apply.
                    int rowIndex = parametersDataGridView.Rows.Add(parameterResult.Name, "", "");

                    row = parametersDataGridView.Rows[rowIndex];
                }

                // The enum value is used as the column index, so Original and Modified must stay
                // equal to 1 and 2, their columns.
                row.Cells[(int)dumpType].Value = parameterResult.Value;
            }

            // Applying needs the modified results; with no rows after them the loop never runs and
            // the button ends up enabled.
            bool isEnabledApplyButton = dumpType == DumpTypes.Modified;

            foreach (DataGridViewRow row in parametersDataGridView.Rows)
            {
                // The ?? "" turns a null cell into "", so a missing value counts as empty and
                // fails the check.
                isEnabledApplyButton &= !string.IsNullOrEmpty(row.Cells[(int)DumpTypes.Original].Value as string ?? "")
                                        && !string.IsNullOrEmpty(row.Cells[(int)DumpTypes.Modified].Value as string ?? "")
                                        && (row.Cells[(int)DumpTypes.Original].Value as string ?? "") == (row.Cells[(int)DumpTypes.Modified].Value as string ?? "");
            }

            applyButton.Enabled = isEnabledApplyButton;

            // Original results only disable the button; the warning is meant only for a failed
            // modified comparison.
            if (!isEnabledApplyButton && dumpType == DumpTypes.Modified)
            {
                MessageBox.Show(
                    @"Перенос невозможен: не совпадают параметры у оригинального и модифицированного дампов. Проверьте, что выбрали дампы правильно.",
                    @"DALDARA ChipTools",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
            }
        }

        private void selectOriginalDumpButton_Click(object sender, EventArgs e)
        {
            using (var openDialog = new OpenFileDialog { Title = @"Выберите оригинальный дамп" })
            {
                if (openDialog.ShowDialog() == DialogResult.OK)
                {
                    _originalDumpFileName = openDialog.FileName;

                    originalDumpTextBox.Text = _originalDumpFileName;

                    _originalDumpFileLength = new FileInfo(_originalDumpFileName).Length;

                    originalDumpFileSizeTextBox.Text = _originalDumpFileLength.ToString();

                    // The text boxes are filled before the event is raised.
                    OnDumpSelected(new DumpEventArgs(_originalDumpFileName, DumpTypes.Original));
                }
            }
        }

        public void Clear()
        {
            _originalDumpFileName = "";
            _originalDumpFileLength = 0;

            originalDumpTextBox.Text = "";
            originalDumpFileSizeTextBox.Text = "";

            // The modified picker stays locked until the next original results arrive.
            selectModifiedDumpButton.Enabled = false;

            PartialClear();
        }

        private void PartialClear()
        {
            // The original path and size are kept, so only the modified side and the grid are
            // reset.
            parametersDataGridView.Rows.Clear();
            modifiedDumpTextBox.Text = "";
            modifiedDumpFileSizeTextBox.Text = "";

            _modifiedDumpFileLength = 0;
            _modifiedDumpFileName = "";

            applyButton.Enabled = false;
        }

        private void selectModifiedDumpButton_Click(object sender, EventArgs e)
        {
            using (var openDialog = new OpenFileDialog { Title = @"Выберите модифицированный дамп" })
            {
                if (openDialog.ShowDialog() == DialogResult.OK)
                {
                    _modifiedDumpFileName = openDialog.FileName;

                    modifiedDumpTextBox.Text = _modifiedDumpFileName;

                    _modifiedDumpFileLength = new FileInfo(_modifiedDumpFileName).Length;

                    modifiedDumpFileSizeTextBox.Text = _modifiedDumpFileLength.ToString();

                    OnDumpSelected(new DumpEventArgs(_modifiedDumpFileName, DumpTypes.Modified));
                }
            }
        }

        private void applyButton_Click(object sender, EventArgs e)
        {
            // The button is enabled only by SetParameterResults after both dumps were picked, so
            // both paths are set here.
            OnApplyFunction(new FilesEventArgs(_originalDumpFileName, _modifiedDumpFileName));
        }
    }
}
