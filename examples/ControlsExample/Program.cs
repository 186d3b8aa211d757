using System;
using System.Drawing;
using System.Windows.Forms;
using DALDARA.Controls;
using DALDARA.Data.Entities.Utils.Data;

namespace ControlsExample
{
    /// <summary>
    /// Hosts the two parameter editors of DALDARA.Controls and shows the data they edit. An
    /// edit is taken when the text box loses focus (Tab, or a click on "Показать").
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            Application.EnableVisualStyles();

            var offsetLengthData = new OffsetLengthData { BlockOffset = 0x1000, BlockLength = 0x800 };
            var offsetData = new OffsetParameters.OffsetParametersData { BlockStart = 0x200, BlockEnd = 0x3FF };

            var form = new Form { Text = "DALDARA.Controls example", ClientSize = new Size(520, 340) };
            var offsetLengthGroup = new GroupBox { Text = "OffsetLengthParameters", Location = new Point(8, 8), Size = new Size(504, 140) };
            var offsetLengthParameters = new OffsetLengthParameters { Dock = DockStyle.Fill };
            offsetLengthGroup.Controls.Add(offsetLengthParameters);
            var offsetGroup = new GroupBox { Text = "OffsetParameters", Location = new Point(8, 156), Size = new Size(504, 100) };
            var offsetParameters = new OffsetParameters { Dock = DockStyle.Fill };
            offsetGroup.Controls.Add(offsetParameters);
            var dataLabel = new Label { Location = new Point(8, 264), Size = new Size(400, 60) };
            var showButton = new Button { Text = "Показать", Location = new Point(420, 264), Size = new Size(92, 26) };

            Action show = () => dataLabel.Text =
                string.Format("OffsetLengthData: BlockOffset = 0x{0:X}, BlockLength = {1} ({2})\nOffsetParametersData: BlockStart = 0x{3:X}, BlockEnd = 0x{4:X}",
                    offsetLengthData.BlockOffset, offsetLengthData.BlockLength, offsetLengthData, offsetData.BlockStart, offsetData.BlockEnd);
            showButton.Click += (s, e) => show();
            offsetLengthParameters.Validated += (s, e) => show();
            offsetParameters.Validated += (s, e) => show();

            form.Controls.AddRange(new Control[] { offsetLengthGroup, offsetGroup, dataLabel, showButton });
            offsetLengthParameters.OffsetLengthData = offsetLengthData;
            offsetParameters.ParametersData = offsetData;
            show();

            Application.Run(form);
        }
    }
}
