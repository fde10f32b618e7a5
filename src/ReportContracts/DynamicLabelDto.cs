/*
 * A LabelDto that also names a property through LabelPropertyId.
 */
namespace Reports.Contracts
{
    public class DynamicLabelDto : LabelDto
    {
        public DataStringDto LabelPropertyId { get; set; }
    }
}
