/*
 * Supplies the property pane for one existing-equipment item: its icon, label, a "last updated"
 * subtitle, its read-only state, and grouped rows of attribute definitions built from a property
 * mapper. GetDisplayablePropertiesGroupCollection builds four groups. In the connections group it
 * links an article selector to a custom room field through two property actions kept in
 * PropertyActions. IsPropertyReadOnly then asks those actions first, so the room field's read-only
 * state can follow later article changes. SetIsMultiSelectMode has to be called before the groups
 * are built, because the flag is only read while building them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Desktop.Common;
using Desktop.Common.Commands;
using Desktop.Common.DisplayProperties;
using Desktop.Common.ExistingEquipments;
using Desktop.DynGui.ExistingEquipments.PropertyChangedActions;
using Domain;
using Frontend.Controls.WPF.GridListView.Builders;
using Frontend.Controls.WPF.Property;
using Frontend.Infrastructure;
using Frontend.Infrastructure.Notification;
using Frontend.WPF.Icons;
using Infrastructure;
using Infrastructure.Extensions;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.Persistence;
using Infrastructure.ORM.Property.Mapper;
using Infrastructure.Property.Model;
using Languages;
using ControlType = Infrastructure.Property.Model.ControlType;

namespace Desktop.DynGui.ExistingEquipments
{
    /// <summary>
    /// Adds room-and-article wiring and multi-select handling to the generic parametric-item
    /// provider. The base class owns loading, persisting and the Item being shown.
    /// </summary>
    public class ExistingEquipmentDisplayablePropertiesProvider : DbParametricItemDisplayablePropertiesProvider<ExistingEquipment>, ICustomMultiSelectBehaviorDisplayablePropertiesProvider
    {

        private readonly IIconHelper iconHelper;
        private readonly IUserPermission userPermission;
        private readonly ICommandFactory commandFactory;
        private readonly IDbItemBuilderFactory builderFactory;
        private readonly IItemPropertyMapperFactory propertyMapperFactory;
        private readonly Frontend.Controls.WPF.GridListView.Builders.IColumnBuilderFactory columnBuilderFactory;
        private readonly IItemCache itemCache;
        /// <summary>
        /// Mediator handed to SelectSingleRoomCommand when the room field is built.
        /// </summary>
        private readonly Mediator scope;
        /// <summary>
        /// Kept as a field so the room command's lambda can read the action's SourceArticle when
        /// the command runs. The action is created only after the command, so the lambda has to
        /// cope with null.
        /// </summary>
        private UpdateRoomFieldOnArticleChange updateRoomFieldAction;
        /// <summary>
        /// Set only by SetIsMultiSelectMode and never reset here. It is read once, when the room
        /// field's read-only override is computed.
        /// </summary>
        private bool isInMultiSelectMode;

        /// <summary>
        /// Two mapper factories arrive. The last one goes to the base class. The earlier one is
        /// stored for SubTitle and for the room command.
        /// </summary>
        public ExistingEquipmentDisplayablePropertiesProvider(
            Mediator scope,
            DisplayablePropertiesLoader<ExistingEquipment> displayablePropertiesLoader, IDbItemPersister<ExistingEquipment> persister,
            IMultiDbItemPersister<ExistingEquipment> multiItemPersister,
            IIconHelper iconHelper,
            IUserPermission userPermission,
            ICommandFactory commandFactory,
            IDbItemBuilderFactory builderFactory,
            IItemPropertyMapperFactory propertyMapperFactory,
            Frontend.Controls.WPF.GridListView.Builders.IColumnBuilderFactory columnBuilderFactory, IItemPropertyMapperFactory itemPropertyMapperFactory, IItemCache itemCache)
            : base(displayablePropertiesLoader, persister, multiItemPersister, itemPropertyMapperFactory)
        {
            this.iconHelper = iconHelper;
            this.userPermission = userPermission;
            this.commandFactory = commandFactory;
            this.builderFactory = builderFactory;
            this.propertyMapperFactory = propertyMapperFactory;
            this.columnBuilderFactory = columnBuilderFactory;
            this.itemCache = itemCache;
            this.scope = scope;
        }

        public override object Icon
        {
            get { return iconHelper.GetIcon("ExistingItemIcon"); }
        }

        public override string SubTitle
        {
            get
            {
                // Returns an empty string unless the item has both the last-changed time and the
                // last-changed-by attributes. Otherwise it builds "<updated text> <time converted
                // to local> <user>". For example, a stored UTC 10:00 on a UTC+2 machine shows as
                // 12:00.
                var mapper = propertyMapperFactory.Get<ExistingEquipment>();
                var lastChangedByDef = mapper.LastChangedByProperty();
                var lastChangedDef = mapper.LastChangedProperty();

                return !Item.HasAttribute(lastChangedDef) || !Item.HasAttribute(lastChangedByDef)
                           ? string.Empty
                           : $"{Language.GetLang("LANG_UPDATED")} {Item.GetValue<DateTime>(lastChangedDef).ToLocalTime()} {Item.GetValue(lastChangedByDef)}";
            }
        }

        public override bool IsReadOnly
        {
            // Asks the item whether the current user's permissions allow editing it.
            get { return Item.IsReadOnly(userPermission); }
        }

        public override string Label
        {
            get { return Language.GetLang("LANG_EXISTING_EQUIPMENT") + ": " + Item.Name; }
        }

        /// <summary>
        /// Switches the room field to read-only on the next build of the property groups.
        /// </summary>
        public void SetIsMultiSelectMode()
        {
            isInMultiSelectMode = true;
        }

        /// <summary>
        /// Attributes the pane requests besides those placed in the groups. They are the change
        /// metadata used by SubTitle, plus the creator's user name.
        /// </summary>
        protected override IEnumerable<IAttributeDefinition> GetAdditionalAttributesForPropertyPane(IItemPropertyMapper<ExistingEquipment> mapper)
        {
            return new[]
                   {
                       mapper.LastChangedByProperty(),
                       mapper.LastChangedProperty(),
                       mapper.GetProperty(x => x.CreatedBy.UserName)
                   };
        }

        protected override IDisplayablePropertiesGroupCollection GetDisplayablePropertiesGroupCollection(IItemPropertyMapper<ExistingEquipment> propertyMapper)
        {
            var collection = new DisplayablePropertiesGroupCollection();
            // Replaced on every build, so actions bound to definitions from an earlier build don't
            // stay active. IsPropertyReadOnly searches this list.
            PropertyActions = new List<IPropertyAction>();

            var general = new DisplayablePropertiesGroup(Language.GetLang("LANG_GENERAL_MARKS"));
            general.AddRow(propertyMapper.GetProperty(x => x.Name));
            general.AddRow(propertyMapper.GetProperty(x => x.RegistrationNumber));
            general.AddRow(propertyMapper.GetProperty(x => x.Model));
            general.AddRow(propertyMapper.GetProperty(x => x.Manufacturer));
            general.AddRow(propertyMapper.GetProperty(x => x.Code));
            general.AddRow(propertyMapper.GetProperty(x => x.Supplier));
            // Status is picked from the cached ExistingEquipmentStatus items and displayed by
            // their Name.
            general.AddRow(propertyMapper.GetRelationAsComboBox(x => x.Status, x => x.Name, itemCache.Items<ExistingEquipmentStatus>().AsList(), true));
            general.AddRow(propertyMapper.GetProperty(x => x.PurchaseDate));
            general.AddRow(propertyMapper.GetProperty(x => x.DifferentSpecificationStatus));
            general.AddRow(propertyMapper.GetProperty(x => x.Comment));
            collection.AddGroup(general);

            var costBudget = new DisplayablePropertiesGroup(Language.GetLang("LANG_TENDER_COST_BUDGET"));
            costBudget.AddRow(propertyMapper.GetProperty(x => x.Price));
            costBudget.AddRow(propertyMapper.GetProperty(x => x.TransferCost));
            costBudget.AddRow(propertyMapper.GetProperty(x => x.UpgradeCost));
            costBudget.AddRow(propertyMapper.GetProperty(x => x.Value));
            collection.AddGroup(costBudget);

            var existing = new DisplayablePropertiesGroup(Language.GetLang("LANG_PRESENT_PLACEMENT"));
            existing.AddRow(propertyMapper.GetProperty(x => x.CurrentBuilding));
            existing.AddRow(propertyMapper.GetProperty(x => x.CurrentRoomLevel1));
            existing.AddRow(propertyMapper.GetProperty(x => x.CurrentRoomLevel2));
            existing.AddRow(propertyMapper.GetProperty(x => x.CurrentRoom));
            collection.AddGroup(existing);

            var connections = new DisplayablePropertiesGroup(Language.GetLang("LANG_CONNECTIONS"));

            // Article row backed by a command that selects a single article, displayed as number
            // and name.
            var articleDefinition = DisplayablePropertyBuilder.GetCommandAttribute(
                x => x.Article,
                propertyMapper,
                Language.GetLang("LANG_ARTICLE"),
                Language.GetLang("LANG_EXISTING_EQUIPMENT"),
                commandFactory.Create<SelectSingleArticleCommand>(),
                x => x.NumberAndName);

            // The main window and the source article are passed as lambdas, so they are evaluated
            // when the command runs. Before updateRoomFieldAction is assigned, the article lambda
            // yields null.
            var command = new SelectSingleRoomCommand(scope, () => GaltenixClient.Current.MainWindow, builderFactory, propertyMapperFactory, () => updateRoomFieldAction?.SourceArticle, columnBuilderFactory, Item);

            // Room is a custom attribute with its own setter and getter rather than a direct
            // mapper property.
            var roomDefinition = new CustomGetSetAttributeDefinition<ExistingEquipment>(Language.Get("LANG_ROOM"), Language.Get("LANG_ROOM"), "custom_room_attribute")
                                 {
                                     SetValueAction = (equipment, value) =>
                                                      {
                                                          var room = value as Room;
                                                          // Any value that is not a Room, including null,
                                                          // clears the room and resets QuantityId to 0.
                                                          if (room != null) equipment.Room = room;
                                                          else
                                                          {
                                                              equipment.Room = null;
                                                              equipment.QuantityId = 0;
                                                          }
                                                      }
                                 };

            // NOTICE: display member path is changed here to include the function number
            roomDefinition
                .OverrideCommand(command)
                .OverrideControlType(ControlType.ComboBox)
                .OverrideIsReadOnly(Item.Article == null || userPermission.HasNot(Permission.ItemWrite) || isInMultiSelectMode)
                .OverrideDisplayMemberPath("FunctionNumberAndName");

            // Returns the room itself, which the combo box shows through the overridden display
            // member path. A missing equipment or room yields null.
            roomDefinition.GetValueFunc = equipment => equipment?.Room;

            // The action starts with the room field's computed read-only state. That state is true
            // when the item has no article, the user lacks item write permission, or multi-select
            // mode is on.
            updateRoomFieldAction = new UpdateRoomFieldOnArticleChange(articleDefinition, roomDefinition, Item)
                                    {
                                        PropertyShouldNowBeReadOnly = roomDefinition.IsReadOnly
                                    };

            PropertyActions.Add(updateRoomFieldAction);

            // Second action bound to the room field, responding when the room is removed.
            var updateQuantityAction = new UpdateQuantityOnRoomRemoved(roomDefinition, Item);
            PropertyActions.Add(updateQuantityAction);

            connections.AddRow(articleDefinition);
            // Computed specification-status text placed between the article and the room.
            connections.AddRow(GetSpecificationProperty(propertyMapper));
            connections.AddRow(roomDefinition);

            collection.AddGroup(connections);

            return collection;
        }

        /// <summary>
        /// Lets property actions override the base read-only decision for the definitions they
        /// target.
        /// </summary>
        public override bool IsPropertyReadOnly(IDisplayablePropertyDefinition definition)
        {
            // The property actions are initialized later, so they may still be null here
            if (PropertyActions == null) return base.IsPropertyReadOnly(definition);
            // The first action whose target equals the definition decides. Definitions no action
            // targets fall back to the base rule.
            var action = PropertyActions.FirstOrDefault(i => i.TargetDefinition.Equals(definition));
            return action != null ? action.PropertyShouldNowBeReadOnly : base.IsPropertyReadOnly(definition);
        }

        /// <summary>
        /// Builds a read-only, computed row keyed by the specification-status attribute's id. It
        /// depends on that attribute and reuses its label format.
        /// </summary>
        private static FunctionAttributeDefinition<ExistingEquipment, string> GetSpecificationProperty(IItemPropertyMapper<ExistingEquipment> propertyMapper)
        {
            var specificationChangedDef = propertyMapper.SpecificationStatusProperty();

            // Items without an article, or not yet saved (IsNew), show an empty string instead of
            // a status.
            return new FunctionAttributeDefinition<ExistingEquipment, string>(specificationChangedDef.StringId,
                                    ee => ee.Article == null || ee.IsNew
                                                      ? string.Empty
                                                      : GetSpecStatusText(ee, specificationChangedDef),
                                    new[]
                                    {
                                        specificationChangedDef
                                    },
                                    options => options.LabelFormat = specificationChangedDef.LabelFormat);
        }

        private static string GetSpecStatusText(ExistingEquipment ee, AttributeDefinition specificationChangedDef)
        {
            // The stored value is unboxed straight to bool. True selects the "changed" text and
            // false the "not changed" text.
            var changed = (bool)ee.GetValue(specificationChangedDef);
            return changed ? Language.GetLang("LANG_EXISTING_ARTICLE_SPEC_STATUS_CHANGED") : Language.GetLang("LANG_EXISTING_ARTICLE_SPEC_STATUS_NOT_CHANGED");
        }
    }
}
