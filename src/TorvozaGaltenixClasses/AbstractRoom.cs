using Domain;
using XSharp;
using static Library_XSharp.Functions;
using static XSharp.RT.Functions;

namespace Torvoza.Galtenix.Classes
{
	/// <summary>
	/// Base of rooms and standard rooms (room templates): the room function number, the programmed
	/// area, the requirement (RFP) and surface treatment types, the zones the room belongs to, its
	/// named descriptions and its equipment lists. The subclasses load and save the room itself.
	/// </summary>
	public abstract class AbstractRoom : DBItem
	{
		protected string cRoomFunctionNumber = "";
		protected string cNote = "";
		protected __Float nProgrammedSqm = 0;
		protected int nRFPType;
		protected int nRoomSurfaceTreatmentType;
		protected string cRFPCreated = "";
		protected string cRFPCreatedBy = "";
		protected string cRFPChanged = "";
		protected string cRFPChangedBy = "";
		protected string cRoomSurfaceTreatmentCreated = "";
		protected string cRoomSurfaceTreatmentCreatedBy = "";
		protected string cRoomSurfaceTreatmentChanged = "";
		protected string cRoomSurfaceTreatmentChangedBy = "";
		protected string cEquipmentCreated = "";
		protected string cEquipmentCreatedBy = "";
		protected string cEquipmentChanged = "";
		protected string cEquipmentChangedBy = "";
		/// <summary>Each zone is { zone type, zone name, editable }.</summary>
		protected __Array aZones = new __Array();
		protected bool lZonesLoaded;
		/// <summary>The zone table of this kind of room (room, zone_type, zone).</summary>
		protected string cZoneTable = "zone_room_map";
		/// <summary>The description table of this kind of room (room, name, value).</summary>
		protected string cRoomDescriptionTable = "room_description";

		protected AbstractRoom(int nID, Project oProject) : base(nID, oProject)
		{
		}

		public virtual string RoomFunctionNumber
		{
			get { return cRoomFunctionNumber; }
			set
			{
				if (!StrEquals(value, cRoomFunctionNumber))
				{
					cRoomFunctionNumber = value;
					lHasChanged = true;
				}
			}
		}

		public virtual string Note
		{
			get { return cNote; }
			set
			{
				if (!StrEquals(value, cNote))
				{
					cNote = value;
					lHasChanged = true;
				}
			}
		}

		public virtual __Float ProgrammedSqm
		{
			get { return nProgrammedSqm; }
			set
			{
				if (value != nProgrammedSqm)
				{
					nProgrammedSqm = value;
					lHasChanged = true;
				}
			}
		}

		public virtual int RFPType
		{
			get { return nRFPType; }
			set { nRFPType = value; }
		}

		public virtual int RoomSurfaceTreatmentType
		{
			get { return nRoomSurfaceTreatmentType; }
			set { nRoomSurfaceTreatmentType = value; }
		}

		public virtual string RFPCreated => cRFPCreated;

		public virtual string RFPCreatedBy => cRFPCreatedBy;

		public virtual string RFPChanged
		{
			get
			{
				if (Empty(cRFPChanged))
				{
					GetLastChangedRFP();
				}
				return cRFPChanged;
			}
		}

		public virtual string RFPChangedBy
		{
			get
			{
				if (Empty(cRFPChangedBy))
				{
					GetLastChangedRFP();
				}
				return cRFPChangedBy;
			}
		}

		public virtual string RoomSurfaceTreatmentCreated => cRoomSurfaceTreatmentCreated;

		public virtual string RoomSurfaceTreatmentCreatedBy => cRoomSurfaceTreatmentCreatedBy;

		public virtual string RoomSurfaceTreatmentChanged
		{
			get
			{
				if (Empty(cRoomSurfaceTreatmentChanged))
				{
					GetLastChangedRoomSurfaceTreatment();
				}
				return cRoomSurfaceTreatmentChanged;
			}
		}

		public virtual string RoomSurfaceTreatmentChangedBy
		{
			get
			{
				if (Empty(cRoomSurfaceTreatmentChangedBy))
				{
					GetLastChangedRoomSurfaceTreatment();
				}
				return cRoomSurfaceTreatmentChangedBy;
			}
		}

		/// <summary>The zones, each { zone type, zone name, editable }, read once.</summary>
		public virtual __Array Zones
		{
			get
			{
				LoadZoneInfo();
				return aZones;
			}
		}

		/// <summary>Reads the zones into aZones once (lZonesLoaded).</summary>
		public virtual void LoadZoneInfo()
		{
			if (!lZonesLoaded)
			{
				lZonesLoaded = true;
				SQLQuery oQuery = new SQLQuery("SELECT zone, zone_type FROM " + cZoneTable + " WHERE room=?", new __Array(new __Usual[] { nID }));
				if (!oQuery.Success)
				{
					oQuery.Close();
					return;
				}
				aZones = new __Array();
				while (!oQuery.EOF)
				{
					AAdd(aZones, new __Array(new __Usual[] { FromDBToString(oQuery.FieldGetByName("zone_type")), FromDBToString(oQuery.FieldGetByName("zone")), true }));
					oQuery.Skip(1);
				}
				oQuery.Close();
			}
		}

		/// <summary>The name of the room's zone of the given type; "" when it has none.</summary>
		public virtual string GetZone(string cType)
		{
			LoadZoneInfo();
			for (int i = 1; i <= (int)ALen(aZones); i++)
			{
				__Array aZone = (__Array)aZones[i - 1];
				if (StrEquals((string)aZone[0], cType))
				{
					return (string)aZone[1];
				}
			}
			return "";
		}

		/// <summary>Puts the room into the zone of the given type: inserted, renamed or, with an empty name, removed.</summary>
		public virtual bool SetZone(string cType, string cName)
		{
			LoadZoneInfo();
			string cCurrent = GetZone(cType);
			if (StrEquals(cCurrent, cName))
			{
				return true;
			}
			SQLQuery oQuery;
			if (Empty(cName))
			{
				oQuery = new SQLQuery("DELETE FROM " + cZoneTable + " WHERE room=? AND zone_type=?", new __Array(new __Usual[] { nID, cType }));
			}
			else if (Empty(cCurrent))
			{
				oQuery = new SQLQuery("INSERT INTO " + cZoneTable + " (room, zone_type, zone) VALUES (?,?,?)", new __Array(new __Usual[] { nID, cType, cName }));
			}
			else
			{
				oQuery = new SQLQuery("UPDATE " + cZoneTable + " SET zone=? WHERE room=? AND zone_type=?", new __Array(new __Usual[] { cName, nID, cType }));
			}
			bool lSuccess = oQuery.Success;
			oQuery.Close();
			lZonesLoaded = false;
			return lSuccess;
		}

		/// <summary>The room's description of the given name; "" when it has none.</summary>
		public virtual string GetRoomDescription(string cType)
		{
			SQLQuery oQuery = new SQLQuery("SELECT value FROM " + cRoomDescriptionTable + " WHERE room=? AND name=?", new __Array(new __Usual[] { nID, cType }));
			string cValue = "";
			if (oQuery.Success && !oQuery.EOF)
			{
				cValue = FromDBToString(oQuery.FieldGetByName("value"));
			}
			oQuery.Close();
			return cValue;
		}

		/// <summary>Replaces the room's description of the given name; an empty value removes it.</summary>
		public virtual bool SetRoomDescription(string cType, string cVal)
		{
			SQLQuery oQuery = new SQLQuery("DELETE FROM " + cRoomDescriptionTable + " WHERE room=? AND name=?", new __Array(new __Usual[] { nID, cType }));
			bool lSuccess = oQuery.Success;
			oQuery.Close();
			if (lSuccess && !Empty(cVal))
			{
				oQuery = new SQLQuery("INSERT INTO " + cRoomDescriptionTable + " (value, name, room) VALUES (?,?,?)", new __Array(new __Usual[] { cVal, cType, nID }));
				lSuccess = oQuery.Success;
				oQuery.Close();
			}
			return lSuccess;
		}

		/// <summary>The room's equipment of the list type (with the sub-articles when asked), as occurrences.</summary>
		public virtual __Array GetArticleOccurrences(bool lIncludeSubArticles, FieldQueryParts oQueryParts, EquipmentListType oListType)
		{
			return new __Array();
		}

		/// <summary>A new (unsaved) occurrence of the item in this room.</summary>
		public virtual ArticleOccurrence CreateOccurrence(DBItem oItem, DBItem oOccursIn, EquipmentListType oListType)
		{
			return null;
		}

		/// <summary>How the room's equipment list of the type was made (as the requirement types: unique, from a template, derived).</summary>
		public virtual int EquipmentTypeFor(EquipmentListType oListType)
		{
			return 0;
		}

		public virtual string EquipmentTypeTextFor(EquipmentListType oListType)
		{
			return "";
		}

		public virtual void GetLastChangedEquipment(EquipmentListType oListType)
		{
		}

		public virtual void GetLastChangedRFP(params __Usual[] args)
		{
		}

		public virtual void GetLastChangedRoomSurfaceTreatment(params __Usual[] args)
		{
		}

		/// <summary>
		/// Copies this room's equipment of the list type into the room nToRoom: each occurrence is
		/// created anew there with its quantity.
		/// </summary>
		public virtual bool CopyEquipment(int nToRoom, EquipmentListType oListType)
		{
			AbstractRoom oToRoom = (AbstractRoom)System.Activator.CreateInstance(GetType(), nToRoom, oProject);
			return CopyEquipmentBetween(this, oToRoom, oListType);
		}

		/// <summary>Copies the equipment of the list type of the room nFromRoom into this room.</summary>
		public virtual bool CopyEquipmentFrom(int nFromRoom, EquipmentListType oListType)
		{
			AbstractRoom oFromRoom = (AbstractRoom)System.Activator.CreateInstance(GetType(), nFromRoom, oProject);
			return CopyEquipmentBetween(oFromRoom, this, oListType);
		}

		private static bool CopyEquipmentBetween(AbstractRoom oFrom, AbstractRoom oTo, EquipmentListType oListType)
		{
			bool lResult = true;
			__Array aOccurrences = oFrom.GetArticleOccurrences(false, null, oListType);
			for (int i = 1; i <= (int)ALen(aOccurrences); i++)
			{
				ArticleOccurrence oOccurrence = (ArticleOccurrence)__Usual.ToObject(aOccurrences[i - 1]);
				ArticleOccurrence oCopy = oTo.CreateOccurrence(oOccurrence.Item, oTo, oListType);
				oCopy.Quantity = oOccurrence.Quantity;
				lResult = oCopy.Save() && lResult;
			}
			return lResult;
		}
	}
}
