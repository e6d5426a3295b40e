// Stand-in for the Xamarin.CommunityToolkit package, which NuGet does not serve here: only the Popup
// and the ShowPopup that the app calls. Showing a popup hands it to the platform through
// MessagingCenter, as Xamarin.Forms hands its alerts over; the headless host in stubs/HeadlessHost
// takes it from there, and Dismiss tells the host to close it.
using Xamarin.Forms;

[assembly: XmlnsDefinition("http://xamarin.com/schemas/2020/toolkit", "Xamarin.CommunityToolkit.UI.Views")]

namespace Xamarin.CommunityToolkit.UI.Views
{
    public class Popup : ContentView
    {
        public const string ShowMessage = "Xamarin.CommunityToolkit.ShowPopup";
        public const string DismissMessage = "Xamarin.CommunityToolkit.DismissPopup";

        public Size Size { get; set; }

        public bool IsLightDismissEnabled { get; set; } = true;

        public void Dismiss(object result)
        {
            MessagingCenter.Send<Popup>(this, DismissMessage);
        }
    }
}

namespace Xamarin.CommunityToolkit.Extensions
{
    using Xamarin.CommunityToolkit.UI.Views;

    public static class NavigationExtensions
    {
        public static void ShowPopup(this Page page, Popup popup)
        {
            MessagingCenter.Send<Popup>(popup, Popup.ShowMessage);
        }
    }
}
