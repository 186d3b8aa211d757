using System;

namespace DALDARA.Controls.ChipToolsEventArgs
{
    public class FilesEventArgs : EventArgs
    {
        public FilesEventArgs(string original, string modified)
        {
            Original = original;
            Modified = modified;
        }

        public string Original { get; private set; }
        public string Modified { get; private set; }
    }
}
