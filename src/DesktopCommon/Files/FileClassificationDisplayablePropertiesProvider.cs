/*
 * Supplies the icon, label, read-only state and property groups that the property display shows
 * for a FileClassification item. The SQL executer and mapper factory are passed on to the base
 * provider, and this class adds only the icon, label and permission logic on top.
 */
#region Using Directives

using Domain;
using Frontend.Controls.WPF.Property;
using Frontend.WPF.Icons;
using Infrastructure.Data;
using Infrastructure.ORM.Property.Mapper;
using Languages;

#endregion

namespace Desktop.Common.Files
{
    public class
        FileClassificationDisplayablePropertiesProvider : DbParametricItemDisplayablePropertiesProvider<
            FileClassification>
    {
        #region Fields

        private readonly IIconHelper iconHelper;
        private readonly IUserPermission user;

        #endregion

        #region Constructors

        public FileClassificationDisplayablePropertiesProvider(ISqlExecuter executer, IIconHelper iconHelper,
                                                               IUserPermission user,
                                                               IItemPropertyMapperFactory itemPropertyMapperFactory)
            : base(executer, itemPropertyMapperFactory)
        {
            this.iconHelper = iconHelper;
            this.user = user;
        }

        #endregion

        #region Properties

        public override object Icon
        {
            get { return iconHelper.GetIcon("ClassificationIcon"); }
        }

        public override string Label
        {
            // The label joins the localized caption, a colon and the item's name; e.g. a caption
            // "Classification" and the name "Drawings" give "Classification: Drawings".
            get { return Language.GetLang("LANG_FILE_CLASSIFICATION") + @": " + Item.Name; }
        }

        public override bool IsReadOnly
        {
            // Read-only state is asked of the item on every read, against the user given at
            // construction, so it always follows the current Item.
            get { return Item.IsReadOnly(user); }
        }

        protected override IDisplayablePropertiesGroupCollection GetDisplayablePropertiesGroupCollection(
            IItemPropertyMapper<FileClassification> propertyMapper)
        {
            // All groups come from the mapper's default set; none are added or removed here.
            return propertyMapper.DefaultDisplayableGroupCollection();
        }

        #endregion
    }
}
