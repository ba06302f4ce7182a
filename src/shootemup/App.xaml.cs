using System.Windows;

namespace ShootEmUp
{
    /// <summary>
    /// The class the Silverlight plug-in starts: it shows the main page.
    /// </summary>
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();
        }

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            this.RootVisual = new MainPage();
        }
    }
}
