// Stand-in for the Actipro Avalonia controls' licence registration, whose package is not served
// here. It grants no licence: it only hands the builder on.
namespace Avalonia
{
    public static class ActiproAppBuilderExtensions
    {
        public static AppBuilder RegisterActiproLicense(this AppBuilder builder, string licensee, string licenseKey)
        {
            return builder;
        }
    }
}
