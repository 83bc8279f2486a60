using System.Windows;

namespace JianYingSRT
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            Window2 window2 = new Window2();
            window2.Show();
        }
    }
}
