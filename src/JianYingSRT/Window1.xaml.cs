/*
 * Shows a list of tracks built from a sorted key/count sequence given at construction, and reports
 * the row indexes the user ticks through MyEvent. Once the window content has rendered, the first
 * row is pre-ticked and a one-second timer counts down on the confirm button. When the count runs
 * out, the window confirms on its own. Any row selection or checkbox click after that point
 * cancels the countdown and leaves confirmation to the button. Timer ticks arrive off the UI
 * thread, so the changes they make to controls go through the dispatcher.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Timers;
using System.Web;
using System.Media;

namespace JianYingSRT
{
    /// <summary>
    /// Window1.xaml 的交互逻辑
    /// </summary>
    public partial class Window1 : Window
    {
        public event MyDelegate MyEvent;
        private System.Timers.Timer timerFS = new System.Timers.Timer();
        /// <summary>
        /// Ticks show 10 down to 0, which takes 11 ticks, and the twelfth tick sees -1 and
        /// confirms, about 12 seconds after rendering.
        /// </summary>
        private int timeDJS = 10;
        /// <summary>
        /// Window_Loaded only fills the list when this is an ordered sequence of string/int pairs;
        /// anything else leaves the list empty.
        /// </summary>
        private object dicSort;
        //初始状态为false，等第一个内容渲染完毕后赋值
        private bool isReady = false;
        /// <summary>
        /// Starts with row 0 once content renders; CheckBox_Click adds and removes entries by each
        /// checkbox's tag value.
        /// </summary>
        List<int> selectUid = new List<int>();
        public Window1()
        {
           
            this.InitializeComponent();
            try
            {
                // Lets the window be dragged by pressing anywhere on the main grid.
                this.mainGrid.MouseLeftButtonDown += (o, e) => { this.DragMove(); };
            }
            catch
            {

            }
        }
        public Window1(object dicSort)
        {
           
            this.InitializeComponent();
            this.dicSort = dicSort;
            try
            {
                this.mainGrid.MouseLeftButtonDown += (o, e) => { this.DragMove(); };
            }
            catch (Exception)
            {
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Hands over the list reference itself, then Close raises Closed, which stops the
            // timer.
            MyEvent(selectUid);
            Close();            
        }
        private void Window_Closing(object sender, CancelEventArgs e)
        {
        }

        private void Window_Closed(object sender, System.EventArgs e)
        {
            // A window closed before the countdown ends must not be confirmed again by a later tick.
            timerFS.Stop();
        }

        private void Window_ContentRendered(object sender, System.EventArgs e)
        {
            // The break stops after the first checkbox named "checkBox"; uid 0 is added by hand
            // because setting IsChecked in code does not raise Click.
            foreach (CheckBox item in GetChildObjects<CheckBox>(ListView01, "checkBox"))
            {
                item.IsChecked = true;
                break;
            }
            selectUid.Add(0);
            // Raises SelectionChanged, which fills the text box from row 0; isReady is still false
            // here, so this does not cancel the countdown started below.
            ListView01.SelectedIndex = 0;
           
            
            timerFS.Interval = 1000;
            timerFS.Elapsed += timer_Elapsed;
            timerFS.AutoReset = true;
            timerFS.Enabled = true;
            timerFS.Start();
            // Set last so that only later selections and clicks stop the countdown.
            isReady = true;
           
        }

        private void timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Elapsed runs on a thread-pool thread, so the label update is queued with BeginInvoke
            // while the decrement stays on the timer thread.
            if (timeDJS >= 0)
            {
                BT01.Dispatcher.BeginInvoke(new ShowRunZTDelegate(ShowRunZT), timeDJS);
                timeDJS--;
            }
            else
            {
                this.Dispatcher.Invoke(new Action(() =>
                {
                    BT01.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#2a89a4"));
                }));
                // Sleeps on the timer thread rather than the UI thread, so the recoloured button
                // is visible briefly before confirming.
                Thread.Sleep(200);
                this.Dispatcher.Invoke(new Action(() =>
                {
                    // A countdown cancelled or closed while this tick slept confirms nothing.
                    if (!timerFS.Enabled)
                    {
                        return;
                    }
                    Button_Click(null, null);
                    timerFS.Stop();
                    timerFS.Enabled = false;
                    timeDJS = 10;
                    BT01.Content = " 确  定";
                }));
               
            }
        }
        private delegate void ShowRunZTDelegate(int djs);
        private void ShowRunZT(int djs = 10)
        {
            BT01.Content = " 确  定" + string.Format("（ {0} ）", djs.ToString());
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            var tracks = dicSort as IOrderedEnumerable<KeyValuePair<string, int>>;
            int num = 0;
            if (tracks != null)
            {
                foreach (var item in tracks)
                {
                    // For a first pair ("a", 3) this adds Num 0, Name "轨道0", Score 2 and iFot "a";
                    // Num equals the row index because num starts at 0 and grows with each added
                    // row.
                    this.ListView01.Items.Add(new StudentInfo(num, "轨道" + num.ToString(), item.Value - 1, item.Key));
                    num++;
                }
            }
            
            BT01.Content = "确  定（ 10 ）";
        }

        private void ListView01_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            StudentInfo infox = this.ListView01.SelectedItem as StudentInfo;
            if (infox != null)
            {
                // Shows the selected row's key in the text box.
                tebox01.Text = infox.iFot;
            }
            if (isReady)
            {
                timerFS.Stop();
                timerFS.Enabled = false;
                timeDJS = 10;
                BT01.Content = "确  定";
            }

        }

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            CheckBox checkBox = sender as CheckBox;
            // Tag must hold an integer string; the same value is the uid stored in selectUid and
            // the row index selected below.
            int uid = Convert.ToInt32(checkBox.Tag.ToString());
            if (checkBox.IsChecked == true)
            {
                selectUid.Add(uid);
            }
            else
            {
                // Remove deletes only the first matching entry.
                selectUid.Remove(uid);
            }
            // Selecting the row also raises SelectionChanged.
            ListView01.SelectedIndex = uid;
            #region  //倒计时
            if (isReady)
            {
                timerFS.Stop();
                timerFS.Enabled = false;
                timeDJS = 10;
                BT01.Content = "确  定";
            }
            #endregion
        }
        public List<T> GetChildObjects<T>(DependencyObject obj, string name) where T : FrameworkElement
        {
            DependencyObject child = null;
            List<T> childList = new List<T>();

            // Walks the visual tree depth-first, so a parent comes before its descendants in the
            // result.
            for (int i = 0; i <= VisualTreeHelper.GetChildrenCount(obj) - 1; i++)
            {
                child = VisualTreeHelper.GetChild(obj, i);

                if (child is T && (((T)child).Name == name || string.IsNullOrEmpty(name)))
                {
                    childList.Add((T)child);
                }
                childList.AddRange(GetChildObjects<T>(child, ""));
            }
            return childList;
        }
    }
    // 这是一个简单的学生类。
    class StudentInfo
    {
        public int Num { get; set; }
        public string Name { get; set; }
        public int Score { get; set; }
        public string iFot { get; set; }
        /// <summary>
        /// One row of the track list as built in Window_Loaded: Num is its index, Score the pair's
        /// value minus one, and iFot the pair's key.
        /// </summary>
        public StudentInfo(int num, string name, int score, string ifot)
        {
            this.Num = num;
            this.Name = name;
            this.Score = score;
            this.iFot = ifot;
        }
    }
}
