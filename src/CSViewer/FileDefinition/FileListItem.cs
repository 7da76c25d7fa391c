using System;
using System.IO;

namespace CSViewer.FileDefinition
{
    /// <summary>
    /// One file of a folder listing; FileName is the key of the list.
    /// </summary>
    internal sealed class FileListItem
    {
        public FileListItem(string fullName, long length, DateTime lastWrite)
        {
            FilePath = fullName;
            Length = length;
            LastWriteTime = lastWrite;
        }

        public string FilePath { get; }

        public string FileName => Path.GetFileName(FilePath);

        public string Extension => Path.GetExtension(FilePath);

        public long Length { get; }

        public DateTime LastWriteTime { get; }
    }
}
