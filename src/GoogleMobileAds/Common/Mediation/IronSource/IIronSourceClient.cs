/*
 * Passes a user consent flag to IronSource mediation through SetConsent.
 */
namespace GoogleMobileAds.Common.Mediation.IronSource
{
    public interface IIronSourceClient
    {
        void SetConsent(bool consent);
    }
}
