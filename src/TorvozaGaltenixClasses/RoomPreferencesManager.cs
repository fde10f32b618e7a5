/*
 * Keeps room-related lookup data for one project: room names with their descriptions, square-metre
 * names, room description fields, standard description fields, measurement types, the zone tree
 * and equipment list types. Most of these are read from the database on first access and kept
 * behind a flag. Room names and descriptions are loaded together by one joined query into
 * oRoomNames and oRoomNameToDescriptionMap. InvalidateRoomNamesAndDescriptions empties both and
 * raises a Reset notification to handlers registered through add_CollectionChanged and
 * remove_CollectionChanged. The add methods write a row and insert into the in-memory lists at a
 * sorted position. ReplaceRoomDescription updates the description table and matching rooms before
 * it changes the in-memory entry.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Linq;
using XSharp;
using Domain;
using Domain.DynGui;
using Infrastructure;

namespace Torvoza.Galtenix.Classes
{
    public class RoomPreferencesManager
    {
        protected Project oProject;
        protected XSharp.__Array aRoomDescriptionAttributeNames;
        protected XSharp.__Array aStandardRoomDescriptionAttributeNames;
        protected XSharp.__Array aRoomSqmNames;
        protected XSharp.__Array aRoomMeasurementTypes;
        protected bool lRoomDescriptionAttributeNamesRead;
        protected bool lStandardRoomDescriptionAttributeNamesRead;
        protected bool lRoomSqmNamesRead;
        protected bool lRoomMeasurementTypesRead;
        protected bool lZonesRead;
        protected ZoneTopItem oZoneTopItem;
        /// <summary>
        /// This flag is not set in the constructor and starts false, so the first reader of names
        /// or descriptions triggers LoadRoomNameAndDescription.
        /// </summary>
        private bool lRoomNameAndDescriptionsLoaded;
        private ObservableCollection<string> oRoomNames;
        /// <summary>
        /// Maps a room name to an ObservableCollection of its descriptions. GetRoomDescriptions
        /// returns these same collection objects, so later inserts and replacements change what
        /// callers already hold.
        /// </summary>
        private Hashtable oRoomNameToDescriptionMap;
        private NotifyCollectionChangedEventHandler oRoomNamesChangedEventHandler;

        internal RoomPreferencesManager(Project oProject)
        {
            this.oProject = oProject;
            lRoomDescriptionAttributeNamesRead = lRoomSqmNamesRead = lRoomMeasurementTypesRead = lZonesRead = false;
            oRoomNames = new ObservableCollection<string>();
            oRoomNameToDescriptionMap = new Hashtable();
        }

        public virtual void ClearEquipmentLists(params __Usual[] args)
        {
            ((ItemCacheBase)oProject.Cache).ClearCache<EquipmentListType>();
        }

        public virtual void add_CollectionChanged(NotifyCollectionChangedEventHandler o)
        {
            // The delegate is invoked only by InvalidateRoomNamesAndDescriptions. Inserts by
            // AddRoomName show up instead through the ObservableCollection returned by
            // RoomNamesCollection.
            oRoomNamesChangedEventHandler = (NotifyCollectionChangedEventHandler)Delegate.Combine(oRoomNamesChangedEventHandler, o);
        }

        public virtual void AddRoomDescription(string cRoomName, string cDescription)
        {
            var result = new SQLQuery("INSERT INTO room_name_description (name, description) VALUES (?,?)", new __Array(new __Usual[] { cRoomName, cDescription }), false);
            result.Close();
            ObservableCollection<string> collection;
            // If the room name is not yet in the map, a new description list is created for it.
            // AddRoomDescription does not trigger the initial load; if a load runs later, it
            // clears and rebuilds the map from the database.
            if (oRoomNameToDescriptionMap.ContainsKey(cRoomName))
            {
                collection = (ObservableCollection<string>)oRoomNameToDescriptionMap[cRoomName];
            }
            else
            {
                collection = new ObservableCollection<string>();
                oRoomNameToDescriptionMap.Add(cRoomName, collection);
            }
            // The new description goes before the first entry that CompareTo ranks greater, or at
            // the end if there is none. For example, ["Bath","Kitchen"] plus "Hall" gives index 1.
            // An equal entry stays ahead of the new one, because only a result greater than zero
            // stops the search.
            int nInsertionIndex = 0;
            if (collection.Count > 0)
            {
                nInsertionIndex = -1;
                int nLast = collection.Count - 1;
                for (int j = 0; j <= nLast; j++)
                {
                    if (collection[j].CompareTo(cDescription) > 0)
                    {
                        nInsertionIndex = j;
                        break;
                    }
                }
                if (nInsertionIndex == -1)
                {
                    nInsertionIndex = collection.Count;
                }
            }
            collection.Insert(nInsertionIndex, cDescription);
        }

        public virtual void AddRoomName(string cRoomName)
        {
            var result = new SQLQuery("INSERT INTO room_name VALUES (?)", new __Array(new __Usual[] { cRoomName }), false);
            result.Close();
            // The same sorted-insert search as in AddRoomDescription is applied to the name list.
            int nInsertionIndex = 0;
            if (oRoomNames.Count > 0)
            {
                nInsertionIndex = -1;
                int nLast = oRoomNames.Count - 1;
                for (int j = 0; j <= nLast; j++)
                {
                    if (oRoomNames[j].CompareTo(cRoomName) > 0)
                    {
                        nInsertionIndex = j;
                        break;
                    }
                }
                if (nInsertionIndex == -1)
                {
                    nInsertionIndex = oRoomNames.Count;
                }
            }
            oRoomNames.Insert(nInsertionIndex, cRoomName);
            // Hashtable.Add throws if the name is already a key, which happens after the database
            // insert and the list insert have both run.
            oRoomNameToDescriptionMap.Add(cRoomName, new ObservableCollection<string>());
        }

        public virtual EquipmentListType EquipmentListTypeByID(int nID)
        {
            // Each call reads a fresh list from EquipmentListTypes and scans it linearly; null
            // means no id matched.
            foreach (EquipmentListType equipmentListType in EquipmentListTypes)
            {
                if (equipmentListType.Id == nID)
                {
                    return equipmentListType;
                }
            }
            return null;
        }

        public virtual EquipmentListType EquipmentListTypeByName(string cName)
        {
            IList<EquipmentListType> equipmentListTypes = EquipmentListTypes;
            foreach (EquipmentListType equipmentListType in equipmentListTypes)
            {
                // The name is matched ignoring case, and the first match wins.
                if (string.Compare(equipmentListType.Name, cName, true) == 0)
                {
                    return equipmentListType;
                }
            }
            return null;
        }

        public virtual bool RoomNameExists(string cRoomName)
        {
            // The match is case-sensitive and does not trigger the initial load, so the result is
            // false until the names have been loaded or added.
            return oRoomNames.IndexOf(cRoomName) > -1;
        }

        public virtual bool RoomNameDescriptionExists(string cRoomName, string cDescription)
        {
            if (oRoomNameToDescriptionMap.ContainsKey(cRoomName))
            {
                var descriptions = (ObservableCollection<string>)oRoomNameToDescriptionMap[cRoomName];
                for (int i = 0; i <= descriptions.Count - 1; i++)
                {
                    // Unlike RoomNameExists, the description is matched ignoring case.
                    if (string.Compare(cDescription, descriptions[i], true) == 0)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public virtual ObservableCollection<string> GetRoomDescriptions(string cRoomName)
        {
            if (oRoomNameToDescriptionMap.ContainsKey(cRoomName))
            {
                return (ObservableCollection<string>)oRoomNameToDescriptionMap[cRoomName];
            }
            return null;
        }

        public virtual ZoneTopItem GetZoneTopItem(bool lUseCachedVersionIfPossible)
        {
            // A cached tree is returned only when the caller allows it and a tree has already been
            // read. Otherwise the factory builds a new tree, which replaces the cached one.
            if (lUseCachedVersionIfPossible & lZonesRead)
            { 
                return oZoneTopItem;
            }
            var factory = new ZoneTopItemFactory(oProject);
            oZoneTopItem = (ZoneTopItem)factory.GetAll();
            lZonesRead = true;
            return oZoneTopItem;
        }

        public virtual void InvalidateRoomNamesAndDescriptions(params __Usual[] args)
        {
            ClearRoomNamesAndDescriptions();
            if (oRoomNamesChangedEventHandler != null)
            {
                // Reset tells listeners to re-read. The lists stay empty until the next reader
                // calls LoadRoomNameAndDescription.
                oRoomNamesChangedEventHandler(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }

        /// <summary>
        /// Returns a copy of the descriptions as an __Array: empty for a known room with no
        /// descriptions, and null for an unknown room.
        /// </summary>
        public virtual __Array PossibleDescriptions(string cRoomName)
        {
            if (oRoomNameToDescriptionMap.ContainsKey(cRoomName))
            {
                var observableCollection = (ObservableCollection<string>)oRoomNameToDescriptionMap[cRoomName];
                var array = new __Array(new __Usual[0]);
                if (observableCollection.Count > 0)
                {
                    for (int i = 0; i <= observableCollection.Count - 1; i++)
                    {
                        array.Add(observableCollection[i]);
                    }
                }
                return array;
            }
            return null;
        }

        public virtual void remove_CollectionChanged(NotifyCollectionChangedEventHandler o)
        {
            oRoomNamesChangedEventHandler = (NotifyCollectionChangedEventHandler)Delegate.Remove(oRoomNamesChangedEventHandler, o);
        }

        /// <summary>
        /// This succeeds only when cNewDescription matches an existing description ignoring case
        /// but differs in case. For example, stored "Main hall" with new "main Hall" is replaced.
        /// "Main hall" exactly, or "Lobby", returns false.
        /// </summary>
        public virtual bool ReplaceRoomDescription(Room oRoom, string cNewDescription)
        {
            int nFoundIndex = -1;
            string name = oRoom.Name;
            if (XSharp.RT.Functions.Empty(name) || XSharp.RT.Functions.Empty(cNewDescription))
            {
                return false;
            }
            if (!lRoomNameAndDescriptionsLoaded)
            {
                LoadRoomNameAndDescription();
            }
            if (!oRoomNameToDescriptionMap.ContainsKey(name))
            {
                return false;
            }
            var observableCollection = (ObservableCollection<string>)oRoomNameToDescriptionMap[name];
            int nLast = observableCollection.Count - 1;
            for (int i = 0; i <= nLast; i++)
            {
                if (string.Compare(observableCollection[i], cNewDescription, true) == 0)
                {
                    nFoundIndex = i;
                    break;
                }
            }
            if (nFoundIndex < 0)
            {
                return false;
            }
            string str = observableCollection[nFoundIndex];
            if (string.Compare(str, cNewDescription, false) == 0)
            {
                return false;
            }
            // The parameters follow the placeholders in order: new text, room name, old text. The
            // description table is changed first. If the room update then fails, that first change
            // has already run and the in-memory entry keeps the old text.
            var sqlquery = new SQLQuery("UPDATE room_name_description SET description =? WHERE name = ? AND description = ?", new __Array(new __Usual[] { cNewDescription, name, str }), false);
            if (!sqlquery.Success)
            {
                sqlquery.Close();
                return false;
            }
            sqlquery.Close();
            sqlquery = new SQLQuery("UPDATE room SET description = ? WHERE name = ? AND description = ?", new __Array(new __Usual[] { cNewDescription, name, str }), false);
            if (!sqlquery.Success)
            {
                sqlquery.Close();
                return false;
            }
            sqlquery.Close();
            observableCollection[nFoundIndex] = cNewDescription;
            return true;
        }

        private void ClearRoomNamesAndDescriptions(params __Usual[] args)
        {
            lRoomNameAndDescriptionsLoaded = false;
            oRoomNames.Clear();
            oRoomNameToDescriptionMap.Clear();
        }

        private void LoadRoomNameAndDescription(params __Usual[] args)
        {
            ClearRoomNamesAndDescriptions();
            // The LEFT JOIN keeps room names that have no description. Ordering by name makes the
            // rows for each name consecutive, which the grouping loop below relies on.
            var sqlquery = new SQLQuery("SELECT name, description FROM room_name LEFT JOIN room_name_description USING (name) ORDER BY name, description", null);
            if (!sqlquery.Success)
            {
                sqlquery.Close();
                return;
            }
            while (!sqlquery.EOF)
            {
                var s = Library_XSharp.Functions.FromDBToString(sqlquery.FieldGetByName("name"));
                var observableCollection = new ObservableCollection<string>();
                // The inner loop consumes every consecutive row with the same name. For example,
                // rows (A,x),(A,y),(B,z) give A:[x,y] and B:[z].
                while (!sqlquery.EOF && Library_XSharp.Functions.FromDBToString(sqlquery.FieldGetByName("name")) == s)
                {
                    var str2 = Library_XSharp.Functions.FromDBToString(sqlquery.FieldGetByName("description"));
                    observableCollection.Add(str2);
                    sqlquery.Skip(1);
                }
                oRoomNames.Add(s);
                // When two groups convert to the same name string, the name still enters
                // oRoomNames a second time, the map keeps the first group, and a message box is
                // shown.
                if (!oRoomNameToDescriptionMap.Contains(s))
                {
                    oRoomNameToDescriptionMap.Add(s, observableCollection);
                }
                else
                {
                    Library_XSharp.Functions.ErrorMsgBox("Error reading room names", "\"" + s + "\" already exists. May be caused by some different new line characters. Please remove it in the room name editor", null);
                }
            }
            sqlquery.Close();
            // The flag is set only after a successful read. After a failed query it stays false,
            // so the next reader queries again.
            lRoomNameAndDescriptionsLoaded = true;
        }

        public virtual XSharp.__Array RoomSqmAttributeNames
        {
            get
            {
                if (!this.lRoomSqmNamesRead)
                {
                    // The flag is set before the query. If the query fails, this call returns null
                    // and later calls skip the query and return aRoomSqmNames as it stands.
                    this.lRoomSqmNamesRead = true;
                    SQLQuery sqlQuery = new SQLQuery("SELECT * FROM sqm_name", new __Array(new __Usual[0]), false);
                    if (!sqlQuery.Success)
                    {
                        sqlQuery.Close();
                        return null;
                    }
                    this.aRoomSqmNames = new __Array(new __Usual[0]);
                    while (!sqlQuery.EOF)
                    {
                        // Each entry is a two-element array {id, name}. The order of values
                        // differs between these properties, so check it before indexing.
                        __Usual[] aItems = new __Usual[] { sqlQuery.FieldGetByName("id"), sqlQuery.FieldGetByName("name") };
                        XSharp.RT.Functions.AAdd(this.aRoomSqmNames, new __Array(aItems));
                        sqlQuery.Skip(1);
                    }
                    sqlQuery.Close();
                }
                return this.aRoomSqmNames;
            }
        }

        public virtual XSharp.__Array RoomDescriptionAttributeNames
        {
            get
            {
                if (!this.lRoomDescriptionAttributeNamesRead)
                {
                    this.lRoomDescriptionAttributeNamesRead = true;
                    SQLQuery sqlQuery = new SQLQuery("SELECT * FROM room_description_field ORDER BY position,name", new __Array(new __Usual[0]), false);
                    if (!sqlQuery.Success)
                    {
                        sqlQuery.Close();
                        return null;
                    }
                    this.aRoomDescriptionAttributeNames = new __Array(new __Usual[0]);
                    while (!sqlQuery.EOF)
                    {
                        // Each entry is {name as string, read_only as logic, id}.
                        __Usual[] aItems = new __Usual[] { Library_XSharp.Functions.FromDBToString(sqlQuery.FieldGetByName("name")), Library_XSharp.Functions.FromDBToLogic(sqlQuery.FieldGetByName("read_only")), sqlQuery.FieldGetByName("id") };
                        XSharp.RT.Functions.AAdd(this.aRoomDescriptionAttributeNames, new __Array(aItems));
                        sqlQuery.Skip(1);
                    }
                    sqlQuery.Close();
                }
                return this.aRoomDescriptionAttributeNames;
            }
        }

        public virtual XSharp.__Array StandardRoomDescriptionAttributeNames
        {
            get
            {
                if (!this.lStandardRoomDescriptionAttributeNamesRead)
                {
                    this.lStandardRoomDescriptionAttributeNamesRead = true;
                    SQLQuery sqlQuery = new SQLQuery("SELECT * FROM standard_room_description_field ORDER BY position,name", new __Array(new __Usual[0]), false);
                    if (!sqlQuery.Success)
                    {
                        sqlQuery.Close();
                        return null;
                    }
                    this.aStandardRoomDescriptionAttributeNames = new __Array(new __Usual[0]);
                    while (!sqlQuery.EOF)
                    {
                        // Each entry is {group element, id}. The group element carries the field
                        // name and holds one field typed RoomShape with the row's read_only value.
                        var groupElementCache = new GroupElementCache(Library_XSharp.Functions.FromDBToString(sqlQuery.FieldGetByName("name")));
                        var fieldCache1 = new FieldCache(groupElementCache)
                        {
                            ReadOnly      = Library_XSharp.Functions.FromDBToLogic(sqlQuery.FieldGetByName("read_only")),
                            OwnerAlignment= 1152,
                            Type          = FieldDataType.RoomShape
                        };
                        groupElementCache.AddField(fieldCache1);
                        var aStandardRoomDescriptionAttributeNames = this.aStandardRoomDescriptionAttributeNames;
                        __Usual[] aItems = new __Usual[] { new __Usual(groupElementCache), sqlQuery.FieldGetByName("id") };
                        XSharp.RT.Functions.AAdd(aStandardRoomDescriptionAttributeNames, new __Array(aItems));
                        sqlQuery.Skip(1);
                    }
                    sqlQuery.Close();
                }
                return this.aStandardRoomDescriptionAttributeNames;
            }
        }

        public virtual XSharp.__Array RoomMeasurementTypes
        {
            get
            {
                if (!this.lRoomMeasurementTypesRead)
                {
                    this.lRoomMeasurementTypesRead = true;
                    SQLQuery sqlQuery = new SQLQuery("SELECT id, name, read_only FROM room_measurement_type ORDER BY position, name", new __Array(new __Usual[0]), false);
                    if (!sqlQuery.Success)
                    {
                        sqlQuery.Close();
                        // Of these readers, only this one writes a debug message when the query
                        // fails.
                        Library_XSharp.Functions.DebugOutput("Error getting room measurement types");
                        return null;
                    }
                    this.aRoomMeasurementTypes = new __Array(new __Usual[0]);
                    while (!sqlQuery.EOF)
                    {
                        // Each entry is {name, id, read_only}, with values kept as read rather
                        // than converted.
                        __Usual[] aItems = new __Usual[] { sqlQuery.FieldGetByName("name"), sqlQuery.FieldGetByName("id"), sqlQuery.FieldGetByName("read_only") };
                        XSharp.RT.Functions.AAdd(this.aRoomMeasurementTypes, new __Array(aItems));
                        sqlQuery.Skip(1);
                    }
                    sqlQuery.Close();
                }
                return this.aRoomMeasurementTypes;
            }
        }

        public virtual XSharp.__Array RoomNames
        {
            get
            {
                // A new array is built on each call, so changing it does not affect oRoomNames.
                var array = new __Array(new __Usual[0]);
                if (!lRoomNameAndDescriptionsLoaded)
                {
                    LoadRoomNameAndDescription();
                }
                int nLast = oRoomNames.Count - 1;
                for (int i = 0; i <= nLast; i++)
                {
                    array.Add(oRoomNames[i]);
                }
                return array;
            }
        }

        public virtual ObservableCollection<string> RoomNamesCollection
        {
            get
            {
                if (!lRoomNameAndDescriptionsLoaded)
                {
                    LoadRoomNameAndDescription();
                }
                // The live collection is returned. AddRoomName inserts into it, and
                // InvalidateRoomNamesAndDescriptions clears it in place.
                return oRoomNames;
            }
        }

        public virtual IList<EquipmentListType> EquipmentListTypes
        {
            get {
                // These are not cached here; each call builds a new list from the project cache.
                return oProject.Cache.Items<EquipmentListType>().ToList();
            }
        }
    }
}
