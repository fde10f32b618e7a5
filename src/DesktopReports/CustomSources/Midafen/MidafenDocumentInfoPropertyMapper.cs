using System.Linq.Expressions;
using Domain;
using Infrastructure.ORM;
using Infrastructure.ORM.Property.Mapper;
using Languages;

namespace Desktop.Reports.CustomSources.Midafen
{
	/// <summary>
	/// Exposes all mapped document columns under the short Midafen prefix, plus the updating user's
	/// properties as a related group.
	/// </summary>
	class MidafenDocumentInfoPropertyMapper : ItemPropertyMapper<MidafenDocumentInfo>
	{
		public MidafenDocumentInfoPropertyMapper(IItemPropertyMapperFactory mapperFactory) : base(mapperFactory)
		{
			AddAllPropertiesFromDbMapper(Languages.Language.Get("LANG_MIDAFEN_SHORT"));

			AddRelatedMapper(x => x.UpdatedBy, Languages.Language.Get("LANG_UPDATED_BY"));
		}
	}
}
