/*
 * Builds the application by loading its XAML, then shows the routing shell as the main page.
 */
using TALVOLIN.Pages;
using TALVOLIN.Popups;
using TALVOLIN.Utils;

namespace TALVOLIN
{
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();

            MainPage = new AppShell();
        }
    }
}
