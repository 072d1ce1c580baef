using Xamarin.Forms;

namespace CalraNex
{
    /// <summary>
    /// The ad banner placed in the page header. Each platform's renderer draws the ad; the ad
    /// service behind it is not part of this project.
    /// </summary>
    public class MyBanner : View
    {
    }
}
