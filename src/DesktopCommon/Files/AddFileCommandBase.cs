using System;
using Desktop.Common.Commands;
using Domain.Services.Files;
using Frontend.Infrastructure.Notification;
using OpenFileDialog = Microsoft.Win32.OpenFileDialog;

namespace Desktop.Common.Files
{
    /// <summary>
    /// A file command that first asks the user for the files on disk to add.
    /// </summary>
    public abstract class AddFileCommandBase : FileCommandBase
    {
        private readonly FileSelectionMode selectionMode;

        protected AddFileCommandBase(Mediator scope, Lazy<IGenericFileService> genericFileService, Lazy<IFileService> fileService, FileSelectionMode selectionMode)
            : base(scope, genericFileService)
        {
            FileService = fileService;
            this.selectionMode = selectionMode;
        }

        public Lazy<IFileService> FileService { get; }

        /// <summary>
        /// The files the user picked; none when the dialog was cancelled.
        /// </summary>
        protected FileAddData OpenDialog(string title)
        {
            var openFileDialog = new OpenFileDialog
                                 {
                                     Multiselect = selectionMode == FileSelectionMode.Multiple,
                                     ValidateNames = true,
                                     Title = title ?? string.Empty
                                 };
            var result = openFileDialog.ShowDialog();
            if (!result.HasValue || result.Value == false)
            {
                return new FileAddData();
            }

            return new FileAddData(openFileDialog.FileNames);
        }
    }
}
