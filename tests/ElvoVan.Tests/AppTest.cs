using System;
using System.IO;
using System.Linq;
using System.Threading;
using ElvoVan.Helper;
using ElvoVan.ViewModels;
using ElvoVan.Views;
using HeadlessHost;
using Microsoft.Extensions.Hosting;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ElvoVan.Tests
{
    /// <summary>
    /// Runs the app on the headless phone against the server stand-in, both started once for all
    /// tests; each test starts the app with no stored sign-in.
    /// </summary>
    public abstract class AppTest
    {
        protected const string Email = "ahmed@nile-textile.example";
        protected const string Password = "nile2026";
        /// <summary>
        /// The process id keeps two test runs on one machine from sharing the stored sign-in file.
        /// </summary>
        protected static readonly string PropertiesFile = Path.Combine(Path.GetTempPath(), $"elvovan-tests-{Environment.ProcessId}.json");
        protected static readonly Phone Phone;

        static AppTest()
        {
            // Port 0 lets the system pick a free loopback port; after Start, Urls holds the
            // address actually bound, which is the one the app is pointed at.
            var server = ServerApp.Build(new[] { "--urls", "http://127.0.0.1:0" });
            server.Start();
            Constants.BaseAddress = server.Urls.First();
            Phone = new Phone(PropertiesFile);
        }

        protected AppTest()
        {
            // File.Delete does nothing when the file is missing, so the first test starts the same
            // way as later ones.
            File.Delete(PropertiesFile);
        }

        protected static void Start() => Phone.Start(() => new App());

        protected static void Restart()
        {
            // The properties file is not deleted here, so anything the last run stored, such as a
            // remembered sign-in, is read again.
            Phone.Stop();
            Start();
        }

        protected static void WaitFor(Func<bool> condition) =>
            Assert.True(Phone.WaitUntil(condition), string.Join("\n", Phone.Screen()));

        protected static void WaitForPage<TPage>() => WaitFor(() => Phone.CurrentPage is TPage);

        protected static void WaitForText(string text) => WaitFor(() => Phone.Screen().Contains(text));

        protected static TViewModel ViewModel<TViewModel>() => Phone.Invoke(() => (TViewModel)Phone.CurrentPage.BindingContext);

        /// <summary>
        /// Tests take Phone.Output.Count as a mark before acting and look only at lines written
        /// after it, so output from earlier tests or steps can't match.
        /// </summary>
        protected static string[] OutputSince(int mark) => Phone.Output.Skip(mark).ToArray();

        protected static void SignIn(string email, string password, bool remember = false)
        {
            WaitForPage<LoginPage>();
            Phone.Fill("البريد الالكتروني", email);
            Phone.Fill("الرقم السري", password);
            if (remember)
                Phone.Check();
            Phone.Tap("تسجيل الدخول");
        }

        protected static void StartSignedIn()
        {
            Start();
            SignIn(Email, Password);
            WaitForText("مصنع النيل للنسيج");
        }

        protected static int[] Ids(FlightsViewModel trips) => Phone.Invoke(() => trips.Trips.Select(trip => trip.id).ToArray());

        protected static int[] Rows(FlightsViewModel trips) => Phone.Invoke(() => trips.Trips.Select(trip => trip.Index).ToArray());

        /// <summary>Opens the trips list from the home page, once both of its overlapping loads are done.</summary>
        protected static FlightsViewModel OpenTrips()
        {
            Phone.Tap("قائمةالرحلات الخاصة بالشركة");
            WaitForPage<FlightsPage>();
            var trips = ViewModel<FlightsViewModel>();
            // The first pass waits at once. The second sleeps 300 ms and waits again, so a load
            // that finishes after the first pass must still leave four rows numbered 1 to 4.
            for (int settled = 0; settled < 2; settled++)
            {
                Thread.Sleep(settled * 300);
                WaitFor(() => !trips.IsBusy && Rows(trips).SequenceEqual(new[] { 1, 2, 3, 4 }));
            }
            return trips;
        }

        /// <summary>Opens the details of the trip run in the Nth row with this name.</summary>
        protected static FlightDetailsViewModel OpenDetails(string tripName, int nth = 1)
        {
            Phone.Tap(tripName, nth);
            WaitForPage<FlightDetailsPage>();
            var details = ViewModel<FlightDetailsViewModel>();
            // A non-null DriverName is taken as the sign that the details have loaded.
            WaitFor(() => details.DriverName != null);
            return details;
        }
    }
}
