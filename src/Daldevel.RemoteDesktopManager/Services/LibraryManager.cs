/*
 * Flag that client initialization checks to decide whether registered services are ready.
 */
namespace Services
{
    public static class LibraryManager
    {
        public static bool ServicesReady { get; set; }
    }
}
