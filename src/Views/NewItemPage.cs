using Xamarin.Forms;

namespace ElvoVan.Views
{
    /// <summary>
    /// AppShell registers this route; nothing in the app opens it yet.
    /// </summary>
    public class NewItemPage : ContentPage
    {
    }
}
