// Stand-in for the app's web server, which cannot be had: a small ASP.NET Core minimal API that
// answers every call of the app's WebService from the users, factories, lines, trips and trip runs
// in data.json beside it. Start it with --urls and a loopback address.
using System.Text.Json;

ServerApp.Build(args).Run();

public static class ServerApp
{
    public static WebApplication Build(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
        var app = builder.Build();
        var data = JsonSerializer.Deserialize<Data>(
            File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json")), JsonSerializerOptions.Web);

        Trip TripOf(TripRun run) => data.Trips.First(trip => trip.Id == run.TripId);
        Line LineOf(Trip trip) => data.Lines.First(line => line.Id == trip.LineId);

        app.MapPost("/api/users/login", (SignIn signIn) =>
        {
            var user = data.Users.FirstOrDefault(u =>
                string.Equals(u.Email, signIn.Email, StringComparison.OrdinalIgnoreCase) && u.Password == signIn.Password);
            return user == null ? Results.Unauthorized() : Results.Ok(new { data = new { id = user.Id, factoryId = user.FactoryId } });
        });

        app.MapGet("/api/factories/by-user/{userId}", (string userId) =>
        {
            var user = data.Users.FirstOrDefault(u => u.Id == userId);
            var factory = data.Factories.FirstOrDefault(f => f.Id == user?.FactoryId);
            return factory == null ? Results.NotFound() : Results.Ok(new { data = factory });
        });

        app.MapGet("/api/lines/by-factory/{factoryId:int}", (int factoryId) =>
            Results.Ok(new { data = data.Lines.Where(line => line.FactoryId == factoryId) }));

        app.MapGet("/api/trips/by-factory/{factoryId:int}", (int factoryId) =>
            Results.Ok(new
            {
                data = data.TripRuns.Where(run => LineOf(TripOf(run)).FactoryId == factoryId).Select(run => new
                {
                    id = run.Id,
                    tripName = TripOf(run).Name,
                    startDateTime = run.Start,
                    endtDateTime = run.End,
                    isDone = run.Done,
                })
            }));

        app.MapGet("/api/trips/details/{id:int}", (int id) =>
        {
            var run = data.TripRuns.FirstOrDefault(r => r.Id == id);
            if (run == null)
                return Results.NotFound();
            var trip = TripOf(run);
            var line = LineOf(trip);
            return Results.Ok(new
            {
                data = new
                {
                    tripName = trip.Name,
                    startDateTime = run.Start,
                    endtDateTime = run.End,
                    driverName = run.Driver,
                    lineName = line.LineName,
                    from = trip.From,
                    to = trip.To,
                    linesId = line.Id,
                    tripsId = trip.Id,
                }
            });
        });

        // A trip's passengers or stations, given only when the trip belongs to the factory.
        IResult NamesOfTrip(int factoryId, int tripId, Func<Trip, string[]> names)
        {
            var trip = data.Trips.FirstOrDefault(t => t.Id == tripId && LineOf(t).FactoryId == factoryId);
            return trip == null ? Results.NotFound() : Results.Ok(new { data = names(trip).Select(name => new { name }) });
        }

        app.MapGet("/api/trips/passengers/{factoryId:int}/{tripId:int}", (int factoryId, int tripId) =>
            NamesOfTrip(factoryId, tripId, trip => trip.Passengers));

        app.MapGet("/api/trips/stations/{factoryId:int}/{tripId:int}", (int factoryId, int tripId) =>
            NamesOfTrip(factoryId, tripId, trip => trip.Stations));

        app.MapGet("/api/trips/locations/{id:int}", (int id) =>
        {
            var run = data.TripRuns.FirstOrDefault(r => r.Id == id);
            return run == null ? Results.NotFound() : Results.Ok(new { data = run.Locations });
        });

        return app;
    }
}

public record SignIn(string Email, string Password);
public record User(string Id, string Email, string Password, int FactoryId);
public record Factory(int Id, string Name, string Email, byte[] Image, decimal Payment, decimal AllPayment);
public record Line(int Id, int FactoryId, string LineName, string Name, string From, string To);
public record Trip(int Id, string Name, int LineId, string From, string To, string[] Stations, string[] Passengers);
public record Location(double Latitude, double Longitude, DateTime Time);
public record TripRun(int Id, int TripId, string Driver, DateTime? Start, DateTime? End, bool Done, Location[] Locations);
public record Data(User[] Users, Factory[] Factories, Line[] Lines, Trip[] Trips, TripRun[] TripRuns);
