using System.IO;
using System.Linq;
using XSharp;
using Xunit;

namespace Galtenix.Tests.LibraryXSharp;

public class LabelPrinterTests
{
    /// <summary>Gives the b-PAC document the printer drives (the stand-in under stubs/BrssCom).</summary>
    private sealed class ObservedLabelPrinter : LabelPrinter
    {
        public ObservedLabelPrinter() : base(__Usual._NIL)
        {
        }

        public BrssCom.Document Document => (BrssCom.Document)((OleAutoObject)__Usual.ToObject(oDoc)).__ComObject;
    }

    [Fact]
    public void A_label_prints_from_the_work_directory_template_with_its_text_and_barcode()
    {
        string template = Path.Combine(XSharp.Core.Functions.WorkDir(), "label.lbx");
        File.WriteAllText(template, "");
        try
        {
            var printer = new ObservedLabelPrinter();
            Assert.True(printer.Start());
            Assert.True(printer.Open());
            printer.SetText("Name", "Chair");
            printer.SetBarCode("4711");
            printer.NextLabel();
            printer.SetText("Name", "Table");
            printer.Print();

            var labels = printer.Document.PrintedLabels;
            Assert.Equal(new[] { "Chair", "Table" }, labels.Select(l => l.Texts[0]));
            Assert.All(labels, l => Assert.Equal("4711", l.Barcodes[0]));
            Assert.Null(printer.Document.FileName);
        }
        finally
        {
            File.Delete(template);
        }
    }
}
