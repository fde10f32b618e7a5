/*
 * String-backed identifier for a modelled space. A string converts implicitly into a new instance,
 * and equality, the operators and hashing all defer to the ConceptAs<string> base.
 */
using Infrastructure.Framework.Concepts;
using System;

namespace Integration.Concepts.Components.Concepts
{
    public class ModelledSpaceId : ConceptAs<string>, IEquatable<ModelledSpaceId>
    {
        public static implicit operator ModelledSpaceId(string value)
        {
            return new ModelledSpaceId { Value = value };
        }

        public static bool operator ==(ModelledSpaceId a, ModelledSpaceId b)
        {
            // Cast to the base type so the base operator runs, rather than this one recursing into
            // itself.
            return (ConceptAs<string>)a == (ConceptAs<string>)b;
        }

        public static bool operator !=(ModelledSpaceId a, ModelledSpaceId b)
        {
            return !(a == b);
        }


        public bool Equals(ModelledSpaceId other)
        {
            return base.Equals(other);
        }

        public override bool Equals(object obj)
        {
            return obj is ModelledSpaceId && Equals((ModelledSpaceId) obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Shared instance wrapping string.Empty.
        /// </summary>
        public static readonly ModelledSpaceId Empty = string.Empty;
    }
}
