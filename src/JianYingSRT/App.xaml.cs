/*
 * Starts the app on Window2 and, when Window2 raises myDFS, exports a chosen draft's subtitles.
 * The draft json is parsed into SRT text per text track, Window1 lets the user pick from a list
 * sorted by cue count, and each picked track is written as a UTF-8 .srt file. Window1 is shown
 * modally, so its MyEvent handler has filled selectUid before the export goes on.
 */
using Microsoft.Win32;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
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
            window2.myDFS += Window2_myDFS;
            window2.Show();
        }

        /// <summary>
        /// 导出字幕: strings holds "Func", then the selected draft's json file. The tracks are
        /// chosen in Window1 and written after it has closed, since MyEvent may be raised from
        /// Window1's countdown.
        /// </summary>
        private void Window2_myDFS(List<string> strings)
        {
            if (strings.Count < 2)
            {
                System.Windows.MessageBox.Show("请先选择一个草稿！！", "警告");
                return;
            }
            List<KeyValuePair<string, int>> srtTracks;
            try
            {
                srtTracks = CommonHelper.GetSrtTracks(strings[1]);
            }
            catch
            {
                System.Windows.MessageBox.Show("文件解析错误！！", "警告");
                return;
            }
            if (srtTracks.Count == 0)
            {
                System.Windows.MessageBox.Show("没有发现字幕信息！");
                return;
            }

            // Busiest tracks come first, and ties keep track order. The selected values are used
            // below as indexes into this same sorted order, so num 0 is the track with the most
            // cues.
            var dicSort = srtTracks.OrderByDescending(track => track.Value);
            List<int> selectUid = new List<int>();
            Window1 window1 = new Window1(dicSort);
            window1.MyEvent += list => { selectUid = list; };
            window1.ShowDialog();
            if (selectUid.Count == 0)
            {
                return;
            }

            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = "字幕文件 (*.srt)|*.srt";
            // The default name is the draft's folder name: a json file inside folder MyDraft gives
            // MyDraft.
            saveFileDialog.FileName = Path.GetFileName(Path.GetDirectoryName(strings[1]));
            if (saveFileDialog.ShowDialog() != true)
            {
                return;
            }
            var tracks = dicSort.ToList();
            foreach (int num in selectUid)
            {
                string fileName = saveFileDialog.FileName;
                // With several tracks, each file gets a per-track suffix: draft.srt with num 2
                // gives draft_轨道2.srt in the same folder.
                if (selectUid.Count > 1)
                {
                    fileName = Path.Combine(Path.GetDirectoryName(fileName), Path.GetFileNameWithoutExtension(fileName) + "_轨道" + num + ".srt");
                }
                File.WriteAllText(fileName, tracks[num].Key, Encoding.UTF8);
            }
        }
    }
}
