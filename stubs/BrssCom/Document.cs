// Stands in for Brother's b-PAC label printer component (COM ProgID "BrssCom.Document"), a device
// driver that cannot be had here: a plain document that keeps the template file, the text and
// barcode fields set on it and the labels "printed", and drives no printer.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace BrssCom
{
    [ProgId("BrssCom.Document")]
    public class Document
    {
        private readonly List<string> textFields = new List<string>();
        private readonly Dictionary<int, string> texts = new Dictionary<int, string>();
        private readonly Dictionary<int, string> barcodes = new Dictionary<int, string>();

        public string FileName { get; private set; }

        /// <summary>
        /// Each label printed: the print options, the job name and the field values at that moment.
        /// </summary>
        public List<(int Options, string JobName, IReadOnlyDictionary<int, string> Texts, IReadOnlyDictionary<int, string> Barcodes)> PrintedLabels { get; } =
            new List<(int, string, IReadOnlyDictionary<int, string>, IReadOnlyDictionary<int, string>)>();

        /// <summary>The printer's output: every label any document printed, its texts by field name and its barcodes.</summary>
        public static List<(IReadOnlyDictionary<string, string> Texts, IReadOnlyDictionary<int, string> Barcodes)> Output { get; } =
            new List<(IReadOnlyDictionary<string, string>, IReadOnlyDictionary<int, string>)>();

        public bool Open(string fileName)
        {
            if (string.IsNullOrEmpty(fileName) || !File.Exists(fileName)) return false;
            FileName = fileName;
            textFields.Clear();
            texts.Clear();
            barcodes.Clear();
            return true;
        }

        /// <summary>
        /// The index of a named text field; a stand-in has no template layout to read, so each new
        /// name gets the next index. Without an open document there is no field: -1.
        /// </summary>
        public int GetTextIndex(string fieldName)
        {
            if (FileName == null || string.IsNullOrEmpty(fieldName)) return -1;
            var index = textFields.IndexOf(fieldName);
            if (index >= 0) return index;
            textFields.Add(fieldName);
            return textFields.Count - 1;
        }

        public bool SetText(int index, string text)
        {
            if (FileName == null || index < 0) return false;
            texts[index] = text ?? string.Empty;
            return true;
        }

        public bool SetBarcodeData(int index, string data)
        {
            if (FileName == null || index < 0) return false;
            barcodes[index] = data ?? string.Empty;
            return true;
        }

        public bool DoPrint(int options, string jobName)
        {
            if (FileName == null) return false;
            PrintedLabels.Add((options, jobName, new Dictionary<int, string>(texts), new Dictionary<int, string>(barcodes)));
            var named = new Dictionary<string, string>();
            foreach (var text in texts) named[textFields[text.Key]] = text.Value;
            lock (Output) Output.Add((named, new Dictionary<int, string>(barcodes)));
            return true;
        }

        public bool Close()
        {
            FileName = null;
            return true;
        }
    }
}
