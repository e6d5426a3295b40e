/*
 * Covers the pages opened from a trip run's details page, namely its passengers, stations and
 * route map, then the bus-stops route, an item's details and a new item. Each test signs in and,
 * where needed, opens the trips list and taps a run by name, with nth picking among rows that
 * share that name. The checks wait for the page's view model to be idle and to hold the expected
 * names, pins or text, so background loads are awaited rather than timed.
 */
using System;
using System.Linq;
using ElvoVan.ViewModels;
using ElvoVan.Views;
using Xunit;

namespace ElvoVan.Tests
{
    public class TripPagesTests : AppTest
    {
        [Fact]
        public void Passengers_ShowTheTripsPassengersEveryTime_AndPullLoadsAgain()
        {
            StartSignedIn();
            OpenTrips();
            OpenDetails("رحلة الصباح");
            var expected = new[] { "أحمد سمير", "منى خالد", "كريم عادل" };
            ItemsViewModel passengers = null;
            // Loaded reads the variable passengers itself, so after each reassignment it checks
            // the page opened last.
            bool Loaded() => !passengers.IsBusy && passengers.Items.Select(passenger => passenger.Name).SequenceEqual(expected);
            // The passengers page is opened twice, going back in between, to check that a second
            // visit loads again.
            for (int time = 0; time < 2; time++)
            {
                Phone.Tap("التفاصيل");
                WaitForPage<ItemsPage>();
                passengers = ViewModel<ItemsViewModel>();
                WaitFor(Loaded);
                if (time == 0)
                {
                    Phone.Go("..");
                    WaitForPage<FlightDetailsPage>();
                }
            }

            // Each reload path is checked on an emptied list: a pull first, then a direct call to
            // OnAppearing.
            Phone.Invoke(() => passengers.Items.Clear());
            Phone.Pull();
            WaitFor(Loaded);
            Phone.Invoke(() => passengers.Items.Clear());
            Phone.Invoke(passengers.OnAppearing);
            WaitFor(Loaded);

            // Set as Shell sets it, on the UI thread, TripsId loads the list there too.
            bool offUiThread = false;
            // The |= keeps the flag true once any change is raised while a call to the UI thread
            // is still needed.
            passengers.Items.CollectionChanged += (sender, e) => offUiThread |= Phone.IsInvokeRequired;
            // Setting TripsId to the value it already holds must still load the list.
            Phone.Invoke(() => { passengers.Items.Clear(); passengers.TripsId = passengers.TripsId; });
            WaitFor(Loaded);
            Assert.False(offUiThread);
        }

        [Fact]
        public void Stations_ShowTheTripsStationsByName()
        {
            StartSignedIn();
            OpenTrips();
            OpenDetails("رحلة المساء");
            // The second button with this text opens the stations.
            Phone.Tap("التفاصيل", 2);
            WaitForPage<StationsPage>();
            var stations = ViewModel<StationsViewModel>();
            WaitFor(() => !stations.IsBusy && stations.Items.Select(station => station.Name).SequenceEqual(new[] { "العاشر من رمضان", "الدقي", "المهندسين" }));
        }

        [Fact]
        public void RouteMap_PinsEachRecordedLocationInOrder_AndShowsNoMapWithoutLocations()
        {
            StartSignedIn();
            OpenTrips();
            OpenDetails("رحلة الصباح");
            Phone.Tap("خط السير");
            WaitForPage<LocationsMap>();
            // The screen shows a map as one line that gives its pin count.
            WaitFor(() => Phone.Screen().Contains("[map] 3 pins"));
            var route = ViewModel<LocationsMapViewModel>();
            Assert.Equal(new[] { (30.0561, 31.3301), (30.0074, 31.4913), (30.2935, 31.7417) },
                route.map.Pins.Select(pin => (pin.Position.Latitude, pin.Position.Longitude)));
            // Both sides use the current culture's format, so the check holds in any culture; pin
            // 1 is the second recorded location.
            Assert.Equal(new DateTime(2026, 8, 1, 7, 35, 0).ToString("hh:mm tt"), route.map.Pins[1].Label);
            Assert.Single(Phone.Screen(), line => line.StartsWith("[map]"));

            // Two levels up is the trips list, where the second run with this name must show no
            // map.
            Phone.Go("../..");
            WaitForPage<FlightsPage>();
            OpenDetails("رحلة الصباح", 2);
            Phone.Tap("خط السير");
            WaitForPage<LocationsMap>();
            var noRoute = ViewModel<LocationsMapViewModel>();
            // Waiting for this TripId and for idle first keeps the no-map check from passing
            // before the load has run.
            WaitFor(() => noRoute.TripId == 3 && !noRoute.IsBusy);
            Assert.DoesNotContain(Phone.Screen(), line => line.StartsWith("[map]"));
        }

        [Fact]
        public void RemainingRoutes_Open()
        {
            StartSignedIn();
            // The home page's command is run directly on the UI thread instead of through a tap.
            Phone.Invoke(() => ViewModel<AboutViewModel>().BussStopsCommand.Execute(null));
            WaitForPage<BussStopsPage>();
            var stops = ViewModel<BussStopsViewModel>();
            WaitFor(() => stops.Text == "وسط المدينة");
            Assert.Contains("ميدان طلعت حرب", Phone.Screen());

            // The route carries ItemId=1 as a query parameter.
            Phone.Go("ItemDetailPage?ItemId=1");
            WaitForPage<ItemDetailPage>();
            var item = ViewModel<ItemDetailViewModel>();
            WaitFor(() => item.Text == "المهندسين");

            Phone.Go("NewItemPage");
            WaitForPage<NewItemPage>();
        }
    }
}
