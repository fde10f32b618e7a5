/*
 * Links one galteNix item with either a single external element or a list of external elements,
 * together with a link state and a readable label for it. The two external slots exclude each
 * other, and the list is only accepted in the one-to-many states, so State has to be set before
 * ExternalElements. AllExternalItems presents either form as one sequence.
 */
using System;
using System.Collections.Generic;
using Infrastructure.Extensions;

namespace Integration.Concepts
{
    public class LinkedItemBase<TExternalItem, TDbItem> : ILinkedItem<TExternalItem, TDbItem>
    {
        /// <summary>
        /// Several states share a label, such as the galteNix and external variants, so a label
        /// alone does not identify the state.
        /// </summary>
        static readonly Dictionary<LinkedItemStates, string> LinkStateDescriptionMap = new Dictionary<LinkedItemStates, string>
        {
            {LinkedItemStates.Linked, "Linked"},
            {LinkedItemStates.LinkedOneToMany, "Linked - one to many"},
            {LinkedItemStates.Matched, "Matched"},
            {LinkedItemStates.MatchedOneToMany, "Matched - one to many"},
            {LinkedItemStates.MatchedToBeCreated, "Will be created in galteNix"},
            {LinkedItemStates.OnlyGaltenix, "No matching key value found"},
            {LinkedItemStates.OnlyExternal, "No matching key value found"},
            {LinkedItemStates.DuplicateExternal, "Duplicate key value"},
            {LinkedItemStates.DuplicateGaltenix, "Duplicate key value"},
            {LinkedItemStates.NotLinkedGaltenix, "Not linked"},
            {LinkedItemStates.NotLinkedExternal, "Not linked"},
            {LinkedItemStates.InvalidKeyGaltenix, "Invalid ID/KEY"},
            {LinkedItemStates.InvalidKeyExternal, "Invalid ID/KEY"},
            {LinkedItemStates.ExternalKeyParamNotDefined, "Missing the key parameter"}
        };

        private TExternalItem externalElement;
        private IList<TExternalItem> externalElements;

        public LinkedItemBase()
        {
            // New items start as Linked, which does not allow ExternalElements.
            State = LinkedItemStates.Linked;
        }

        public TDbItem GaltenixItem { get; set; }

        public TExternalItem ExternalElement
        {
            get { return externalElement; }
            set
            {
                // Any non-null list blocks this setter, even an empty one.
                if (ExternalElements != null)
                    throw new InvalidOperationException("You can't use both ExternalElement and ExternalElements at the same time");

                externalElement = value;
            }
        }

        public IEnumerable<TExternalItem> ExternalElements
        {
            get { return externalElements; }
            set
            {
                // An element equal to default, null for reference types, counts as unset.
                if (!Equals(ExternalElement, default(TExternalItem)))
                    throw new InvalidOperationException("You can't use both ExternalElement and ExternalElements at the same time");
                if (State != LinkedItemStates.LinkedOneToMany && State != LinkedItemStates.MatchedOneToMany)
                    throw new InvalidOperationException("ExternalElements can only be used with LinkedOneToMany");

                externalElements = value.AsList();
            }
        }

        /// <summary>
        /// The list takes priority when set; with neither slot set an empty list is returned, never
        /// null.
        /// </summary>
        public IEnumerable<TExternalItem> AllExternalItems
        {
            get
            {
                if (externalElements != null)
                    return externalElements;

                if (!Equals(externalElement, default(TExternalItem)))
                    return new List<TExternalItem> { externalElement };

                return new List<TExternalItem>();
            }
        }

        public LinkedItemStates State { get; set; }

        public string StateLabel
        {
            get
            {
                if (LinkStateDescriptionMap.TryGetValue(State, out var linkStateString))
                    return linkStateString;

                // States missing from the map get "NA".
                return "NA";
            }
        }
    }
}
