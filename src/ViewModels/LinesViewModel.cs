using ElvoVan.Models;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ElvoVan.ViewModels
{
    /// <summary>
    /// Shell assigns FactoryId from the query string, and its setter starts the load. It is kept as
    /// text, so the empty value of a home page that has not loaded opens an empty list rather than
    /// failing the navigation.
    /// </summary>
    [QueryProperty(nameof(FactoryId), nameof(FactoryId))]
    public class LinesViewModel : BaseViewModel
    {
        private string factoryId;

        public ObservableCollection<Lines> Lines { get; }
        public Command LoadLinesCommand { get; }

        public string FactoryId
        {
            get => factoryId;
            set
            {
                factoryId = value;
                LoadLinesCommand.Execute(null);
            }
        }

        public LinesViewModel()
        {
            Title = "خطوط الشركة";
            Lines = new ObservableCollection<Lines>();
            LoadLinesCommand = new Command(async () => await ExecuteLoadLinesCommand());
        }

        async Task ExecuteLoadLinesCommand()
        {
            IsBusy = true;
            try
            {
                var result = await WebService.GetLinesByFactoryId(FactoryId);

                Lines.Clear();
                int row = 1;
                foreach (var line in result?.data)
                {
                    line.Index = row++;
                    Lines.Add(line);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
