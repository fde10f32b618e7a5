/*
 * Shared header and footer shape: a height and an array of columns.
 */
namespace Reports.Contracts
{
    [Newtonsoft.Json.JsonObjectAttribute]
    public abstract class HeaderFooterDtoBase
    {

        public HeightStringDto Height { get; set; }

        public HFColumnDto[] Columns { get; set; }
    }
}
