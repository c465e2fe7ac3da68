namespace MelveRix.ViewModels
{
    // Basic base class for all our view models
    public class ViewModelBase : CommunityToolkit.Mvvm.ComponentModel.ObservableObject
    {
    }
}
