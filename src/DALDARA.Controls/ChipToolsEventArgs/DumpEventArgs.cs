using System;

namespace DALDARA.Controls.ChipToolsEventArgs
{
    public class DumpEventArgs : EventArgs
    {
        public DumpEventArgs(string fileName, DumpTypes type)
        {
            FileName = fileName;
            Type = type;
        }

        public string FileName { get; private set; }
        public DumpTypes Type { get; private set; }
    }
}
