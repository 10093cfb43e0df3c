using System.Windows;
using BkLogger;

namespace RalraRix
{
    /// <summary>
    /// App.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// The main window is created here instead of through StartupUri so that a construction
        /// failure gets logged.
        /// </summary>
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            try
            {
                MainWindow mainWindow = new MainWindow();
                mainWindow.Show();
            }
            catch(System.Exception ex)
            {
                // After a failure the error is logged and the app shuts down, since no window is
                // shown.
                Logger.Instance.Error(ex.Message);
                Shutdown();
            }
            
        }
    }
}
