/*
 * Lists gender values, with Unknown as the first and default value.
 */
namespace GoogleMobileAds.Api
{
    public enum Gender
    {
        // Unknown gender.
        Unknown,

        // Male gender.
        Male,

        // Female gender.
        Female
    }
}
