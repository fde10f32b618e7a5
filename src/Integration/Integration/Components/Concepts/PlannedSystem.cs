/*
 * Defines case-insensitive identity keys for articles and instances, built on GenericKey<object>.
 * Each abstract base passes its wrapped value and a false case flag to GenericKey and leaves both
 * equality and hashing to it. The concrete Modelled subclasses only add an Empty instance wrapping
 * null. Equality accepts any key of the same family, so a ModelledArticleKey can compare equal to
 * another ArticleKey subclass if GenericKey judges their values equal.
 */
using System;
using Infrastructure.Framework.Concepts;
using Infrastructure.Syntax;

namespace Integration.Concepts.Components.Concepts
{
	public abstract class ArticleKey : GenericKey<object>, IEquatable<ArticleKey>
    {
        /// <summary>
        /// Every ArticleKey passes this false flag to GenericKey, so all article keys share one
        /// comparison mode.
        /// </summary>
        protected const bool CASE_SENSITIVE = false;
        protected ArticleKey(object value) : base(value, CASE_SENSITIVE) { }

        #region IEquatable<ArticleKey> Members

        public bool Equals(ArticleKey other)
        {
            return base.Equals(other);
        }

        #endregion

        #region object Members
        public override bool Equals(object obj)
        {
            // A null or non-ArticleKey argument fails the type test and returns false without
            // reaching the base comparison.
            return obj is ArticleKey ? Equals((ArticleKey)obj) : false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion
    }

	public abstract class InstanceKey : GenericKey<object>, IEquatable<InstanceKey>
    {
        protected const bool CASE_SENSITIVE = false;
        protected InstanceKey(object value) : base(value, CASE_SENSITIVE) { }

        #region IEquatable<InstanceKey> Members

        public bool Equals(InstanceKey other)
        {
            return base.Equals(other);
        }

        #endregion

        #region object Members
        public override bool Equals(object obj)
        {
            var key = obj as InstanceKey;
            // The 'as' cast yields null for null or foreign types, and the short-circuit then
            // returns false.
            return key != null && Equals(key);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion
    }

    public class ModelledArticleKey : ArticleKey
    {
        public ModelledArticleKey(object value) : base(value) { }

        #region object Members
        public override bool Equals(object obj)
        {
            // Any ArticleKey is accepted here, not only ModelledArticleKey, so equality across
            // sibling subclasses depends on GenericKey alone.
            return obj is ArticleKey ? Equals((ArticleKey)obj) : false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion


        /// <summary>
        /// Shared sentinel wrapping a null value.
        /// </summary>
        public static readonly ModelledArticleKey Empty = new ModelledArticleKey(null);
    }

    public class ModelledInstanceKey : InstanceKey
    {
        public ModelledInstanceKey(object value) : base(value) { }

        #region object Members
        public override bool Equals(object obj)
        {
            var key = obj as InstanceKey;
            return key != null && Equals(key);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion

        /// <summary>
        /// Shared sentinel wrapping a null value, mirroring ModelledArticleKey.Empty.
        /// </summary>
        public static readonly ModelledInstanceKey Empty = new ModelledInstanceKey(null);
    }
}
