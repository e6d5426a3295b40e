/*
 * Shows one DataStore item chosen by Shell navigation. The ItemId query parameter is written to
 * ItemId, whose setter starts LoadItemId, and the loaded id, text and description become bindable
 * properties. Text and Description go through SetProperty, while Id is a plain auto-property.
 */
using ElvoVan.Models;
using System;
using System.Security.Cryptography;
using Xamarin.Forms;

namespace ElvoVan.ViewModels
{
    [QueryProperty(nameof(ItemId), nameof(ItemId))]
    public class BussStopsViewModel : BaseViewModel
    {
        private string itemId;
        private string text;
        private string description;
        public string Id { get; set; }
        public string Text
        {
            get => text;
            set => SetProperty(ref text, value);
        }

        public string Description
        {
            get => description;
            set => SetProperty(ref description, value);
        }

        public string ItemId
        {
            get
            {
                return itemId;
            }
            set
            {
                itemId = value;
                LoadItemId(value);
            }
        }

        public BussStopsViewModel()
        {
            Title = "أماكن الأتوبيسات";
        }

        /// <summary>
        /// This is async void, so the ItemId setter returns before the item arrives. Any exception
        /// from the lookup or from reading the item is swallowed, and the earlier values stay.
        /// </summary>
        public async void LoadItemId(string itemId)
        {
            try
            {
                var item = await DataStore.GetItemAsync(itemId);
                Id = item.Id;
                Text = item.Text;
                Description = item.Description;

            }
            catch (Exception)
            {
                
            }
        }
    }
}
