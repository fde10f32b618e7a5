using XSharp;
using static Library_XSharp.Functions;
using static XSharp.RT.Functions;

namespace Torvoza.Galtenix.Classes
{
	/// <summary>
	/// Base of the components of the technical database and of the standard components (products)
	/// they can be made from: name, description, supplier, manufacturer, product name and
	/// alternative number. Load reads them from a row of tdb_component or tdb_standard_component
	/// joined with the supplier's and the manufacturer's name and organisation number.
	/// </summary>
	public abstract class TdbAbstractComponent : DBItem
	{
		protected string cDescription = "";
		protected int nManufacturerId;
		protected int nSupplierId;
		protected string cManufacturerName = "";
		protected string cManufacturerOrgNo = "";
		protected string cSupplierName = "";
		protected string cSupplierOrgNo = "";
		protected ListWindowFieldDataManager oListWindowFieldDataManager;
		protected string cProductName = "";
		protected string cAlternativeNo = "";
		protected string cNS3420Code = "";
		protected string cNS3420Text = "";
		protected string cNS3420Version = "";
		protected string cNS3420SubText = "";
		protected int nNS3420PostNo;
		// The query of the last log entry (username, time) of the component; its one parameter is the id.
		protected string cLastChangedQuery = "";

		protected TdbAbstractComponent(int nId, Project oProject) : base(nId, oProject)
		{
		}

		public virtual string Description
		{
			get { return cDescription; }
			set
			{
				if (!StrEquals(value, cDescription))
				{
					cDescription = value;
					lHasChanged = true;
				}
			}
		}

		public virtual int ManufacturerId
		{
			get { return nManufacturerId; }
			set
			{
				if (value != nManufacturerId)
				{
					nManufacturerId = value;
					lHasChanged = true;
				}
			}
		}

		public virtual int SupplierId
		{
			get { return nSupplierId; }
			set
			{
				if (value != nSupplierId)
				{
					nSupplierId = value;
					lHasChanged = true;
				}
			}
		}

		// The names go with the ids; only a changed id marks the component changed.
		public virtual string ManufacturerName
		{
			get { return cManufacturerName; }
			set { cManufacturerName = value ?? ""; }
		}

		/// <summary>The manager a list window sets, whose values the list's dynamic columns show (GetDynData).</summary>
		public virtual ListWindowFieldDataManager ListWindowFieldDataManager
		{
			set { this.oListWindowFieldDataManager = value; }
		}

		/// <summary>
		/// Returns an empty string when no field data manager has been set.
		/// </summary>
		public virtual __Usual GetDynData(string cFieldId)
		{
			if (oListWindowFieldDataManager == null)
			{
				return "";
			}
			return this.oListWindowFieldDataManager.Get(cFieldId, this);
		}

		public virtual string ManufacturerOrgNo
		{
			get { return cManufacturerOrgNo; }
			set { cManufacturerOrgNo = value ?? ""; }
		}

		public virtual string SupplierName
		{
			get { return cSupplierName; }
			set { cSupplierName = value ?? ""; }
		}

		public virtual string SupplierOrgNo
		{
			get { return cSupplierOrgNo; }
			set { cSupplierOrgNo = value ?? ""; }
		}

		public virtual string ProductName
		{
			get { return cProductName; }
			set
			{
				if (!StrEquals(value, cProductName))
				{
					cProductName = value;
					lHasChanged = true;
				}
			}
		}

		public virtual string NS3420Code
		{
			get { return cNS3420Code; }
			set
			{
				if (!StrEquals(value, cNS3420Code))
				{
					cNS3420Code = value;
					lHasChanged = true;
				}
			}
		}

		public virtual string NS3420Text
		{
			get { return cNS3420Text; }
			set
			{
				if (!StrEquals(value, cNS3420Text))
				{
					cNS3420Text = value;
					lHasChanged = true;
				}
			}
		}

		public virtual string NS3420Version
		{
			get { return cNS3420Version; }
			set
			{
				if (!StrEquals(value, cNS3420Version))
				{
					cNS3420Version = value;
					lHasChanged = true;
				}
			}
		}

		public virtual string NS3420SubText
		{
			get { return cNS3420SubText; }
			set
			{
				if (!StrEquals(value, cNS3420SubText))
				{
					cNS3420SubText = value;
					lHasChanged = true;
				}
			}
		}

		public virtual int NS3420PostNo
		{
			get { return nNS3420PostNo; }
			set
			{
				if (value != nNS3420PostNo)
				{
					nNS3420PostNo = value;
					lHasChanged = true;
				}
			}
		}

		/// <summary>Who changed the component last and when, from its log (cLastChangedQuery).</summary>
		public override void GetLastChanged(params __Usual[] args)
		{
			if (Empty(cLastChangedQuery) || lNew)
			{
				return;
			}
			SQLQuery oQuery = new SQLQuery(cLastChangedQuery, new __Array(new __Usual[] { nID }), false);
			if (oQuery.Success && !oQuery.EOF)
			{
				cChangedBy = FromDBToString(oQuery.FieldGetByName("username"));
				cChanged = FormatDateTimeString(oQuery.FieldGetDateTimeByName("time"));
			}
			oQuery.Close();
		}

		public virtual string AlternativeNo
		{
			get { return cAlternativeNo; }
			set
			{
				if (!StrEquals(value, cAlternativeNo))
				{
					cAlternativeNo = value;
					lHasChanged = true;
				}
			}
		}

		/// <summary>Reads the common columns of the current row; the query stays open on it.</summary>
		public override bool Load(SQLQuery oQuery)
		{
			nID = FromDBToInt(oQuery.FieldGetByName("id"));
			cName = FromDBToString(oQuery.FieldGetByName("name"));
			cDescription = FromDBToString(oQuery.FieldGetByName("description"));
			nManufacturerId = FromDBToInt(oQuery.FieldGetByName("manufacturer"));
			nSupplierId = FromDBToInt(oQuery.FieldGetByName("supplier"));
			cManufacturerName = FromDBToString(oQuery.FieldGetByName("manufacturer_name"));
			cManufacturerOrgNo = FromDBToString(oQuery.FieldGetByName("manufacturer_org_no"));
			cSupplierName = FromDBToString(oQuery.FieldGetByName("supplier_name"));
			cSupplierOrgNo = FromDBToString(oQuery.FieldGetByName("supplier_org_no"));
			cProductName = FromDBToString(oQuery.FieldGetByName("product_name"));
			cAlternativeNo = FromDBToString(oQuery.FieldGetByName("alternative_no"));
			lIsEmpty = false;
			lNew = false;
			lHasChanged = false;
			return true;
		}
	}
}
