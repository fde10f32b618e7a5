namespace Desktop.Ifc.AttributeConfigurations
{
   using System;

   using Galtenix.Client.Bim;

   using Integration.Concepts.Configurations;
   using Integration.Ifc.Articles;

   /// <summary>
   /// The ifc article configuration provider.
   /// </summary>
   public sealed class IfcArticleConfigurationManager : IfcConfigurationManager, IArticleConfigurationManager
   {
      /// <summary>
      /// Initializes a new instance of the <see cref="IfcArticleConfigurationManager"/> class.
      /// </summary>
      /// <param name="getConfigurationBuilder">
      /// The get configuration builder.
      /// </param>
      /// <param name="getExternalAttributeManager">
      /// The get external attribute manager.
      /// </param>
      public IfcArticleConfigurationManager(
         Func<ArticleAttributeConfigurationBuilder> getConfigurationBuilder, 
         Func<IfcExternalArticleAttributeManager> getExternalAttributeManager)
         : base(getConfigurationBuilder, getExternalAttributeManager)
      {
      }
   }
}
