using Xamarin.Forms;

namespace CalraNex
{
    /// <summary>
    /// The application; its main page is the game table, Page1.
    /// </summary>
    public class App : Application
    {
        public App()
        {
            MainPage = new Page1();
        }
    }
}
