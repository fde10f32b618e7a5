/*
 * An article configuration manager for IFC data that adds no members and only passes the
 * configuration-builder and IFC external attribute manager factories to ConfigurationManager.
 */
using System;
using Desktop.Ifc.AttributeConfigurations;
using Integration.Concepts.Configurations;

namespace Galtenix.Client.Bim
{
    public class IfcArticleConfigurationManager : ConfigurationManager, IArticleConfigurationManager
    {
        public IfcArticleConfigurationManager(
            Func<ArticleAttributeConfigurationBuilder> getConfigurationBuilder,
            Func<Integration.Ifc.Articles.IfcExternalArticleAttributeManager> getExternalAttributeManager) : base(getConfigurationBuilder, getExternalAttributeManager)
        {
        }
    }
}
