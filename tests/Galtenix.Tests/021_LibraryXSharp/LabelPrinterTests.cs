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

    /// <summary>An equipment row of the consignation windows, as far as a label reads it.</summary>
    public sealed class Equipment
    {
        public string RoomText { get; init; } = "";
        public string ArticleText { get; init; } = "";
        public string AlternativID { get; init; } = "";
        public string SerialNo { get; init; } = "";
        public string IndividNo { get; init; } = "";
        public string BarCode { get; init; } = "";
    }

    /// <summary>
    /// J077: the consignation windows' PrintLabel sends the chosen equipment to the consignation manager
    /// ("printLabels", late-bound), which prints one label each with its texts and bar code.
    /// </summary>
    [Fact]
    public void The_consignation_manager_prints_one_label_per_equipment_with_its_texts_and_bar_code()
    {
        string template = Path.Combine(XSharp.Core.Functions.WorkDir(), "label.lbx");
        File.WriteAllText(template, "");
        try
        {
            var equipment = new[]
            {
                new Equipment { RoomText = "29.001 - Office", ArticleText = "29.31 - Chair", SerialNo = "S-77", BarCode = "B-7701" },
                new Equipment { RoomText = "29.002 - Store", ArticleText = "29.32 - Table", SerialNo = "S-78", BarCode = "B-7702" },
            };
            var manager = new Torvoza.Galtenix.Classes.ConsignationManager(null!);

            XSharp.RT.Functions.Send(manager, "printLabels", new __Array(equipment.Select(e => new __Usual(e)).ToArray()), __Usual._NIL);

            var labels = BrssCom.Document.Output.Where(l => l.Barcodes[0].StartsWith("B-77")).ToList();
            Assert.Equal(new[] { "B-7701", "B-7702" }, labels.Select(l => l.Barcodes[0]));
            Assert.Equal(new[] { "29.31 - Chair", "29.32 - Table" }, labels.Select(l => l.Texts["ArticleText"]));
            Assert.Equal("29.002 - Store", labels[1].Texts["RoomText"]);
        }
        finally
        {
            File.Delete(template);
        }
    }
}
