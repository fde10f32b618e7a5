/*
 * Carries the SQL text rewritten by VoQueryLegacy.TransformQuery together with its named
 * parameters.
 */
using Infrastructure.Data;

namespace Library_XSharp
{
    internal class TransformedQuery
    {
        private string query;



        public virtual string Query
        {
            get
            {
                return query;
            }
            set
            {
                query = value;
            }
        }



        public virtual IParamDictionary ParamDictionary { get; set; }



        public TransformedQuery()
        {
            // Query starts as empty text, so it is null only if a caller sets it to null.
            query = query ?? "";
        }
    }
}
