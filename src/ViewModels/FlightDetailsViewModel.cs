/*
 * Loads and shows the details of one trip. Shell navigation writes the Id query parameter, and its
 * setter calls LoadItemId. That method fetches the record from WebService and fills the bindable
 * properties with names, stations, formatted start and end times and the duration. The three
 * commands then navigate to the passenger, station and map pages, each passing an id taken from
 * this state as a query parameter.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using ElvoVan.Models;
using ElvoVan.Views;
using Command = Xamarin.Forms.Command;

namespace ElvoVan.ViewModels
{
    [QueryProperty(nameof(Id), nameof(Id))]
    public class FlightDetailsViewModel : BaseViewModel
    {
        private int id;
        private int lineId;
        private int tripId;
        private string name;
        private  string fromHour;
        private  string toHour;
        private string fromDate;
        private string toDate;
        /// <summary>
        /// These backing fields are public, so code that writes them directly skips SetProperty.
        /// </summary>
        public string driverName;
        public string lineName;
        public string from;
        public string to;
        public TimeSpan? duration;

        public int Id
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
                LoadItemId(value);
            }
        }
        public string Name
        {
            get => name;
            set => SetProperty(ref name, value);
        }
        public string FromHour
        {
            get => fromHour;
            set => SetProperty(ref fromHour, value);
        }
        public string FromDate
        {
            get => fromDate;
            set => SetProperty(ref fromDate, value);
        }
        public string ToHour
        {
            get => toHour;
            set => SetProperty(ref toHour, value);
        }
        public string ToDate
        {
            get => toDate;
            set => SetProperty(ref toDate, value);
        }
        public string DriverName
        {
            get => driverName;
            set => SetProperty(ref driverName, value);
        }
        public string LineName
        {
            get => lineName;
            set => SetProperty(ref lineName, value);
        }
        public string From
        {
            get => from;
            set => SetProperty(ref from, value);
        }
        public string To
        {
            get => to;
            set => SetProperty(ref to, value);
        }
        public int LineId
        {
            get => lineId;
            set => SetProperty(ref lineId, value);
        }
        public int TripId
        {
            get => tripId;
            set => SetProperty(ref tripId, value);
        }
        public TimeSpan? Duration
        {
            get => duration;
            set => SetProperty(ref duration, value);
        }

        /// <summary>
        /// Each read of these command properties builds a new Command. TripId is 0 until a load has
        /// set it, so these two navigate with 0 if they are used before the details arrive.
        /// </summary>
        public ICommand PassengersListCommand => new Command(async () =>
            await Shell.Current.GoToAsync($"{nameof(ItemsPage)}?{nameof(ItemsViewModel.TripsId)}={TripId}"));

        public ICommand StationsCommand => new Command(async () =>
            await Shell.Current.GoToAsync($"{nameof(StationsPage)}?{nameof(StationsViewModel.TripId)}={TripId}"));

        /// <summary>
        /// Unlike the two commands above, this one passes Id, the value the page was opened with,
        /// as the map's TripId parameter.
        /// </summary>
        public ICommand LocationsCommand => new Command(async () =>
            await Shell.Current.GoToAsync($"{nameof(LocationsMap)}?{nameof(LocationsMapViewModel.TripId)}={Id}"));


        public FlightDetailsViewModel()
        {
            Title = "تفاصيل الرحلة ";
        }
        public async void LoadItemId(int id)
        {
            // While a load is running, a second Id is stored in the field but not loaded, so the
            // properties keep showing the first trip.
            if (IsBusy)
                return;
            IsBusy = true;

                try
                {
                    var item = await WebService.GetTripsByFactoryDetailsId(id);
                    Name = item?.data?.tripName;
                    // "hh:mm tt" is a 12-hour clock with the AM/PM designator, so 14:05 becomes
                    // "02:05 PM". In the date format, "/" is the culture's date separator. A null
                    // start or end leaves the string null.
                    FromHour = item?.data?.startDateTime?.ToString("hh:mm tt");
                    ToHour = item?.data?.endtDateTime?.ToString("hh:mm tt");
                    FromDate = item?.data?.startDateTime?.ToString("yyyy/MM/dd");
                    ToDate = item?.data?.endtDateTime?.ToString("yyyy/MM/dd");
                    DriverName = item?.data?.driverName;
                    LineName = item?.data?.lineName;
                    From = item?.data?.from;
                    To = item?.data?.to;
                    // These lines dereference item and data without ?., so a null response throws
                    // here. The catch then leaves LineId, TripId and Duration at their old values,
                    // while the strings above have already been set to null.
                    LineId = item.data.linesId;
                    TripId = item.data.tripsId;

                    if (item.data.startDateTime!=null && item.data.endtDateTime!=null)
                    {
                        // Subtracting two nullable DateTimes gives a TimeSpan?, so a trip from
                        // 08:00 to 09:30 has a duration of 01:30:00. Without both ends, Duration
                        // keeps its previous value.
                        Duration = item.data.endtDateTime-item.data.startDateTime;
                    }

                }
                catch (Exception)
                {
                    return;
                }
                finally
                {
                    IsBusy = false;
                }
            

        }


    }
}
