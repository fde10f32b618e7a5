/*
 * Links the files the user picks to the currently selected products and saves each file.
 * ExecuteCore reads the product selection and passes it to the base class's LinkFilesToEntities.
 * OnLinkFilesToEntities receives the products and the chosen file metadata. For each file that can
 * be read, it builds a FileData, links that to every product and saves it through a persister
 * fetched for that file, using one shared progress object. One edit notification for the products
 * follows after all files.
 */
using Desktop.Common.Commands;
using Desktop.Common.Commands.StaticRules;
using Domain;
using Domain.Services.Files;
using Frontend.Infrastructure.Notification;
using Infrastructure.Extensions;
using Infrastructure.ORM;
using Infrastructure.ORM.Property.Mapper;
using Languages;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Desktop.Common.Files
{
    public class LinkFilesToProductsCommand : LinkFilesCommandBase<Product>
    {
        private readonly IUserPermission userPermission;
        private readonly IFilePersisterServiceFactory filePersisterFactory;
        private readonly SimpleFileProgress fileProgress;

        public LinkFilesToProductsCommand(Mediator scope,
            IUserPermission userPermission,
            Lazy<IGenericFileService> genericFileService,
            IFilePersisterServiceFactory filePersisterFactory,
            Lazy<IFileClassificationService> classificationService,
            IItemPropertyMapperFactory itemPropertyMapperFactory,
            IDbItemBuilderFactory itemMapperBuilderFactory,
            Lazy<ILegacyDialog> legacyDialog,
            SimpleFileProgress fileProgress)
            : base(scope, genericFileService, classificationService, legacyDialog, itemPropertyMapperFactory, itemMapperBuilderFactory)
        {
            this.userPermission = userPermission;
            this.filePersisterFactory = filePersisterFactory;
            this.fileProgress = fileProgress;

            // The key is assigned after the base constructor and stays settable, so whoever builds
            // the command can change it. Title looks up the localized text each time it is read.
            TitleConstant = "LANG_LINK_TO_FILES";
        }

        public string TitleConstant { get; set; }

        public override string Title => Language.GetLang(TitleConstant);

        protected override bool CanExecuteCore(object parameter)
        {
            return HaveEditableSelection(userPermission);
        }

        protected override void ExecuteCore(object parameter)
        {
            // ToList takes one snapshot of the selection before any linking starts.
            List<Product> products = Scope.For<Product>().Selection.Get().ToList();
            LinkFilesToEntities(products);
        }

        protected override IEnumerable<IStaticPermissionCheck> GetMinimumPermissions()
        {
            // Limited equipment permission is the least access this command demands.
            return new List<IStaticPermissionCheck> { new HasAtLeastLimitedEquipmentPermission(userPermission) };
        }

        protected override void OnLinkFilesToEntities(IEnumerable<Product> products, IEnumerable<FileMeta> selectedFiles)
        {
            // A list lets the products be walked once per file and then handed to the edit event.
            List<Product> actualProducts = products.AsList();

            foreach (FileMeta selectedFileMeta in selectedFiles)
            {
                // Null entries, and files that cannot be read as ProductFile, are skipped without
                // stopping the loop, so the remaining files are still linked.
                if (selectedFileMeta == null)
                {
                    continue;
                }

                ProductFile file = GenericFileService.Value.ReadAs<ProductFile>(selectedFileMeta);

                if (file == null)
                {
                    continue;
                }

                FileData fileData = new FileData(file);

                foreach (Product product in actualProducts)
                {
                    // LinkTo matches by key, so re-linking an already linked product leaves the
                    // list unchanged.
                    fileData.LinkTo(product);
                }

                // Each file is saved on its own, right after it has been linked to all products.
                filePersisterFactory.GetFor(selectedFileMeta, fileData).Save(fileProgress);
            }

            // Fired once for all products after the loop, even when every file was skipped.
            Scope.For<Product>().Edit.After.Fire(actualProducts);
        }
    }
}
