/*
 * Builds a tender-group tree for a tree-view widget. ReloadItems loads the tender groups in one
 * query, together with their Code and a runtime child-count attribute. It then makes one root node
 * per group without a parent and attaches children by matching ParentId to a node's Id. The whole
 * tree is assembled in memory from that single list. The constructor starts with an empty source,
 * so ReloadItems must be called to fill it; it returns the instance for chaining.
 */
using Frontend.Controls.WPF.TreeView;
using Infrastructure.ORM.Property.Mapper;
using Infrastructure.Types;
using Torvoza.Galtenix.ORM;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Torvoza.Galtenix.MIDAFEN2.ViewModels.TenderGroup
{
    public class TenderGroupTreeWidgetViewModel : TreeViewWidgetViewModel
    {
        private readonly IItemPropertyMapper<Domain.TenderGroup> tenderGroupPropertyMapper;
        private readonly DbItemMapperBuilder<Domain.TenderGroup> builder;
        private readonly Domain.TenderGroupMapper mapper;

        public TenderGroupTreeWidgetViewModel(IItemPropertyMapper<Domain.TenderGroup> tenderGroupPropertyMapper)
            : base(new TreeViewWidgetView(), new System.Collections.Generic.List<ITreeItemViewModel>(), default(UseVirtualization), false, null)
        {
            this.tenderGroupPropertyMapper = tenderGroupPropertyMapper;
            builder = DbItemMapperBuilder.Create<Domain.TenderGroup>();
            mapper = new Domain.TenderGroupMapper();
        }

        public TenderGroupTreeWidgetViewModel ReloadItems()
        {
            var descriptionFunc = new System.Func<Domain.TenderGroup, string>(x => x.CodeAndName);
            // Matching is case-insensitive because both sides are lowered; for example, the term
            // "ab" matches a CodeAndName of "01 Abutment".
            var searchFunc = new System.Func<Domain.TenderGroup, string, System.Nullable<bool>>((x, term) => x.CodeAndName.ToLower().Contains(term.ToLower()));
            var childrenFactory = new System.Func<Domain.TenderGroup, BaseTreeItemViewModel<Domain.TenderGroup>>(ce => new BaseTreeItemViewModel<Domain.TenderGroup>(ce, new BaseTreeViewItemView(), false));
            var items = new System.Collections.Generic.List<ITreeItemViewModel>();
            // Adds the child-count runtime attribute from the domain mapper to the builder created
            // in the constructor.
            var loadItems = builder.WithRuntimeAttribute(mapper.GetChildTenderGroupCount());

            // Only the Code property is requested explicitly, besides the runtime attribute.
            System.Collections.Generic.IList <Domain.TenderGroup> tenderGroups = loadItems.GetItems(new System.Collections.Generic.List<Infrastructure.ORM.Attribute.AttributeDefinition>()
            {
                tenderGroupPropertyMapper.GetDbProperty(al => al.Code)
            }, new Infrastructure.ORM.DbFilter("true"));

            // Roots are groups whose ParentId is null, kept in list order and not sorted. A group
            // whose parent is not in the list is never shown, because children are reached only
            // through a root.
            var treeLevelRoot = tenderGroups.Where(i => i.ParentId == null);
            foreach (var level in treeLevelRoot)
            {
                var root = new List<ITreeItemViewModel<Domain.TenderGroup>> { new BaseTreeItemViewModel<Domain.TenderGroup>(level, new BaseTreeViewItemView(), false) }.WithLabel(tl => tl.CodeAndName);

                // The selector returns a node's direct children, ordered by Code, labelled with
                // CodeAndName and searchable by searchFunc; the root node itself gets only a
                // label.
                var rootWithChildren = root.RecursiveChildren(
                        tlevel => tenderGroups
                        .Where(item => item.ParentId == tlevel.Id)
                        .OrderBy(x => x.Code)
                        .ToTreeView(childrenFactory)
                        .WithLabel(descriptionFunc)
                        .SearchBy(searchFunc));

                items.AddRange(rootWithChildren);
            }
            Source = items;
            return this;
        }
    }
}
