using System.Windows.Forms;

namespace SomeTools.Utils
{
    /// <summary>The folder picker of the exports: the Windows folder dialog, starting at SelectedPath, with a new-folder button.</summary>
    public class FolderBrowserDialogEx
    {
        public string SelectedPath { get; set; }
        public string Description { get; set; }

        public DialogResult ShowDialog()
        {
            using (FolderBrowserDialog dlg = new FolderBrowserDialog())
            {
                dlg.SelectedPath = SelectedPath ?? "";
                dlg.Description = Description ?? "";
                dlg.ShowNewFolderButton = true;
                DialogResult result = dlg.ShowDialog();
                if (result == DialogResult.OK)
                    SelectedPath = dlg.SelectedPath;
                return result;
            }
        }
    }
}
