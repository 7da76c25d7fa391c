/*
 * Tests data source settings and file selection against a temporary folder seeded with three .csv
 * files and one .txt file. MakeSettings builds one fully populated settings object: a
 * multiple-select file list, a layout mode, dataset columns and an export request. The save/load,
 * clone and directory tests compare against that object. Names reduces paths to sorted file names
 * so results do not depend on listing order, and Columns gives the column setting names in their
 * stored order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Morph.CSContracts;
using Morph.CSContracts.Analysis;
using Morph.FSContracts;
using Xunit;

namespace CSViewer.Tests {
    public class DataSourceTests : IDisposable {
        readonly string m_folder = Path.Combine(Path.GetTempPath(), "datasource-" + Guid.NewGuid().ToString("N"));

        public DataSourceTests() {
            Directory.CreateDirectory(m_folder);
            // The content does not matter; the mix of names and extensions gives the search cases
            // files to include and to exclude.
            foreach (var name in new[] { "sales1.csv", "sales2.csv", "costs.csv", "sales3.txt" }) {
                File.WriteAllText(Path.Combine(m_folder, name), "a,b");
            }
        }

        public void Dispose() => Directory.Delete(m_folder, true);

        static string Names(IEnumerable<string> paths) => string.Join(",", paths.Select(Path.GetFileName).OrderBy(n => n));

        static string[] Columns(DataSourceSettings s) => s.GetColumnSettings().Select(f => f.Name).ToArray();

        DataSourceSettings MakeSettings() {
            var s = new DataSourceSettings(Path.Combine(m_folder, "s.xml"));
            var sel = s.GetDataSource().GetFileInput().GetSelection();
            sel.SetSelectionMode(SelectionMode.MultipleSelect);
            sel.FolderPath = m_folder;
            // The order sales2 then costs is not alphabetical, which lets the tests see that the
            // stored order is kept and that the first name becomes the primary path.
            sel.SetFileNames(new StringCollection(new[] { "sales2.csv", "costs.csv" }));
            s.GetAnalysisView().LayoutMode = AnalysisViewLayoutMode.TiledVertically;
            // Setting the dataset fills the column settings with "a" and "b", which later
            // assertions expect.
            s.SetDataset(new Dataset(new[] { "a", "b" }));
            s.GetItemSettings().SetFormat(ExportFormat.Dataset);
            s.GetItemSettings().SetPath(Path.Combine(m_folder, "out.dset"));
            // With all-fields off and only "b" chosen, the round trip has to keep the field list
            // itself, not just the flag.
            s.GetItemSettings().SetAllFields(false);
            s.GetItemSettings().SetFields(new StringCollection(new[] { "b" }));
            return s;
        }

        [Fact]
        public void SaveFileAndLoadFileRoundTrip() {
            var saved = MakeSettings();
            saved.SaveFile(saved.GetFilePath());

            var loaded = new DataSourceSettings();
            loaded.LoadFile(saved.GetFilePath());
            // Loading a missing file after a good load must leave the loaded values in place; the
            // assertions below run after it.
            loaded.LoadFile(Path.Combine(m_folder, "missing.xml"));

            Assert.True(saved.IsSameSource(loaded));
            Assert.Equal(new[] { "sales2.csv", "costs.csv" }, loaded.GetDataSource().GetFileInput().GetSelection().GetFileNames());
            Assert.Equal(AnalysisViewLayoutMode.TiledVertically, loaded.GetAnalysisView().LayoutMode);
            Assert.Equal(new[] { "a", "b" }, Columns(loaded));
            var request = loaded.GetItemSettings();
            Assert.Equal(ExportFormat.Dataset, request.GetFormat());
            Assert.Equal(Path.Combine(m_folder, "out.dset"), request.GetPath());
            Assert.False(request.GetAllFields());
            Assert.Equal(new[] { "b" }, request.GetFields());
        }

        /// <summary>
        /// Plain text matching ignores case in both the name and the extension. A null extension
        /// uses the resource-provided one, which here lets the .txt file through too. Mode 1 takes
        /// a wildcard that wins over the ".csv" filter, and mode 2 takes a regular expression.
        /// </summary>
        [Theory]
        [InlineData(0, "sales", ".csv", "sales1.csv,sales2.csv")]
        [InlineData(0, "", ".CSV", "costs.csv,sales1.csv,sales2.csv")]
        [InlineData(0, "SALES", null, "sales1.csv,sales2.csv,sales3.txt")]
        [InlineData(0, "", null, "costs.csv,sales1.csv,sales2.csv,sales3.txt")]
        [InlineData(0, "none", ".csv", "")]
        [InlineData(1, "*.txt", ".csv", "sales3.txt")]
        [InlineData(2, @"sales\d\.csv$", null, "sales1.csv,sales2.csv")]
        public void MultipleSearchFindsMatchingFiles(int mode, string text, string extension, string expected) {
            var sel = new FileSelection { FolderPath = m_folder };
            sel.SetSelectionMode(SelectionMode.MultipleSearch);
            sel.SetSearchMode((MatchMode)mode);
            sel.SetSearchText(text);
            sel.SetSearchExtension(extension ?? ResourceNames.rn(1749347830));

            var paths = sel.GetFilePaths();
            Assert.Equal(expected, Names(paths));
            // The primary path is the first path found, or an empty string when nothing matches,
            // as in the "none" case.
            Assert.Equal(paths.FirstOrDefault() ?? string.Empty, sel.GetPrimaryPath());
            // The static search must agree with the instance's primary path, including the empty
            // result.
            Assert.Equal(sel.GetPrimaryPath(), FileSelection.FindFirstMatchingFile(m_folder, text, sel.GetSearchExtension(), (MatchMode)mode));
        }

        [Fact]
        public void SingleAndMultipleSelectGiveTheirFiles() {
            var single = new FileSelection();
            single.SetSingleFilePath(Path.Combine(m_folder, "costs.csv"));
            // Single mode yields exactly one path, its own.
            Assert.Equal(new[] { single.GetSingleFilePath() }, single.GetFilePaths());
            Assert.Equal(single.GetSingleFilePath(), single.GetPrimaryPath());

            var multiple = MakeSettings().GetDataSource().GetFileInput().GetSelection();
            // Multiple-select joins each stored name onto the folder in stored order, and the
            // first of them is the primary path.
            Assert.Equal(new[] { Path.Combine(m_folder, "sales2.csv"), Path.Combine(m_folder, "costs.csv") }, multiple.GetFilePaths());
            Assert.Equal(Path.Combine(m_folder, "sales2.csv"), multiple.GetPrimaryPath());
        }

        [Fact]
        public void EmptySelectionIsEmpty() {
            var sel = new FileSelection();
            Assert.True(sel.IsEmpty());
            // An empty selection shows names looked up from resources, so the test compares
            // against the same lookups rather than against literal text.
            Assert.Equal(ResourceNames.rn(1749347806), sel.GetDisplayName());
            // Changing the mode alone adds no files, so the selection is still empty.
            sel.SetSelectionMode(SelectionMode.MultipleSelect);
            Assert.True(sel.IsEmpty());
            Assert.Empty(sel.GetFilePaths());
            Assert.Equal(string.Empty, sel.GetPrimaryPath());
            Assert.Equal(ResourceNames.rn(1749347835), sel.GetDisplayNameWithoutExtension());
        }

        [Fact]
        public void SetDatasetKeepsColumnsInLineWithFields() {
            var s = new DataSourceSettings();
            // "gone" is missing from the new dataset and "b" comes before "a". SetDataset must
            // drop the stale column, keep surviving columns in their old order and append the new
            // "c", giving b, a, c.
            foreach (var name in new[] { "b", "gone", "a" }) {
                s.GetColumnSettings().Add(new FieldEntry(name));
            }
            s.SetDataset(new Dataset(new[] { "a", "b", "c" }));
            Assert.Equal(new[] { "b", "a", "c" }, Columns(s));

            // An empty dataset clears every column.
            s.SetDataset(new Dataset(new string[0]));
            Assert.Empty(s.GetColumnSettings());
        }

        [Fact]
        public void CloneCopiesAllButFilePathAndDataset() {
            var s = MakeSettings();
            var clone = s.Clone();
            // Each change goes to the clone's own lists; the assertions below check that the
            // original's columns and fields stay as they were.
            clone.GetDataSource().GetFileInput().GetSelection().GetFileNames().Add("sales1.csv");
            clone.GetColumnSettings().Add(new FieldEntry("c"));
            clone.GetItemSettings().GetFields().Add("a");

            // The clone gets no file path and no dataset, yet keeps the layout, the columns and
            // the export path.
            Assert.False(clone.HasFilePath());
            Assert.Null(clone.GetDataset());
            // After one extra file name is added, the clone no longer counts as the same source.
            Assert.False(s.IsSameSource(clone));
            Assert.Equal(new[] { "sales2.csv", "costs.csv", "sales1.csv" }, clone.GetDataSource().GetFileInput().GetSelection().GetFileNames());
            Assert.Equal(AnalysisViewLayoutMode.TiledVertically, clone.GetAnalysisView().LayoutMode);
            Assert.Equal(new[] { "a", "b" }, Columns(s));
            Assert.Equal(new[] { "a", "b", "c" }, Columns(clone));
            Assert.Equal(new[] { "b" }, s.GetItemSettings().GetFields());
            Assert.Equal(s.GetItemSettings().GetPath(), clone.GetItemSettings().GetPath());
        }

        [Fact]
        public void DirectoryPathAndInputFileDefinitionFollowTheMode() {
            var s = MakeSettings();
            var sel = s.GetDataSource().GetFileInput().GetSelection();
            // In multiple-select mode the directory path is the selection's folder.
            Assert.Equal(m_folder, s.GetDirectoryPath());
            sel.SetSelectionMode(SelectionMode.MultipleSearch);
            sel.SetSearchText("sales");
            sel.SetSearchExtension(".csv");
            sel.SetIncludeFilePaths(true);

            var definition = sel.ToInputFileDefinition(null);
            Assert.Equal(SelectionMode.MultipleSearch, definition.Mode);
            Assert.Equal(m_folder, definition.FolderPath.Path);
            Assert.True(definition.FolderPath.IsFolder);
            // Assert.Same: the definition holds the selection's own name collection, not a copy.
            Assert.Same(sel.GetFileNames(), definition.FileNames);
            Assert.Equal("sales", definition.SearchString);
            Assert.Equal(".csv", definition.SearchExtension);
            // The search mode was never set here, so this is the default.
            Assert.Equal(MatchMode.PlainText, definition.SearchMode);
            Assert.True(definition.IncludeFilePaths);

            // In single mode the definition carries the file as a non-folder path with no folder
            // path, while the directory path is still the file's folder.
            sel.SetSelectionMode(SelectionMode.Single);
            sel.SetSingleFilePath(Path.Combine(m_folder, "costs.csv"));
            Assert.Equal(m_folder, s.GetDirectoryPath());
            definition = sel.ToInputFileDefinition(null);
            Assert.Equal(sel.GetSingleFilePath(), definition.FileName.Path);
            Assert.False(definition.FileName.IsFolder);
            Assert.Null(definition.FolderPath);
        }
    }
}
