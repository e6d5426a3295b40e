/*
 * Copies one DataStore item into bindable properties. Shell navigation writes the ItemId query
 * parameter, and its setter starts LoadItemId, which fills Id, Text and Description.
 */
using ElvoVan.Models;
using System;
using Xamarin.Forms;

namespace ElvoVan.ViewModels
{
    [QueryProperty(nameof(ItemId), nameof(ItemId))]
    public class ItemDetailViewModel : BaseViewModel
    {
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

        private string itemId;
        private string text;
        private string description;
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

        /// <summary>
        /// The setter does not await this call. Failures are swallowed, leaving the properties as
        /// they were, and overlapping calls can finish in any order.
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
