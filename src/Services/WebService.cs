/*
 * Sends HTTP requests to paths under Constants.BaseAddress through one shared client and turns
 * each JSON reply into the model types. Login posts the credentials and, on a user reply, stores
 * its id and factory in Constants, which GetFactoryByUserId then reads; the other GET calls take
 * their ids as arguments. A non-success status yields null rather than an exception, so callers
 * must allow for null.
 */
using ElvoVan.Helper;
using ElvoVan.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace ElvoVan.Services
{
    /// <summary>
    /// Calls the web server at Constants.BaseAddress. A refused request gives null.
    /// </summary>
    public class WebService : IWebService
    {
        static readonly HttpClient client = new HttpClient();

        static Uri Address(string path) => new Uri(new Uri(Constants.BaseAddress), path);

        static async Task<T> Read<T>(HttpResponseMessage response) where T : class
        {
            if (!response.IsSuccessStatusCode)
                return null;
            return JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync());
        }

        static async Task<T> Get<T>(string path) where T : class
        {
            return await Read<T>(await client.GetAsync(Address(path)));
        }

        public async Task<bool> Login(string email, string password)
        {
            var body = new StringContent(JsonConvert.SerializeObject(new { email, password }), Encoding.UTF8, "application/json");
            var user = await Read<Response<Users>>(await client.PostAsync(Address("api/users/login"), body));
            // user?.data covers both a refused request, where Read gives null, and a reply with no
            // data.
            if (user?.data == null)
                return false;
            Constants.UserIdM = user.data.id;
            Constants.FactoryIdM = user.data.factoryId;
            return true;
        }

        /// <summary>
        /// Needs Login first, because Uri.EscapeDataString throws on a null UserIdM.
        /// </summary>
        public Task<Response<Factories>> GetFactoryByUserId() =>
            Get<Response<Factories>>($"api/factories/by-user/{Uri.EscapeDataString(Constants.UserIdM)}");

        /// <summary>
        /// Escaping keeps text such as spaces or slashes within one path segment.
        /// </summary>
        public Task<Response<List<Lines>>> GetLinesByFactoryId(string factoryId) =>
            Get<Response<List<Lines>>>($"api/lines/by-factory/{Uri.EscapeDataString(factoryId)}");

        public Task<Response<List<Trips>>> GetTripsByFactoryId(int factoryId) =>
            Get<Response<List<Trips>>>($"api/trips/by-factory/{factoryId}");

        public Task<Response<TripsDetails>> GetTripsByFactoryDetailsId(int id) =>
            Get<Response<TripsDetails>>($"api/trips/details/{id}");

        public Task<Response<List<Passengers>>> GetTripsPassengersById(int factoryId, int tripId) =>
            Get<Response<List<Passengers>>>($"api/trips/passengers/{factoryId}/{tripId}");

        public Task<Response<List<Passengers>>> GetTripsStationsById(int factoryId, int tripId) =>
            Get<Response<List<Passengers>>>($"api/trips/stations/{factoryId}/{tripId}");

        public Task<Response<List<Locations>>> GetTripsLocationsById(int id) =>
            Get<Response<List<Locations>>>($"api/trips/locations/{id}");
    }
}
