/*
 * Sets up file-relation queries for agreements by handing the shared file map builder the
 * agreement file tables and the agreement_id key.
 */
using Infrastructure.Data;
using Infrastructure.ORM;

namespace Domain
{
	public class AgreementFileMapMapperBuilder : FileMapMapperBuilder<AgreementFileMap>
	{
		public AgreementFileMapMapperBuilder(IDbItemMapper<AgreementFileMap> mapper, ISqlExecuter executer)
			: base(mapper, executer, "agreement_file_relations", "agreement_file", "agreement_file_classification_map", "agreement_file_map", "agreement_id")
		{
		}
	}
}
