// Stand-in for Microsoft.WindowsAPICodePack.Dialogs (Windows API Code Pack, Shell), which wraps the
// Windows shell's file dialog and is not available here. Only the members that 008's
// GeodatabaseOpenFileDialog and ConnectForm call, shown through a WinForms OpenFileDialog.
using System.Collections.ObjectModel;
using System.Windows.Forms;

namespace Microsoft.WindowsAPICodePack.Dialogs
{
    public enum CommonFileDialogResult
    {
        None,
        Ok,
        Cancel
    }

    /// <summary>A file type entry: a display name and extensions separated by commas or semicolons.</summary>
    public class CommonFileDialogFilter
    {
        public CommonFileDialogFilter(string displayName, string extensionList)
        {
            DisplayName = displayName;
            ExtensionList = extensionList;
        }

        public string DisplayName { get; }

        public string ExtensionList { get; }

        /// <summary>The WinForms filter text, e.g. "Geodatabases|*.gdb;*.sde".</summary>
        internal string ToWinFormsFilter()
        {
            var patterns = ExtensionList.Split(',', ';');
            for (var i = 0; i < patterns.Length; i++)
                patterns[i] = "*." + patterns[i].Trim().TrimStart('*', '.');
            return DisplayName + "|" + string.Join(";", patterns);
        }
    }

    public class CommonOpenFileDialog
    {
        public string Title { get; set; }

        public string InitialDirectory { get; set; }

        /// <summary>When false, a typed name that is not an existing file (such as a .gdb folder) is accepted.</summary>
        public bool EnsureFileExists { get; set; } = true;

        public Collection<CommonFileDialogFilter> Filters { get; } = new Collection<CommonFileDialogFilter>();

        public string FileName { get; private set; }

        public CommonFileDialogResult ShowDialog()
        {
            using (var dialog = new OpenFileDialog())
            {
                dialog.Title = Title;
                dialog.InitialDirectory = InitialDirectory;
                dialog.CheckFileExists = EnsureFileExists;
                dialog.ValidateNames = EnsureFileExists;
                var filters = new string[Filters.Count];
                for (var i = 0; i < filters.Length; i++)
                    filters[i] = Filters[i].ToWinFormsFilter();
                dialog.Filter = string.Join("|", filters);
                if (dialog.ShowDialog() != DialogResult.OK)
                    return CommonFileDialogResult.Cancel;
                FileName = dialog.FileName;
                return CommonFileDialogResult.Ok;
            }
        }
    }
}
