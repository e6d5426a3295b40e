using Xamarin.Forms;

namespace ElvoVan.Views
{
    /// <summary>
    /// Shown while the app checks a stored sign-in.
    /// </summary>
    public class Main : ContentPage
    {
        public Main()
        {
            Content = new ActivityIndicator { IsRunning = true };
        }
    }
}
