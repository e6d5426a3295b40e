/*
 * Declares the server calls the app makes: sign-in, then a factory, its lines and trip runs, and a
 * run's details, passengers, stations and locations. WebService implements it, and LoginPage gets
 * it through DependencyService.
 */
using ElvoVan.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ElvoVan.Services
{
    public interface IWebService
    {
        /// <summary>
        /// Gives true only when the server returned a user, whose ids are then stored.
        /// </summary>
        Task<bool> Login(string email, string password);
        Task<Response<Factories>> GetFactoryByUserId();
        Task<Response<List<Lines>>> GetLinesByFactoryId(string factoryId);
        Task<Response<List<Trips>>> GetTripsByFactoryId(int factoryId);
        Task<Response<TripsDetails>> GetTripsByFactoryDetailsId(int id);
        Task<Response<List<Passengers>>> GetTripsPassengersById(int factoryId, int tripId);
        Task<Response<List<Passengers>>> GetTripsStationsById(int factoryId, int tripId);
        Task<Response<List<Locations>>> GetTripsLocationsById(int id);
    }
}
