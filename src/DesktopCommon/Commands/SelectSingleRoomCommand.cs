using System;
using System.Collections.Generic;
using System.Windows;
using Domain;
using Frontend.Controls.WPF.GridListView.Builders;
using Frontend.Infrastructure.Notification;
using Frontend.WPF.Property;
using Infrastructure.Data;
using Infrastructure.ORM;
using Infrastructure.ORM.Property.Mapper;
using Languages;
using Torvoza.Galtenix.View;

namespace Desktop.Common.Commands
{
    /// <summary>
    /// Picks the room of an existing equipment item for its property row (the command's
    /// parameter) among the rooms holding the article the item is reused as; without an article
    /// there is nothing to pick from.
    /// </summary>
    public class SelectSingleRoomCommand : DesktopCommand
    {
        private readonly IDbItemBuilderFactory builderFactory;
        private readonly Func<Article> sourceArticle;

        public SelectSingleRoomCommand(Mediator scope, Func<Window> owner, IDbItemBuilderFactory builderFactory, IItemPropertyMapperFactory propertyMapperFactory,
            Func<Article> sourceArticle, IColumnBuilderFactory columnBuilderFactory, ExistingEquipment item) : base(scope)
        {
            this.builderFactory = builderFactory;
            this.sourceArticle = sourceArticle;
        }

        public override string Title => Language.GetLang("LANG_ROOM");

        protected override bool CanExecuteCore(object parameter) => parameter is IProperty && sourceArticle() != null;

        protected override void ExecuteCore(object parameter)
        {
            var rooms = builderFactory.Get<Room>()
                .Filter(new DbFilter("id IN (SELECT room_id FROM occurrence WHERE article_id = :article_id)", new ParamDictionary { { "article_id", sourceArticle().Id } }))
                .Get();
            var room = SelectorDialog.Show(Title, rooms, nameof(Room.FunctionNumberAndName));
            if (room != null)
                ((IProperty) parameter).Value = room;
        }

        protected override IEnumerable<IStaticPermissionCheck> GetMinimumPermissions() => EmptyPermissionChecks;
    }
}
