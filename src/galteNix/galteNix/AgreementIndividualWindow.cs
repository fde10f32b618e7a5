/*
 * An individual list for an agreement that blocks deletion and property editing while the level
 * item's Locked value is true. In that case it shows an information box instead.
 */
namespace galteNix
{
	using XSharp;
	using VO;
	using System.Windows;
	using System.Windows.Controls;
	using Torvoza.Galtenix.Classes;
	using Domain;
	using Infrastructure;
	using Languages;

	public class AgreementIndividualWindow : IndividualWindow
	{
		public AgreementIndividualWindow(__Usual oOwner, __Usual oProject, EquipmentListType oListType)
			: base(oOwner, oProject, oListType)
		{
		}

		public override void Delete(params __Usual[] a)
		{
			// Locked is read by name through IVarGet and cast to bool, so oLevelItem must expose
			// that property.
			if ((bool)XSharp.RT.Functions.IVarGet(oLevelItem, "Locked"))
			{
				Library_XSharp.Functions.InformationBox(Language.GetLang("LANG_AGREEMENT_IS_LOCKED"), Language.GetLang("LANG_AGREEMENT_IS_LOCKED_DESC"), this);
				return;
			}

			base.Delete();
		}

		public override DBRecord Properties(DBRecord oItem)
		{
			if ((bool)XSharp.RT.Functions.IVarGet(oLevelItem, "Locked"))
			{
				Library_XSharp.Functions.InformationBox(Language.GetLang("LANG_AGREEMENT_IS_LOCKED"), Language.GetLang("LANG_AGREEMENT_IS_LOCKED_DESC"), this);
				// Returning null tells the caller that no record was edited.
				return null;
			}

			return base.Properties(oItem);
		}
	}
}
