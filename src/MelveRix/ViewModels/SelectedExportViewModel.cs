/*
 * Collects export choices for a given list of mail messages: archive name, destination mailbox
 * type and a destination folder picked through a folder dialog. It also checks a name against
 * characters refused in folder names.
 */
using Avalonia.Controls;
using Aspose.Email;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using MelveRix.Helpers.Enums;
using System;
using System.Collections.Generic;



namespace MelveRix.ViewModels
{
    public partial class SelectedExportViewModel : ViewModelBase
    {
        [ObservableProperty]
        public string archiveName;

        private DestinationMailboxType _selectedDestinationMailboxType;
        public DestinationMailboxType SelectedDestinationMailboxType
        {
            get => _selectedDestinationMailboxType;
            // SetProperty updates the field and raises change notification only when the value
            // differs.
            set => SetProperty(ref _selectedDestinationMailboxType, value);
        }

        [ObservableProperty]
        public string destinationPath;

        public List<MailMessage> Messages = new List<MailMessage>();

        public SelectedExportViewModel(List<MailMessage> messages)
        {
            // Replaces the initializer's empty list with the caller's list; a null argument leaves
            // Messages null.
            Messages = messages;
        }


        [RelayCommand]
        public async void DestinationPathFolder()
        {
            var folderDialog = new OpenFolderDialog();
            // The dialog is shown with a new Window as its owner; a null or empty result keeps the
            // previous DestinationPath.
            var result = await folderDialog.ShowAsync(new Avalonia.Controls.Window());
            if (!string.IsNullOrEmpty(result))
            {
                DestinationPath = result;
            }
        }
        public bool ContainsInvalidFolderCharacters(string name)
        {
            char[] invalidChars = { '\\', '/', ':', '*', '?', '"', '<', '>', '|', '[', ']' };
            // For example, "a:b" gives index 1, so true; a null name throws.
            return name.IndexOfAny(invalidChars) >= 0;
        }
    }
}
