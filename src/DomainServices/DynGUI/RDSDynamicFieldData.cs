/*
 * Builds the form state of one room data-sheet field from its stored row: value, standard value,
 * read-only flag, mark type and tooltip. The constructor decides these from the room's RdsType,
 * its deletion state, the user's permissions and the row's Source table. Revert first asks the
 * owning manager to delete the room's row for this field, then restores the standard value
 * locally.
 */
namespace Domain.Services.DynGUI
{
    using Domain.DynGui;

    using Infrastructure.DynGUI;
    using Infrastructure.Extensions;

    using Languages;

    public class RDSDynamicFieldData : DerivableDynamicFieldData
    {
        private const string DataTableZone = "rfp_data_zone";
        private const string DataTableRoom = "rfp_data_room";
        private const string DataTableLog = "changed";

        private readonly RoomRdsFieldDataManager owner;

        public RDSDynamicFieldData(
            RoomRdsFieldDataManager owner,
            FieldCache fieldCache,
            Room room,
            RDSDataWithContext data,
            IUserPermission userPermission)
            : base(fieldCache, data)
        {
            this.owner = owner;
            this.RoomId = room.Id;

            // RDSBasis rooms make the field derived; a zone source further down also does.
            if (room.RdsType == RDSStatus.RDSBasis)
            {
                this.IsDerived = true;
            }

            this.SetObjectValue(data);

            // Without separate standard data, the current value is also taken as the standard
            // value.
            if (data.HasStdData)
            {
                this.SetDerivedObjectValue(data);
            }
            else
            {
                this.SetStandardValue(this.ValueAsObject);
            }

            // Deleted rooms, or users without limited room permission, get read-only fields.
            if (room.Deleted || userPermission.RoomRights.HasLimitedPermission() == false)
            {
                this.ReadOnly = true;
            }

            var standardValueMustBeSet = false;
            // A zone-sourced value overrides everything after it: the field becomes derived,
            // zone-marked and read-only, and the return skips the remaining branches.
            if (data.Source.TechnicalEquals(DataTableZone))
            {
                this.IsDerived = true;
                this.MarkType = MarkType.Zone;
                this.ToolTipText = data.ZoneType + ": " + data.Zone;
                this.ReadOnly = true;
                return;
            }

            if (this.IsDerived)
            {
                // On a derived field, a room-table row is a manual override; any other source
                // leaves the current value to be recorded as standard, unless standard data
                // exists.
                if (data.Source.TechnicalEquals(DataTableRoom))
                {
                    this.MarkType = MarkType.Manual;
                    this.ToolTipText = Language.GetLang("LANG_ORIGINAL_VALUE") + ": ''";
                }
                else
                {
                    standardValueMustBeSet = true;
                }

                // With standard data present, the tooltip shows that standard value, replacing the
                // original-value text set just above for manual overrides.
                if (data.HasStdData)
                {
                    this.ToolTipText = Language.GetLang("LANG_ORIGINAL_VALUE") + ": '"
                                       + this.DisplayValue(this.StdValueAsObject) + "'";
                    return;
                }

                if (standardValueMustBeSet)
                {
                    this.SetStandardValue(this.ValueAsObject);
                }

                return;
            }
            
            // Only non-derived fields reach this point; a row from the change table is marked as a
            // change.
            if (data.Source.TechnicalEquals(DataTableLog))
            {
                this.MarkType = MarkType.Change;
            }
        }

        public int RoomId { get; }

        /// <summary>
        /// Text fields return StandardTextData; other types return the standard object's string
        /// form, or null when there is no standard object.
        /// </summary>
        public object StandardValue => this.FieldDataType == Infrastructure.FieldDataType.Text ? this.StandardTextData : this.StdValueAsObject?.ToString();

        public override void Revert()
        {
            // The owner skips the delete when no room is loaded, but the local value is still set
            // back to the standard value.
            this.owner.Revert(this.FlagNo, this.GroupNo, this.GroupElementNo, this.FieldNo);
            this.SetCurrentValue(this.StdValueAsObject);
        }
    }
}
