// Stand-in for the shipping engine (com.nortetor.*): reads a CSV file (first line the column names) as a table source.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace com.nortetor.cordage.tablestorage
{
    public class CSVParser : TableSource
    {
        /// <summary>Set by call() when the file could not be read.</summary>
        public Exception exception;

        private readonly string _path;
        private readonly Encoding _encoding;
        private readonly char _delimiter;
        private List<string> _header = new List<string>();
        private List<List<string>> _rows = new List<List<string>>();

        public CSVParser(string path) : this(path, "UTF-8", ',')
        {
        }

        /// <summary>A file in the named encoding whose fields are split by the delimiter (comma or tab).</summary>
        public CSVParser(string path, string encoding, char delimiter)
        {
            _path = path;
            _encoding = Encoding.GetEncoding(encoding ?? "UTF-8");
            _delimiter = delimiter;
        }

        /// <summary>Reads the file; a failure is kept in exception instead of being thrown.</summary>
        public void call()
        {
            try
            {
                open();
            }
            catch (Exception e)
            {
                exception = e;
            }
        }

        public override void open()
        {
            var records = Parse(File.ReadAllText(_path, _encoding), _delimiter);
            _header = records.Count > 0 ? records[0] : new List<string>();
            _rows = records.Count > 1 ? records.GetRange(1, records.Count - 1) : new List<List<string>>();
        }

        public override void close()
        {
        }

        public override java.util.List getColumns() => new java.util.ArrayList(_header.Select(name => new TableColumn(name, "string")));

        public override int getNumberOfRows() => _rows.Count;

        /// <summary>Null for an unknown column; empty for a short row.</summary>
        public override string getValue(int row, string columnName)
        {
            var column = _header.IndexOf(columnName);
            if (column < 0) return null;
            var record = _rows[row];
            return column < record.Count ? record[column] : "";
        }

        /// <summary>Delimited records; quoted fields may hold commas, line breaks and doubled quotes. Blank lines are skipped.</summary>
        private static List<List<string>> Parse(string text, char delimiter)
        {
            var records = new List<List<string>>();
            var record = new List<string>();
            var field = new StringBuilder();
            var quoted = false;
            var fieldStarted = false;
            if (text.Length > 0 && text[0] == '\uFEFF') text = text.Substring(1);
            for (var i = 0; i < text.Length; i++)
            {
                var c = text[i];
                if (quoted)
                {
                    if (c == '"' && i + 1 < text.Length && text[i + 1] == '"')
                    {
                        field.Append('"');
                        i++;
                    }
                    else if (c == '"')
                    {
                        quoted = false;
                    }
                    else
                    {
                        field.Append(c);
                    }
                }
                else if (c == '"' && field.Length == 0)
                {
                    quoted = true;
                    fieldStarted = true;
                }
                else if (c == delimiter)
                {
                    record.Add(field.ToString());
                    field.Clear();
                    fieldStarted = true;
                }
                else if (c == '\r' || c == '\n')
                {
                    if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n') i++;
                    EndRecord(records, ref record, field, ref fieldStarted);
                }
                else
                {
                    field.Append(c);
                    fieldStarted = true;
                }
            }
            EndRecord(records, ref record, field, ref fieldStarted);
            return records;
        }

        private static void EndRecord(List<List<string>> records, ref List<string> record, StringBuilder field, ref bool fieldStarted)
        {
            if (fieldStarted || field.Length > 0 || record.Count > 0)
            {
                record.Add(field.ToString());
                records.Add(record);
            }
            record = new List<string>();
            field.Clear();
            fieldStarted = false;
        }
    }
}
