// Stand-in for Microsoft.WindowsAPICodePack: the open dialog, shown through the Windows Forms folder
// and file dialogs.
using System.Windows.Forms;

namespace Microsoft.WindowsAPICodePack.Dialogs
{
    public class CommonOpenFileDialog
    {
        public bool IsFolderPicker { get; set; }

        /// <summary>Kept for the callers; the Windows Forms dialogs offer file system items only.</summary>
        public bool AllowNonFileSystemItems { get; set; }

        /// <summary>The chosen folder or file, once the dialog closed with Ok.</summary>
        public string FileName { get; private set; }

        public CommonFileDialogResult ShowDialog()
        {
            if (IsFolderPicker)
            {
                using (var dialog = new FolderBrowserDialog())
                {
                    if (dialog.ShowDialog() != DialogResult.OK)
                        return CommonFileDialogResult.Cancel;
                    FileName = dialog.SelectedPath;
                }
            }
            else
            {
                using (var dialog = new OpenFileDialog())
                {
                    if (dialog.ShowDialog() != DialogResult.OK)
                        return CommonFileDialogResult.Cancel;
                    FileName = dialog.FileName;
                }
            }

            return CommonFileDialogResult.Ok;
        }
    }
}
