/*
 * Carries the outcome of app start-up: an Initialized flag plus an optional navigation parameter
 * given as a type string and a value string.
 */
namespace Talvoto.BeatMyTeam.XF.Services
{
    public class ApplicationInitializationResult
    {
        public bool Initialized { get; set; }
        public ApplicationInitializationParameters InitializationParameters { get; set; }
    }

    public class ApplicationInitializationParameters
    {
        public string NavigationParameterType { get; set; }
        public string NavigationParameterValue { get; set; }
    }
}
