/*
 * A WPF window that finds a USB serial device, checks that it answers, and flashes a firmware
 * image stored as an application resource. The constructor binds the controls to shared Global
 * state, so the UI follows Config.OnConnected and the UpdateInfo fields. While searching, a
 * one-second UI timer starts comPortExist on a worker thread, which opens a Communicator and sets
 * ConnState. The next tick verifies the device and then stops the timer and marks the update as
 * Ready. The update button runs UpdatingThread on its own thread, and a lost connection or a
 * removed device goes through loseConnected back to searching.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Threading;
using System.Management; //EventArrivedEventHandler
using System.IO;
using Norremex.Communication;
using Norremex.Converters;
using Norremex.Tools;
using Norremex.APSM.Struct;
using TransformConverter = Norremex.Converters.TransformConverter;


namespace Norremex.APSM.Updator
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Replaced by every search that finds a port, after the previous one is disposed, and closed
        /// when the connection is lost or fails verification.
        /// </summary>
        private Communicator comm;
        /// <summary>
        /// Set to true by comPortExist only after a port opens. Cleared when a search finds
        /// nothing, the port fails to open, or verification fails. It is read by the timer tick and
        /// by the wait loops in UpdatingThread, so it is shared across threads.
        /// </summary>
        private bool ConnState;
        private System.Windows.Threading.DispatcherTimer SearchDeviceTimer;
        private ThreadStart SearchDeviceThreadStart;
        private Thread SearchDeviceThread;

        

        public MainWindow()
        {
            InitializeComponent();

            // Console logging starts off. UpdatingThread turns it off again for the packet
            // transfer and sets it true after the transfer or when a packet fails.
            Log.LogState = false;
            Global.setBinding(txtSwVersion, TextBlock.TextProperty, Global.Informations, "SwVersion", BindingMode.OneWay, new ToVersionConverter("V"));
            Global.setBinding(barUpdating, ProgressBar.VisibilityProperty, Global.UpdateInfo, "UpdateState", BindingMode.OneWay, new TransformConverter(UpdateState.Updating, Visibility.Visible, Visibility.Collapsed));
            // StatePercent is written only by UpdatingThread. It runs from 1 during the reset
            // wait, through 8 and 9 while reconnecting, 10 to 98 during the transfer, and ends at
            // 100.
            Global.setBinding(barUpdating, ProgressBar.ValueProperty, Global.UpdateInfo, "StatePercent", BindingMode.OneWay);
            Global.setBinding(txtStateText, TextBlock.TextProperty, Global.UpdateInfo, "StateText", BindingMode.OneWay);

            // OnConnected drives two opposite groups. The firmware version panel and the connected
            // text use VisibilityConverter(true), and the searching panel and the disconnected
            // text use VisibilityConverter(false).
            Global.setBinding(FwVersionPanel, DockPanel.VisibilityProperty, Global.Config, "OnConnected", BindingMode.OneWay, new VisibilityConverter(true));
            Global.setBinding(txtFwVersion, TextBlock.TextProperty, Global.Informations, "FwVersion", BindingMode.OneWay, new ToVersionConverter("V"));
            Global.setBinding(SearchingPanel, DockPanel.VisibilityProperty, Global.Config, "OnConnected", BindingMode.OneWay, new VisibilityConverter(false));
            Global.setBinding(flgConnState, Controls.FlagLabel.OnSettedProperty, Global.Config, "OnConnected", BindingMode.OneWay);
            Global.setBinding(txtConnected, TextBlock.VisibilityProperty, Global.Config, "OnConnected", BindingMode.OneWay, new VisibilityConverter(true));
            Global.setBinding(txtDisconnected, TextBlock.VisibilityProperty, Global.Config, "OnConnected", BindingMode.OneWay, new VisibilityConverter(false));

            Global.setBinding(btnUpdate, Controls.Button.IsEnabledProperty, Global.UpdateInfo, "UpdateState", BindingMode.OneWay, new TransformConverter(UpdateState.Ready, true, false));
            Global.setBinding(btnUpdateSuccess, Controls.Button.VisibilityProperty, Global.UpdateInfo, "UpdateState", BindingMode.OneWay, new TransformConverter(UpdateState.Success, Visibility.Visible, Visibility.Collapsed));
            Global.setBinding(btnUpdateFailed, Controls.Button.VisibilityProperty, Global.UpdateInfo, "UpdateState", BindingMode.OneWay, new TransformConverter(UpdateState.Failed, Visibility.Visible, Visibility.Collapsed));


            SearchDeviceTimer = new System.Windows.Threading.DispatcherTimer();
            // Interval of 1000 ms, so a search attempt can start at most once a second.
            SearchDeviceTimer.Interval = new TimeSpan(0,0,0,0,1000); //輪替時間
            SearchDeviceTimer.Tick += new EventHandler(SearchDeviceTimer_Tick);
            SearchDeviceThreadStart = new ThreadStart(comPortExist);
            // This thread is never started. The first tick finds it not alive and replaces it,
            // because a Thread object cannot be started a second time.
            SearchDeviceThread = new Thread(SearchDeviceThreadStart);
        }

        #region Global Function

        private void bdrWindowTitle_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void btnMaximize_Click(object sender, RoutedEventArgs e)
        {
            if (this.WindowState != WindowState.Maximized) this.WindowState = WindowState.Maximized;
            else this.WindowState = WindowState.Normal;
        }
        private void btnMinimize_Click(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }

        private void Window_ContentRendered(object sender, EventArgs e)
        {
            //開始運作前的一些記錄
            Log.ToConsole(Norremex.Tools.LogMsgType.Normal, "************* 開始運行 ************* at Window_ContentRendered");
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Log.ToConsole(Norremex.Tools.LogMsgType.Normal, "************* 開始運行 ************* at Window_Loaded");
            SearchProcess();
            
        }
        #endregion


        #region 搜尋訊號

        public void SearchDeviceTimer_Tick(object sender, EventArgs e)
        {
            // UpdatingThread searches for the restarting device itself, so the timer waits until
            // the update has ended.
            if (Global.UpdateInfo.UpdateState == UpdateState.Updating) return;
            // A tick after a port has opened verifies on the UI thread. On success it ends the
            // search and enables updating. On failure it closes the port and clears ConnState, so
            // a later tick starts a new search.
            if (ConnState == true) {
                Log.ToConsole(Norremex.Tools.LogMsgType.Incoming, "搜尋到裝置並連接成功");
                if (InformationVerify()){
                    SearchDeviceTimer.Stop();
                    Global.Config.OnConnected = true;
                    Global.UpdateInfo.UpdateState = UpdateState.Ready;
                }
                else {
                    ConnState = false;
                    if (comm != null) comm.Close();
                }
                return;
            }

            // A search can take longer than the interval, and its duration is logged. While the
            // previous thread is alive, the tick only logs, so two searches never run at once and
            // replace comm under each other.
            if (SearchDeviceThread.IsAlive || SearchDeviceThread.ThreadState.Equals(ThreadState.Running)) {
                Log.ToConsole(Norremex.Tools.LogMsgType.Incoming, "上一個時間點的搜尋持續中");
            }
            else {
                SearchDeviceThread = new Thread(SearchDeviceThreadStart);
                SearchDeviceThread.Start();
            }
        }

        private void SearchStart()
        {
            // Returns while the timer is already running, so a repeated call does not clear
            // ConnState under a search in progress.
            if (SearchDeviceTimer.IsEnabled) return;
            // Clears a stale true from the previous connection, so a tick does not take it as a
            // newly opened port.
            ConnState = false;
            Log.ToConsole(Norremex.Tools.LogMsgType.Normal, "搜尋裝置時序啟動");
            SearchDeviceTimer.Start();
            
        }

        private delegate void MyDelegate();

        /// <summary>
        /// Given to Communicator as its connection-lost callback and also called from DeviceRemove.
        /// It always closes the port and restarts the search; during an update the update's state
        /// is kept, and the search waits until the update has ended.
        /// </summary>
        public void loseConnected()
        {
            Log.ToConsole(Norremex.Tools.LogMsgType.Normal, "loseConnected");
            if(Global.Config.OnConnected) Global.Config.OnConnected = false;
            else Log.ToConsole(Norremex.Tools.LogMsgType.Error, "明明就沒有連線，多餘的執行loseConnected ? ");
            if (comm != null) comm.Close();
            // During an update this only restarts the timer, whose ticks return early until the
            // update ends. SearchProcess would also call UpdateInfo.Clear while UpdatingThread is
            // still reporting progress.
            if (Global.UpdateInfo.UpdateState == UpdateState.Updating) SearchStart();
            else SearchProcess();
        }

        public void SearchProcess()
        {
            Global.UpdateInfo.Clear();
            SearchStart();
        }

        /// <summary>
        /// 連線確認與資訊取得
        /// </summary>
        /// <returns>是否為可用的連線</returns>
        public bool InformationVerify()
        {
            // A device in Emergency is told to reset into Application. Only a false result accepts
            // it, and then FwVersion is recorded as 0.0.0. A null or true result rejects it. In
            // Application the version is requested and the device is accepted. Any other boot
            // state is rejected.
            BootState state = Global.commProcess.AskBootState();
            if (state == BootState.Emergency) {
                bool? tempResult = Global.commProcess.SendReset(BootState.Application);
                if (tempResult == null || tempResult == true) return false;
                Global.Informations.FwVersion = new int[] { 0, 0, 0 };
                return true;
            }
            if (state == BootState.Application) {
                Global.commProcess.AskVersion();
                return true;
            }
            return false;
        }

        /// <summary>
        /// 搜尋裝置與溝通初始化
        /// </summary>
        public void comPortExist()
        {
            Log.ToConsole(Norremex.Tools.LogMsgType.Normal, "搜尋執行緒啟動");
            System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
            stopwatch.Reset();
            stopwatch.Start();
            // When several devices match UsbID, only the first, serial[0], is used below.
            SerialDevice[] serial = Communicator.findSerialDevices(Global.Informations.UsbID);
            stopwatch.Stop();
            Log.ToConsole(Norremex.Tools.LogMsgType.Warning, "搜尋時間 : " + stopwatch.Elapsed.TotalMilliseconds.ToString());
            // A missing device or a port that fails to open clears ConnState.
            if (serial.Length <= 0)
            {
                ConnState = false;
                Log.ToConsole(Norremex.Tools.LogMsgType.Warning, "沒有搜尋到裝置");
                return;
            }

            //電腦有插USB - UART 的轉換器
            if (comm != null) comm.Dispose();
            // loseConnected is passed as the connection-lost callback and DeviceRemove as the
            // removal handler, so either path leads back to a new search.
            comm = new Communicator(serial[0].PortName, loseConnected, DeviceRemove); //Visual中使用DEBUG持續斷點會不穩定
            bool Open = comm.Open();
            if (!(Open))
            {
                Log.ToConsole(Norremex.Tools.LogMsgType.Error, "有裝置卻無法開啟 COM Port");
                ConnState = false;
                return;
            }

            // commProcess is rebuilt around the new port before ConnState becomes true. Code that
            // sees ConnState true therefore talks through this port.
            Global.commProcess = new Norremex.Communication.CommunicationProcess(comm);
            ConnState = true;
        }

        #endregion

        #region 更新

        /// <summary>
        /// Runs on a thread started by btnUpdate_Click. It uses sleeps and blocking serial calls,
        /// so it must stay off the UI thread. It calls comPortExist itself, because the timer
        /// ignores ticks while the state is Updating.
        /// </summary>
        public void UpdatingThread()
        {
            //判斷裝備是否正常開啟
            Global.UpdateInfo.UpdateState = UpdateState.Updating;
            Uri uri = new Uri("/APS-M V2.2.1.bin", UriKind.Relative);
            UnmanagedMemoryStream srcFile = (UnmanagedMemoryStream)System.Windows.Application.GetResourceStream(uri).Stream;
            // The whole image size is sent to the device first and also sets the end of the
            // transfer loop.
            int binarySize = (int)srcFile.Length;

            Global.UpdateInfo.StateText = "Iniital Device";
            // != true treats both false and null as a failed reset.
            if (Global.commProcess.SendReset(BootState.BootLoader) != true)
            {
                Global.UpdateInfo.UpdateState = UpdateState.Failed;
                Global.UpdateInfo.StateText = "Initial Device Failed";
                return;
            }

            Global.UpdateInfo.StatePercent = 1;
            // Six 250 ms waits, 1.5 s in total, while the device restarts into its boot loader.
            // StatePercent steps from 2 to 7.
            for (int i = 1; i < 7; i++)
            {
                Global.UpdateInfo.StateText += ".";
                Thread.Sleep(250);
                Global.UpdateInfo.StatePercent = i + 1;
            }
            // The device comes back as a new port, so the search repeats about every 250 ms plus
            // the search time until a port opens.
            do
            {
                Global.UpdateInfo.StateText += ".";
                Thread.Sleep(250);
                Global.UpdateInfo.StatePercent = 8;
                comPortExist();
                Global.UpdateInfo.StatePercent = 9;
            } while (ConnState != true);
            //判斷裝備是否正常開啟

            //[步驟1] 設定檔案大小
            Global.UpdateInfo.StateText = "Updating...";
            if (Global.commProcess.SetBinarySize(binarySize) == false)
            {
                Global.UpdateInfo.UpdateState = UpdateState.Failed;
                Global.UpdateInfo.StateText = "Update Failed";
                return;
            }
            Global.UpdateInfo.StatePercent = 10;

            //[步驟2] 傳送二進制檔
            short packetSize = Global.commProcess.AskPacketSize();
            // The device's packet size sets the buffer length, so a zero or negative reply stops
            // the update before allocation.
            if (packetSize <= 0)
            {
                Global.UpdateInfo.UpdateState = UpdateState.Failed;
                Global.UpdateInfo.StateText = "Update Failed";
                return;
            }
            Log.LogState = false;
            byte[] binaryBuffer = new byte[packetSize];
            // i counts the bytes actually read and sent, so the last packet may be shorter. For
            // example, with 1000 bytes and a packet size of 256, the reads are 256, 256, 256 and
            // 232, and the percent goes 32, 61, 85 and 98.
            for (int i = 0; i < binarySize; )
            {
                int sizeProceosed = srcFile.Read(binaryBuffer, 0, packetSize);
                if (Global.commProcess.SendBinary(binaryBuffer, 0, sizeProceosed) == false)
                {
                    Log.LogState = true;
                    Global.UpdateInfo.UpdateState = UpdateState.Failed;
                    Global.UpdateInfo.StateText = "Update Failed";
                    Thread.Sleep(1000);
                    return;
                }
                i += sizeProceosed;
                Global.UpdateInfo.StatePercent = 88 * i / binarySize + 10;
            }
            Log.LogState = true;

            //[步驟3] 跳躍至主程式
            if (Global.commProcess.SendReset(BootState.Application) != true)
            {
                Global.UpdateInfo.UpdateState = UpdateState.Failed;
                Global.UpdateInfo.StateText = "Update Failed - Incorrect Verification";
                return;
            }

            // Four 300 ms waits, 1.2 s in total, before searching for the restarted device.
            for (int i = 1; i < (4 + 1); i++)
            {
                Global.UpdateInfo.StateText += ".";
                Thread.Sleep(300);
            }
            // Same reconnect loop as after the boot loader reset, with a 200 ms pause between
            // attempts.
            do
            {
                Global.UpdateInfo.StateText += ".";
                Thread.Sleep(200);
                comPortExist();
            } while (ConnState != true);

            // Asks the restarted device for its version before reporting success. Success is set
            // after a one-second pause at 100 percent.
            Global.commProcess.AskVersion();
            Global.UpdateInfo.StatePercent = 100;
            Thread.Sleep(1000);
            Global.UpdateInfo.UpdateState = UpdateState.Success;
            Global.UpdateInfo.StateText = "Update Completed";
        }


        #endregion

        /// <summary>
        /// Its signature matches a System.Management EventArrived handler. It is handed to
        /// Communicator and does nothing beyond logging and calling loseConnected.
        /// </summary>
        public void DeviceRemove(object sender, EventArrivedEventArgs e)
        {
            Log.ToConsole(Norremex.Tools.LogMsgType.Warning, "偵測到拔除裝置...");
            loseConnected();
        }

        private void btnUpdate_Click(object sender, RoutedEventArgs e)
        {
            string caption = "Attention";
            string messeage = "";
            // Only the first two parts of SwVersion are shown and compared with FwVersion. A
            // difference only in the third part still counts as the same version.
            String version = "V" + Global.Informations.SwVersion[0] + "." + Global.Informations.SwVersion[1];
            if (Global.Informations.SwVersion[0] == Global.Informations.FwVersion[0] && Global.Informations.SwVersion[1] == Global.Informations.FwVersion[1])
                messeage = "The current APS-M firmware is " + version + ". \n\nDo you still want to upgrade the firmware to " + version + "?";
            else messeage = "This motion will update the APS-M firmware to " + version + ". \n\nContinue or not?";
            MessageBoxResult res = MessageBox.Show(messeage, caption, MessageBoxButton.YesNo, MessageBoxImage.Warning);
            // Any answer other than No starts the update on a new thread, so the UI thread stays
            // free to show progress through the bindings.
            if(res == MessageBoxResult.No) return;
            ThreadStart thread = new ThreadStart(UpdatingThread);
            new Thread(thread).Start();
        }
    }
}
