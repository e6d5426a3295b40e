/*
 * Covers the lines list, the trips list with its durations, its sort picker and date filter, and
 * the trip details page. Each test signs in first, and OpenTrips waits for four runs numbered 1 to
 * 4, so the checks read a settled list. Order and numbering are checked apart: Ids gives the
 * server ids in list order, and Rows gives the shown row numbers. The row numbers must stay
 * consecutive from 1 after every reorder or filter.
 */
using System;
using System.Linq;
using ElvoVan.ViewModels;
using ElvoVan.Views;
using Xunit;

namespace ElvoVan.Tests
{
    public class TripsTests : AppTest
    {
        [Fact]
        public void Lines_ShowTheFactorysOwnLinesNumbered_AndPullLoadsAgain()
        {
            StartSignedIn();
            // Opened before the home page has its factory, the page opens with no lines.
            var home = ViewModel<AboutViewModel>();
            Phone.Invoke(() => home.Id = null);
            Phone.Tap("الخطوط لخاصة بالشركة");
            WaitForPage<LinesPage>();
            var lines = ViewModel<LinesViewModel>();
            WaitFor(() => !lines.IsBusy && lines.Lines.Count == 0);

            Phone.Go("..");
            Phone.Invoke(() => home.Id = 1);
            Phone.Tap("الخطوط لخاصة بالشركة");
            // Waiting for a view model other than the first makes sure the newly opened page is
            // the one checked.
            WaitFor(() => Phone.CurrentPage is LinesPage && ViewModel<LinesViewModel>() != lines);
            lines = ViewModel<LinesViewModel>();
            string[] Shown() => Phone.Invoke(() => lines.Lines.Select(line => $"{line.Index} {line.LineName} {line.Name} {line.From} {line.To}").ToArray());
            // Only two lines, numbered from 1, since the server's lines route keeps those of the
            // given factory.
            var expected = new[] { "1 خط 1 الخط الشرقي مدينة نصر العاشر من رمضان", "2 خط 2 الخط الغربي المهندسين العاشر من رمضان" };
            WaitFor(() => Shown().SequenceEqual(expected));
            Assert.Contains("الخط الغربي", Phone.Screen());

            // Emptying the list first means the lines seen after Pull come from a new load.
            Phone.Invoke(() => lines.Lines.Clear());
            Phone.Pull();
            WaitFor(() => Shown().SequenceEqual(expected) && !lines.IsBusy);
        }

        [Fact]
        public void TripsList_ShowsTheFactorysRunsNumbered_WithTheirDurations()
        {
            StartSignedIn();
            var trips = OpenTrips();
            // A load done before the page binds is sorted by the picker's first index, so the
            // runs are read here in id order; the sort test checks each order.
            Assert.Equal(new[] { 1, 2, 3, 4 }, Ids(trips).OrderBy(id => id));
            // Durations are read in id order too. Run 1 lasts 70 minutes, from 07:00 to 08:10 as
            // the details test shows, and run 3 has none.
            Assert.Equal(new TimeSpan?[] { TimeSpan.FromMinutes(70), TimeSpan.FromMinutes(75), null, TimeSpan.FromMinutes(50) },
                Phone.Invoke(() => trips.Trips.OrderBy(trip => trip.id).Select(trip => trip.duration).ToArray()));
            // 70 minutes in TimeSpan's default hh:mm:ss format.
            Assert.Contains("المدة: 01:10:00", Phone.Screen());
        }

        [Fact]
        public void Sort_EachOrderReordersAndRenumbers()
        {
            StartSignedIn();
            var trips = OpenTrips();
            // Indexed by picker index: name, start and done, then the same three descending.
            var orders = new[]
            {
                new[] { 1, 3, 2, 4 }, // name
                new[] { 1, 2, 3, 4 }, // start
                new[] { 3, 1, 2, 4 }, // done
                new[] { 2, 4, 1, 3 }, // name, descending
                new[] { 4, 3, 2, 1 }, // start, descending
                new[] { 1, 2, 4, 3 }, // done, descending
            };
            // Index 0 comes last, after another index, so every pick moves the picker to a new
            // index.
            foreach (var order in new[] { 1, 2, 3, 4, 5, 0 })
            {
                Phone.Pick(order);
                Assert.Equal(orders[order], Ids(trips));
                // Rows are renumbered 1 to 4 after each sort, whatever the order of the ids.
                Assert.Equal(new[] { 1, 2, 3, 4 }, Rows(trips));
            }
        }

        [Fact]
        public void DateFilter_KeepsTheRunsBetweenBothDatesIncluded_AndCloses()
        {
            StartSignedIn();
            var trips = OpenTrips();
            Phone.Tap("فلترة بالتاريخ");
            Assert.IsType<FilterPopUp>(Phone.Invoke(() => Phone.Front));

            // The first and second date pickers are set from 1 August to 3 August. Run 4 drops out
            // and the rows renumber from 1 to 3.
            Phone.SetDate(1, new DateTime(2026, 8, 1));
            Phone.SetDate(2, new DateTime(2026, 8, 3));
            Phone.Tap("فلترة");
            Assert.Equal(new[] { 1, 2, 3 }, Ids(trips));
            Assert.Equal(new[] { 1, 2, 3 }, Rows(trips));

            Phone.Tap("اغلاق");
            Assert.IsType<FlightsPage>(Phone.Invoke(() => Phone.Front));
        }

        [Fact]
        public void TripDetails_ShowTheTappedRun()
        {
            StartSignedIn();
            OpenTrips();
            var details = OpenDetails("رحلة الصباح");
            DateTime start = new DateTime(2026, 8, 1, 7, 0, 0), end = new DateTime(2026, 8, 1, 8, 10, 0);
            // The expected strings use the same format strings as the page, so they match in the
            // current culture.
            Assert.Equal(
                ("رحلة الصباح", start.ToString("hh:mm tt"), end.ToString("hh:mm tt"), start.ToString("yyyy/MM/dd"), end.ToString("yyyy/MM/dd")),
                (details.Name, details.FromHour, details.ToHour, details.FromDate, details.ToDate));
            Assert.Equal(("محمود علي", "خط 1", "مدينة نصر", "المصنع", (TimeSpan?)TimeSpan.FromMinutes(70)),
                (details.DriverName, details.LineName, details.From, details.To, details.Duration));
        }
    }
}
