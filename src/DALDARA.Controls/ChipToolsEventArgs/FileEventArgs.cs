using System;

namespace DALDARA.Controls.ChipToolsEventArgs
{
    public class FileEventArgs : EventArgs
    {
        public FileEventArgs(string fileName)
        {
            FileName = fileName;
        }

        public string FileName { get; private set; }
    }
}
