namespace ElvoVan.Helper
{
    public static class Constants
    {
        // The signed-in user and that user's factory, set by WebService.Login.
        public static string UserIdM { get; set; }
        public static int FactoryIdM { get; set; }

        // The web server's base address; the start points it at the server.
        public static string BaseAddress { get; set; } = "http://localhost:5000/";
    }
}
