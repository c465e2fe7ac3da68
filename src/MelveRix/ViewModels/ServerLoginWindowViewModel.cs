/*
 * Lets the user pick one of four hard-coded server hosts and a target mailbox, then signs in
 * through MailboxSignIn, exposing busy and logged-in flags to the view.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using SignInService;
using System.Threading.Tasks;

namespace MelveRix.ViewModels
{
    public partial class ServerLoginWindowViewModel : ViewModelBase
    {
        public ObservableCollection<string> Servers { get; } = new()
        {
            "outlook.office365.com",
            "outlook.office365.de",
            "outlook.office365.us",
            "partner.outlook.cn"
        };


        [ObservableProperty] private string selectedServer;
        [ObservableProperty] private bool isBusy;
        /// <summary>
        /// Set only from the sign-in result in Login.
        /// </summary>
        [ObservableProperty] private bool isLoggedIn;
        [ObservableProperty] private string targetMailbox;

        /// <summary>
        /// The toolkit generates a LoginCommand from this method for the view to bind.
        /// </summary>
        [RelayCommand]
        private async Task Login()
        {
            IsBusy = true;
            // The sign-in refuses an empty mailbox, which leaves IsLoggedIn false.
            IsLoggedIn = await MailboxSignIn.SignInAsync(SelectedServer, TargetMailbox);
            IsBusy = false;
        }

        public ServerLoginWindowViewModel()
        {
            // With the four fixed entries this always selects outlook.office365.com.
            SelectedServer = Servers.Count > 0 ? Servers[0] : null;
        }
    }
}
