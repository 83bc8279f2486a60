using System;
using System.Linq;
using System.Windows;

namespace JianYingSRT
{
    /// <summary>
    /// Window3.xaml 的交互逻辑
    /// </summary>
    public partial class Window3 : Window
    {
        /// <summary>
        /// Shows the draft's subtitles, each text track as SRT text, tracks apart by a blank line.
        /// </summary>
        public Window3(string draftJsonFile)
        {
            InitializeComponent();
            try
            {
                TB01.Text = string.Join(Environment.NewLine, CommonHelper.GetSrtTracks(draftJsonFile).Select(track => track.Key));
            }
            catch
            {
                TB01.Text = "文件解析错误！！";
            }
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // A closed window can't be shown again, so 详细 must create a new one.
            if (Window2.window3 == this)
            {
                Window2.window3 = null;
            }
        }
    }
}
