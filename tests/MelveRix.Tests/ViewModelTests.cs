/*
 * Tests the MelveRix view models directly, without windows. It covers the server login's default
 * server, its busy and logged-in state, and the folder-name check of the selected-export view
 * model.
 */
using Aspose.Email;
using MelveRix.ViewModels;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xunit;

namespace MelveRix.Tests
{
    public class ViewModelTests
    {
        [Fact]
        public void ServerLoginStartsWithTheFirstServerSelected()
        {
            var viewModel = new ServerLoginWindowViewModel();
            // A new view model must start on this server without any user choice.
            Assert.Equal("outlook.office365.com", viewModel.SelectedServer);
        }

        [Fact]
        public async Task LoginSignsAMailboxInAndRefusesAnEmptyOne()
        {
            var viewModel = new ServerLoginWindowViewModel { TargetMailbox = "alice@example.com" };
            var busy = new List<bool>();
            viewModel.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(ServerLoginWindowViewModel.IsBusy)) busy.Add(viewModel.IsBusy);
            };
            await viewModel.LoginCommand.ExecuteAsync(null);
            Assert.True(viewModel.IsLoggedIn);
            // IsBusy must be raised exactly twice: true as the sign-in starts and false when it
            // ends.
            Assert.Equal(new[] { true, false }, busy);

            // An empty mailbox is refused, and IsBusy still returns to false.
            var empty = new ServerLoginWindowViewModel { TargetMailbox = "" };
            await empty.LoginCommand.ExecuteAsync(null);
            Assert.False(empty.IsLoggedIn);
            Assert.False(empty.IsBusy);
        }

        [Fact]
        public void ContainsInvalidFolderCharactersCountsBracketsAndPathCharacters()
        {
            var viewModel = new SelectedExportViewModel(new List<MailMessage>());
            // Brackets count as invalid, as well as path separators such as '/'.
            Assert.True(viewModel.ContainsInvalidFolderCharacters("Q1[a]"));
            Assert.True(viewModel.ContainsInvalidFolderCharacters("a/b"));
            Assert.False(viewModel.ContainsInvalidFolderCharacters("Inbox"));
        }
    }
}
