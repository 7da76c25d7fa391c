namespace Morph.CSContracts {
    /// <summary>
    /// A path that knows whether it names a folder or a file.
    /// </summary>
    internal sealed class TypifiedPath {

        public TypifiedPath(string path, bool isFolder) {
            Path = path;
            IsFolder = isFolder;
        }

        public string Path { get; }

        public bool IsFolder { get; }
    }
}
