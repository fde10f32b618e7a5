using Domain;

namespace Desktop.Common.Classification
{
    /// <summary>
    /// Tells which classification entries the classification trees show bold: those in use.
    /// </summary>
    public interface IClassificationTreeWidgetBoldManager
    {
        bool IsBold(ClassificationEntry entry);
    }
}
