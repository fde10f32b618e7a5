/*
 * One stored element of a room group view filter, identified by its flag, group and group element
 * numbers.
 */
namespace Domain
{
    using Infrastructure.ORM;

    public class RoomGroupRdsViewFilterElement : DbParametricItem, IViewFilterElement
    {
        public string FilterName { get; set; }

        public string FlagNumber { get; set; }

        public string GroupNumber { get; set; }

        public string GroupElementNumber { get; set; }

        /// <summary>
        /// Returns false for null. FilterName is not compared, and string equality is ordinal, so
        /// two null numbers count as equal.
        /// </summary>
        public bool EqualsViewFilter(IViewFilterElement element)
        {
            return element != null &&
                   this.FlagNumber == element.FlagNumber &&
                   this.GroupNumber == element.GroupNumber &&
                   this.GroupElementNumber == element.GroupElementNumber;
        }
    }
}
