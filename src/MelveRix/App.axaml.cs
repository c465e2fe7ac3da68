/*
 * Starts the desktop app on a login window and watches that window's view model. When IsLoggedIn
 * is raised as changed and reads true, an export window opens over an empty message list. Outside
 * a classic desktop lifetime, no window is created.
 */
using Aspose.Email;
using Avalonia;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Markup.Xaml;
using MelveRix.ViewModels;
using MelveRix.Views;
using System.Collections.Generic;

namespace MelveRix
{
    public partial class App : Application
    {
        public override void Initialize()
        {
            AvaloniaXamlLoader.Load(this);
        }

        public override void OnFrameworkInitializationCompleted()
        {
            if (ApplicationLifetime is IClassicDesktopStyleApplicationLifetime desktop)
            {
                var login = new ServerLoginWindowViewModel();
                // After a successful login the export window opens; no message list screen is part
                // of this code, so it gets an empty list.
                login.PropertyChanged += (sender, e) =>
                {
                    if (e.PropertyName == nameof(ServerLoginWindowViewModel.IsLoggedIn) && login.IsLoggedIn)
                    {
                        new SelectedExportWindow { DataContext = new SelectedExportViewModel(new List<MailMessage>()) }.Show();
                    }
                };
                // The desktop lifetime shows MainWindow once this method returns, so it is set
                // here rather than later.
                desktop.MainWindow = new ServerLoginWindow { DataContext = login };
            }
            base.OnFrameworkInitializationCompleted();
        }
    }
}
