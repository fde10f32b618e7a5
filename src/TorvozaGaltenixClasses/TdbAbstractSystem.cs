/*
 * Base for TDB systems that adds a run number, a classification parent, a component list and an
 * optional field-data manager. Load reads these columns after the base load succeeds. The
 * ClassificationId setter keeps nParentID and oParent consistent. AddComponent and DeleteComponent
 * keep each component in only one system's list. GetDynData passes the lookup to the manager's Get
 * with this item. GetLastChanged needs cLastChangedQuery, which is bound with nID.
 */
using XSharp;
using XSharp.Internal;
using static XSharp.RT.Functions;
using Funcs = Library_XSharp.Functions;

namespace Torvoza.Galtenix.Classes
{
	public abstract class TdbAbstractSystem:TdbLevelItem
	{
		/// <summary>A TDB system; id 0 makes a new one.</summary>
		public TdbAbstractSystem(int nId, string cName, Project oProject) : base(nId, cName, oProject)
		{
		}

		protected string cRunNo;

		protected __Array aComponents;

		/// <summary>
		/// This query takes the system id as its single parameter and must return time and username
		/// columns.
		/// </summary>
		protected string cLastChangedQuery;

		protected ListWindowFieldDataManager oListWindowFieldDataManager;

		public virtual string ClassificationCode
		{
			get
			{
				return "";
			}
		}

		public virtual int ClassificationId
		{
			get
			{
				return this.nParentID;
			}
			set
			{
				var value1 = value;
				if (value1 != this.nParentID)
				{

					// A parent object with a different ID is detached on both sides, so that it no
					// longer lists this system.
					if (!Empty(this.oParent) && value1 != this.oParent.ID)
					{
						// should not happen! but if the parent assignment does not match our database values then remove that relation and mark this object as modified

						Funcs.DebugOutput("WARNING: new classification id is different than existing parent - removing parent object");
						this.oParent.RemoveChild(this);
						this.oParent = null;
					}

					// Nothing changes and the item is not marked changed when the value equals the
					// current one.
					this.nParentID = value1;
					this.lHasChanged = true;
				}
			}
		}

		public virtual __Array Components
		{
			get
			{
				return this.aComponents;
			}
		}

		public override string Label
		{
			get
			{
				// For example, Number "12" and Name "Pump" give "12 - Pump".
				return this.cNumber + " - " + this.cName;
			}
		}

		public virtual ListWindowFieldDataManager ListWindowFieldDataManager
		{
			set
			{
				var value1 = value;
				this.oListWindowFieldDataManager = value1;
			}
		}

		public override string ParentStrId 
		{
			get
			{
				// For example, nParentID 7 gives "TdbSystemClassification7".
				return "TdbSystemClassification"+AsString(this.nParentID);
			}
		}

		public virtual string RunNo
		{
			get
			{
				return this.cRunNo;
			}
			set
			{
				var value1 = value;
				if (!Funcs.StrEquals(this.cRunNo , value1))
				{
					this.lHasChanged = true;
					this.cRunNo = value1;
				}
			}
		}


		public virtual void AddComponent(TdbComponent oComponent)
		{
			// The component is removed from its previous system first, so it never sits in two
			// lists.
			if (!Empty(oComponent.System))
			{
				oComponent.System.DeleteComponent(oComponent);
			}
			AAdd(this.aComponents, oComponent);
			oComponent.System = this;
		}

		[ClipperCallingConvention(new string[] { })]
		public virtual void ClearComponents(params __Usual[] _)
		{
			this.aComponents = new __Array();
		}

		public virtual void DeleteComponent(TdbComponent oComponent)
		{
			uint nSysComponentId;
			// AScan returns a 1-based position, or 0 when the component is absent. ADel shifts the
			// later elements left and ASize drops the emptied last slot. For example, deleting B
			// from [A,B,C] gives [A,C].
			nSysComponentId = AScan(this.aComponents, oComponent);
			if (nSysComponentId > 0)
			{
				ADel(this.aComponents, nSysComponentId);
				ASize(this.aComponents, ALen(this.aComponents) - 1);
			}
		}

		public virtual __Usual GetDynData(string cFieldId)
		{
			if (Empty(this.oListWindowFieldDataManager))
			{
				Funcs.DebugOutput("Empty listWindowFieldDataManager - either set this or overwrite this method");
				return "";
			}
			return this.oListWindowFieldDataManager.Get(cFieldId, this);
		}

		[ClipperCallingConvention(new string[] { })]
		public override void GetLastChanged(params __Usual[] _)
		{
			if (Empty(this.cLastChangedQuery))
			{
				Funcs.DebugOutput("ERROR - last changed query must be set by all subclasses");
				return;
			}

			SQLQuery oQuery;

			oQuery = new SQLQuery(this.cLastChangedQuery, new __Array(new __Usual[]{this.nID}), false);

			// When no row comes back, cChanged and cChangedBy keep their old values.
			if (oQuery.Success && !oQuery.EOF)
			{
				this.cChanged = Funcs.FormatDateTimeString(oQuery.FieldGetDateTimeByName("time"));
				this.cChangedBy = Funcs.FromDBToString(oQuery.FieldGetByName("username"));
			}
			
			oQuery.Close();
		}

		public override bool Load(SQLQuery oQuery)
		{
			if (base.Load(oQuery))
			{

				this.cRunNo = Funcs.FromDBToString(oQuery.FieldGetByName("no"));
				this.cCreatedBy = Funcs.FromDBToString(oQuery.FieldGetByName("created_by"));
				this.cCreated = Funcs.FormatDateTimeString(oQuery.FieldGetDateTimeByName("created"));
				// The field is set directly instead of through ClassificationId, so loading does
				// not mark the system changed.
				this.nParentID = Funcs.FromDBToInt(oQuery.FieldGetByName("classification_id"));
				return true;
			}

			return false;
		}
	}
}
