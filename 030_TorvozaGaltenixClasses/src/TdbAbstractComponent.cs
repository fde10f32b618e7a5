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
		protected string cProductName = "";
		protected string cAlternativeNo = "";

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

		public virtual string ManufacturerName => cManufacturerName;

		public virtual string ManufacturerOrgNo => cManufacturerOrgNo;

		public virtual string SupplierName => cSupplierName;

		public virtual string SupplierOrgNo => cSupplierOrgNo;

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
