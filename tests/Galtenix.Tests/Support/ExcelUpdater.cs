using System.Reflection;
using Xunit;

namespace Galtenix.Tests.Support;

/// <summary>
/// 013 ExcelUpdaterDialog as the user runs it. Its file button's ChooseFile hands the file the stand-in's file dialog
/// answers to SetFile, which opens it and, in ReadSheet, asks through WPF's MessageBox whether to match the fields
/// again; SetFile does not load here (WPF), so the test runs its steps and those a Yes leads to with the dialog's own
/// members (matching the headers makes a form's columns), then presses Start.
/// </summary>
internal static class ExcelUpdater
{
    private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    public static void ChooseFileAnsweringYes(ExcelUpdaterDialog dialog, string file)
    {
        VO.StandardFileDialog.Answer = _ => file;
        try
        {
            var noWpf = Assert.ThrowsAny<Exception>(() => ((VO.Button)dialog.GetControl("ChooseFile")).Click()).InnerException;
            Assert.StartsWith("PresentationFramework", Assert.IsType<FileNotFoundException>(noWpf).FileName);
        }
        finally
        {
            VO.StandardFileDialog.Answer = null;
        }
        var reader = new ExcelReader(file);
        Assert.True(reader.Start());
        Set(dialog, "oExcelReader", reader);
        Get<GUIElementButton>(dialog, "oFileGE").SetMethodResult(file, "");
        Set(dialog, "cChosenFileName", file);
        var sheets = (VO.ComboBox)Get<GUIElementComboBox>(dialog, "oGESheets").Control;
        sheets.FillUsing(reader.Sheets);
        sheets.CurrentItem = reader.GetActiveSheetName();
        var elements = Get<GUIElementCollection>(dialog, "oGUIElementCollection");
        elements.ClearAll();
        elements.SetDefaultValues();
        dialog.FindMatchingHeaders();
        typeof(ExcelUpdaterDialog).GetMethod("HandleSheetWasRead", Members)!.Invoke(dialog, null);
        dialog.GetControl("StartStopActions").Enable();
    }

    public static void PressStart(ExcelUpdaterDialog dialog) => ((VO.Button)dialog.GetControl("StartStopActions")).Click();

    private static T Get<T>(object dialog, string field) => (T)Field(dialog, field).GetValue(dialog)!;

    private static void Set(object dialog, string field, object value) => Field(dialog, field).SetValue(dialog, value);

    private static FieldInfo Field(object dialog, string field) => typeof(ExcelUpdaterDialog).GetField(field, Members)!;
}
