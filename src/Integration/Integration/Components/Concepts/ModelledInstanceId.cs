/*
 * String-backed identifier for a modelled instance, converted implicitly from a string and
 * compared through the ConceptAs<string> base. Unlike the raw value, its text form marks emptiness
 * explicitly.
 */
using Infrastructure.Framework.Concepts;

namespace Integration.Concepts.Components.Concepts
{
    public class ModelledInstanceId : ConceptAs<string>, System.IEquatable<ModelledInstanceId>
    {
        public static implicit operator ModelledInstanceId(string value)
        {
            return new ModelledInstanceId { Value = value };
        }

        public static bool operator ==(ModelledInstanceId a, ModelledInstanceId b)
        {
            // The casts route to the base operator; comparing as ModelledInstanceId here would
            // call this operator again without end.
            return (ConceptAs<string>)a == (ConceptAs<string>)b;
        }

        public static bool operator !=(ModelledInstanceId a, ModelledInstanceId b)
        {
            return !(a == b);
        }


        public bool Equals(ModelledInstanceId other)
        {
            return base.Equals(other);
        }

        public override bool Equals(object obj)
        {
            return obj is ModelledInstanceId && Equals((ModelledInstanceId) obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            // Whenever the base reports empty, a fixed marker is shown instead of the value.
            if(IsEmpty())
            {
                return "[Empty]";
            }

            return Value;
        }


        public static readonly ModelledInstanceId Empty = string.Empty;
    }
}
