/*
 * Builds the import attributes for Article and arranges them into labelled groups. BuildCustom
 * registers the special attributes in one dictionary keyed by each attribute's StringId. These
 * cover lookups for related items, classifications, sub-article categories, article-level columns,
 * running numbers and parent references. The group builders read the same entries back through
 * CustomImportAttributes, using keys derived in the same way, so a key made on one side must match
 * the other exactly. Much of the result follows what the item cache holds at call time: article
 * group names, classification types and sub-article categories. GetAttributesToUseAsKeyForUpdate
 * separately returns the attributes offered as keys for updating existing articles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Domain;
using Infrastructure;
using Infrastructure.Data;
using Infrastructure.Extensions;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.Property;
using Infrastructure.ORM.Property.Mapper;
using Infrastructure.Preferences;
using Integration.Concepts.Import.Validators;
using Integration.Concepts.Import.ValueConverters;

namespace Integration.Concepts.Import.ArticleImporter
{
    using Languages = Languages.Language;

    /// <summary>
    /// Passes itself to ImportAttributeUtils as the dynamic-data provider in
    /// GetDynamicDataAttributesToUpdate. PropertyMapper, ArticleReader and CustomImportAttributes
    /// are not declared in this sealed class, so they come from the base class.
    /// </summary>
    public sealed class ArticleImportAttributesFactory : ArticleImportAttributesFactoryBase, IExcelAttributeProviderForDynamicData
    {
        /// <summary>
        /// Prefixes joined with an ArticleGroupName position to form the StringIds of the per-level
        /// columns. For position 3 the keys are "article_level_number_3" and
        /// "article_level_name_3". CreateArticleLevelAttributes registers them and
        /// BuildArticleLevelGroup reads them back, so both must build keys from these constants.
        /// </summary>
        public const string ArticleLevelNumberPrefix = "article_level_number_";
        public const string ArticleLevelNamePrefix = "article_level_name_";
        private readonly IItemCache itemCache;
        private readonly ISqlExecuter sqlExecuter;
        private readonly ImportAttributeUtils utils;
        private readonly IItemPropertyMapperAttributeDescriptorBuilder<Article> descriptorBuilder;
        private readonly IDbPreferenceService preferenceService;

        public ArticleImportAttributesFactory(IItemPropertyMapper<Article> propertyMapper,
            IDbItemBuilder<Article> articleReader,
            IItemCache itemCache,
            ISqlExecuter sqlExecuter,
            ImportAttributeUtils utils,
            IItemPropertyMapperAttributeDescriptorBuilder<Article> descriptorBuilder,
            IDbPreferenceService preferenceService)
            : base(propertyMapper, articleReader)
        {
            this.itemCache = itemCache;
            this.sqlExecuter = sqlExecuter;
            this.utils = utils;
            this.descriptorBuilder = descriptorBuilder;
            this.preferenceService = preferenceService;
        }

        /// <summary>
        /// Each of the five article properties goes through utils.GetKeyUpdateAttribute, together
        /// with the optional attribute list and the localized article label. The list returned is
        /// ordered Id, Number, BimId, PriceReference, Name, which differs from the order in which
        /// the attributes are built.
        /// </summary>
        public IEnumerable<IImportAttribute> GetAttributesToUseAsKeyForUpdate(IEnumerable<AttributeDefinition> attributesToLoadEntitiesWith = null)
        {
            // The null-conditional leaves allAttributes null when no list is given, so the helper
            // receives null rather than an empty list.
            var allAttributes = attributesToLoadEntitiesWith?.AsList();
            var idAttribute = this.PropertyMapper.GetDbProperty((Article x) => x.Id);
            var idAttributeToUse = utils.GetKeyUpdateAttribute<Article>(idAttribute, allAttributes, Languages.Get("LANG_ARTICLE"), idAttribute.LabelFormat);
            var numberAttribute = this.PropertyMapper.GetDbProperty((Article x) => x.Number);
            var numberAttributeToUse = utils.GetKeyUpdateAttribute<Article>(numberAttribute, allAttributes, Languages.Get("LANG_ARTICLE"), numberAttribute.LabelFormat);
            var nameAttribute = this.PropertyMapper.GetDbProperty((Article x) => x.Name);
            var nameAttributeToUse = utils.GetKeyUpdateAttribute<Article>(nameAttribute, allAttributes, Languages.Get("LANG_ARTICLE"), nameAttribute.LabelFormat);
            var bimIdAttribute = this.PropertyMapper.GetDbProperty((Article x) => x.BimId);
            var bimIdAttributeToUse = utils.GetKeyUpdateAttribute<Article>(bimIdAttribute, allAttributes, Languages.Get("LANG_ARTICLE"), bimIdAttribute.LabelFormat);
            var priceReferenceAttribute = this.PropertyMapper.GetDbProperty((Article x) => x.PriceReference);
            var priceReferenceAttributeToUse = utils.GetKeyUpdateAttribute<Article>(priceReferenceAttribute, allAttributes, Languages.Get("LANG_ARTICLE"), priceReferenceAttribute.LabelFormat);

            return new List<IImportAttribute> { idAttributeToUse, numberAttributeToUse, bimIdAttributeToUse, priceReferenceAttributeToUse, nameAttributeToUse };
        }

        public IEnumerable<ImportAttributesGroup> GetRegularAttributesToUpdate()
        {
            // The four base groups are always included, even when they end up with no rows.
            var groups = new List<ImportAttributesGroup>
            {
                BuildArticleLevelGroup(),
                BuildGeneralGroup(),
                BuildConnectionsGroup(),
                BuildNoteGroup()
            };
            // The classification, status and sub-article category groups are added only when they
            // produce at least one row. One variable is reused for all three despite its name.
            var classificationAttributeGroup = BuildClassificationsGroup();
            if (classificationAttributeGroup.Rows.Any())
            {
                groups.Add(classificationAttributeGroup);
            }
            classificationAttributeGroup = BuildStatusGroup();
            if (classificationAttributeGroup.Rows.Any())
            {
                groups.Add(classificationAttributeGroup);
            }
            classificationAttributeGroup = BuildSubArticleCategoriesGroup();
            if (classificationAttributeGroup.Rows.Any())
            {
                groups.Add(classificationAttributeGroup);
            }
            return groups;
        }

        public IEnumerable<ImportAttributesGroup> GetDynamicDataAttributesToUpdate()
        {
            // Only properties flagged as dynamic GUI fields are handed on. The filtered list is
            // materialized once before it is passed to the helper along with this provider.
            var dynGuiProperties = PropertyMapper.GetAllProperties().Where(a => a.IsDynGui()).ToList();
            return this.utils.GetDynamicDataAttributesToUpdate<Article>(dynGuiProperties, this);
        }

        /// <summary>
        /// Collects every special attribute under its StringId, using an ordinal comparer so keys
        /// that differ only by case are distinct. Dictionary.Add throws on a repeated key, so two
        /// sources that produce the same StringId stop the build. The order is: price date,
        /// responsibility, budget group, tender group, item classifications, sub-article
        /// categories, article levels, running number, parent lookups, and the number-giving serial
        /// number.
        /// </summary>
        protected override IReadOnlyDictionary<string, IImportAttribute> BuildCustom()
        {
            var importAttributes = new Dictionary<string, IImportAttribute>(StringComparer.Ordinal);
            // The as cast yields null when the mapped property is not a
            // DbValueAttributeDefinition. In that case no price-date entry is registered.
            var priceDateAttribute = PropertyMapper.GetProperty((Article x) => x.PriceDate) as DbValueAttributeDefinition;
            if (priceDateAttribute != null)
            {
                // A fresh definition is built from the mapped one's fields. The fifth constructor
                // argument is a literal false instead of a value taken from the original.
                var priceDateImportAttribute = new PriceDateImportAttribute(new DbValueAttributeDefinition(priceDateAttribute.StringId, priceDateAttribute.LabelFormat, priceDateAttribute.TableRelationAlias, priceDateAttribute.DbAttribName, false, priceDateAttribute.ReplaceEmptyWithNull, priceDateAttribute.AttributeType));
                importAttributes.Add(priceDateAttribute.StringId, priceDateImportAttribute);
            }

            // The attribute works on the Responsibility relation but is keyed by the StringId of
            // Responsibility.Code, the same property BuildConnectionsGroup passes, so both refer
            // to one entry. Its short label comes from the relation definition, whereas budget
            // group and tender group take theirs from the descriptor builder.
            var responsibilityRelationAttribute = PropertyMapper.GetPropertyForRelation((Article x) => x.Responsibility);
            var responsibilityAttribute = PropertyMapper.GetProperty((Article x) => x.Responsibility.Code);
            // Options are supplied through a delegate over the item cache, so the attribute reads
            // the cache itself instead of receiving a list taken here. Code is the value selected
            // from each item.
            var reponsibility = new GenericItemByLookupOptionsImportAttribute<Responsibility>(
                responsibilityRelationAttribute,
                () => itemCache.Items<Responsibility>(),
                x => x.Code,
                true)
            {
                LabelShort = responsibilityRelationAttribute.Label,
                StringId = responsibilityAttribute.StringId
            };

            importAttributes.Add(reponsibility.StringId, reponsibility);

            // Built the same way as the responsibility entry, and keyed by the StringId of
            // BudgetGroup.Code so that the connections group refers to it.
            var budgetGroupRelationAttribute = PropertyMapper.GetPropertyForRelation((Article x) => x.BudgetGroup);
            var budgetGroupAttribute = PropertyMapper.GetProperty((Article x) => x.BudgetGroup.Code);
            var budgetGroup = new GenericItemByLookupOptionsImportAttribute<BudgetGroup>(
                budgetGroupRelationAttribute,
                () => itemCache.Items<BudgetGroup>(),
                x => x.Code,
                true)
            {
                LabelShort = descriptorBuilder.GetAttributeDescriptorForAttributeDefinition(budgetGroupAttribute).Label,
                StringId = budgetGroupAttribute.StringId
            };

            importAttributes.Add(budgetGroup.StringId, budgetGroup);

            var tenderGroupRelationAttribute = PropertyMapper.GetPropertyForRelation((Article x) => x.TenderGroup);
            var tenderGroupAttribute = PropertyMapper.GetProperty((Article x) => x.TenderGroup.Name);
            // Unlike the two cache-backed lookups, the tender group lookup receives the SQL
            // executer and selects by Name. It is keyed by the StringId of TenderGroup.Name.
            var tenderGroup = new GenericItemByLookupImportAttribute<TenderGroup, string>(
                tenderGroupRelationAttribute,
                x => x.Name,
                this.sqlExecuter)
            {
                LabelShort = descriptorBuilder.GetAttributeDescriptorForAttributeDefinition(tenderGroupAttribute).Label,
                StringId = tenderGroupAttribute.StringId
            };

            importAttributes.Add(tenderGroup.StringId, tenderGroup);

            // Every item classification type gets an entry here, status types included.
            // BuildClassificationsGroup and BuildStatusGroup later split these types by IsStatus
            // into separate groups.
            foreach (var classificationType in itemCache.Items<ClassificationType>().Where(t => t.IsItemClassification))
            {
                var classificationAttribute = PropertyMapper.GetExtraRelatedMapper<Article, ClassificationEntry>(classificationType).GetProperty(e => e.Code);
                var classificationImportAttribute = new ArticleClassificationFromCodeImportAttribute(
                        classificationType,
                        PropertyMapper,
                        sqlExecuter)
                { LabelShort = descriptorBuilder.GetAttributeDescriptorForAttributeDefinition(classificationAttribute).Label, StringId = classificationAttribute.StringId };

                importAttributes.Add(classificationAttribute.StringId, classificationImportAttribute);
            }

            // Sub-article category entries are built in their own dictionary and merged in through
            // the AddRange extension.
            importAttributes.AddRange(BuildSubArticleCategoryImportAttributes());
            // These four calls write directly into the same dictionary, and the group builders
            // depend on the keys they add.
            CreateArticleLevelAttributes(importAttributes);
            CreateArticleNumberAttribute(importAttributes);
            CreateParentItemAttributes(importAttributes);
            CreateNumberGivingClassificationSerialNumberAttribute(importAttributes);

            return importAttributes;
        }

        /// <summary>
        /// Adds two plain text columns per article group name, in Position order, with no
        /// validation or conversion. Each label pairs the group name with the localized word for
        /// number or name. Two group names that share a Position would produce the same key and
        /// make Add throw.
        /// </summary>
        private void CreateArticleLevelAttributes(Dictionary<string, IImportAttribute> customAttributes)
        {
            foreach (var articleGroupName in itemCache.Items<ArticleGroupName>().OrderBy(x => x.Position))
            {
                var articleNumberAttribute = new ImportAttribute(
                    new StaticAttributeDefinition(
                        ArticleLevelNumberPrefix + articleGroupName.Position,
                        $"{articleGroupName.Name} ({Languages.Get("LANG_NUMBER")})",
                        new AttributeType(AttributeDataType.Text),
                        false),
                    new NonValidator(),
                    new NonValueConverter());

                customAttributes.Add(
                    articleNumberAttribute.StringId,
                    articleNumberAttribute);

                var articleNameAttribute = new ImportAttribute(
                    new StaticAttributeDefinition(
                        ArticleLevelNamePrefix + articleGroupName.Position,
                        $"{articleGroupName.Name} ({Languages.Get("LANG_NAME")})",
                        new AttributeType(AttributeDataType.Text),
                        false),
                    new NonValidator(),
                    new NonValueConverter());

                customAttributes.Add(
                    articleNameAttribute.StringId,
                    articleNameAttribute);
            }
        }

        /// <summary>
        /// For each sub-article category, builds three lookup attributes on the related-article
        /// mapper for that category's Id, selecting Number, Name and BimId respectively. Each is
        /// keyed by the mapped property's StringId, and BuildSubArticleCategoriesGroup reads back
        /// exactly these keys. With no categories in the cache, the result is empty.
        /// </summary>
        private IReadOnlyDictionary<string, IImportAttribute> BuildSubArticleCategoryImportAttributes()
        {
            Dictionary<string, IImportAttribute> subArticlesAttributesDataList = new Dictionary<string, IImportAttribute>(StringComparer.Ordinal);
            foreach (var subArticleCategory in itemCache.Items<SubArticleCategory>())
            {
                var classificationAttribute = PropertyMapper.GetExtraRelatedMapper<Article, Article>(subArticleCategory.Id).GetProperty(c => c.Number);
                var classificationImportAttribute = new ArticleSubArticleCategoryValueByLookupImportAttribute(subArticleCategory, a => a.Number, PropertyMapper, ArticleReader)
                {
                    LabelShort = classificationAttribute.Label,
                    StringId = classificationAttribute.StringId
                };
                subArticlesAttributesDataList.Add(classificationAttribute.StringId, classificationImportAttribute);

                var classificationAttribute2 = PropertyMapper.GetExtraRelatedMapper<Article, Article>(subArticleCategory.Id).GetProperty(c => c.Name);
                var classificationImportAttribute2 = new ArticleSubArticleCategoryValueByLookupImportAttribute(subArticleCategory, a => a.Name, PropertyMapper, ArticleReader)
                {
                    LabelShort = classificationAttribute2.Label,
                    StringId = classificationAttribute2.StringId
                };
                subArticlesAttributesDataList.Add(classificationAttribute2.StringId, classificationImportAttribute2);

                var classificationAttribute3 = PropertyMapper.GetExtraRelatedMapper<Article, Article>(subArticleCategory.Id).GetProperty(c => c.BimId);
                var classificationImportAttribute3 = new ArticleSubArticleCategoryValueByLookupImportAttribute(subArticleCategory, a => a.BimId, PropertyMapper, ArticleReader)
                {
                    LabelShort = classificationAttribute3.Label,
                    StringId = classificationAttribute3.StringId
                };
                subArticlesAttributesDataList.Add(classificationAttribute3.StringId, classificationImportAttribute3);

            }
            return subArticlesAttributesDataList;
        }

        /// <summary>
        /// The running article number maps NumberNo with a converter built from the preference
        /// service. It is keyed by NumberNo's StringId, which BuildGeneralGroup looks up directly
        /// rather than through AddIfExists.
        /// </summary>
        private void CreateArticleNumberAttribute(Dictionary<string, IImportAttribute> customAttributes)
        {
            var attribute = new ImportAttribute(
                PropertyMapper.GetProperty((Article x) => x.NumberNo),
                new NonValidator(),
                new ArticleSerialNumberConverter(this.preferenceService))
            {
                LabelShortFormat = $"{Languages.GetLang("LANG_ARTICLE_NO")}/{Languages.Get("LANG_RUNNING_NUMBER")}",
                LabelLongFormat = Languages.Get("LANG_RUNNING_NUMBER")
            };

            customAttributes.Add(
                attribute.StringId,
                attribute);
        }

        /// <summary>
        /// Runs only when a number-giving classification type exists. Otherwise no RunNo entry is
        /// registered, and BuildClassificationsGroup applies the same check before it touches
        /// RunNo.
        /// </summary>
        private void CreateNumberGivingClassificationSerialNumberAttribute(Dictionary<string, IImportAttribute> customAttributes)
        {
            var numberGivingClassification = this.GetNumberGivingClassification();
            if (numberGivingClassification == null)
            {
                return;
            }

            var attribute = new ImportAttribute(
                this.PropertyMapper.GetProperty((Article x) => x.RunNo),
                new NonValidator(),
                new ArticleClassificationNumberSerialNumberConverter(this.preferenceService))
            {
                // Both labels use the classification's own name followed by the localized
                // running-number word.
                LabelShortFormat = $"{numberGivingClassification.Name}: {Languages.Get("LANG_RUNNING_NUMBER")}",
                LabelLongFormat = $"{numberGivingClassification.Name}: {Languages.Get("LANG_RUNNING_NUMBER")}"
            };

            customAttributes.Add(
                attribute.StringId,
                attribute);
        }

        private void CreateParentItemAttributes(Dictionary<string, IImportAttribute> customAttributes)
        {
            // One item builder with a new ArticleMapper is created here and shared by all three
            // parent lookups. The injected ArticleReader is not reused.
            var articleItemBuilder = new DbItemBuilder<Article>(new ArticleMapper(), this.sqlExecuter);

            // All three parent attributes target ParentId and differ only in the selector used to
            // find the parent: Number, Name or BimId. Each is keyed by the StringId of the
            // matching Parent property, and BuildConnectionsGroup uses those keys to gather them
            // into one row.
            var parentNumberAttribute = PropertyMapper.GetProperty((Article x) => x.Parent.Number);
            ParentArticleByLookupImportAttribute parentArticleByNumberLookup = new ParentArticleByLookupImportAttribute(
                PropertyMapper.GetProperty((Article x) => x.ParentId),
                a => a.Number,
                PropertyMapper,
                articleItemBuilder)
            {
                // Each parent lookup gets its own ParentArticleValidator in place of the
                // attribute's default validator.
                Validator = new ParentArticleValidator(),
                LabelShort = parentNumberAttribute.Label,
                StringId = parentNumberAttribute.StringId
            };

            customAttributes.Add(
                parentNumberAttribute.StringId,
                parentArticleByNumberLookup);

            var parentNameAttribute = PropertyMapper.GetProperty((Article x) => x.Parent.Name);
            ParentArticleByLookupImportAttribute parentArticleByNameLookup = new ParentArticleByLookupImportAttribute(
                PropertyMapper.GetProperty((Article x) => x.ParentId),
                a => a.Name,
                PropertyMapper,
                articleItemBuilder)
            {
                Validator = new ParentArticleValidator(),
                LabelShort = parentNameAttribute.Label,
                StringId = parentNameAttribute.StringId
            };

            customAttributes.Add(
                parentNameAttribute.StringId,
                parentArticleByNameLookup);

            var parentBimIdAttribute = PropertyMapper.GetProperty((Article x) => x.Parent.BimId);
            ParentArticleByLookupImportAttribute parentArticleByBimIdLookup = new ParentArticleByLookupImportAttribute(
                PropertyMapper.GetProperty((Article x) => x.ParentId),
                a => a.BimId,
                PropertyMapper,
                articleItemBuilder)
            {
                Validator = new ParentArticleValidator(),
                LabelShort = parentBimIdAttribute.Label,
                StringId = parentBimIdAttribute.StringId
            };

            customAttributes.Add(
                parentBimIdAttribute.StringId,
                parentArticleByBimIdLookup);
        }

        /// <summary>
        /// Reads back the level columns in the same Position order. Each key must have been
        /// registered by CreateArticleLevelAttributes from the same cache contents, so a group name
        /// added to the cache between the two calls would have no entry.
        /// </summary>
        private ImportAttributesGroup BuildArticleLevelGroup()
        {
            IList<ImportAttributesRow> rows = new List<ImportAttributesRow>();

            foreach (var articleGroupName in itemCache.Items<ArticleGroupName>().OrderBy(x => x.Position))
            {
                var numberKey = ArticleLevelNumberPrefix + articleGroupName.Position;
                var numberAttribute = this.CustomImportAttributes[numberKey];
                rows.Add(new ImportAttributesRow(numberAttribute, false));

                var nameKey = ArticleLevelNamePrefix + articleGroupName.Position;
                var nameAttribute = this.CustomImportAttributes[nameKey];
                rows.Add(new ImportAttributesRow(nameAttribute, false));
            }

            // Returns the ArticleLevelImportAttributesGroup subtype rather than a plain
            // ImportAttributesGroup.
            return new ArticleLevelImportAttributesGroup(Languages.GetLang("LANG_ARTICLE_LEVEL"), rows);
        }

        private ImportAttributesGroup BuildGeneralGroup()
        {
            IList<ImportAttributesRow> rows = new List<ImportAttributesRow>();

            // Plain mapped properties go through AddIfExists. The running number below is taken
            // from the custom dictionary and added without that check.
            AddIfExists(this.PropertyMapper.GetProperty((Article x) => x.BimId), rows);
            AddIfExists(this.PropertyMapper.GetProperty((Article x) => x.Name), rows);
            AddIfExists(this.PropertyMapper.GetProperty((Article x) => x.Price), rows);
            AddIfExists(this.PropertyMapper.GetProperty((Article x) => x.PriceDate), rows);
            AddIfExists(this.PropertyMapper.GetProperty((Article x) => x.PriceComment), rows);
            AddIfExists(this.PropertyMapper.GetProperty((Article x) => x.PriceReference), rows);
            AddIfExists(this.PropertyMapper.GetProperty((Article x) => x.ToBeModeled), rows);
            AddIfExists(this.PropertyMapper.GetProperty((Article x) => x.Ase), rows);

            var numberAttribute = this.PropertyMapper.GetProperty((Article x) => x.NumberNo);
            rows.Add(new ImportAttributesRow(CustomImportAttributes[numberAttribute.StringId], false));

            return new ImportAttributesGroup(Languages.GetLang("LANG_GENERAL_MARKS"), rows);
        }

        private ImportAttributesGroup BuildConnectionsGroup()
        {
            IList<ImportAttributesRow> rows = new List<ImportAttributesRow>();
            // The three parent lookups are combined into a single row with a localized parent
            // label, so one row holds the Number, Name and BimId variants.
            var parrentNumberAttribute = CustomImportAttributes[this.PropertyMapper.GetProperty((Article x) => x.Parent.Number).StringId];
            var parrentNameAttribute = CustomImportAttributes[this.PropertyMapper.GetProperty((Article x) => x.Parent.Name).StringId];
            var parrentBimIdAttribute = CustomImportAttributes[this.PropertyMapper.GetProperty((Article x) => x.Parent.BimId).StringId];
            rows.Add(new ImportAttributesRow(new[] { parrentNumberAttribute, parrentNameAttribute, parrentBimIdAttribute }, false)
            {
                CustomLabel = Languages.GetLang("LANG_PARENT")
            });

            // These properties share their StringIds with the custom lookup entries that
            // BuildCustom registers for responsibility, budget group and tender group.
            AddIfExists(this.PropertyMapper.GetProperty((Article x) => x.Responsibility.Code), rows);
            AddIfExists(this.PropertyMapper.GetProperty((Article x) => x.BudgetGroup.Code), rows);
            AddIfExists(this.PropertyMapper.GetProperty((Article x) => x.TenderGroup.Name), rows);

            return new ImportAttributesGroup(Languages.GetLang("LANG_CONNECTIONS"), rows);
        }

        private ImportAttributesGroup BuildNoteGroup()
        {
            IList<ImportAttributesRow> rows = new List<ImportAttributesRow>();

            AddIfExists(this.PropertyMapper.GetProperty((Article x) => x.Note), rows);

            return new ImportAttributesGroup(Languages.GetLang("LANG_NOTE"), rows);
        }

        private ImportAttributesGroup BuildClassificationsGroup()
        {
            IList<ImportAttributesRow> rows = new List<ImportAttributesRow>();

            // RunNo is offered only when a number-giving classification exists, which matches the
            // condition under which its custom entry was registered.
            if (this.GetNumberGivingClassification() != null)
            {
                AddIfExists(this.PropertyMapper.GetProperty((Article x) => x.RunNo), rows);
            }

            // Non-status item classifications go here and status ones go to BuildStatusGroup, so
            // each item classification type lands in exactly one of the two groups.
            foreach (var classificationType in this.itemCache.Items<ClassificationType>().Where(t => t.IsItemClassification && !t.IsStatus))
            {
                var classificationAttribute = this.PropertyMapper.GetExtraRelatedMapper<Article, ClassificationEntry>(classificationType).GetProperty(e => e.Code);
                rows.Add(new ImportAttributesRow(this.Get(classificationAttribute), false));
            }

            return new ImportAttributesGroup(Languages.GetLang("LANG_CLASSIFICATIONS"), rows);
        }

        private ImportAttributesGroup BuildStatusGroup()
        {
            IList<ImportAttributesRow> rows = new List<ImportAttributesRow>();

            foreach (var classificationType in this.itemCache.Items<ClassificationType>().Where(t => t.IsItemClassification && t.IsStatus))
            {
                var classificationAttribute = this.PropertyMapper.GetExtraRelatedMapper<Article, ClassificationEntry>(classificationType).GetProperty(e => e.Code);
                rows.Add(new ImportAttributesRow(this.Get(classificationAttribute), false));
            }

            return new ImportAttributesGroup(Languages.GetLang("LANG_STATUS"), rows);
        }

        private ImportAttributesGroup BuildSubArticleCategoriesGroup()
        {
            IList<ImportAttributesRow> rows = new List<ImportAttributesRow>();
            // Adds one row per category, bundling its Number, Name and BimId entries under the
            // category name. With no categories in the cache the group is empty, and
            // GetRegularAttributesToUpdate leaves it out.
            foreach (var subArticleCategory in this.itemCache.Items<SubArticleCategory>())
            {
                var classificationAttribute = PropertyMapper.GetExtraRelatedMapper<Article, Article>(subArticleCategory.Id).GetProperty(c => c.Number);
                var classificationAttribute2 = PropertyMapper.GetExtraRelatedMapper<Article, Article>(subArticleCategory.Id).GetProperty(c => c.Name);
                var classificationAttribute3 = PropertyMapper.GetExtraRelatedMapper<Article, Article>(subArticleCategory.Id).GetProperty(c => c.BimId);

                var attributes = new IImportAttribute[]
                {
                    this.CustomImportAttributes[classificationAttribute.StringId],
                    this.CustomImportAttributes[classificationAttribute2.StringId],
                    this.CustomImportAttributes[classificationAttribute3.StringId],
                };

                rows.Add(new ImportAttributesRow(attributes, false)
                {
                    CustomLabel = subArticleCategory.Name
                });
            }

            return new ImportAttributesGroup(Languages.GetLang("LANG_SUB_ARTICLE_AS_PROPERTY_GROUP_NAME"), rows);
        }

        /// <summary>
        /// Returns the first cached classification type flagged as number-giving, or null when none
        /// is. When several are flagged, the cache's order decides which one is used.
        /// </summary>
        private ClassificationType GetNumberGivingClassification()
        {
            return this.itemCache.Items<ClassificationType>().FirstOrDefault(x => x.IsItemNumberGivingClassification);
        }
    }
}
