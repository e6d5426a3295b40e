/*
 * Sets up the app's Shell: it registers page types under route names for later GoToAsync calls,
 * and handles two menu clicks, one that blanks the stored sign-in values before returning to the
 * login route and one that opens flights.
 */
namespace ElvoVan
{
    using Xamarin.Essentials;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppShell: Shell
    {
        public AppShell()
        {
            InitializeComponent();

            // Callers must use these exact strings as route names; a misspelled name will not
            // match any registered route.
            Routing.RegisterRoute("BussStopsPage", typeof(Views.BussStopsPage));
            Routing.RegisterRoute("FlightsPage", typeof(Views.FlightsPage));
            Routing.RegisterRoute("FlightDetailsPage", typeof(Views.FlightDetailsPage));
            Routing.RegisterRoute("StationsPage", typeof(Views.StationsPage));
            Routing.RegisterRoute("LocationsMap", typeof(Views.LocationsMap));
            Routing.RegisterRoute("LinesPage", typeof(Views.LinesPage));
            Routing.RegisterRoute("ItemDetailPage", typeof(Views.ItemDetailPage));
            Routing.RegisterRoute("ItemsPage", typeof(Views.ItemsPage));
            Routing.RegisterRoute("NewItemPage", typeof(Views.NewItemPage));
        }

        async void OnMenuItemClicked(object sender, System.EventArgs e)
        {
            
            // These keys stay in Properties with null values rather than being removed.
            Application.Current.Properties["UserIdM"] = null;
            Application.Current.Properties["EmailM"] = null;
            Application.Current.Properties["PasswordM"] = null;
            Application.Current.Properties["RemeberMeM"] = null;

            // The "//" prefix makes this an absolute route, so Shell replaces the current
            // navigation stack instead of pushing onto it.
            await Shell.Current.GoToAsync("//LoginPage");
        }

        async void OnMenuItemFlightsClicked(object sender, System.EventArgs e)
        {

            await Shell.Current.GoToAsync("//FlightsPage");
        }
    }
}
