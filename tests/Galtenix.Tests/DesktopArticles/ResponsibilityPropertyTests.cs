using Desktop.Articles.PropertyPane.DisplayProperties;
using Domain;
using Infrastructure.ORM.Property.Mapper;
using Integration.Concepts.Import.ArticleImporter;
using Xunit;

namespace Galtenix.Tests.DesktopArticles
{
    /// <summary>
    /// The responsibility row of the article dialogs: it offers the responsibilities the
    /// user may write, plus the one the edited articles share, and sets the article's one.
    /// </summary>
    public class ResponsibilityPropertyTests
    {
        private sealed class Writable(params Responsibility[] responsibilities) : IArticleResponsibilityProvider
        {
            public IEnumerable<Responsibility> GetWritableResponsibilitiesForCurrentUser() => responsibilities;
        }

        [Fact]
        public void Shared_responsibility_joins_the_writable_ones_sorted_by_code_mixed_ones_get_only_the_writable_ones()
        {
            var builder = new Responsibility { Code = "BU", Name = "Builder" };
            var electrical = new Responsibility { Code = "EL", Name = "Electrical" };
            var hvac = new Responsibility { Code = "HV", Name = "HVAC" };
            var property = new ResponsibilityProperty<Article>(ItemPropertyMapperFactory.CreateNew().Get<Article>(), a => a.Responsibility, new Writable(hvac, electrical));

            property.RefreshValueOptions(new[] { new Article { Responsibility = builder }, new Article { Responsibility = builder } });
            Assert.Equal(new[] { "BU", "EL", "HV" }, property.Options.Select(r => r.Code));

            property.RefreshValueOptions(new[] { new Article { Responsibility = electrical } });
            Assert.Equal(new[] { "EL", "HV" }, property.Options.Select(r => r.Code));

            property.RefreshValueOptions(new[] { new Article { Responsibility = builder }, new Article { Responsibility = electrical } });
            Assert.Equal(new[] { "HV", "EL" }, property.Options.Select(r => r.Code));

            var article = new Article { Responsibility = builder };
            property.SetValue(article, hvac);
            Assert.Same(hvac, article.Responsibility);
            Assert.Equal(new[] { "EL", "HV" }, property.Options.Select(r => r.Code));
            Assert.Equal("CodeAndName", property.DisplayMemberPath);
        }
    }
}
