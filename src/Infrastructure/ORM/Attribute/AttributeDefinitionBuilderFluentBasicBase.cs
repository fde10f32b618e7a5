namespace Infrastructure.ORM.Attribute
{
    using System;

    /// <summary>
    /// Basic fluent for building .NET types
    /// </summary>
    /// <typeparam name="TDefinition">The type that this builder builds</typeparam>
    /// <typeparam name="TFluent">The fluent output type of this builder (normally ==the inheriting class)</typeparam>
    public abstract class AttributeDefinitionBuilderFluentBasicBase<TDefinition, TFluent> : IAttributeDefinitionBuilderFluentBasic<TFluent>
        where TDefinition : class
        where TFluent : AttributeDefinitionBuilderFluentBasicBase<TDefinition, TFluent>
    {
        /// <summary>
        /// Set by Invalidate in the constructor, so it is never null once construction is done.
        /// </summary>
        private Lazy<TDefinition> builder = null!;
        private Func<TDefinition> buildResultGetter = null!;

        /// <summary>
        /// Asserts whether the rules of being volatile is kept - <see cref="IsVolatile"/> and if not - takes appriotate measaurements to fulfill it
        /// </summary>
        protected abstract void AssertShouldBeVolatile();

        /// <summary>
        /// Performs the actual build
        /// </summary>
        protected abstract TDefinition DoBuild();

        /// <summary>
        /// Creates a new <see cref="AttributeDefinitionBuilderFluentBasicBase{TDefinition,TFluent}"/>
        /// </summary>
        protected AttributeDefinitionBuilderFluentBasicBase()
        {
            // Each Invalidate replaces the cached build with a new one that has not run yet, so
            // the next Build sees every change.
            Invalidate();
            // By default Build returns one cached result, which stays the same until something
            // calls Invalidate.
            this.buildResultGetter = () => this.builder.Value;
        }

        /// <summary>
        /// Gets whether the definition to build should be volatile when built
        /// </summary>
        protected bool IsVolatile { get; set; }

        /// <inheritdoc />
        public TDefinition Build()
        {
            // Checks run on every Build, even when a cached result would be returned.
            this.AssertBuilder();
            AssertShouldBeVolatile();
            return buildResultGetter();
        }

        /// <inheritdoc />
        public TFluent SetVolatile()
        {
            IsVolatile = true;

            // If we previously have asserted that we can be non-volatile - we no longer require this
            this.buildResultGetter = () => DoBuild();
            return (TFluent)(object)this;
        }

        /// <summary>
        /// This method is called when calling <see cref="Build"/> to make configuration checks - what checks that should be done is up to the derived builder to decide
        /// </summary>
        protected virtual void AssertBuilder()
        {
        }

        /// <summary>
        /// Should be called by inherited classes when a method is called, that will impact the built result.
        /// </summary>
        protected void Invalidate()
        {
            this.builder = new Lazy<TDefinition>(DoBuild);
        }
    }
}
