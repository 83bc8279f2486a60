/*
 * Lists editing drafts found in a local project index and edits the selected draft's project JSON
 * in place. On first render it reads config.ini to choose the drafts folder. It turns each
 * all_draft_store entry of the index into a JyProjectSub shown in LCon, then sets isReady so
 * selection changes can drive the shared details window. The buttons act on LCon's selected item:
 * SRT import adds a text track with one segment, text material and animation material per cue; the
 * Traditional Chinese conversion rewrites text contents through VB StrConv or Word; translation
 * sends first lines in batches to an HTTP translation service and assigns the results back by
 * position. The conversion and translation jobs run on worker threads, read the selection through
 * the Dispatcher, re-read config.ini and overwrite the draft JSON near their end.
 */
using IniParser;
using IniParser.Model;
using Microsoft.VisualBasic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;

namespace JianYingSRT
{
    /// <summary>
    /// Window2.xaml 的交互逻辑
    /// </summary>
    public partial class Window2 : Window
    {
        #region 获取用户名
        /// <summary>
        /// Members take implicit values 0 through 24 in declaration order, and that number is what
        /// WTSQuerySessionInformation receives. The order must match the native WTS_INFO_CLASS
        /// numbering, where WTSUserName is 5. Inserting or reordering a member would request a
        /// different item.
        /// </summary>
        public enum WTSInfoClass
        {
            WTSInitialProgram,
            WTSApplicationName,
            WTSWorkingDirectory,
            WTSOEMId,
            WTSSessionId,
            WTSUserName,
            WTSWinStationName,
            WTSDomainName,
            WTSConnectState,
            WTSClientBuildNumber,
            WTSClientName,
            WTSClientDirectory,
            WTSClientProductId,
            WTSClientHardwareId,
            WTSClientAddress,
            WTSClientDisplay,
            WTSClientProtocolType,
            WTSIdleTime,
            WTSLogonTime,
            WTSIncomingBytes,
            WTSOutgoingBytes,
            WTSIncomingFrames,
            WTSOutgoingFrames,
            WTSClientInfo,
            WTSSessionInfo
        }

        /// <summary>
        /// P/Invoke into the Remote Desktop Services API. The buffer returned through ppBuffer is
        /// allocated by the API and must be released with WTSFreeMemory.
        /// </summary>
        [DllImport("Wtsapi32.dll")]
        protected static extern bool WTSQuerySessionInformation(IntPtr hServer, int sessionId,
            WTSInfoClass wtsInfoClass, out IntPtr ppBuffer, out uint pBytesReturned);
        [DllImport("Wtsapi32.dll")]
        protected static extern void WTSFreeMemory(IntPtr pointer);

        /// <summary>
        /// Returns the user name of the session this process runs in, which builds the default
        /// drafts path. IntPtr.Zero selects the local server and session id -1 the current session.
        /// If the query fails, or returns one byte or less (an empty string is only its
        /// terminator), the result stays "SYSTEM".
        /// </summary>
        public static String GetCurrentUser()
        {
            IntPtr userPtr;
            uint byteCount;
            int sessionId = -1;
            String username = "SYSTEM";
            bool success = WTSQuerySessionInformation(IntPtr.Zero, sessionId,
                WTSInfoClass.WTSUserName,
                out userPtr, out byteCount);
            if (success == true && byteCount > 1)
            {
                // The native string is copied into a managed string first, because the pointer
                // must not be read after WTSFreeMemory releases it on the next line.
                username = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(userPtr);
                WTSFreeMemory(userPtr);
                success = WTSQuerySessionInformation(IntPtr.Zero, sessionId,
                WTSInfoClass.WTSDomainName,
                out userPtr, out byteCount);
                if (success == true && byteCount > 1)
                {
                    WTSFreeMemory(userPtr);
                }
            }
            return username;
        }
        #endregion

        /// <summary>
        /// Only builds the XAML tree. The draft list is filled later in Window_ContentRendered,
        /// once the window has first rendered.
        /// </summary>
        public Window2()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Custom popup placement callback. WPF tries the returned placements in order and uses the
        /// first that keeps the popup on screen. The point 50 left of and 100 below the target's
        /// origin is therefore preferred, and the second placement is the fallback.
        /// </summary>
        public CustomPopupPlacement[] placePopup(Size popupSize, Size targetSize, Point offset)
        {
            var placement1 = new CustomPopupPlacement(new Point(-50, 100), PopupPrimaryAxis.Vertical);
            var placement2 = new CustomPopupPlacement(new Point(10, 20), PopupPrimaryAxis.Horizontal);
            return new CustomPopupPlacement[] { placement1, placement2 };
        }


        /// <summary>
        /// Drafts root folder. It starts empty and is set in Window_ContentRendered, either from
        /// the session user's profile or from the config override.
        /// </summary>
        string strPathDraft = "";

        /// <summary>
        /// Copy of the resolved drafts folder, used to locate the index JSON files.
        /// </summary>
        string strPath = "";

        JyProject JyProject = new JyProject();
        /// <summary>
        /// Every draft entry parsed from the index, in file order. The same objects are added to
        /// LCon, so the list and the list box share instances.
        /// </summary>
        List<JyProjectSub> jyProjectSubs = new List<JyProjectSub>();


        

        /// <summary>
        /// Config read at first render. The later handlers re-read config.ini themselves, so
        /// settings changed in the meantime take effect.
        /// </summary>
        IniData dataINI;
        /// <summary>
        /// Fills the draft list once the window has rendered, in a fixed order. First the drafts
        /// folder is resolved (the default path, then the optional override). Then the index file
        /// is chosen and parsed, and each entry becomes a JyProjectSub. isReady is set only at the
        /// end, so selection events raised while items are added are ignored.
        /// </summary>
        private void Window_ContentRendered(object sender, EventArgs e)
        {
            
            

            // Default location: the drafts folder under the session user's local application data.
            // It is used as is unless the override below is enabled.
            strPathDraft = @"c:\Users\" + GetCurrentUser() + "\\AppData\\Local\\JianyingPro\\User Data\\Projects\\com.lveditor.draft\\";

            var parser = new FileIniDataParser();
            // config.ini is resolved against the current directory. ReadFile sits outside the try,
            // so a missing or unreadable file throws here and does not fall back to the default
            // path.
            dataINI = parser.ReadFile("config.ini");
            try
            {
                // A missing isCB21 key, or a value bool.Parse rejects, lands in the empty catch
                // and leaves the default path in place.
                var isCB21 = bool.Parse(dataINI["SET"]["isCB21"]);
                if (isCB21)
                {
                    strPathDraft = dataINI["SET"]["TB03"].Trim();
                    // An override that trims to empty, or that names a folder that does not exist,
                    // brings up a warning and closes the window.
                    if (strPathDraft == "")
                    {
                        System.Windows.MessageBox.Show("配置文件错误！！\r\n\r\n剪映工程草稿目录配置为空空空，请核查！！");
                        this.Close();
                    }else if (!Directory.Exists(strPathDraft))
                    {
                        System.Windows.MessageBox.Show("配置文件错误！！\r\n\r\n剪映工程草稿目录配置目录不存在不存在不存在，请核查！！");
                        this.Close();
                    }
                }
            }
            catch { }
            strPath = strPathDraft;

            string jsonFilePath = "";

            // root_meta_info.json takes precedence over root_draft_meta_info.json. Both are looked
            // up directly under the draft folder, with or without a trailing separator.
            if (File.Exists(Path.Combine(strPath, "root_meta_info.json")))
            {
                jsonFilePath = Path.Combine(strPath, "root_meta_info.json");
            }else if(File.Exists(Path.Combine(strPath, "root_draft_meta_info.json")))
            {
                jsonFilePath = Path.Combine(strPath, "root_draft_meta_info.json");
            }

            if (jsonFilePath != "")
            {
                string json = System.IO.File.ReadAllText(jsonFilePath);
                JObject jobData = null;
                try
                {
                    // Malformed JSON shows the parser exception and returns, leaving the list
                    // empty and isReady false.
                    jobData = JObject.Parse(json);
                }
                catch (Exception ex)
                {
                    System.Windows.MessageBox.Show(ex.ToString(), "解析JSON文件异常");
                    return;
                }
                // all_draft_store holds one object per draft. Its fields are copied as strings, so
                // numeric values such as tm_duration arrive in their JSON text form.
                var jds = jobData["all_draft_store"];
                JyProjectSub jyProjectSub = null;
                foreach (JToken jd in jds)
                {
                    // An entry that lacks any of the nine keys throws on ToString of a null token
                    // before Add runs. That entry is left out of both jyProjectSubs and LCon,
                    // while the remaining entries still load.
                    try
                    {
                        jyProjectSub = new JyProjectSub();
                        jyProjectSub.draft_cover = jd["draft_cover"].ToString();
                        jyProjectSub.draft_fold_path = jd["draft_fold_path"].ToString();
                        jyProjectSub.draft_id = jd["draft_id"].ToString();
                        jyProjectSub.draft_json_file = jd["draft_json_file"].ToString();
                        jyProjectSub.draft_name = jd["draft_name"].ToString();
                        jyProjectSub.draft_root_path = jd["draft_root_path"].ToString();
                        jyProjectSub.tm_draft_create = jd["tm_draft_create"].ToString();
                        jyProjectSub.tm_draft_modified = jd["tm_draft_modified"].ToString();
                        jyProjectSub.tm_duration = jd["tm_duration"].ToString();
                        jyProjectSubs.Add(jyProjectSub);

                        // LCon holds the JyProjectSub objects themselves, so what each row shows
                        // depends on that type or on the list's item template.
                        LCon.Items.Add(jyProjectSub);
                    }
                    catch
                    {
                    }
                }

                // From here on LCon_SelectionChanged responds to the user's selection.
                isReady = true;
            }
            else
            {
                System.Windows.MessageBox.Show(string.Format("文件不存在：{0}", jsonFilePath));
            }
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Closes the details window together with this one.
            if (window3 != null)
            {
                window3.Close();
            }
        }

        /// <summary>
        /// Raised by outSRT_Click with a string list whose first entry is "Func". The subscriber
        /// decides what happens next.
        /// </summary>
        public event MyDelegateFS myDFS;

        /// <summary>
        /// Single details window shared by every Window2 instance because the field is static.
        /// detPJ_Click creates it and LCon_SelectionChanged replaces it.
        /// </summary>
        public static Window3 window3;
        /// <summary>
        /// Blocks LCon_SelectionChanged until Window_ContentRendered has loaded every entry.
        /// </summary>
        bool isReady = false;
        /// <summary>
        /// Keeps an open details window in step with the selection by closing it and recreating it
        /// for the new draft at the same screen position. When no details window exists, a
        /// selection change opens nothing; detPJ_Click does that.
        /// </summary>
        private void LCon_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!isReady)
            {
                return;
            }
            JyProjectSub selectedItem = LCon.SelectedItem as JyProjectSub;
            if (selectedItem != null)
            {
                if (window3 != null)
                {

                    // The position is read before Close, so the replacement appears where the user
                    // left the old window.
                    double top = window3.Top;
                    double left = window3.Left;

                    window3.Close();
                    window3 = new Window3(selectedItem.draft_json_file);
                    window3.Title = "详细 - " + selectedItem.draft_name;
                    window3.WindowStartupLocation = WindowStartupLocation.Manual;
                    window3.Top = top;
                    window3.Left = left;
                    window3.Show();

                }
            }
        }

        private void SPForm_MouseLeftButtonUp_1(object sender, MouseButtonEventArgs e)
        {
           
        }

        private void SPForm_MouseDown(object sender, MouseButtonEventArgs e)
        {
            
        }

        /// <summary>
        /// Hands the request to the myDFS subscriber. The list holds "Func" and, when a draft is
        /// selected, that draft's draft_json_file path as the second entry, so receivers must
        /// accept one or two entries.
        /// </summary>
        private void outSRT_Click(object sender, RoutedEventArgs e)
        {
            List<string> strings = new List<string>();
            strings.Add("Func");

            JyProjectSub selectedItem = LCon.SelectedItem as JyProjectSub;
            if (selectedItem != null)
            {
                strings.Add(selectedItem.draft_json_file);
            }
            myDFS(strings);
        }

        /// <summary>
        /// Opens the selected draft's folder through the shell. Dispatcher.Invoke reads the
        /// selection synchronously on the UI thread, which here is already the calling thread.
        /// </summary>
        private void CopenDir_Click(object sender, RoutedEventArgs e)
        {

            JyProjectSub selectedItem = null;
            this.Dispatcher.Invoke(new Action(() =>
            {
                selectedItem = LCon.SelectedItem as JyProjectSub;
            }));
            if (selectedItem != null)
            {
                // Process.Start with a folder path lets the shell open it. A path that no longer
                // exists throws from here.
                Process.Start(selectedItem.draft_fold_path);
            }
        }

        
        

        private void cdjc_Click(object sender, RoutedEventArgs e)
        {
            // Opens the help page in the default browser and shows any failure as the exception
            // text.
            try
            {
                var url = "https://cyveren.example/jianyingtool.html";
                Process.Start(url);
            }catch(Exception ex)
            {
                System.Windows.MessageBox.Show(ex.ToString());
            }
        }

        private void CMedit_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.MessageBox.Show("用于字幕的编辑和回传剪映！");
        }

        private void converFY_Click(object sender, RoutedEventArgs e)
        {
            // Translation runs on a background thread so the requests and pauses do not block the
            // window. FanyiBaidu reads the selection through the Dispatcher.
            Thread thread = new Thread(new ThreadStart(FanyiBaidu));
            thread.Start();

        }

        private void swZT_Click(object sender, RoutedEventArgs e)
        {
            // The Traditional Chinese conversion runs on its own thread, so Word automation and
            // the per-text loop do not freeze the window. swZT_Click_sub reaches UI elements only
            // through Dispatcher calls.
            Thread thread = new Thread(new ThreadStart(swZT_Click_sub));
            thread.Start();
        }

        /// <summary>
        /// Opens the details window for the selection. If one already exists, it is only shown
        /// again, with whatever draft it already holds.
        /// </summary>
        private void detPJ_Click(object sender, RoutedEventArgs e)
        {
            var selectedItem = LCon.SelectedItem as JyProjectSub;
            if (selectedItem != null)
            {
                if (window3 == null)
                {
                    window3 = new Window3(selectedItem.draft_json_file);

                    window3.Title = "详细 - " + selectedItem.draft_name;
                    window3.WindowStartupLocation = WindowStartupLocation.Manual;

                    // Placed flush against this window's right edge at the same top, using Left
                    // plus Width.
                    window3.Top = this.Top;
                    window3.Left = this.Left + this.Width;

                    window3.Show();
                }
                else
                {
                    window3.Show();
                }
            }
        }

        private void inSRT_Click(object sender, RoutedEventArgs e)
        {
            ImportantSrtFile();
        }


        /// <summary>
        /// Imports a user-chosen SRT file into the selected draft as a new text track. The steps
        /// run in order: read the file, read and parse the draft JSON, read the style and
        /// track-position settings, and build one segment, one text material and one animation
        /// material per cue. The track is then inserted and the whole JSON is written back over the
        /// draft file. A failure before that write leaves the draft file untouched.
        /// </summary>
        void ImportantSrtFile()
        {
            //把SRT字幕批量导入到工程中，指定工程，出现文件选择对话框，选择要导入的SRT，然后导入
            //SRT文件的格式为标准SRT格式，UTF8格式，BOM或者无BOM头
            System.Windows.Forms.OpenFileDialog op = new System.Windows.Forms.OpenFileDialog();
            op.Filter = "字幕文件 (*.srt)|*.srt|All files (*.*)|*.*";
            op.FilterIndex = 1;
            op.RestoreDirectory = true;
            // Cancelling the dialog ends the import with nothing changed.
            if (op.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // The added line break lets a last cue that ends with a single line break still be
                // followed by the blank line the cue pattern needs as its terminator.
                var srtContext = File.ReadAllText(op.FileName) + Environment.NewLine;


                JyProjectSub selectedItem = null;
                this.Dispatcher.Invoke(new Action(() =>
                {
                    selectedItem = LCon.SelectedItem as JyProjectSub;
                }));
                if (selectedItem != null)
                {
                    // draft_json_file is the project file itself: it is read here and overwritten
                    // at the end.
                    string jsonFile = selectedItem.draft_json_file;
                    string jsonInfo = null;
                    try
                    {
                        jsonInfo = File.ReadAllText(jsonFile);
                    }
                    catch
                    {
                        System.Windows.MessageBox.Show("没有找到剪映草稿文件！！" + Environment.NewLine + Environment.NewLine + "尝试使用最新版本剪映重新打开编辑该项目后再使用本工具", "警告");
                        return;
                    }
                    JObject jsonToken = null;
                    try
                    {
                        jsonToken = JObject.Parse(jsonInfo);
                    }
                    catch
                    {
                        System.Windows.MessageBox.Show("剪映JSON字幕文件解析错误！！", "警告");
                        return;
                    }

                    //定义字幕类型，默认是 Text文本方式， 可选 subtitle 气泡方式
                    string zimuType = "text";
                    //入轨道时空白轨道状态的指定位置
                    int writeRailWayPosition = 99;
                    //标记是否是气泡模式还是文本方式
                    int issubtitle = 0;

                    // The defaults above apply whenever config.ini or a key is absent or
                    // unreadable, because each read sits in its own empty catch. inSRTtxt "RBT13"
                    // selects bubble subtitles and every other value plain text. SLID1 gives the
                    // index at which to insert the track.
                    var parser = new FileIniDataParser();
                    IniData iniD = null;

                    try
                    {
                        iniD = parser.ReadFile("config.ini");
                        try
                        {
                            switch (iniD["SET"]["inSRTtxt"])
                            {
                                case "RBT13":
                                    zimuType = "subtitle";
                                    issubtitle = 1;
                                    break;
                                case "RBT14":
                                default:
                                    zimuType = "text";
                                    issubtitle = 0;
                                    break;
                            }
                        }
                        catch { }

                        try
                        {
                            // SLID1 must parse as an integer. A non-numeric value keeps 99, which
                            // means append.
                            writeRailWayPosition = Convert.ToInt32(iniD["SET"]["SLID1"].Trim());
                        }
                        catch { }

                    }
                    catch { }




                    // Both arrays are edited in place, so adding tokens to them changes jsonToken
                    // directly, and jsonToken is what gets serialized at the end. The draft must
                    // contain both as arrays for the later Add calls to work.
                    var JOtexts = (JArray)jsonToken["materials"]["texts"];
                    var JOmaterialAnis = (JArray)jsonToken["materials"]["material_animations"];

                    // Track id: a hash of a fixed prefix plus the current millisecond timestamp,
                    // upper-cased, with dashes inserted at 8, 13, 18 and 23. On a 32-character
                    // string this gives 8-4-4-4-12 groups.
                    var newTrackId = CommonHelper.GetMD5String("ABCDEFG" + GetTimeStamp().ToString()).ToUpper().Insert(8, "-").Insert(13, "-").Insert(18, "-").Insert(23, "-");
                    JArray tracks = (JArray)jsonToken["tracks"];

                    var jyCusZiMuTrack = new JyCusZiMuTrack();
                    // flag mirrors the chosen mode: 1 for bubble subtitles, 0 for plain text.
                    // segments stays null unless at least one cue matches.
                    jyCusZiMuTrack.flag = issubtitle;
                    jyCusZiMuTrack.id = newTrackId;
                    jyCusZiMuTrack.type = "text";
                    jyCusZiMuTrack.segments = null;


                    // Groups are 1 the cue number, 2 the start time, 3 the end time and 4 the cue
                    // text. Singleline lets group 4 span several lines, and its lazy match stops
                    // at the first line break followed by a blank line, so every cue must end with
                    // an empty line. Example: "1\r\n00:00:01,000 --> 00:00:02,500\r\nHi\r\n\r\n"
                    // yields "1", "00:00:01,000", "00:00:02,500" and "Hi".
                    Regex reg = new Regex(@"(\d+)\s*?\r?\n(\d{2}:\d{2}:\d{2},\d{3})\s*?-->\s*?(\d{2}:\d{2}:\d{2},\d{3})\s*?\n(.*?)\r?\n\s*?\n", RegexOptions.Singleline);
                    var mcs = reg.Matches(srtContext);
                    if (mcs.Count > 0)
                    {

                        List<JyCusZiMuTrackSegment> jyCusZiMuTrackSegments = new List<JyCusZiMuTrackSegment>();
                        foreach (Match mc in mcs)
                        {
                            // Each cue gets three IDs hashed from its cue number, cue text and the
                            // millisecond timestamp. The different prefixes keep the segment, text
                            // material and animation IDs distinct within one cue, and they get the
                            // same dash layout as the track id.
                            string segmentId = CommonHelper.GetMD5String("cyveren.example" + mc.Groups[1].Value + mc.Groups[4].Value + GetTimeStamp().ToString()).ToUpper().Insert(8, "-").Insert(13, "-").Insert(18, "-").Insert(23, "-");
                            string textMaterialId = CommonHelper.GetMD5String(mc.Groups[1].Value + mc.Groups[4].Value + GetTimeStamp().ToString()).ToUpper().Insert(8, "-").Insert(13, "-").Insert(18, "-").Insert(23, "-");


                            string animationId = CommonHelper.GetMD5String("https://cyveren.example/" + mc.Groups[1].Value + mc.Groups[4].Value + GetTimeStamp().ToString()).ToUpper().Insert(8, "-").Insert(13, "-").Insert(18, "-").Insert(23, "-");


                            // Times become microseconds, with hours, minutes, seconds and
                            // milliseconds cut from fixed positions in HH:MM:SS,mmm. For
                            // "00:01:02,500": (0*3600 + 1*60 + 2)*1000 + 500 = 62500 ms, times
                            // 1000 = 62,500,000.
                            var startText = mc.Groups[2].Value.Trim();
                            long startHours = long.Parse(startText.Substring(0, 2));
                            long startMinutes = long.Parse(startText.Substring(3, 2));
                            long startSeconds = long.Parse(startText.Substring(6, 2));
                            long startMilliseconds = long.Parse(startText.Substring(9));
                            long lStartTime = ((startHours * 3600 + startMinutes * 60 + startSeconds) * 1000 + startMilliseconds) * 1000;

                            var endText = mc.Groups[3].Value.Trim();
                            long endHours = long.Parse(endText.Substring(0, 2));
                            long endMinutes = long.Parse(endText.Substring(3, 2));
                            long endSeconds = long.Parse(endText.Substring(6, 2));
                            long endMilliseconds = long.Parse(endText.Substring(9));
                            long lEndTime = ((endHours * 3600 + endMinutes * 60 + endSeconds) * 1000 + endMilliseconds) * 1000;

                            // Duration is end minus start, also in microseconds. From 00:01:02,500
                            // to 00:01:05,000 it is 2,500,000. An end earlier than the start gives
                            // a negative value, which is stored as is.
                            long lDuration = lEndTime - lStartTime;



                            // Default clip: fully opaque, unflipped, unrotated, scale 1,
                            // horizontally centred and placed at y = -0.75. In plain-text mode
                            // these may be replaced below by the clip of a matching existing
                            // subtitle segment.
                            JyCusZiMuTrackSegmentClip jyCusZiMuTrackSegmentClip = new JyCusZiMuTrackSegmentClip();
                            jyCusZiMuTrackSegmentClip.alpha = 1;

                            JyCusZiMuTrackSegmentFlip jyCusZiMuTrackSegmentFlip = new JyCusZiMuTrackSegmentFlip();
                            jyCusZiMuTrackSegmentFlip.horizontal = false;
                            jyCusZiMuTrackSegmentFlip.vertical = false;
                            jyCusZiMuTrackSegmentClip.flip = jyCusZiMuTrackSegmentFlip;

                            jyCusZiMuTrackSegmentClip.rotation = 0;

                            JyCusZiMuTrackSegmentScale jyCusZiMuTrackSegmentScale = new JyCusZiMuTrackSegmentScale();
                            jyCusZiMuTrackSegmentScale.x = 1;
                            jyCusZiMuTrackSegmentScale.y = 1;
                            jyCusZiMuTrackSegmentClip.scale = jyCusZiMuTrackSegmentScale;


                            JyCusZiMuTrackSegmentTransform jyCusZiMuTrackSegmentTransform = new JyCusZiMuTrackSegmentTransform();
                            jyCusZiMuTrackSegmentTransform.x = 0;
                            jyCusZiMuTrackSegmentTransform.y = -0.75;
                            jyCusZiMuTrackSegmentClip.transform = jyCusZiMuTrackSegmentTransform;


                            // target_timerange places the segment on the timeline at the cue's
                            // start for the cue's duration, both in microseconds.
                            JyCusZiMuTrackSegmentTimerange jyCusZiMuTrackSegmentTimerange = new JyCusZiMuTrackSegmentTimerange();
                            jyCusZiMuTrackSegmentTimerange.duration = lDuration;
                            jyCusZiMuTrackSegmentTimerange.start = lStartTime;

                            JyCusZiMuTrackSegment jyCusZiMuTrackSegment = new JyCusZiMuTrackSegment();

                            {
                                // Each cue gets its own empty sticker_animation material in
                                // material_animations. The segment links to it later through
                                // extra_material_ids and extra_material_refs.
                                JyCusZiMuAnimations jyCusZiMuAnimations = new JyCusZiMuAnimations();
                                jyCusZiMuAnimations.animations = new string[] { };
                                jyCusZiMuAnimations.id = animationId;
                                jyCusZiMuAnimations.type = "sticker_animation";

                                JOmaterialAnis.Add(JToken.FromObject(jyCusZiMuAnimations));



                                // Text material defaults. Bubble mode uses them as they stand, and
                                // plain-text mode uses them as fallbacks.
                                JyCusZiMuText jyCusZiMuText = new JyCusZiMuText();
                                jyCusZiMuText.alignment = 1;
                                jyCusZiMuText.background_alpha = 1;
                                jyCusZiMuText.background_color = "";
                                jyCusZiMuText.bold_width = 0;
                                jyCusZiMuText.border_color = "";
                                jyCusZiMuText.border_width = 0.08f;
                                jyCusZiMuText.check_flag = 7;
                                // content keeps the cue's inner line breaks and loses only
                                // trailing whitespace.
                                jyCusZiMuText.content = mc.Groups[4].Value.TrimEnd();
                                jyCusZiMuText.font_category_id = "";
                                jyCusZiMuText.font_category_name = "";
                                jyCusZiMuText.font_id = "";
                                jyCusZiMuText.font_name = "";
                                jyCusZiMuText.font_path = "";
                                jyCusZiMuText.font_resource_id = "";
                                jyCusZiMuText.font_size = 5;
                                jyCusZiMuText.font_title = "系统";
                                jyCusZiMuText.font_url = "";
                                jyCusZiMuText.has_shadow = false;
                                jyCusZiMuText.id = textMaterialId;
                                jyCusZiMuText.initial_scale = 1;
                                jyCusZiMuText.italic_degree = 0;
                                jyCusZiMuText.ktv_color = "";
                                jyCusZiMuText.layer_weight = 0;
                                jyCusZiMuText.letter_spacing = 0;
                                jyCusZiMuText.line_spacing = 0.02f;
                                jyCusZiMuText.shadow_alpha = 0.8f;
                                jyCusZiMuText.shadow_angle = -45;
                                jyCusZiMuText.shadow_color = "#000000";
                                jyCusZiMuText.shadow_distance = 8;

                                JyCusZiMuTextShadowPoint jyCusZiMuTextShadowPoint = new JyCusZiMuTextShadowPoint();
                                jyCusZiMuTextShadowPoint.x = 1.0182337649086284;
                                jyCusZiMuTextShadowPoint.y = -1.0182337649086284;
                                jyCusZiMuText.shadow_point = jyCusZiMuTextShadowPoint;

                                jyCusZiMuText.shadow_smoothing = 1;
                                jyCusZiMuText.shape_clip_x = false;
                                jyCusZiMuText.shape_clip_y = false;
                                jyCusZiMuText.style_name = "";
                                jyCusZiMuText.sub_type = 0;
                                jyCusZiMuText.text_alpha = 1;
                                jyCusZiMuText.text_color = "#FFFFFF";
                                jyCusZiMuText.text_size = 30;
                                jyCusZiMuText.text_to_audio_ids = new string[] { };
                                jyCusZiMuText.type = zimuType;
                                jyCusZiMuText.typesetting = 0;
                                jyCusZiMuText.use_effect_default_color = false;
                                jyCusZiMuText.underline = false;
                                jyCusZiMuText.underline_offset = 0.22f;
                                jyCusZiMuText.underline_width = 0.05f;

                                // In plain-text mode the style is copied from the first existing
                                // text material whose type is "subtitle". Materials added by this
                                // import have type "text", so the search finds the same
                                // pre-existing template on every cue.
                                if (zimuType == "text")
                                {
                                    int zimuType1 = -1;
                                    int ism = 0;
                                    foreach (JToken jt in JOtexts)
                                    {
                                        if (jt["type"].ToString() == "subtitle")
                                        {
                                            zimuType1 = ism;
                                            break;
                                        }
                                        ism++;
                                    }

                                    // Each field is copied only when the template has that key;
                                    // otherwise the default set above stays. Values go through
                                    // Convert, so a key whose value Convert cannot handle throws
                                    // and stops the import before the file is written.
                                    if (zimuType1 >= 0)
                                    {
                                        jyCusZiMuText.alignment = JOtexts[zimuType1]["alignment"] != null ? Convert.ToInt32(JOtexts[zimuType1]["alignment"]) : 1;
                                        jyCusZiMuText.background_alpha = JOtexts[zimuType1]["background_alpha"] != null ? Convert.ToSingle(JOtexts[zimuType1]["background_alpha"]) : 1;
                                        jyCusZiMuText.background_color = JOtexts[zimuType1]["background_color"] != null ? JOtexts[zimuType1]["background_color"].ToString() : "";
                                        jyCusZiMuText.border_color = JOtexts[zimuType1]["border_color"] != null ? JOtexts[zimuType1]["border_color"].ToString() : "";
                                        jyCusZiMuText.border_width = JOtexts[zimuType1]["border_width"] != null ? Convert.ToSingle(JOtexts[zimuType1]["border_width"]) : 0.08f;
                                        jyCusZiMuText.font_id = JOtexts[zimuType1]["font_id"] != null ? JOtexts[zimuType1]["font_id"].ToString() : "";
                                        jyCusZiMuText.font_name = JOtexts[zimuType1]["font_name"] != null ? JOtexts[zimuType1]["font_name"].ToString() : "";
                                        jyCusZiMuText.font_path = JOtexts[zimuType1]["font_path"] != null ? JOtexts[zimuType1]["font_path"].ToString() : "";
                                        jyCusZiMuText.font_resource_id = JOtexts[zimuType1]["font_resource_id"] != null ? JOtexts[zimuType1]["font_resource_id"].ToString() : "";
                                        jyCusZiMuText.font_size = JOtexts[zimuType1]["font_size"] != null ? Convert.ToSingle(JOtexts[zimuType1]["font_size"]) : 5;
                                        jyCusZiMuText.font_title = JOtexts[zimuType1]["font_title"] != null ? JOtexts[zimuType1]["font_title"].ToString() : "系统";
                                        jyCusZiMuText.font_url = JOtexts[zimuType1]["font_url"] != null ? JOtexts[zimuType1]["font_url"].ToString() : "";
                                        jyCusZiMuText.has_shadow = JOtexts[zimuType1]["has_shadow"] != null ? Convert.ToBoolean(JOtexts[zimuType1]["has_shadow"]) : false;
                                        jyCusZiMuText.initial_scale = JOtexts[zimuType1]["initial_scale"] != null ? Convert.ToSingle(JOtexts[zimuType1]["initial_scale"]) : 1;
                                        jyCusZiMuText.italic_degree = JOtexts[zimuType1]["italic_degree"] != null ? Convert.ToInt32(JOtexts[zimuType1]["italic_degree"]) : 0;
                                        jyCusZiMuText.ktv_color = JOtexts[zimuType1]["ktv_color"] != null ? JOtexts[zimuType1]["ktv_color"].ToString() : "";
                                        jyCusZiMuText.layer_weight = JOtexts[zimuType1]["layer_weight"] != null ? Convert.ToInt32(JOtexts[zimuType1]["layer_weight"]) : 0;
                                        jyCusZiMuText.letter_spacing = JOtexts[zimuType1]["letter_spacing"] != null ? Convert.ToSingle(JOtexts[zimuType1]["letter_spacing"]) : 0;
                                        jyCusZiMuText.line_spacing = JOtexts[zimuType1]["line_spacing"] != null ? Convert.ToSingle(JOtexts[zimuType1]["line_spacing"]) : 0.02f;
                                        jyCusZiMuText.shadow_alpha = JOtexts[zimuType1]["shadow_alpha"] != null ? Convert.ToSingle(JOtexts[zimuType1]["shadow_alpha"]) : 0.8f;
                                        jyCusZiMuText.shadow_angle = JOtexts[zimuType1]["shadow_angle"] != null ? Convert.ToSingle(JOtexts[zimuType1]["shadow_angle"]) : -45;
                                        jyCusZiMuText.shadow_color = JOtexts[zimuType1]["shadow_color"] != null ? JOtexts[zimuType1]["shadow_color"].ToString() : "";
                                        jyCusZiMuText.shadow_distance = JOtexts[zimuType1]["shadow_distance"] != null ? Convert.ToSingle(JOtexts[zimuType1]["shadow_distance"]) : 8;

                                        jyCusZiMuText.shadow_smoothing = JOtexts[zimuType1]["shadow_smoothing"] != null ? Convert.ToSingle(JOtexts[zimuType1]["shadow_smoothing"]) : 1;
                                        jyCusZiMuText.shape_clip_x = JOtexts[zimuType1]["shape_clip_x"] != null ? Convert.ToBoolean(JOtexts[zimuType1]["shape_clip_x"]) : false;
                                        jyCusZiMuText.shape_clip_y = JOtexts[zimuType1]["shape_clip_y"] != null ? Convert.ToBoolean(JOtexts[zimuType1]["shape_clip_y"]) : false;
                                        jyCusZiMuText.style_name = JOtexts[zimuType1]["style_name"] != null ? JOtexts[zimuType1]["style_name"].ToString() : "";

                                        jyCusZiMuText.text_alpha = JOtexts[zimuType1]["text_alpha"] != null ? Convert.ToSingle(JOtexts[zimuType1]["text_alpha"]) : 1;
                                        jyCusZiMuText.text_color = JOtexts[zimuType1]["text_color"] != null ? JOtexts[zimuType1]["text_color"].ToString() : "#FFFFFF";
                                        jyCusZiMuText.typesetting = JOtexts[zimuType1]["typesetting"] != null ? Convert.ToInt32(JOtexts[zimuType1]["typesetting"]) : 0;
                                        jyCusZiMuText.use_effect_default_color = JOtexts[zimuType1]["use_effect_default_color"] != null ? Convert.ToBoolean(JOtexts[zimuType1]["use_effect_default_color"]) : false;
                                        jyCusZiMuText.underline = JOtexts[zimuType1]["underline"] != null ? Convert.ToBoolean(JOtexts[zimuType1]["underline"]) : false;
                                        jyCusZiMuText.underline_offset = JOtexts[zimuType1]["underline_offset"] != null ? Convert.ToSingle(JOtexts[zimuType1]["underline_offset"]) : 0.22f;
                                        jyCusZiMuText.underline_width = JOtexts[zimuType1]["underline_width"] != null ? Convert.ToSingle(JOtexts[zimuType1]["underline_width"]) : 0.05f;


                                        //寻找payloadId
                                        int xh1 = 0;
                                        int xh2 = -1;
                                        int xh3 = -1;
                                        // Finds the first segment, in any "text" track, whose
                                        // material_id equals the template's id. The outer break
                                        // comes before xh1++, so after the loop xh1 is that
                                        // track's index and xh2 the segment's index within it; xh3
                                        // >= 0 marks a match.
                                        foreach (var track in tracks)
                                        {
                                            if (track["type"].ToString() == "text")
                                            {
                                                int xh22 = 0;
                                                foreach (JToken jt in track["segments"])
                                                {
                                                    if (jt["material_id"].ToString() == JOtexts[zimuType1]["id"].ToString())
                                                    {
                                                        xh3 = xh1;
                                                        xh2 = xh22;
                                                        break;
                                                    }
                                                    xh22++;
                                                }

                                                if (xh3 >= 0)
                                                {
                                                    break;
                                                }
                                            }

                                            xh1++;
                                        }

                                        if (xh3 >= 0)
                                        {
                                            // The template segment's clip overrides the defaults
                                            // for alpha, flip, rotation, scale and transform, with
                                            // a per-key fallback. The flip, scale and transform
                                            // objects themselves must exist in that clip.
                                            jyCusZiMuTrackSegmentClip.alpha = tracks[xh1]["segments"][xh2]["clip"]["alpha"] != null ? Convert.ToSingle(tracks[xh1]["segments"][xh2]["clip"]["alpha"]) : 1;

                                            jyCusZiMuTrackSegmentFlip = new JyCusZiMuTrackSegmentFlip();
                                            jyCusZiMuTrackSegmentFlip.horizontal = tracks[xh1]["segments"][xh2]["clip"]["flip"]["horizontal"] != null ? Convert.ToBoolean(tracks[xh1]["segments"][xh2]["clip"]["flip"]["horizontal"]) : false;
                                            jyCusZiMuTrackSegmentFlip.vertical = tracks[xh1]["segments"][xh2]["clip"]["flip"]["vertical"] != null ? Convert.ToBoolean(tracks[xh1]["segments"][xh2]["clip"]["flip"]["vertical"]) : false;
                                            jyCusZiMuTrackSegmentClip.flip = jyCusZiMuTrackSegmentFlip;

                                            jyCusZiMuTrackSegmentClip.rotation = tracks[xh1]["segments"][xh2]["clip"]["rotation"] != null ? Convert.ToSingle(tracks[xh1]["segments"][xh2]["clip"]["rotation"]) : 0;

                                            jyCusZiMuTrackSegmentScale = new JyCusZiMuTrackSegmentScale();
                                            jyCusZiMuTrackSegmentScale.x = tracks[xh1]["segments"][xh2]["clip"]["scale"]["x"] != null ? Convert.ToDouble(tracks[xh1]["segments"][xh2]["clip"]["scale"]["x"]) : 1;
                                            jyCusZiMuTrackSegmentScale.y = tracks[xh1]["segments"][xh2]["clip"]["scale"]["y"] != null ? Convert.ToDouble(tracks[xh1]["segments"][xh2]["clip"]["scale"]["y"]) : 1;
                                            jyCusZiMuTrackSegmentClip.scale = jyCusZiMuTrackSegmentScale;


                                            jyCusZiMuTrackSegmentTransform = new JyCusZiMuTrackSegmentTransform();
                                            jyCusZiMuTrackSegmentTransform.x = tracks[xh1]["segments"][xh2]["clip"]["transform"]["x"] != null ? Convert.ToDouble(tracks[xh1]["segments"][xh2]["clip"]["transform"]["x"]) : 0;
                                            jyCusZiMuTrackSegmentTransform.y = tracks[xh1]["segments"][xh2]["clip"]["transform"]["y"] != null ? Convert.ToDouble(tracks[xh1]["segments"][xh2]["clip"]["transform"]["y"]) : -0.75;
                                            jyCusZiMuTrackSegmentClip.transform = jyCusZiMuTrackSegmentTransform;




                                        }
                                    }
                                }

                                // JToken.FromObject captures the material after any template
                                // copying, so the stored token holds the final values.
                                JOtexts.Add(JToken.FromObject(jyCusZiMuText));
                            }


                            jyCusZiMuTrackSegment.cartoon = false;
                            jyCusZiMuTrackSegment.clip = jyCusZiMuTrackSegmentClip;
                            jyCusZiMuTrackSegment.enable_adjust = true;
                            jyCusZiMuTrackSegment.enable_lut = true;
                            // Links the segment to this cue's animation material, while
                            // material_id below ties it to the text material.
                            jyCusZiMuTrackSegment.extra_material_ids = new string[] { animationId };
                            jyCusZiMuTrackSegment.extra_material_refs = new string[] { animationId };
                            jyCusZiMuTrackSegment.group_id = "";
                            jyCusZiMuTrackSegment.id = segmentId;
                            jyCusZiMuTrackSegment.intensifies_audio = false;

                            jyCusZiMuTrackSegment.is_tone_modify = false;


                            jyCusZiMuTrackSegment.keyframe_refs = null;
                            jyCusZiMuTrackSegment.last_nonzero_volume = 1;
                            jyCusZiMuTrackSegment.material_id = textMaterialId;
                            // render_index is 10086 plus the cue number, so cue 3 gets 10089. The
                            // cue number must fit in an int.
                            jyCusZiMuTrackSegment.render_index = 10086 + Convert.ToInt32(mc.Groups[1].Value.Trim());
                            jyCusZiMuTrackSegment.reverse = false;
                            jyCusZiMuTrackSegment.source_timerange = null;
                            jyCusZiMuTrackSegment.speed = 1;

                            jyCusZiMuTrackSegment.target_timerange = jyCusZiMuTrackSegmentTimerange;
                            jyCusZiMuTrackSegment.visible = true;
                            jyCusZiMuTrackSegment.volume = 1;
                            jyCusZiMuTrackSegments.Add(jyCusZiMuTrackSegment);
                        }

                        // The track receives the segments in file order.
                        jyCusZiMuTrack.segments = jyCusZiMuTrackSegments;
                    }
                    else
                    {
                        // When no cue matches, this message appears, and the track is still added
                        // below with null segments and the file is written.
                        System.Windows.MessageBox.Show("没有匹配到字幕");
                    }



                    ////入指定位置
                    if (writeRailWayPosition == 99)
                    {
                        // Position 99 always appends.
                        tracks.Add(JToken.FromObject(jyCusZiMuTrack));
                    }
                    else if (tracks.Count() >= writeRailWayPosition)
                    {
                        // Insert shifts later tracks up by one. With 3 tracks, position 1 makes
                        // the new track the second one, and position 3 equals the count, so it
                        // lands last. A position above the count falls through to the else and
                        // also appends.
                        tracks.Insert(writeRailWayPosition, JToken.FromObject(jyCusZiMuTrack));
                    }
                    else
                    {
                        tracks.Add(JToken.FromObject(jyCusZiMuTrack));
                    }




                    // Serializes the whole edited document, including the added materials and
                    // track, without indentation, and overwrites the draft file in a single write.
                    string result = JsonConvert.SerializeObject(jsonToken);



                    File.WriteAllText(jsonFile, result);
                    System.Windows.MessageBox.Show("导入字幕完成！");
                }
            }
        }


        /// <summary>
        /// Milliseconds since the Unix epoch in UTC, rounded by Convert.ToInt64 and returned as
        /// decimal text. It serves as a varying input to the ID hashes, so calls within the same
        /// millisecond return the same value.
        /// </summary>
        public string GetTimeStamp()
        {
            TimeSpan ts = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0);
            return Convert.ToInt64(ts.TotalMilliseconds).ToString();
        }

        /// <summary>
        /// Converts every text material's content in the selected draft to Traditional Chinese on a
        /// worker thread. ConverFJZH picks the method: "RBT04" uses VB StrConv and "RBT05" drives
        /// Word through COM. The progress bar moves to 5 once Word starts, to 6 before the loop,
        /// then toward 90. The completion message shows even when no draft was selected, with an
        /// empty name.
        /// </summary>
        void swZT_Click_sub()
        {
            JyProjectSub selectedItem = null;
            Double dValueProcress = 0;
            string draft_name = "";

            this.Dispatcher.Invoke(new Action(() =>
            {
                selectedItem = LCon.SelectedItem as JyProjectSub;
            }));
            if (selectedItem != null)
            {
                draft_name = selectedItem.draft_name;
                string jsonFile = selectedItem.draft_json_file;
                string jsonInfo = File.ReadAllText(jsonFile);
                string FJZH = "RBT04";
                var parser = new FileIniDataParser();
                var iniD = parser.ReadFile("config.ini");
                FJZH = iniD["SET"]["ConverFJZH"];
                Microsoft.Office.Interop.Word._Application appWord = null;
                Microsoft.Office.Interop.Word.Document doc = null;

                // Word is started only in the RBT05 mode. One blank document is added and reused
                // for every text by CHSToCHT.
                if (FJZH.Trim() == "RBT05")
                {
                    try
                    {
                        appWord = new Microsoft.Office.Interop.Word.Application();
                        // Progress updates are marshalled to the UI thread through PBar01's
                        // Dispatcher at Background priority. The assignment inside the argument
                        // also records 5 as the current progress.
                        PBar01.Dispatcher.Invoke(
                                     System.Windows.Threading.DispatcherPriority.Background,
                                     new Action<System.Windows.DependencyProperty, object>(PBar01.SetValue),
                                     ProgressBar.ValueProperty, dValueProcress = 5);


                        object missing = Type.Missing;  //创建时的类型

                        // The fourth argument of Documents.Add is Visible, passed as true.
                        doc = appWord.Documents.Add(ref missing, ref missing, ref missing, true);
                    }
                    catch
                    {
                        // 0 as the save option quits Word without saving, and the ?. skips Quit
                        // when Word never started.
                        object Nothing = 0, missing = Type.Missing;
                        appWord?.Quit(ref Nothing, ref missing, ref missing);
                        System.Windows.MessageBox.Show("无法启动 Word，字幕没有转换！！", "警告");
                        return;
                    }
                }

                PBar01.Dispatcher.Invoke(
                                        System.Windows.Threading.DispatcherPriority.Background,
                                        new Action<System.Windows.DependencyProperty, object>(PBar01.SetValue),
                                        ProgressBar.ValueProperty, dValueProcress = 6);


                JObject jsonToken = null;
                try
                {
                    jsonToken = JObject.Parse(jsonInfo);
                }
                catch
                {
                    object Nothing = 0, missing = Type.Missing;
                    appWord?.Quit(ref Nothing, ref missing, ref missing);
                    System.Windows.MessageBox.Show("文件解析错误！！", "警告");
                    return;
                }

                var jts1 = jsonToken["materials"]["texts"];

                // Each text adds an equal share of the remaining range, so the bar reaches 90
                // after the last text. With 42 texts, (90 - 6) / 42 = 2 per text.
                double oneProcressValue = (90 - dValueProcress) / jts1.Count();

                if (jts1 != null && jts1.Count() > 0)
                {
                    foreach (JToken jToken1 in jts1)
                    {
                        var d1 = jToken1["content"].ToString();

                        try
                        {
                            // Any other ConverFJZH value matches no case, so contents stay as they
                            // were, though the file is still rewritten later. A text whose
                            // conversion throws is skipped, and the bar does not advance for it.
                            switch (FJZH)
                            {
                                case "RBT04":
                                    // StrConv with the zh-cn LCID maps Simplified characters to
                                    // Traditional through Windows' conversion tables. Trim then
                                    // removes surrounding whitespace.
                                    jToken1["content"] = (Strings.StrConv(d1, VbStrConv.TraditionalChinese, new System.Globalization.CultureInfo("zh-cn").LCID)).Trim();
                                    break;
                                case "RBT05":
                                    jToken1["content"] = (CHSToCHT(d1, appWord, doc)).Trim();
                                    break;
                            }

                            dValueProcress = dValueProcress + oneProcressValue;
                            PBar01.Dispatcher.Invoke(
                                   System.Windows.Threading.DispatcherPriority.Background,
                                   new Action<System.Windows.DependencyProperty, object>(PBar01.SetValue),
                                   ProgressBar.ValueProperty, dValueProcress);
                        }
                        catch { }
                    }
                }
                else
                {
                    System.Windows.MessageBox.Show("没有找到文本信息", "警告");
                }
                // After all texts, Word quits without saving. GC.Collect then runs so the runtime
                // can release the COM wrapper objects.
                if (FJZH.Trim() == "RBT05")
                {
                    try
                    {
                        object Nothing = 0;
                        object missing = Type.Missing;
                        object format = Type.Missing;
                        appWord.Quit(ref Nothing, ref missing, ref format);
                        GC.Collect();
                    }
                    catch { }
                }
                // Writes the whole document back. A failed write is reported, and the completion
                // message still follows.
                string result = JsonConvert.SerializeObject(jsonToken);
                try
                {
                    File.WriteAllText(jsonFile, result);
                }
                catch
                {
                    System.Windows.MessageBox.Show("写入文件错误！！");
                }
            }

            System.Windows.MessageBox.Show(draft_name + Environment.NewLine + Environment.NewLine + "字幕转繁体转换完成！！" + Environment.NewLine, "通知");
        }

        /// <summary>
        /// Types the text over the selection, which the previous call left as the whole document,
        /// and converts it from Simplified to Traditional. It then selects the whole active
        /// document and returns its text, so the result is this text alone. Nulling the
        /// parameters only clears the local copies.
        /// </summary>
        public static string CHSToCHT(string src, Microsoft.Office.Interop.Word._Application appWord, Microsoft.Office.Interop.Word.Document doc)
        {
            appWord.Selection.TypeText(src);
            //将简体字转换为繁体字 

            appWord.Selection.Range.TCSCConverter(Microsoft.Office.Interop.Word.WdTCSCConverterDirection.wdTCSCConverterDirectionSCTC, true, true);
            appWord.ActiveDocument.Select();
            // Selection.Text of a whole-document selection includes the final paragraph mark,
            // which the caller's Trim removes.
            string sourceText = appWord.Selection.Text;
            doc = null;
            appWord = null;

            
            return sourceText;
        }




        #region 翻译制作
        /// <summary>
        /// 百度翻译
        /// </summary>
        private void FanyiBaidu()
        {
            // Translates the selected draft's text materials and writes them back, in a fixed
            // order. It reads the settings and checks the credentials, parses the draft, and packs
            // the first line of each text into batches under 6000 bytes. It then sends one POST
            // per batch with a pause between them, and finally assigns the results to the texts by
            // position.
            JyProjectSub selectedItem = null;
            this.Dispatcher.Invoke(new Action(() =>
            {
                selectedItem = LCon.SelectedItem as JyProjectSub;
            }));
            if (selectedItem != null)
            {
                string jsonFile = selectedItem.draft_json_file;
                string jsonInfo = File.ReadAllText(jsonFile);

                string srcLang = "auto", dstLang = "zh", appid = "", appSecertKey = "";
                string FYZJ = "RBT10";

                var parser = new FileIniDataParser();
                var iniD = parser.ReadFile("config.ini");

                // The source and target language codes come from config and go into the body
                // without URL encoding, so they must be plain codes.
                srcLang = iniD["SET"]["myCombobox02value"];
                dstLang = iniD["SET"]["myCombobox03value"];

                // TB04 holds the app id and TB05 the secret, both trimmed.
                appid = iniD["SET"]["TB04"].Trim();
                appSecertKey = iniD["SET"]["TB05"].Trim();

                var useGptToken = bool.Parse(iniD["SET"]["isCB13"]);

                FYZJ = iniD["SET"]["ModeFYZJ"];

                // When both are empty, the built-in id and key are used. Otherwise both must reach
                // 12 bytes by CalStringLength and the id must be all digits, so one empty field
                // next to a filled one fails the check below.
                if (appid == "" && appSecertKey == "")
                {
                    appid = "YOUR_BAIDU_APP_ID";
                    appSecertKey = "YOUR_BAIDU_SECRET_KEY";
                }
                else if (CalStringLength(appid) < 12 || CalStringLength(appSecertKey) < 12 || !Regex.IsMatch(appid, @"^\d+$"))
                {
                    System.Windows.MessageBox.Show("百度开放平台的 APP ID 或秘钥不符合规范，请检查！！", "警告");
                    return;
                }

                JObject jsonToken = null;
                try
                {
                    jsonToken = JObject.Parse(jsonInfo);
                }
                catch
                {
                    System.Windows.MessageBox.Show("文件解析错误！！", "警告");
                    return;
                }

                string batch = "";

                var jts1 = jsonToken["materials"]["texts"];


                if (jts1 != null)
                {

                    //batches : 存储格式化后的字符串。
                    List<string> batches = new List<string>();

                    //循环变量。
                    var num_1 = 0;

                    foreach (JToken jToken1 in jts1)
                    {
                        // Only the first line of each text is sent, because the pattern removes
                        // everything from the first line break to the end: "Hello\nWorld" becomes
                        // "Hello". This keeps one output line per text for the positional mapping
                        // below.
                        var line = Regex.Replace(jToken1["content"].ToString(), @"\r?\n.*?$", "", RegexOptions.Singleline);


                        // A line joins the current batch while the batch plus the line plus a
                        // newline stays under 6000 bytes. Otherwise the batch is closed and the
                        // line starts a new one.
                        if (CalStringLength(batch + line + "\n") < 6000)
                        {
                            batch = batch + line + "\n";
                        }
                        else
                        {
                            batches.Add(batch);
                            batch = "";
                            num_1 = num_1 + 1;
                            batch = batch + line + "\n";
                        }
                    }
                    // The last open batch is always added, so with no texts batches holds one
                    // empty string.
                    batches.Add(batch);


                    //responses : 这轮循环的目的就是存储响应Http请求，请求JSON格式字符串转存的对象。
                    List<string> responses = new List<string>();

                    num_1 = 0;
                    foreach (var q in batches)
                    {
                        // From the second batch on, the thread waits 999 ms before each request,
                        // which spaces the requests about a second apart.
                        if (num_1 > 0)
                        {
                            Thread.Sleep(999);
                        }

                        // The salt is a new number from 0 to 99999 for each batch.
                        string salt = (new Random().Next(100000)).ToString();


                        // The signature is the lowercase MD5 hex of app id, batch text, salt and
                        // secret, joined in that order. The batch text is hashed before URL
                        // encoding, so it is the same q the service decodes from the body.
                        string sign = EncryptString(appid + q + salt + appSecertKey);

                        var url = "http://api.fanyi.baidu.com/api/trans/vip/translate";
                        // Only q is URL-encoded, because it carries arbitrary text and the line
                        // breaks that separate the texts.
                        var body = "q=" + HttpUtility.UrlEncode(q)
                            + "&from=" + srcLang
                            + "&to=" + dstLang
                            + "&appid=" + appid
                            + "&salt=" + salt
                            + "&sign=" + sign;

                        HttpWebRequest request1 = (HttpWebRequest)WebRequest.Create(url);

                        // The query travels in a form body, since a batch URL-encoded into the URL
                        // would be too long for the service.
                        request1.Method = "POST";
                        request1.ContentType = "application/x-www-form-urlencoded";
                        request1.UserAgent = null;
                        // The timeout is 6000 ms. A timeout or HTTP error stops with a message,
                        // and the project file is then left unwritten.
                        request1.Timeout = 6000;
                        string responseText;
                        try
                        {
                            byte[] bodyBytes = Encoding.UTF8.GetBytes(body);
                            using (Stream requestStream1 = request1.GetRequestStream())
                            {
                                requestStream1.Write(bodyBytes, 0, bodyBytes.Length);
                            }
                            // The reply body is read whole as UTF-8 text. Parsing waits until
                            // every batch has been answered, so a failure in any request leaves
                            // the draft file unchanged.
                            Stream myResponseStream1 = request1.GetResponse().GetResponseStream();
                            StreamReader myStreamReader1 = new StreamReader(myResponseStream1, Encoding.GetEncoding("utf-8"));
                            responseText = myStreamReader1.ReadToEnd();
                            myStreamReader1.Close();
                            myResponseStream1.Close();
                        }
                        catch (WebException ex)
                        {
                            System.Windows.MessageBox.Show("翻译请求失败！！\r\n\r\n" + ex.Message, "警告");
                            return;
                        }

                        responses.Add(responseText);
                        num_1++;
                    }

                    // xh1 counts responses and lstZimuXh is the next text to receive a result.
                    // lstZimuCount caps lstZimuXh, so any surplus results are skipped.
                    int xh1 = 0;
                    int lstZimuXh = 0;
                    int lstZimuCount = jts1.Count();
                    foreach (var response in responses)
                    {
                        // Results map by position and are not matched against the source text: the
                        // k-th result overall goes to the k-th text material. If a reply returns a
                        // different number of results than lines sent, every later assignment
                        // shifts.
                        Translation[] translations = JsonConvert.DeserializeObject<TranslationResult>(response).Trans_result;
                        // An error reply carries no results; the project file is then left unwritten.
                        if (translations == null)
                        {
                            System.Windows.MessageBox.Show("翻译失败！！\r\n\r\n" + response, "警告");
                            return;
                        }

                        for (int i = 0; i < translations.Length; i++)
                        {
                            Translation item = translations[i];


                            if (lstZimuXh >= lstZimuCount)
                            {
                                continue;
                            }


                            // Only the very first result is cut to its first line through a
                            // StringReader. Every later result is used whole after trimming.
                            if (lstZimuXh == 0 && xh1 == 0)
                            {
                                var sr = new System.IO.StringReader(item.Dst.Trim());



                                // ModeFYZJ RBT10 replaces the content, RBT11 puts the translation
                                // on a line above the existing content, RBT12 puts it on a line
                                // below, and any other value replaces. With "你好" translated to
                                // "Hello", RBT11 gives "Hello\n你好".
                                switch (FYZJ)
                                {
                                    case "RBT10":
                                        jts1[lstZimuXh]["content"] = sr.ReadLine();
                                        break;
                                    case "RBT11":
                                        jts1[lstZimuXh]["content"] = sr.ReadLine() + "\n" + jts1[lstZimuXh]["content"];

                                        break;
                                    case "RBT12":
                                        jts1[lstZimuXh]["content"] = jts1[lstZimuXh]["content"] + "\n" + sr.ReadLine();
                                        break;
                                    default:
                                        jts1[lstZimuXh]["content"] = sr.ReadLine();
                                        break;
                                }
                            }
                            else
                            {


                                switch (FYZJ)
                                {
                                    case "RBT10":
                                        jts1[lstZimuXh]["content"] = item.Dst.Trim();
                                        break;
                                    case "RBT11":
                                        jts1[lstZimuXh]["content"] = item.Dst.Trim() + "\n" + jts1[lstZimuXh]["content"];
                                        break;
                                    case "RBT12":
                                        jts1[lstZimuXh]["content"] = jts1[lstZimuXh]["content"] + "\n" + item.Dst.Trim();
                                        break;
                                    default:
                                        jts1[lstZimuXh]["content"] = item.Dst.Trim();
                                        break;
                                }

                            }

                            lstZimuXh++;
                        }
                        xh1++;
                    }

                    // The write happens only after every response has parsed, and an earlier
                    // failure returns without writing.
                    string result1 = JsonConvert.SerializeObject(jsonToken);

                    File.WriteAllText(jsonFile, result1);
                }
                else
                {
                    System.Windows.MessageBox.Show("没有发现字幕信息！");
                    return;
                }
            }
            // Shown also when no draft is selected.
            System.Windows.MessageBox.Show("完成");
        }

        /// <summary>
        /// MD5字符串加密
        /// </summary>
        /// <param name="str"></param>
        /// <returns>加密后字符串</returns>
        public static string EncryptString(string str)
        {
            // Hashes the UTF-8 bytes with MD5 and writes each of the 16 bytes as two lowercase hex
            // digits, giving 32 characters. The result is used as the request signature.
            MD5 md5 = MD5.Create();
            byte[] bytes = Encoding.UTF8.GetBytes(str);
            byte[] array = md5.ComputeHash(bytes);
            StringBuilder stringBuilder = new StringBuilder();
            foreach (byte b in array)
            {
                stringBuilder.Append(b.ToString("x2"));
            }
            return stringBuilder.ToString();
        }

        

        /// <summary>
        /// Returns the length in bytes under Encoding.Default, not in characters, so text outside
        /// ASCII can count more than one byte per character, while "abc" gives 3. The credential
        /// checks and the 6000-byte batch limit both use it.
        /// </summary>
        public static int CalStringLength(string str)
        {
            return Encoding.Default.GetByteCount(str);
        }
        #endregion
    }
}
