using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Morph.Analysis;
using Morph.FSContracts;

namespace CSViewer
{
    /// <summary>
    /// The data source settings the main window works on, and the data read from their files.
    /// </summary>
    internal sealed class AnalysisDocument
    {
        private DataSourceSettings _settings = new DataSourceSettings();

        private AnalysisObject? _analysisObject;

        private List<string> _files = new List<string>();

        public DataSourceSettings GetSettings()
        {
            return _settings;
        }

        public FileSelection GetFileSelection()
        {
            return GetSettings().GetDataSource().GetFileInput().GetSelection();
        }

        public AnalysisObject? GetAnalysisObject()
        {
            return _analysisObject;
        }

        /// <summary>
        /// Replaces the settings with those of the file; the data read before is dropped.
        /// </summary>
        public void Open(string path)
        {
            var settings = new DataSourceSettings(path);
            settings.LoadFile(path);
            _settings = settings;
            _analysisObject = null;
            _files = new List<string>();
        }

        public void Save(string path)
        {
            GetSettings().SetFilePath(path);
            GetSettings().SaveFile(path);
        }

        /// <summary>
        /// Reads the selection's files, each a comma-delimited text with a header row, into one
        /// dataset. Its fields are the header names in the order they first appear; a file without
        /// a field leaves that field empty in its rows.
        /// </summary>
        public void Load(CancellationToken cancellation)
        {
            var files = GetFileSelection().GetFilePaths();
            var fieldNames = new List<string>();
            var tables = new List<List<string[]>>();
            foreach (var file in files)
            {
                var table = new List<string[]>();
                foreach (var line in File.ReadLines(file))
                {
                    cancellation.ThrowIfCancellationRequested();
                    if (line.Length > 0)
                    {
                        table.Add(SplitLine(line));
                    }
                }
                if (table.Count == 0)
                {
                    continue;
                }
                foreach (var name in table[0])
                {
                    if (!fieldNames.Contains(name))
                    {
                        fieldNames.Add(name);
                    }
                }
                tables.Add(table);
            }

            var dataset = new Dataset(fieldNames);
            foreach (var table in tables)
            {
                var columns = table[0].Select(name => fieldNames.IndexOf(name)).ToArray();
                for (int i = 1; i < table.Count; i++)
                {
                    cancellation.ThrowIfCancellationRequested();
                    var values = Enumerable.Repeat(string.Empty, fieldNames.Count).ToArray();
                    for (int c = 0; c < columns.Length && c < table[i].Length; c++)
                    {
                        values[columns[c]] = table[i][c];
                    }
                    dataset.AddRow(values);
                }
            }

            GetSettings().SetDataset(dataset);
            _files = files;
            _analysisObject = new AnalysisObject { Name = GetSettings().GetDisplayNameWithoutExtension(), Dataset = dataset, ColumnSettings = GetSettings().GetColumnSettings() };
        }

        /// <summary>
        /// Splits one line at its commas; a value in double quotes may hold commas, and a doubled
        /// quote inside it stands for one quote.
        /// </summary>
        private static string[] SplitLine(string line)
        {
            var values = new List<string>();
            var value = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < line.Length; i++)
            {
                char c = line[i];
                if (quoted && c == '"' && i + 1 < line.Length && line[i + 1] == '"')
                {
                    value.Append(c);
                    i++;
                }
                else if (c == '"')
                {
                    quoted = !quoted;
                }
                else if (c == ',' && !quoted)
                {
                    values.Add(value.ToString());
                    value.Clear();
                }
                else
                {
                    value.Append(c);
                }
            }
            values.Add(value.ToString());
            return values.ToArray();
        }

        /// <summary>
        /// One entry per field of the loaded data: its name, the number of cells with a value, the
        /// number of empty cells and the number of distinct values.
        /// </summary>
        public List<Tuple<string, int, int, int>> GetPreList()
        {
            var list = new List<Tuple<string, int, int, int>>();
            var dataset = GetSettings().GetDataset();
            if (dataset == null)
            {
                return list;
            }
            for (int i = 0; i < dataset.Width; i++)
            {
                var values = dataset.Rows.Select(row => row[i]).Where(value => !string.IsNullOrEmpty(value)).ToList();
                list.Add(Tuple.Create(dataset.Fields[i].Name, values.Count, dataset.Rows.Count - values.Count, values.Distinct().Count()));
            }
            return list;
        }

        /// <summary>
        /// The data source's display name over the names of the files last read.
        /// </summary>
        public Tuple<string, List<string>> GetPreAssemblyHierarchy()
        {
            return Tuple.Create(GetSettings().GetDisplayName(), _files.Select(Path.GetFileName).ToList());
        }
    }
}
