/*
 * Holds a read-only category record: an id, a name and the id of its equipment-list type, all set
 * in the constructor and exposed through getter-only virtual properties.
 */
namespace galteNix
{
    public class EquipmentListCategory
    {
        int nId;
        string cName;
        int nEquipmentListTypeId;

        public virtual int Id { get { return nId; } }
        public virtual string Name { get { return cName; } }
        /// <summary>
        /// Links the category to its list type by id only; no type object is held.
        /// </summary>
        public virtual int EquipmentListTypeId { get { return nEquipmentListTypeId; } }

        public EquipmentListCategory(int nId, string cName, int nEquipmentListTypeId)
        {
            this.cName = this.cName ?? "";
            this.nId = nId;
            this.cName = cName;
            this.nEquipmentListTypeId = nEquipmentListTypeId;
        }
    }
}
