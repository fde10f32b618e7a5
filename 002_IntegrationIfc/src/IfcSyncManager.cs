using System;
using System.Collections.Generic;
using Domain;
using Infrastructure.Exceptions;
using Infrastructure.ORM;
using Infrastructure.ORM.Persistence;
using Infrastructure.Units;
using Integration.Concepts;
using Integration.Concepts.Model;
using Integration.Concepts.Syncing;

namespace Integration.Ifc
{
    /// <summary>
    /// Moves the values of an attribute configuration between database items and the elements of
    /// the connected IFC model, and saves the database items it changes.
    /// </summary>
    public class IfcSyncManager<TExternalElement, TDbItem> : SyncManagerBase<TExternalElement, TDbItem>
        where TExternalElement : IExternalItem
        where TDbItem : DbParametricItem
    {
        private readonly IDbItemPersister<TDbItem> persister;
        private readonly IUserPermission userPermission;

        public IfcSyncManager(
            ISyncManagerFailureHandler syncManagerFailureHandler,
            IUnitPreferences unitPreferences,
            IDbItemPersister<TDbItem> persister,
            IUserPermission userPermission)
            : base(syncManagerFailureHandler, unitPreferences)
        {
            this.persister = persister;
            this.userPermission = userPermission;
        }

        /// <summary>
        /// Syncs a database item with its model element(s); updateExternalItem tells whether the
        /// model's values are written too.
        /// </summary>
        public bool SyncItemData(TDbItem galtenixItem, IExternalItem externalItem = null, IEnumerable<IExternalItem> externalItems = null,
            bool shouldUpdateGaltenixItem = false, bool updateExternalItem = true)
        {
            return this.SyncItemData(galtenixItem, externalItem, externalItems, shouldUpdateGaltenixItem, updateExternalItem, false, false);
        }

        protected override bool Save(TDbItem item)
        {
            return this.persister.Save(item);
        }

        /// <summary>
        /// An item that tells its own rights and is read-only for the user is refused with the
        /// given message.
        /// </summary>
        protected override void CheckIfItemIsEditable(TDbItem item, FormattableString errorMessageIfNot)
        {
            if (item is IPermissionCheck check && check.IsReadOnly(this.userPermission))
            {
                throw new GaltenixException(errorMessageIfNot.ToString());
            }
        }
    }
}
