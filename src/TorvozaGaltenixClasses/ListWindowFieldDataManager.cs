/*
 * Loads dynamic field values for list windows from one query and answers lookups by item and field
 * id. Build runs first. It calls Create once per row and stores each result in aData. It also
 * fills oHash with a composite key mapped to that row's 1-based position. Get, GetUsingId and
 * HasValue build the key the same way and read the position back. Create is a hook that returns
 * null in this class. Until Build has run on a non-empty query, the lookups return "" or false.
 */
using System.Linq;
using XSharp;
using XSharp.Internal;
using static XSharp.RT.Functions;
using Funcs = Library_XSharp.Functions;

namespace Torvoza.Galtenix.Classes
{
	public class ListWindowFieldDataManager
	{
		protected HashTable		oHash;
		protected __Array		aData;
		protected Project		oProject;
		/// <summary>
		/// Names the query column whose value starts every key; the constructor leaves it as ""
		/// when nothing set it earlier.
		/// </summary>
		protected string		cItemIdAttribute;

		public virtual void Build(SQLQuery oQuery)
		{
			uint nI;
			DynamicFieldData oData;
			string cKey;

			cKey = "";

			if (Empty(oQuery))
			{
				Funcs.DebugOutput("Empty query - not building manager");
				return;
			}
			oHash = new HashTable();
			// The table is sized from the row count plus 10.
			oHash.Setup((uint)(oQuery.RowCount+10), 1);

			aData = ArrayCreate((uint)oQuery.RowCount);
			nI = 1;
			while (!oQuery.EOF)
			{
				oData = this.Create(oQuery);
				// The key is the item ID and "_", followed by flag, group, group element and field
				// numbers with no separator. For item 12 and field parts 1,2,3,4 the key is
				// "12_1234". Get and HasValue must build cFieldId the same way.
				cKey = AsString(oQuery.FieldGetByName(cItemIdAttribute))+"_"+oData.FlagNo+oData.GroupNo+oData.GroupElementNo+oData.FieldNo;
				// Positions start at 1, so a FindValue result of 0 can mean "not found" in the
				// lookups.
				oHash.AddKeyValuePair((uint)String2Symbol(cKey), (int)nI);
				// Converts the 1-based position to the array's 0-based index.
				aData[(int)nI - 1] = oData;
				oQuery.Skip(1);
				nI++;
			}
			// The query is closed here, so the caller cannot read it after Build.
			oQuery.Close();
		}

		public virtual DynamicFieldData Create(SQLQuery oIn)
		{
			Funcs.DebugOutput("ERROR: must be overwritten");
			return null;
		}

		public virtual __Usual Get(string cFieldId, DBItem oForItem)
		{
			uint nPos;
			string cKey;
			cKey = "";
			nPos = 0;
			if (Empty(oHash) || Empty(aData))
			{
				return "";
			}

			cKey = AsString(oForItem.ID)+"_"+cFieldId;
			// A result of 0 means no row matched this item and field.
			nPos = (uint)oHash.FindValue((uint)String2Symbol(cKey));

			if (nPos != 0)
			{
				var oData = (DynamicFieldData)__Usual.ToObject(aData[(int)nPos - 1]);
				if (!Empty(oData))
				{
					return oData.Value;
				}
			}

			return "";
		}

		public virtual __Usual GetUsingId(string cFieldId, int nId)
		{
			uint nPos;
			string cKey;

			if (Empty(oHash))
			{
				return "";
			}

			// Same lookup as Get, but the caller passes the raw item id instead of a DBItem.
			cKey = AsString(nId)+"_"+cFieldId;
			nPos = (uint)oHash.FindValue((uint)String2Symbol(cKey));

			if (nPos != 0)
			{
				var oData = (DynamicFieldData)__Usual.ToObject(aData[(int)nPos - 1]);
				return oData.Value;
			}

			return "";
		}

		public virtual bool HasValue(string cFieldId, DBItem oForItem)
		{
			string cKey;

			if (Empty(oHash))
			{
				return false;
			}

			cKey = AsString(oForItem.ID)+"_"+cFieldId;
			if (oHash.FindValue((uint)String2Symbol(cKey)) != 0)
			{
				return true;
			}
			return false;
		}

		#region constructor
		[ClipperCallingConvention(new string[] { "oProject" })]
		public ListWindowFieldDataManager(params __Usual[] _)
		{
			this.cItemIdAttribute = this.cItemIdAttribute ?? "";
			__Usual uProject = (_ != null ? _.Length : 0) >= 1 ? _[0] : __Usual._NIL;
			this.oProject = (Project)__Usual.ToObject(uProject);
		}
		#endregion
	}
}
