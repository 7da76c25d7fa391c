using System;
using System.IO;
using System.Linq;
using System.Threading;
using Morph.CSContracts;
using Xunit;

namespace CSViewer.Tests {
    public class AnalysisDocumentTests : IDisposable {
        readonly string m_folder = Path.Combine(Path.GetTempPath(), "document-" + Guid.NewGuid().ToString("N"));

        public AnalysisDocumentTests() => Directory.CreateDirectory(m_folder);

        public void Dispose() => Directory.Delete(m_folder, true);

        AnalysisDocument Open(string a, string b) {
            File.WriteAllText(Path.Combine(m_folder, "a.csv"), a);
            File.WriteAllText(Path.Combine(m_folder, "b.csv"), b);
            var settings = new DataSourceSettings();
            var selection = settings.GetDataSource().GetFileInput().GetSelection();
            selection.SetSelectionMode(SelectionMode.MultipleSelect);
            selection.FolderPath = m_folder;
            selection.SetFileNames(new StringCollection(new[] { "a.csv", "b.csv" }));
            settings.SaveFile(Path.Combine(m_folder, "s.xml"));
            var document = new AnalysisDocument();
            document.Open(Path.Combine(m_folder, "s.xml"));
            return document;
        }

        [Fact]
        public void OpenAndLoadReadsBothFilesIntoOneDataset() {
            var document = Open("name,value\nx,1\n\"y, \"\"z\"\"\",\n", "name,value\r\n\r\nx,3\r\n");
            document.Load(CancellationToken.None);

            var dataset = document.GetSettings().GetDataset();
            Assert.Equal(new[] { "name", "value" }, dataset.FieldNames);
            Assert.Equal(new[] { "x,1", "y, \"z\",", "x,3" }, dataset.Rows.Select(r => string.Join(",", r)));
            Assert.Equal(new[] { "name", "value" }, document.GetSettings().GetColumnSettings().Select(c => c.Name));
            Assert.Equal(dataset, document.GetAnalysisObject().Dataset);

            Assert.Equal(new[] { Tuple.Create("name", 3, 0, 2), Tuple.Create("value", 2, 1, 2) }, document.GetPreList());
            var hierarchy = document.GetPreAssemblyHierarchy();
            Assert.Equal("s.xml", hierarchy.Item1);
            Assert.Equal(new[] { "a.csv", "b.csv" }, hierarchy.Item2);
        }

        [Fact]
        public void FilesWithOtherColumnsAreJoinedByFieldName() {
            var document = Open("a,b\n1,2\n", "c,a\n3,4\n5\n");
            document.Load(CancellationToken.None);

            var dataset = document.GetSettings().GetDataset();
            Assert.Equal(new[] { "a", "b", "c" }, dataset.FieldNames);
            Assert.Equal(new[] { "1,2,", "4,,3", ",,5" }, dataset.Rows.Select(r => string.Join(",", r)));
        }

        [Fact]
        public void CancelledLoadSetsNoData() {
            var document = Open("a\n1\n", "a\n2\n");
            Assert.Throws<OperationCanceledException>(() => document.Load(new CancellationToken(true)));
            Assert.Null(document.GetSettings().GetDataset());
            Assert.Empty(document.GetPreList());
            Assert.Empty(document.GetPreAssemblyHierarchy().Item2);
        }
    }
}
