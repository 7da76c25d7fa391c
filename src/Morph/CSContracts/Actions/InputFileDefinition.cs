namespace Morph.CSContracts.Actions {
    /// <summary>
    /// The input files of an action: one file, or a folder with listed or searched files.
    /// </summary>
    internal sealed class InputFileDefinition {

        public InputFileDefinition(ActionBase action) {
            Action = action;
        }

        public ActionBase Action { get; }

        public SelectionMode Mode { get; set; }

        public TypifiedPath FileName { get; set; }

        public TypifiedPath FolderPath { get; set; }

        public StringCollection FileNames { get; set; }

        public string SearchString { get; set; }

        public string SearchExtension { get; set; }

        public MatchMode SearchMode { get; set; }

        public bool IncludeFilePaths { get; set; }
    }
}
