/*
 * Contract for showing an interstitial ad for a given ad unit.
 */
namespace CalraNex
{
    public interface IAdmobInterstitial
    {
        void Show(string adUnit);
    }
}
