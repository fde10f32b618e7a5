/*
 * Loads a room's data-sheet rows and exposes them as RDSDynamicFieldData objects for the form.
 * LoadById reads the room and passes it through LoadFrom to Initialize. Initialize filters rows by
 * room id, stores them via SetDynGuidData, and builds a field object for each row whose key exists
 * in the RDS window cache. CreateField adds a field and a row for keys without stored data, and
 * Revert deletes a room's row directly in SQL. The base Save persists all rows, then Refresh
 * reruns Initialize.
 */
namespace Domain.Services.DynGUI
{
    using global::System;
    using global::System.Collections.Concurrent;
    using global::System.Collections.Generic;
    using global::System.Linq;

    using Domain.DynGui;

    using Infrastructure.Data;
    using Infrastructure.ORM;
    using Infrastructure.ORM.Persistence;

    public class RoomRdsFieldDataManager : FieldDataManager<Room, RDSDataWithContext>, IRoomRdsFieldDataManager
    {
        private readonly IUserPermission userPermission;
        private readonly IDbItemBuilder<Room> roomReader;
        private readonly IDbItemBuilder<RDSDataWithContext> dataReader;
        /// <summary>
        /// Field definitions come from the provider's RDS window cache, read once at construction.
        /// </summary>
        private readonly WindowCache rfpWindowCache;

        /// <summary>
        /// Replaced wholesale on each Initialize, so field objects handed out earlier are no longer
        /// the ones held here afterwards.
        /// </summary>
        private ConcurrentDictionary<FieldKey, RDSDynamicFieldData> fieldDataCache;

        public RoomRdsFieldDataManager(
            IUserPermission userPermission,
            IDbItemBuilder<Room> roomReader,
            IDbItemBuilder<RDSDataWithContext> dataReader,
            IDbItemPersister<RDSDataWithContext> persister,
            IWindowCacheProvider cacheProvider,
            ISqlExecuter sqlExecuter)
            : base(persister, sqlExecuter)
        {
            this.userPermission = userPermission;
            this.roomReader = roomReader;
            this.dataReader = dataReader;
            this.rfpWindowCache = cacheProvider.RdsWindowCache;
            this.fieldDataCache = new ConcurrentDictionary<FieldKey, RDSDynamicFieldData>();
        }


        public override int ItemId => this.Item?.Id ?? 0;

        /// <summary>
        /// Reads Item directly, so a room must be loaded before this is used.
        /// </summary>
        public override bool MarkElements => this.Item.RdsType == RDSStatus.RDSBasis;

        public override bool ReadOnly
        {
            get
            {
                if (this.HasItem() == false)
                {
                    return true;
                }

                // Editable only when a room is loaded, the user has limited room permission, the
                // room type is not RDS and the room is not deleted.
                if (this.userPermission.RoomRights.HasLimitedPermission() == false
                    || this.Item.RdsType == RDSStatus.RDS
                    || this.Item.Deleted)
                {
                    return true;
                }

                return false;
            }
        }

        public override bool HasItem()
        {
            return this.Item != null;
        }

        public override void LoadById(int id)
        {
            var room = this.roomReader.GetItem(id);
            // A missing room throws before LoadFrom, so the previously loaded room and its fields
            // remain in place.
            if (room is null)
            {
                throw new InvalidOperationException(string.Format("Room with id {0} not found", id));
            }

            this.LoadFrom(room);
        }
        public override IDynamicFieldData GetField(FieldCache fieldDefinition)
        {
            var key = new FieldKey(fieldDefinition);

            if (this.fieldDataCache.TryGetValue(key, out var fieldData))
            {
                return fieldData;
            }

            return null;
        }

        public override IDerivedFieldData[] GetAllDerivedData()
        {
            // Only fields that are both derived and overwritten; an empty array when there are
            // none.
            return this.fieldDataCache.Values.OfType<IDerivedFieldData>().Where(fieldData => fieldData.IsDerived && fieldData.Overwritten).ToArray();
        }

        public override IDynamicFieldData CreateField(FieldCache fieldDefinition)
        {
            var key = new FieldKey(fieldDefinition);

            // A fresh row tied to the loaded room, for a key that has no stored data.
            var data = new RDSDataWithContext
                           {
                               FlagNo = fieldDefinition.FlagNo,
                               GroupNo = fieldDefinition.GroupNo,
                               GroupElementNo = fieldDefinition.GroupElementNo,
                               FieldNo = fieldDefinition.FieldNo,
                               Room = this.Item
                           };

            var rdsFieldData = new RDSDynamicFieldData(this, fieldDefinition, this.Item, data, this.userPermission);

            // If a field object already exists for the key, AddOrUpdate keeps and returns it, and
            // the object built just above is dropped.
            rdsFieldData = this.fieldDataCache.AddOrUpdate(key, rdsFieldData, (k, existingFieldData) => existingFieldData);

            // AddData also keeps any existing row, so a repeated CreateField adds nothing new; a
            // new row goes to the persister with the others on Save.
            this.AddData(key, data);

            return rdsFieldData;
        }

        public override IDynamicFieldData[] GetAsArray(string flagNo)
        {
            return this.fieldDataCache.Where(fieldData => fieldData.Key.FlagNo == flagNo).Select(fieldData => fieldData.Value).ToArray();
        }

        public override bool FlagIsReadOnly(string flagNo)
        {
            // With flag restrictions on an editable room, a flag is read-only unless the user's
            // RdsFlags lists it. Example: RdsFlags = {A} makes flag A editable and flag B
            // read-only. Otherwise the manager-wide ReadOnly applies.
            if (this.userPermission.IsRDSFlagRestricted && this.ReadOnly == false)
            {
                return !this.userPermission.RdsFlags.Contains(flagNo);
            }

            return this.ReadOnly;
        }

        /// <summary>
        /// The mark of the first marked field of the flag, so its tab can be marked too; None when
        /// no field of the flag is marked.
        /// </summary>
        public override Infrastructure.DynGUI.MarkType GetMarkTypeIfFlagHasAny(string flagNo)
        {
            return this.fieldDataCache.Where(fieldData => fieldData.Key.FlagNo == flagNo)
                       .Select(fieldData => fieldData.Value.MarkType)
                       .FirstOrDefault(markType => markType != Infrastructure.DynGUI.MarkType.None);
        }

        internal void Revert(string flagNo, string groupNo, string groupElementNo, string fieldNo)
        {
            if (this.HasItem())
            {
                // Removes the room-table row for this room and four-part key using bound
                // parameters; with no room loaded, nothing is deleted.
                this.SqlExecuter.Query("DELETE FROM rfp_data_room where room = :roomId AND flag_no =:flagNo AND group_no = :groupNo AND group_element_no = :groupElementNo AND field_no = :fieldNo")
                              .Arg("roomId", this.ItemId)
                              .Arg("flagNo", flagNo)
                              .Arg("groupNo", groupNo)
                              .Arg("groupElementNo", groupElementNo)
                              .Arg("fieldNo", fieldNo).ExecuteNonQuery();
            }
        }

        protected override void Initialize(Room item)
        {
            // Every row whose Room.Id equals the item's id.
            var result = this.dataReader.Filter(f => f.Where(r => r.Room.Id).IsEqualTo(item.Id)).Get();

            // The row map must be replaced first, because PopulateFieldData builds the field
            // objects from DynGuiData.
            this.SetDynGuidData(result);
            this.PopulateFieldData();
        }

        protected override void Refresh(Room item)
        {
            // A full reload: rows are read again and every field object is rebuilt.
            this.Initialize(item);
        }

        private void PopulateFieldData()
        {
            var items = new Dictionary<FieldKey, RDSDynamicFieldData>();
            foreach (var pair in this.DynGuiData)
            {
                var key = pair.Key;
                var data = pair.Value;
                // Rows without a definition in the window cache get no field object, but they stay
                // in the row map, so Save still passes them to the persister.
                var definition = this.rfpWindowCache.GetField(key.FlagNo, key.GroupNo, key.GroupElementNo, key.FieldNo);
                if (definition is not null)
                {
                    var rdsFieldData = new RDSDynamicFieldData(this, definition, this.Item, data, this.userPermission);
                    items.Add(key, rdsFieldData);
                }
            }

            // Built in a plain dictionary and swapped in with one assignment, so readers see
            // either the old cache or the new one, never a half-filled one.
            this.fieldDataCache = new ConcurrentDictionary<FieldKey, RDSDynamicFieldData>(items);
        }
    }
}
