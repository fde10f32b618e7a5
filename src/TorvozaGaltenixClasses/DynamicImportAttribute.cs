/*
 * Maps one import-file column to one dynamic field, described by a FieldCache, and writes cell
 * values into that field's data through a FieldDataManager. The column label joins the flag,
 * group, group element and field labels, and AttributeStringId builds a dyn_ key from the four
 * numbers. DoImportData picks a validation type code from the field type, then validates and
 * converts the value. It then finds or creates the field data record and stores the value with its
 * unit details. The manager must already hold the very item being imported, or the call throws.
 */
using System;
using XSharp;
using XSharp.Internal;
using System.ComponentModel;
using System.IO;
using Torvoza.Galtenix.Classes;
using Infrastructure;

namespace Torvoza.Galtenix.Classes
{
	public class DynamicImportAttribute : ImportAttribute
	{
		// dyn_flagno_groupno_groupelementno_fieldno // LABEL OF THE INPUT FILE COLUMN
		protected FieldDataManager oFM;
		protected Domain.DynGui.FieldCache oField;
		public virtual Domain.DynGui.FieldCache FieldCache
		{
			get
			{
				return oField;
			}
		}
		public virtual string FlagName
		{
			get
			{
				return oField.GroupElement.Group.Flag.Name;
			}
		}
		public virtual string FlagNo
		{
			get
			{
				return oField.GroupElement.Group.Flag.No;
			}
		}
		public override string Label
		{
			get
			{
				string cLabel = "";
				string cFlagLabel = "";
				string cGroupLabel = "";
				string cGroupElementLabel = "";
				string cFieldLabel = "";
				// IF FLAG-LABELS HAS A : char REMOVE THE CHAR - E.G Infrastructure:Location
				cFlagLabel = XSharp.RT.Functions.StrTran(XSharp.Core.Functions.AllTrim(oField.GroupElement.Group.Flag.Label), ":", "");
				cGroupLabel = XSharp.RT.Functions.StrTran(XSharp.Core.Functions.AllTrim(oField.GroupElement.Group.Label), ":", "");
				cGroupElementLabel = XSharp.RT.Functions.StrTran(XSharp.Core.Functions.AllTrim(oField.GroupElement.Label), ":", "");
				cFieldLabel = XSharp.RT.Functions.StrTran(XSharp.Core.Functions.AllTrim(oField.LabelWithPostfix), ":", "");
				// LABEL of the data that the current Dynamic data's field creates
				cLabel = cFlagLabel;
				if (!XSharp.RT.Functions.Empty(cGroupLabel))
				{
					if (!XSharp.RT.Functions.Empty(cLabel))
					{
						cLabel += " - ";
					}
					cLabel += cGroupLabel;
				}
				if (!XSharp.RT.Functions.Empty(cGroupElementLabel))
				{
					if (!XSharp.RT.Functions.Empty(cLabel))
					{
						cLabel += " - ";
					}
					cLabel += cGroupElementLabel;
					if (!XSharp.RT.Functions.Empty(cFieldLabel))
					{
						cLabel = cLabel + " - " + cFieldLabel;
					}
				}
				else if (!XSharp.RT.Functions.Empty(cFieldLabel))
				{
					if (!XSharp.RT.Functions.Empty(cLabel))
					{
						cLabel += " - ";
					}
					cLabel += cFieldLabel;
				}
				return cLabel.ToUpper();
			}
		}
		public override string AttributeStringId
		{
			get
			{
				// Field numbers 1, 2, 3 and 4 give "dyn_1_2_3_4".
				return string.Format("dyn_{0}_{1}_{2}_{3}", oField.FlagNo, oField.GroupNo, oField.GroupElementNo, oField.FieldNo);
			}
		}
		public DynamicImportAttribute(Domain.DynGui.FieldCache oField, FieldDataManager oFM, Project oProject) : base(oField.FieldGroupName, oProject)
		{
			this.oFM = oFM;
			this.oField = oField;
		}
		protected override bool DoImportData(DBItem oItem, XSharp.__Usual uValue, [DefaultParameterValue(null, 0)]string cUType, [DefaultParameterValue(null, 0)]string cUName, [DefaultParameterValue(null, 0)]string cUPrefix)
		{
			DynamicFieldData oDFD;
			string cType = "";
			XSharp.__Array aEnum = null;
			// This is a reference check, not an equality check, so the manager must be set to this
			// exact item object before importing.
			if (!object.ReferenceEquals(oFM.Item, oItem))
			{
				throw new ApplicationException("Item must be assigned to field data manager");
			}
			// Integer fields with GuiNumber 6 are validated as text with code C. Other integers
			// use code S, with the field's DataEnum as the allowed values.
			if (oField.Type == Infrastructure.FieldDataType.Integer && oField.GuiNumber == 6)
			{
				cType = "C";
			}
			else if (oField.Type == Infrastructure.FieldDataType.Integer)
			{
				cType = "S";
				aEnum = Library_XSharp.Functions.ToVoArray(oField.DataEnum);
			}
			else if (oField.Type == Infrastructure.FieldDataType.DateTime)
			{
				cType = "D";
			}
			else if (oField.Type == Infrastructure.FieldDataType.Boolean)
			{
				cType = "L";
			}
			else if (oField.Type == Infrastructure.FieldDataType.Float)
			{
				cType = "N";
			}
			else
			{
				cType = "C";
			}
			// Non-empty text cells are converted from their Excel form to a string and then to
			// HTML before validation.
			if (oField.Type == Infrastructure.FieldDataType.Text && !XSharp.RT.Functions.Empty(uValue))
			{
				uValue = Library_XSharp.Functions.Text2Html(Library_XSharp.Functions.FromExcelToString(uValue));
			}
			// ValidateData may change uValue through ref. A value that fails validation returns
			// true without writing anything.
			if (!ValidateData(ref uValue, cType, aEnum))
			{
				return true;
			}
			// Float values still held as strings are parsed with double.TryParse, which uses the
			// current culture's number format. A failure logs LANG_ISNOTNUMERIC against this
			// column and returns false.
			if (oField.Type == Infrastructure.FieldDataType.Float && XSharp.RT.Functions.IsString(uValue))
			{
				double nTmp = 0;
				if (!double.TryParse(XSharp.RT.Functions.AsString(uValue), out nTmp))
				{
					oLogger.LogErrCol(this, Languages.Language.GetLang("LANG_ISNOTNUMERIC"));
					return false;
				}
				uValue = nTmp;
			}
			oDFD = oFM.Get(oField.FlagNo, oField.GroupNo, oField.GroupElementNo, oField.FieldNo);
			// With no existing record and an empty value, nothing is created, so blank cells add
			// no empty field data.
			if (XSharp.RT.Functions.Empty((object)oDFD) && XSharp.RT.Functions.Empty(uValue))
			{
				return true;
			}
			if (XSharp.RT.Functions.Empty((object)oDFD))
			{
				oDFD = oFM.Create(oField);
			}
			// This check covers both existing records and ones just created. A read-only record is
			// left unchanged, and the call returns false.
			if (oDFD.ReadOnly)
			{
				oLogger.LogErrCol(this, Languages.Language.GetLang("LANG_FIELD_IS_READONLY"));
				return false;
			}
			// The unit type, name and prefix overwrite any earlier ones, and are null when the
			// caller omits them.
			oDFD.Value = uValue;
			oDFD.UnitType = cUType;
			oDFD.UnitName = cUName;
			oDFD.UnitPrefix = cUPrefix;
			return true;
		}
	}
}
