using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Markup;

namespace Alnotra.PartnerApp.WinUI
{
    /// <summary>
    /// Provides application-specific behavior to supplement the default Application class.
    /// </summary>
    public partial class App : MauiWinUIApplication, IXamlMetadataProvider
    {
        /// <summary>
        /// Initializes the singleton application object.  This is the first line of authored code
        /// executed, and as such is the logical equivalent of main() or WinMain().
        /// </summary>
        public App()
        {
            // Loads the markup in App.xaml for this application class.
            this.InitializeComponent();
        }

        /// <summary>
        /// MauiProgram builds the MAUI app that this WinUI host runs.
        /// </summary>
        protected override MauiApp CreateMauiApp() => MauiProgram.CreateMauiApp();
    }

}
