/*
 * Decides which group elements a cached view includes by preloading from the database the set of
 * keys that pass. BuildCacheFilter fills oTypeGroupElementHash from
 * tdb_component_classification_view, narrowed to the user's view type when one is set. Include
 * rebuilds the same key from cViewType and a GroupElementCache's numbers and tests membership.
 * __BuildClassificationTypeMap separately loads a caller's query into a value-to-row map and a
 * parallel array of view types. A missing project empties all three maps, and a failed query
 * leaves them as they were.
 */
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
using Library_XSharp; 
using Domain;
using VO;
using XSharp;
using Torvoza.Galtenix.ProjectLibrary;
using XSharp.Internal;
using static XSharp.RT.Functions;

using global::Domain.DynGui;
using global::System.Collections.Generic;
using global::System.Linq;
using global::Torvoza.Galtenix.Classes;
using global::Torvoza.Galtenix.Library;

using Domain.DynGui;


using Control = VO.Control;
using DataDialog = VO.DataDialog;
using Dimension = VO.Dimension;
using Error = VO.Error;
using Menu = VO.Menu;
using MultiLineEdit = VO.MultiLineEdit;
using Point = System.Drawing.Point;
using PushButton = VO.PushButton;
using ResourceID = VO.ResourceID;
using RadioButton = VO.RadioButton;
using RadioButtonGroup = VO.RadioButtonGroup;
using SystemMenu = VO.SystemMenu;
using TreeView = VO.TreeView;
using TreeViewItem = VO.TreeViewItem;
using Window = VO.Window;
namespace VO
{
/// <summary>
/// The TdbTypeFilter class.
/// </summary>
public class TdbTypeFilter : DynamicCacheFilter
	{
		/// <summary>
		/// Keys join type, flag, group and group element numbers without separators; each stored
		/// key maps to 1, and Include treats any non-zero value as present.
		/// </summary>
		protected HashTable oTypeGroupElementHash;
		/// <summary>
		/// Maps an attribute value's symbol to a 1-based position in aClassificationType, which
		/// holds the view_type read from the same row.
		/// </summary>
		protected HashTable oClassificationTypeHash;
		protected __Array aClassificationType;

		protected bool lUserViewTypeChanged;

		/// <summary>
		/// A filter over the project's TDB view types (tdb_user_view); the maps start empty, so an
		/// item finds no view type until a subclass builds its classification map.
		/// </summary>
		public TdbTypeFilter(Project oProject) : base(oProject, "tdb_user_view")
		{
			aClassificationType = new __Array();
			oClassificationTypeHash = new HashTable();
			oTypeGroupElementHash = new HashTable();
		}

		/// <summary>
		/// Chooses the user's view type (tdb_user_view), which BuildCacheFilter reads, and reads its
		/// elements; true when the type changed. cViewType stays the classification type of the keys.
		/// </summary>
		public new virtual bool SetViewType(string cViewType)
		{
			// Computed before the assignment with null read as empty, so SetViewType(null) after
			// an empty type reports no change.
			bool lChanged = cUserViewType != (cViewType ?? "");
			cUserViewType = cViewType ?? "";
			RebuildFilter();
			return lChanged;
		}

        public virtual bool UserViewTypeChanged
         { 
             set
             {
                lUserViewTypeChanged = value ;
             }
         }





		protected override void BuildCacheFilter()
		{
			SQLQuery oQuery;
			string cKey = "";
			string cQuery = "";
			if (Empty(oProject))
			{
				Functions.DebugOutput("ERROR: Project must be set. Not building filter");
				aClassificationType = new __Array();
				oClassificationTypeHash = new HashTable();
				oTypeGroupElementHash = new HashTable();
				return;

			}

			cQuery = "SELECT c.* ";
			__Array aParam;
			// With no user view type every classification row passes; otherwise only rows joined
			// to tdb_user_view on flag, group and element whose u.type equals the parameter.
			if (Empty(cUserViewType))
			{
				cQuery += " FROM tdb_component_classification_view c";
				aParam = new __Array();
			}
			else
			{
				cQuery += " FROM tdb_component_classification_view c JOIN tdb_user_view u USING (flag_no, group_no, group_element_no)"+ "WHERE u.type=?";
				aParam = new __Array(new __Usual[] { cUserViewType });
			}



			cQuery += " ORDER BY c.type, flag_no, group_no, group_element_no ";

			oQuery = new SQLQuery( cQuery,aParam,false);
			// The old key set survives a failure because the new table is created only after the
			// query succeeds.
			if (!oQuery.Success)
			{
				Functions.DebugOutput("ERROR: Undable to build filter");
				oQuery .Close();
				return;
			}



			oTypeGroupElementHash = new HashTable();
			oTypeGroupElementHash.Setup((uint)(oQuery .RowCount+10),1);
			while (!oQuery .EOF)
			{

				// Joins the four columns in the order Include uses, so "T", "1", "2" and "3" give
				// "T123".
				cKey = (string)(oQuery .FieldGetByName("type")+oQuery .FieldGetByName("flag_no")+oQuery .FieldGetByName("group_no")+oQuery .FieldGetByName("group_element_no"));

				oTypeGroupElementHash.AddKeyValuePair((uint)String2Symbol(cKey),1);

				oQuery .Skip(1);
			}

			oQuery .Close();
		}


		/// <summary>
		/// The __BuildClassificationTypeMap method.
		/// </summary> 
        [ClipperCallingConvention(new string[] { "cQuery", "cAttribute" })]
		public virtual void __BuildClassificationTypeMap(params __Usual[] args)
		{
			int iCount = args != null ? args.Length : 0;
			__Usual cQuery = iCount >= 1 ? args[0] : __Usual._NIL;
			__Usual cAttribute = iCount >= 2 ? args[1] : __Usual._NIL;
			SQLQuery oQuery;
			uint nC;
			uint i;
			string cTemp = "";
			if (Empty(oProject))
			{
				Functions.DebugOutput("ERROR: Project must be set. Not building filter");
				aClassificationType = new __Array();
				oClassificationTypeHash = new HashTable();
				oTypeGroupElementHash = new HashTable();
				return;
			}

			// cQuery runs without parameters and must return both the cAttribute column and a
			// view_type column.
			oQuery = new SQLQuery((string)cQuery,new __Array(),false);
			if (!oQuery.Success)
			{
				Functions.DebugOutput("ERROR: Undable to build filter");
				oQuery .Close();
				return;
			}



			nC= (uint) oQuery .RowCount;
			oClassificationTypeHash = new HashTable();
			oClassificationTypeHash.Setup((nC + 10), 1);
			aClassificationType = ArrayCreate(nC);
			i = 1;
			while (!oQuery .EOF)
			{

				// Row n maps its attribute value to n and stores its view_type at position n, so
				// rows ("P","V1") and ("Q","V2") give P to 1, Q to 2 and {"V1","V2"}.
				cTemp = Functions.FromDBToString((oQuery .FieldGetByName((string)cAttribute)));
				oClassificationTypeHash.AddKeyValuePair((uint)String2Symbol(cTemp),(int)i);
				aClassificationType[(int) i - 1]= Functions.FromDBToString((oQuery .FieldGetByName("view_type")));

				oQuery .Skip(1);
				i += 1;
			}

			oQuery .Close();

		}



		public override bool Include(DynDataCache oWC)
		{
			GroupElementCache oGroupElementCache;

			string cKey = "";

			if (!(oWC is GroupElementCache))
			{
				Functions.DebugOutput("ERROR: Cache object is not GroupElementCache - not including");
				return false;
			}
			oGroupElementCache = (GroupElementCache) oWC;


			// Uses the inherited cViewType rather than cUserViewType, so only keys loaded under
			// that type can match.
			cKey = cViewType + oGroupElementCache .Group.Flag.FlagNo + oGroupElementCache .Group.GroupNo + oGroupElementCache .GroupElementNo;

			return (oTypeGroupElementHash.FindValue((uint)String2Symbol(cKey))!= 0);

		}
		public override bool SetItem(DBItem oItem)
		{
			// Refuses every item.
			return false;
		}
	}

}
