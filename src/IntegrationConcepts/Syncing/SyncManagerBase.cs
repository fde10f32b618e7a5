/*
 * Base for sync managers that match external elements against stored parametric items. Match
 * builds a new Matcher from the inherited Configuration on every call, so no match state is kept
 * between calls. The debug logger reports the key pair that was used and the size of each result
 * bucket.
 */
using Domain;
using System.Text;
using System.Diagnostics;
using Infrastructure.ORM;
using Infrastructure.Units;
using System.Collections.Generic;
using Integration.Concepts.Model;

namespace Integration.Concepts.Syncing
{
    public abstract class SyncManagerBase<TExternalElement, TDbItem> : SyncDataManagerBase<TDbItem>, ISyncManager<TExternalElement, TDbItem> 
        where TExternalElement : IExternalItem 
        where TDbItem : IParametricItem
    {
        protected SyncManagerBase(ISyncManagerFailureHandler syncManagerFailureHandler, IUnitPreferences unitPreference) 
            : base(syncManagerFailureHandler, unitPreference)
        {
        }

        /// <summary>
        /// This is virtual so that derived managers can replace the matching. oneToMany is passed
        /// through to the matcher unchanged.
        /// </summary>
        public virtual ISyncMatchResult<TExternalElement, TDbItem> Match(IEnumerable<TDbItem> galtenixItems, IEnumerable<TExternalElement> externalElements, bool oneToMany)
        {
            var matcher = new Matcher<TExternalElement, TDbItem>(this.Configuration);
            return matcher.Match(galtenixItems, externalElements, oneToMany);
        }

        /// <summary>
        /// Because of the Conditional attribute, calls to this method are dropped by the compiler
        /// when DEBUG is not defined. Their argument expressions are not evaluated either.
        /// </summary>
        [Conditional("DEBUG")]
        protected void LogMatchResultIfDebug(ISyncMatchResult<TExternalElement, TDbItem> matchResult)
        {
            // The null-conditional chain means a missing configuration or key definition prints
            // <MISSING> instead of throwing.
            string galteNixKey = Configuration?.GaltenixAttributeKeyDefinition?.StringId ?? "<MISSING>";
            string externalKey = Configuration?.ExternalAttributeKeyDefinition?.StringId ?? "<MISSING>";
            StringBuilder message = new StringBuilder();
            message.Append("**** Match Result ****");
            message.Append($"\n\tgalteNix item: {typeof(TDbItem).Name}");
            message.Append($"\n\tExternal item: {typeof(TExternalElement).Name}");
            message.Append($"\n\tKey: {galteNixKey} == {externalKey}");
            message.Append($"\n\tLinked: {matchResult.LinkedCount}");
            message.Append($"\n\tOnly external: {matchResult.OnlyExternalApplication.Count}");
            message.Append($"\n\tOnly galteNix: {matchResult.OnlyGaltenix.Count}");
            message.Append($"\n\tEmpty key external: {matchResult.EmptyKeyParameterItemsExternalApplication.Count}");
            message.Append($"\n\tEmpty key galteNix: {matchResult.EmptyKeyParameterItemsGaltenix.Count}");
            message.Append($"\n**********************");
            Debug.WriteLine(message.ToString());
        }
    }
}
