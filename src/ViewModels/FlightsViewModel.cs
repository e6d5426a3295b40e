/*
 * Lists the trips of one factory and lets the user reorder and date-filter them. A load from
 * WebService fills AllTrips, the full list, and Trips, the observable collection shown on the
 * page. Sorting and filtering always start again from AllTrips and rebuild Trips, numbering Index
 * from 1 and computing each trip's duration. Both lists hold the same Trips objects, so these
 * writes show in both. Selecting a trip opens the details page with its id.
 */
using ElvoVan.Helper;
using ElvoVan.Models;
using ElvoVan.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Command = Xamarin.Forms.Command;

namespace ElvoVan.ViewModels
{
    public class FlightsViewModel : BaseViewModel
    {
        private int factoryId;
        private string text;
        private string description;
        public int orderIndex;
        public DateTime dateFrom;
        public DateTime dateto;
        public ICommand LoadTripsCommand { get; }
        public ICommand DetailsCommand { get; }
        public ObservableCollection<Trips> Trips { get; }
        public List<Trips> AllTrips { get; set; }
        public string Id { get; set; }
        public string Text
        {
            get => text;
            set => SetProperty(ref text, value);
        }

        public int OrderIndex
        {
            get => orderIndex;
            // SortTrips runs on every assignment, even when the value is unchanged. Because it
            // reads AllTrips, it also drops any date filter.
            set
            {
                SetProperty(ref orderIndex, value);
                SortTrips(value);
            }
        }

        public DateTime DateFrom
        {
            get => dateFrom;
            set => SetProperty(ref dateFrom, value);
        }

        private void SortTrips(int index)
        {
            // This ordering is the default for indexes outside 0 to 5, and it keeps the order from
            // the last rebuild. OrderBy reads all keys before yielding, so renumbering Index
            // inside the loop below does not disturb it.
            var sortedlist = AllTrips.OrderBy(x => x.Index);
            switch (index)
            {
                case 0:
                    sortedlist = AllTrips.OrderBy(x => x.tripName);
                    break;
                case 1:
                    sortedlist = AllTrips.OrderBy(x => x.startDateTime);

                    break;
                case 2:
                    sortedlist = AllTrips.OrderBy(x => x.isDone);

                    break;
                case 3:
                    sortedlist = AllTrips.OrderByDescending(x => x.tripName);

                    break;
                case 4:
                    sortedlist = AllTrips.OrderByDescending(x => x.startDateTime);

                    break;
                case 5:
                    sortedlist = AllTrips.OrderByDescending(x => x.isDone);

                    break;
                default:
                    break;
            }
            Trips.Clear();
            int row = 1;
            foreach (var item in sortedlist)
            {
                item.Index = row++;
                if (item.startDateTime != null && item.endtDateTime != null)
                {
                    item.duration = item.endtDateTime - item.startDateTime;

                }
                Trips.Add(item);
            }

        }
        /// <summary>
        /// Both bounds are inclusive and compare calendar dates, so a trip that starts at any time
        /// on the last day is kept. With both dates set to today at construction, only today's
        /// trips match until the user changes them.
        /// </summary>
        private void FilterWithDate()
        {
            // A trip with no startDateTime compares as false against both bounds and is dropped.
            // The result follows AllTrips order, so an earlier sort is lost.
            var filteredlist = AllTrips.Where(x => x.startDateTime?.Date >= dateFrom.Date).Where(x => x.startDateTime?.Date <= dateto.Date);
            Trips.Clear();
            int row = 1;
            foreach (var item in filteredlist)
            {
                item.Index = row++;
                if (item.startDateTime != null && item.endtDateTime != null)
                {
                    item.duration = item.endtDateTime - item.startDateTime;

                }
                Trips.Add(item);
            }

        }
        public DateTime Dateto
        {
            get => dateto;
            set => SetProperty(ref dateto, value);
        }
        public ICommand FilterCommand { get; }
        public string Description
        {
            get => description;
            set => SetProperty(ref description, value);
        }
        public int FactoryId
        {
            get => factoryId;
            set
            {
                factoryId = value;
            }
        }

        public FlightsViewModel()
        {
            Title = "رحلات الشركة";
            Trips = new ObservableCollection<Trips>();
            AllTrips = new List<Trips>();
            DateFrom = DateTime.Now;
            Dateto = DateTime.Now;
            // The load uses Constants.FactoryIdM, not the FactoryId property.
            LoadTripsCommand = new Command(async () => await ExecuteLoadItemsCommand(Constants.FactoryIdM));
            DetailsCommand = new Command<Trips>(FlightDetailsCommandExcute);
            FilterCommand = new Command(FilterWithDate);
            // The first load is not awaited. It starts on the UI thread, so its continuation and
            // that of a load overlapping it change Trips there one after the other.
            LoadTripsCommand.Execute(null);
        }

        private async void FlightDetailsCommandExcute(Trips item)
        {
            // The trip's id becomes the Id query parameter, which the FlightDetailsViewModel
            // setter then loads.
            await Shell.Current.GoToAsync($"{nameof(FlightDetailsPage)}?{nameof(FlightDetailsViewModel.Id)}={item.id}");
        }

        public ICommand ShowPopUpCommand => new Command(
            () =>
            {
                // The popup receives this view model instance itself.
                Shell.Current.ShowPopup(new FilterPopUp(this));
            }
            );

        private async Task ExecuteLoadItemsCommand(int factoryId)
        {
            IsBusy = true;

            try
            {
                var response = await WebService.GetTripsByFactoryId(factoryId);

                // Trips is cleared before the loop. If response or its data is null, the foreach
                // throws and the catch returns. The page then shows an empty list, while AllTrips,
                // assigned only after the loop, keeps its previous contents.
                Trips.Clear();
                int row = 1;
                foreach (var item in response?.data)
                {
                    item.Index = row++;
                    if (item.startDateTime != null && item.endtDateTime != null)
                    {
                        item.duration = item.endtDateTime - item.startDateTime;

                    }
                    Trips.Add(item);
                }
                AllTrips = response?.data;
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
