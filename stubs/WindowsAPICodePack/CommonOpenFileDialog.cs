// Stand-in for the Windows API Code Pack dialogs, which no registry here serves. It holds only what
// the programs call and shows the framework's own dialogs: OpenFileDialog for files, and
// FolderBrowserDialog when IsFolderPicker is set.
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Microsoft.WindowsAPICodePack.Dialogs
{
    public enum CommonFileDialogResult
    {
        Ok,
        Cancel
    }

    public class CommonFileDialogFilter
    {
        public List<string> Extensions { get; } = new List<string>();
    }

    public class CommonOpenFileDialog
    {
        public string Title { get; set; }
        public bool Multiselect { get; set; }
        public bool IsFolderPicker { get; set; }
        public List<CommonFileDialogFilter> Filters { get; } = new List<CommonFileDialogFilter>();
        public string FileName => FileNames.FirstOrDefault();
        public IEnumerable<string> FileNames { get; private set; } = new string[0];

        public CommonFileDialogResult ShowDialog()
        {
            if (IsFolderPicker)
            {
                using (var folderDialog = new FolderBrowserDialog())
                {
                    if (folderDialog.ShowDialog() != DialogResult.OK) return CommonFileDialogResult.Cancel;
                    FileNames = new[] { folderDialog.SelectedPath };
                    return CommonFileDialogResult.Ok;
                }
            }

            // Each filter becomes "*.mp3;*.wav|*.mp3;*.wav" in the form OpenFileDialog reads.
            var patterns = Filters.Select(f => string.Join(";", f.Extensions.Select(x => "*." + x)));
            using (var fileDialog = new OpenFileDialog
            {
                Title = Title,
                Multiselect = Multiselect,
                Filter = string.Join("|", patterns.Select(p => p + "|" + p))
            })
            {
                if (fileDialog.ShowDialog() != DialogResult.OK) return CommonFileDialogResult.Cancel;
                FileNames = fileDialog.FileNames;
                return CommonFileDialogResult.Ok;
            }
        }
    }
}
