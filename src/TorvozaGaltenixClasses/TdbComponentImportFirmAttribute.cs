/*
 * Imports one spreadsheet cell as a firm for a TdbComponent, storing the firm's id and name as
 * either its supplier or its manufacturer, according to nType.
 */
using XSharp;
using static XSharp.RT.Functions;

namespace Torvoza.Galtenix.Classes
{
	public class TdbComponentImportFirmAttribute : ImportAttribute
	{
		protected TdbComponentImportFirmAttributeType nType;

		public override string AttributeStringId
		{
			get
			{
				// Any type other than SUPPLIER reports MANUFACTURER.
				if (nType == TdbComponentImportFirmAttributeType.SUPPLIER)
					return "SUPPLIER";
				else // manufacturer
					return "MANUFACTURER";
			}
		}

		public TdbComponentImportFirmAttribute(string cName, Project oProject, TdbComponentImportFirmAttributeType type) : base(cName, oProject)
		{
			nType = type;
		}

		protected override bool DoImportData(DBItem oItem, __Usual uValue, string cUType = null, string cUName = null, string cUPrefix = null)
		{
			string cFirm = "";
			TdbComponent oTdbComponent;
			int nID;
			string cName = "";
			bool lSuccess = true;

			oTdbComponent = (TdbComponent)oItem;
			cFirm = XSharp.Core.Functions.AllTrim(Library_XSharp.Functions.FromExcelToString(uValue));

			// A non-blank trimmed name is looked up or created as a supplier record for both
			// kinds, while a blank cell clears the field to id 0 and an empty name. The method
			// always returns true.
			if (!Empty(cFirm))
			{
				Supplier oFirm = oProject.GetOrCreateSupplierByName(cFirm);
				nID = oFirm.ID;
				cName = oFirm.Name;
			}
			else
			{
				nID = 0;
				cName = "";
			}

			if (nType == TdbComponentImportFirmAttributeType.SUPPLIER)
			{
				oTdbComponent.SupplierId = nID;
				oTdbComponent.SupplierName = cName;
			}
			else
			{
				oTdbComponent.ManufacturerId = nID;
				oTdbComponent.ManufacturerName = cName;
			}

			return lSuccess;
		}
	}
}
