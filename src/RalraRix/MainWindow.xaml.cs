/*
 * Runs a firmware-programming station: at startup it loads settings, database details and the
 * model list from XML files in the Config folder, opens the relay board and, when UsePLC is on,
 * opens the PLC and starts a background polling task over two station interfaces. A START signal
 * from either station raises StartOnEvent, which selects the matching model in the combo box and
 * then runs Start on a worker task. Start reads the PCB barcode from PLC word devices, optionally
 * checks the board against the database, programs it through either the Main path (relays plus an
 * external command) or the Secondary path (cyclone_control_api), saves the result, writes
 * OK/NG/COMPLETE back to the PLC and restarts polling. Barcode, modelInfo, config and the single
 * actUtlType connection are shared between the UI thread, the polling task and the worker tasks.
 * ReadConfig must run before ReadPLCInterface, because the interface file name uses config.PCName,
 * and the PLC must be open before StartRead begins polling.
 */
using System;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Runtime.InteropServices;
using ActUtlTypeLib;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Linq;
using RelayWrapper;
using System.Data.SqlClient;
using System.Diagnostics;

namespace RalraRix
{
    /// <summary>
    /// MainWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Carries the interface of the station that raised START and the model id read from that
        /// station's MODELID device.
        /// </summary>
        public delegate void PLCStartEventHandler(PLCInterface plcInterface, int selectedModelId);
        /// <summary>
        /// Subscribed once in Window_ContentRendered, and only when UsePLC is on; it is raised from
        /// the polling task, so its handlers run on that background thread rather than the UI
        /// thread.
        /// </summary>
        public event PLCStartEventHandler StartOnEvent;

        /// <summary>
        /// One PLC connection shared by the UI thread, the polling task and the Start tasks;
        /// PLCOpen opens it with a logical station number and PLCClose closes it.
        /// </summary>
        private ActUtlType actUtlType = new ActUtlType();//PLC
        /// <summary>
        /// The array the polling loop reads; StartRead replaces this initial two-slot array with
        /// the list it is given, so index 0 and 1 are the two stations.
        /// </summary>
        private PLCInterface[] plcInterface = new PLCInterface[2];//station 2 ..
        /// <summary>
        /// These paths are built from the current directory when the window object is constructed,
        /// so they follow whatever working directory the process had at that moment.
        /// </summary>
        public readonly string ModelConfFile = System.Environment.CurrentDirectory + @"\Config\RCM_Models.xml";
        public readonly string ConfigFile = System.Environment.CurrentDirectory + @"\Config\Config.xml";
        public readonly string dbInfoFile = System.Environment.CurrentDirectory + @"\Config\db.xml";

        /// <summary>
        /// Replaced by the first table of the model XML in ReadModelLists; its MODELID primary key
        /// is what lets Rows.Find look up the model id sent by the PLC.
        /// </summary>
        private DataTable modelListTable = new DataTable();
        /// <summary>
        /// Filled by ReadPLCInterface in the order the entries appear in the file; only two slots
        /// exist, so a third entry throws inside the loop and the catch turns it into a failed
        /// read.
        /// </summary>
        private PLCInterface[] plcInterfaceList = new PLCInterface[2];
        /// <summary>
        /// Deserialized by ReadConfig at startup and again after the settings dialog is accepted;
        /// UsePLC is also changed in memory by the handler checkbox, and SaveConfig writes it back
        /// on close.
        /// </summary>
        public Config config;
        /// <summary>
        /// Address, user, password and database name set by ReadDBInfo and used to build the
        /// connection strings in CheckPreprocess and SaveToDB.
        /// </summary>
        private DBConf dbConf;

        /// <summary>
        /// Opened in Window_ContentRendered, switched per channel in StartMain, turned fully off
        /// for Secondary models and closed when the window closes.
        /// </summary>
        private RelayWrapper.Relay8CH relayHandler = new RelayWrapper.Relay8CH();

        /// <summary>
        /// Set by cmbModel_SelectionChanged; Type chooses between the Main and Secondary
        /// programming paths, and BinaryFile is the file handed to T32Remote.exe.
        /// </summary>
        private ModelInfo modelInfo = new ModelInfo();
        private Task plcTask;
        /// <summary>
        /// Loop flag for ReadPLCDataProc: StartRead sets it and PLCClose clears it; the loop also
        /// returns on its own right after it raises a start.
        /// </summary>
        private bool bPLCReading = false;

        /// <summary>
        /// Filled by FetchBarcode and read later by CheckPreprocess and SaveToDB, so it holds the
        /// barcode of the most recent run.
        /// </summary>
        private String Barcode;
        public MainWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Marshals onto the UI thread with a synchronous Dispatcher.Invoke, so background tasks
        /// can call it and continue only after the text is shown. With bAppend it adds a CRLF line
        /// and scrolls down, otherwise it replaces the whole box; every message also goes to the
        /// log.
        /// </summary>
        public void DisplayText(string msg, bool bAppend = true)
        {
            this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal,
                new Action(
                delegate ()
                {
                    if (bAppend)
                    {
                        txtNotify.AppendText(msg + "\r\n");
                        txtNotify.ScrollToEnd();
                    }
                    else
                        txtNotify.Text = msg;

                    BkLogger.Logger.Instance.Info(msg);
                }));
        }

        /// <summary>
        /// Uses the same synchronous dispatcher hop so WriteResult can colour the result label from
        /// a worker task.
        /// </summary>
        private void SetLabelBackground(Label component, Color color, string text)
        {
            this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal,
                new Action(
                delegate ()
                {
                    var brush = new SolidColorBrush(color);
                    component.Background = brush;
                    component.Content = text;
                }));
        }
        /// <summary>
        /// Sets the progress value on the UI thread; bDone additionally shows the result label and
        /// hides the bar.
        /// </summary>
        private void ReportProgress(int i, bool bDone = false)
        {
            this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal,
                new Action(
                delegate ()
                {
                    progressbar.Value = i;
                    if (bDone)
                    {
                        lblResult.Visibility = Visibility.Visible;
                        progressbar.Visibility = Visibility.Hidden;
                    }
                }));
        }

        /// <summary>
        /// Runs before ContentRendered; the checkbox state set here is overwritten there from
        /// config.UsePLC.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            progressbar.Visibility = Visibility.Hidden;
            cmbUseHandler.IsChecked = true;
        }

        //옵션에 필요한 정보 read
        private void Window_ContentRendered(object sender, EventArgs e)
        {
            // Startup order matters: the config is read first because every later step depends on
            // it, and a missing or unreadable config shows the error and ends the process. A DB
            // info failure is only reported, the model list is loaded, the relay is opened, and
            // the PLC is set up last.
            string error = "";
            config = ReadConfig(ref error);

            if (config == null)
            {
                MessageBox.Show(error);
                System.Environment.Exit(0);
            }
            // The handler checkbox mirrors the saved UsePLC setting.
            cmbUseHandler.IsChecked = config.UsePLC;

            //db info read
            if (config.UseDB && !ReadDBInfo())
            {
                DisplayText("Failed to read DB info : " + dbInfoFile);
            }

            //model read
            ReadModelLists();

            // The port name gets a fixed prefix and is copied into unmanaged ANSI memory for the
            // relay DLL; the length passed is the managed string length, which equals the ANSI
            // byte count for plain ASCII text. The buffer is freed on both the failure and success
            // branches after OpenDevice returns.
            string strPort = string.Format("&&&&{0}", config.RelayPort);
            IntPtr ip = Marshal.StringToHGlobalAnsi(strPort);
            if (!relayHandler.OpenDevice(ip, strPort.Length))
            {
                DisplayText("Failed to open relay " + config.RelayPort, true);
                Marshal.FreeHGlobal(ip);
                // Returning here skips all PLC setup and the final "Ready" label, so a relay
                // failure leaves the station without PLC polling.
                return;
            }
            DisplayText("Relay connected.", true);
            Marshal.FreeHGlobal(ip);

            if (config.UsePLC)
            {
                // Needs config.PCName, which is why this follows ReadConfig; a missing or
                // malformed interface file ends the process.
                if (!ReadPLCInterface(ref error))
                {
                    MessageBox.Show(error);
                    System.Environment.Exit(0);
                }

                //auto start
                bool bPLC = PLCOpen(1);
                // The open is tried at most three times with logical station 1; only the third
                // failure shows the message and exits.
                if (!bPLC)
                {
                    bPLC = PLCOpen(1);
                    if (!bPLC)
                    {
                        bPLC = PLCOpen(1);
                        if (!bPLC)
                        {
                            MessageBox.Show("PLC 연결 실패! 네트워크를 확인하세요.");
                            System.Environment.Exit(0);
                        }
                    }
                }

                //plc connected..
                DisplayText("PLC connected.", true);
                //plc command event
                StartOnEvent += new PLCStartEventHandler(mxPLCRemote_StartOnEvent);
                //read loop
                StartRead(plcInterfaceList);
                // Runs right after polling has started: both stations get OK, NG and COMPLETE
                // cleared to 0 and READY set to 6, the same values ReadPLCDataProc writes when a
                // station reports DONE. The Start button is disabled because runs are triggered by
                // the PLC.
                actUtlType.SetDevice(plcInterfaceList[0].OK, 0);
                actUtlType.SetDevice(plcInterfaceList[0].NG, 0);
                actUtlType.SetDevice(plcInterfaceList[0].COMPLETE, 0);
                actUtlType.SetDevice(plcInterfaceList[0].READY, 6);
                actUtlType.SetDevice(plcInterfaceList[1].OK, 0);
                actUtlType.SetDevice(plcInterfaceList[1].NG, 0);
                actUtlType.SetDevice(plcInterfaceList[1].COMPLETE, 0);
                actUtlType.SetDevice(plcInterfaceList[1].READY, 6);
                btnStart.IsEnabled = false;
            }

            lblResult.Content = "Ready";
        }

        //PLC - remote start
        void mxPLCRemote_StartOnEvent(PLCInterface plcInterface, int selectedModelId)
        {
            // Runs on the polling task. The PLC model id is looked up through the MODELID primary
            // key; an unknown id shows a message and returns without starting a run.
            DataRow row = modelListTable.Rows.Find(selectedModelId);
            if (row == null)
            {
                DisplayText("PLC 선택 모델을 확인하세요!");
                return;
            }

            // The row index equals the combo index because ReadModelLists added the names in row
            // order.
            int index = modelListTable.Rows.IndexOf(row);

            this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal,
                new Action(
                delegate ()
                {
                    // Setting SelectedIndex fires cmbModel_SelectionChanged on the UI thread, and
                    // because Invoke waits for it, modelInfo is already updated when the task
                    // below starts Start.
                    cmbModel.SelectedIndex = index;
                }));
            //task start
            Task.Factory.StartNew(() => Start(plcInterface));
        }

        private void OnPLCStart(int selectedModelId)
        {
            DataRow row = modelListTable.Rows.Find(selectedModelId);
            if (row == null)
            {
                DisplayText("PLC 선택 모델을 확인하세요!");
                return;
            }

            int index = modelListTable.Rows.IndexOf(row);

            this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal,
                new Action(
                delegate ()
                {
                    cmbModel.SelectedIndex = index;
                }));
        }

        /// <summary>
        /// A missing model file leaves both the table and the combo box empty. Only the first table
        /// of the DataSet is used, and MODELID becomes its primary key for later Rows.Find lookups.
        /// </summary>
        private void ReadModelLists()
        {
            if (File.Exists(ModelConfFile))
            {
                DataSet ds = new DataSet();
                ds.ReadXml(ModelConfFile);

                modelListTable = ds.Tables[0];
                modelListTable.PrimaryKey = new DataColumn[1] { modelListTable.Columns["MODELID"] };

                for (int i = 0; i < modelListTable.Rows.Count; i++)
                {
                    // Names are added in row order, which keeps combo index and row index the same
                    // for cmbModel_SelectionChanged and the PLC handler.
                    cmbModel.Items.Add(modelListTable.Rows[i]["Name"]);
                }
            }
        }

        /// <summary>
        /// On OK the config is read again from ConfigFile and DB info is reloaded when UseDB is on;
        /// the relay and PLC connections are not reopened here.
        /// </summary>
        private void SetConfig_Click(object sender, RoutedEventArgs e)
        {
            ConfigForm configForm = new ConfigForm();
            configForm.Owner = this;
            configForm.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            configForm.ShowDialog();

            if (configForm.DialogResult == true)
            {
                string error = "";
                config = ReadConfig(ref error);
                if (config == null)
                {
                    DisplayText("Failed to read config! "+error);
                    return;
                }
                if (config.UseDB && !ReadDBInfo())
                {
                    DisplayText("Failed to read DB info : " + dbInfoFile);
                }
            }
        }

        private void btnSelectFw_Click(object sender, RoutedEventArgs e)
        {
            // Parallel arrays indexed by the combo selection: for index 0 or 1 they give the
            // generated cmm name and its template name.
            string[] download_cmm_file = new string[] { "download_Glass.cmm", "download_Vision.cmm" };
            string[] download_cmm_file_template = new string[] { "download_Glass_template.cmm", "download_Vision_template.cmm" };

            string selectFile = "";
            System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
            openFileDialog.Title = "펌웨어 파일 선택";
            // The file filter depends on combo position: indexes 0 and 1 ask for .s19, index 2 for
            // .sap, and any other index keeps the dialog's default filter.
            switch (cmbModel.SelectedIndex)
            {
                case 0:
                case 1:
                    openFileDialog.Filter = "F/W file(*.s19) | *.s19";
                    break;
                case 2:
                    openFileDialog.Filter = "F/W file(*.sap) | *.sap";
                    break;
            }

            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                selectFile = openFileDialog.FileName;
            }
            else
            {
                return;
            }

            BkLogger.Logger.Instance.Info("selected F/W Path : " + selectFile);

            // The chosen file is copied into the fwfiles folder under the working directory with
            // its original name; an existing copy is deleted first and a short pause comes before
            // the copy.
            string target = string.Format("{0}\\fwfiles\\{1}", System.Environment.CurrentDirectory, System.IO.Path.GetFileName(selectFile));

            try
            {
                if (System.IO.File.Exists(target))
                    System.IO.File.Delete(target);

                Thread.Sleep(100);
                System.IO.File.Copy(selectFile, target);
            }
            catch (Exception ex)
            {
                DisplayText(ex.Message);
                return;
            }

            bool bOK = false;
            // Indexes 0 and 1 fill a cmm template; for example index 1 writes
            // fwfiles\download_Vision.cmm from Config\download_Vision_template.cmm. Index 2 loads
            // the file into the Cyclone, and any other index leaves bOK false so failure is
            // reported.
            switch (cmbModel.SelectedIndex)
            {
                case 0:
                case 1:
                    string cmm_file_path = System.Environment.CurrentDirectory + @"\fwfiles\" +
                            download_cmm_file[cmbModel.SelectedIndex];
                    string template_file_path = System.Environment.CurrentDirectory + @"\Config\" +
                         download_cmm_file_template[cmbModel.SelectedIndex];
                    bOK = MakeDownloadcmm(template_file_path, cmm_file_path, target);
                    break;
                case 2:
                    bOK = AddImageToCyclone(target);
                    break;
            }

            if (bOK)
            {
                DisplayText("펌웨어 파일 등록 완료!");
            }
            else
                DisplayText("펌웨어 파일 등록 실패!");
        }

        /// <summary>
        /// Reads the whole template, replaces every [FW_FILE_PATH] placeholder with fwfile and
        /// overwrites target_file. It returns true only once the write has finished; a missing
        /// template is written straight to txtNotify, which works here because this is called from
        /// a click handler on the UI thread.
        /// </summary>
        private bool MakeDownloadcmm(string template, string target_file, string fwfile)
        {
            bool bOK = false;
            if (!System.IO.File.Exists(template))
            {
                txtNotify.Text = template + " cmm 템플릿이 없습니다.";
                return false;
            }
            try
            {
                using (StreamReader sr = new StreamReader(template))
                {
                    string text = sr.ReadToEnd();
                    text = text.Replace("[FW_FILE_PATH]", fwfile);

                    using (StreamWriter sw = new StreamWriter(target_file, false)) //false to overwrite
                    {
                        sw.Write(text);
                        sw.Close();
                        bOK = true;
                    }
                    BkLogger.Logger.Instance.Debug(string.Format("[FW_FILE_PATH] : {0}", fwfile));
                }
            }
            catch (Exception ex)
            {
                DisplayText("Failed to make cmm : " + ex.Message);
                bOK = false;
            }
            return bOK;
        }

        /// <summary>
        /// Connects to the Cyclone on "USB1", where a handle of 0 means the connection failed. It
        /// erases every stored image, adds the firmware as image 1, reports success only when
        /// addCycloneImage returns 1, and then disconnects all Cyclones.
        /// </summary>
        private bool AddImageToCyclone(string FwFile)
        {
            UInt32 device;
            bool bOK = false;

            device = cyclone_control_api.connectToCyclone("USB1");

            //Verify that the device was opened successfully:
            if (device == 0)
            {
                DisplayText("Error Opening Cyclone Device");
            }
            else
            {
                //Erase the images on the device
                UInt32 numImages = cyclone_control_api.countCycloneImages(device);

                // Image numbers start at 1, so with three stored images this erases 1, 2 and 3.
                for (uint z = 0; z < numImages; z++)
                {
                    cyclone_control_api.eraseCycloneImage(device, z + 1);
                }

                UInt32 imageAdded = cyclone_control_api.addCycloneImage(
                    device,
                    1,
                    true,
                    FwFile);

                if (imageAdded == 1)
                {
                    DisplayText("Adding Image was successful.");
                    string description = cyclone_control_api.getImageDescription(device, 1);
                    DisplayText("Image 1 : " + description);
                    bOK = true;
                }
                else
                {
                    DisplayText("Cyclone add image Error! error code: " +
                            cyclone_control_api.getErrorCode(device, 1));
                }

                cyclone_control_api.disconnectFromAllCyclones();
            }
            return bOK;
        }

        //read barcode
        public bool FetchBarcode(PLCInterface plcInterface)
        {
            int tmp = 0;
            // BARCODE holds an address such as "D2000"; the first character is dropped and the
            // rest parsed as the starting word number. The loop then reads 30 consecutive word
            // devices, each giving two characters, low byte first, for up to 60 characters. The
            // address is rebuilt with at least four digits, so 2000 gives "D2000" and 12 gives
            // "D0012". Returns true in every path.
            string str = plcInterface.BARCODE.Substring(1);//D2000 -> 2000
            int startPos = Int32.Parse(str);

            Barcode = "";
            for (int i = 0; i < 30; i++)
            {
                actUtlType.GetDevice("D" + startPos.ToString("D4"), out tmp);
                byte[] buffer = new byte[4];
                buffer[0] = 0;
                buffer[1] = 0;
                buffer[2] = (byte)(tmp >> 8);
                buffer[3] = (byte)(tmp);

                // Low byte first: a word value of 0x4241 adds 'A' (0x41) and then 'B' (0x42),
                // giving "AB".
                char ac = (char)buffer[3];
                Barcode += ac.ToString();
                ac = (char)buffer[2];
                Barcode += ac.ToString();

                startPos++;
            }

            // Removes the trailing NUL characters that come from unused zero words after a short
            // barcode; NULs inside the text stay.
            Barcode = Barcode.TrimEnd('\0');

            return true;
        }

        #region model change
        /// <summary>
        /// Fires for user changes and for the PLC handler's selection. An empty MODELID shows an
        /// error and leaves modelInfo unchanged, and a non-numeric one makes Int32.Parse throw.
        /// Name, Type and Binary are then copied from the same row.
        /// </summary>
        private void cmbModel_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int selectedIndex = cmbModel.SelectedIndex;

            //model 정보 setting
            string modelId = modelListTable.Rows[selectedIndex]["MODELID"].ToString();
            if (modelId == "")
            {
                DisplayText("MODEL ID ERROR!");
                return;
            }
            modelInfo.MODELID = Int32.Parse(modelId);
            modelInfo.Name = modelListTable.Rows[selectedIndex]["Name"].ToString();
            modelInfo.Type = modelListTable.Rows[selectedIndex]["Type"].ToString();
            modelInfo.BinaryFile = modelListTable.Rows[selectedIndex]["Binary"].ToString();

            DisplayText("모델 : " + modelInfo.Name);
            // Secondary models program through the Cyclone with the relays off, while the Main
            // path switches channels 1 and 2 on in StartMain.
            if (modelInfo.Type == "Secondary")
            {
                relayHandler.RelayAllOff();
            }
        }

        private void OnPLCStart(object obj)
        {
            Task.Factory.StartNew(() => Start(obj));
        }
        #endregion
        
        //btnStart 
        private void btnStart_Click(object sender, RoutedEventArgs e)
        {
            // A model must be selected. The run goes to the thread pool so the UI stays
            // responsive; plcInterfaceList[0] is only filled when UsePLC was on at startup, and
            // Start only uses the interface when config.UsePLC is true.
            if (cmbModel.SelectedIndex < 0)
            {
                MessageBox.Show("모델을 선택하세요.");
                return;
            }
            Task.Factory.StartNew(() => Start(plcInterfaceList[0])); 
        }

        /// <summary>
        /// Runs on a worker task. It reads the barcode, optionally checks the board in the
        /// database, programs it, saves the result and reports OK or NG to the PLC. It returns true
        /// in every case, so the outcome is only reported through the PLC devices, the label and
        /// the text box.
        /// </summary>
        public bool Start(object obj)
        {
            //read pcb barcode
            string details = "";
            bool bOk = false;

            PLCInterface plcInterface = (PLCInterface)obj;
            if (config.UsePLC)
            {
                DisplayText("PCB 바코드 읽는 중 .. ");
                bOk = FetchBarcode(plcInterface);
                if (bOk)
                {
                    DisplayText(string.Format("PCB 바코드 : {0}", Barcode));
                }
                else
                {
                    string msg = "Barcode 읽기 실패 ";
                    DisplayText(msg);
                    actUtlType.SetDevice(plcInterface.NG, 1);
                    actUtlType.SetDevice(plcInterface.COMPLETE, 1);
                }
            }
            System.Threading.Thread.Sleep(200);

            // With Use DB on, a board that fails the process check is NG and is not programmed.
            if (config.UseDB && !CheckPreprocess(ref details))
            {
                // With the check failed, programming and SaveToDB are skipped, and details holds
                // the message from CheckPreprocess.
                bOk = false;
            }
            else
            {
                // Only an exact, case-sensitive "Secondary" picks the Cyclone path; any other
                // Type, including an empty one, runs StartMain.
                if (modelInfo.Type == "Secondary")
                    bOk = StartSecondary(plcInterface, ref details);
                else
                    bOk = StartMain(plcInterface, ref details);

                // A DB save failure is only displayed; it does not change bOk, which is what gets
                // sent to the PLC.
                string dbError = "";
                if (config.UseDB && !SaveToDB(bOk, ref dbError))
                {
                    DisplayText(dbError);
                }
            }
            // details is shown for both outcomes: the success text, the programming error or the
            // preprocess NG message.
            DisplayText(details);

            //보드 상태에 따른 PLC Signal 설정
            DisplayText("핸들러에 결과 전송", true);
            // Polling is restarted after the result is written, because ReadPLCDataProc returns as
            // soon as it raises a start.
            if (config.UsePLC)
            {
                WriteResult(plcInterface, bOk, details);
                StartRead(plcInterfaceList);
            }

            return true;
        }

        /// <summary>
        /// Switches relay channels 1 and 2 on, makes sure the debugger GUI process is running, then
        /// runs the download. The reported progress goes 10, 20, then 30 inside DownloadMain, and
        /// 100 with the bar hidden on success.
        /// </summary>
        public bool StartMain(PLCInterface plcInterface, ref string details)
        {
            SetRelay(1, 1); //ch1 CAN
            SetRelay(2, 1); //ch2 10V
            bool ret = RunT32(@"C:\T32\bin\windows64\t32mppc.exe", ref details);
            if (!ret)
            {
                // A launch failure is recorded but the download is still tried; DownloadMain
                // overwrites details on its own failures and on success, so this text survives
                // only if every retry ended with the retryable error.
                details = "Failed to execute Trace 32! ";
            }

            ReportProgress(10);
            ReportProgress(20);
            DisplayText("\r\n_________________________________");
            DisplayText("F/W 다운로드를 시작합니다...");

            ret = DownloadMain(ref details);
            if (ret)
            {
                ReportProgress(100, true);
                details = "F/W Download Success!";
            }
            System.Threading.Thread.Sleep(200);

            System.Threading.Thread.Sleep(200);

            return ret;
        }

        /// <summary>
        /// Checks that the model's binary and T32Remote.exe exist, then runs "T32Remote.exe
        /// &lt;binary&gt;" through cmd.exe and reads the output.
        /// </summary>
        private bool DownloadMain(ref string details)
        {
            bool r = false;
            ReportProgress(30);
            string cmd;

            string s19file = modelInfo.BinaryFile; //절대경로이어야 함

            if (!System.IO.File.Exists(s19file))
            {
                details = s19file + " 을 찾을 수 없습니다.";
                return false;
            }
            if (!System.IO.File.Exists(System.Environment.CurrentDirectory + @"\T32Remote.exe "))
            {
                details = "T32Remote.exe 파일을 찾을 수 없습니다.";
                return false;
            }

            cmd = System.Environment.CurrentDirectory + @"\T32Remote.exe " + s19file;

            string resultValue = "";
            // Up to three attempts: the text "F/W download OK" (any case) means success, "error
            // initializing TRACE32" triggers another attempt, and any other output fails at once,
            // with the extracted line as details.
            for (int i = 0; i < 3; i++) //retry
            {
                RunCmd(cmd, ref resultValue);
                System.Threading.Thread.Sleep(500);
                // The result line is the whole line that follows the first line of the output
                // containing the binary path. For example, with output "...T32Remote.exe
                // C:\fw\a.s19\r\nDownload done\r\n", pos2 is the CRLF after the path, pos3 the
                // next CRLF, and sValue becomes "Download done".
                int pos1 = resultValue.IndexOf(modelInfo.BinaryFile); //filename 의 다음 라인에 결과가..
                int pos2 = resultValue.IndexOf("\r\n", pos1 + 1);
                int pos3 = resultValue.IndexOf("\r\n", pos2 + 1);
                string sValue = resultValue.Substring(pos2 + 2, pos3 - pos2 - 2);
                DisplayText(sValue);

                if (resultValue.IndexOf("F/W download OK", StringComparison.OrdinalIgnoreCase) >= 0) //ok
                {
                    DisplayText("F/W download is complete.");
                    r = true;
                    break;
                }
                else if (resultValue.IndexOf("error initializing TRACE32") >= 0)// error로 실패한 경우 재시도
                {
                    continue;
                }
                else
                {
                    details = sValue;
                    break;
                }
            }

            return r;
        }

        #region Secondary ECU 처리

        /// <summary>
        /// Turns every relay off and waits 500 ms, then probes the Cyclone DLL by enumerating ports
        /// and logging its version. Any exception there, such as the DLL not loading, ends the run
        /// with a message. After that it reports progress 10, waits one second and programs through
        /// DownloadSecondary.
        /// </summary>
        private bool StartSecondary(PLCInterface plcInterface, ref string details)
        {
            bool bOK = false;
            relayHandler.RelayAllOff();
            System.Threading.Thread.Sleep(500);
            //cyclone check is only for M4 secondary
            try
            {
                cyclone_control_api.enumerateAllPorts();
                BkLogger.Logger.Instance.Info("cyclone SDK Dll version " + cyclone_control_api.version());
            }
            catch (Exception)
            {
                details = "cyclone dll 찾을 수 없습니다.";
                return false;
            }
            
            DisplayText("\r\n_________________________________");
            DisplayText("F/W 다운로드를 시작합니다...");

            ReportProgress(10);
            System.Threading.Thread.Sleep(1000);

            bOK = DownloadSecondary(ref details);

            return bOK;
        }

        /// <summary>
        /// Connects to "USB1", starts executing stored image 1 and polls roughly every millisecond
        /// until checkCycloneExecutionStatus returns 0; the error count then decides the result. On
        /// success error holds the success text, which Start later displays as details.
        /// </summary>
        private bool DownloadSecondary(ref string error)
        {
            UInt32 device;
            bool bOK = false;

            device = cyclone_control_api.connectToCyclone("USB1");
            //Verify that the device was opened successfully:
            if (device == 0)
            {
                error = "Failed to open cyclone device!";
                return false;
            }

            cyclone_control_api.startImageExecution(device, 1);

            DisplayText("Programming Image 1 ... ");

            bool ret = false;
            int x = 0;

            int progress = 11;
            while (bOK == false)
            {

                if (cyclone_control_api.checkCycloneExecutionStatus(device) == 0)
                {
                    if (cyclone_control_api.getNumberOfErrors(device) == 0)
                    {
                        error = "Programming was successful.";
                        ret = true;
                    }
                    else
                    {
                        ret = false;
                        error = "cyclone Error Code = " +
                                cyclone_control_api.getErrorCode(device, 1);
                    }

                    bOK = true;
                }

                // Progress starts at 11 and goes up by one every fifth poll: polls 0, 5, ... 45
                // report 11 through 20.
                if (x % 5 == 0)
                    ReportProgress(progress++);

                Thread.Sleep(1); x++;
            }

            cyclone_control_api.disconnectFromAllCyclones();
            return ret;
        }
        #endregion

        #region Common
        /// <summary>
        /// A value of 1 switches the channel on; any other value switches it off.
        /// </summary>
        private bool SetRelay(int Channel, int OnOff)
        {
            if (OnOff == 1)
                return relayHandler.RelayOn(Channel);
            else
                return relayHandler.RelayOff(Channel);
        }

        /// <summary>
        /// If a process with the executable's name is already running, it returns true without
        /// starting another. Otherwise it starts the file and checks up to 100000 times, sleeping 1
        /// ms each time, so at least 100 seconds, for a process named t32mppc. It returns true
        /// whether or not that process appeared, and false only when the file does not exist.
        /// </summary>
        private bool RunT32(string path, ref string error)
        {
            Process[] procName = Process.GetProcessesByName(System.IO.Path.GetFileNameWithoutExtension(path));

            if (procName.Length > 0)
            {
                error = "t32 GUI is already running.";
                return true;
            }

            ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo();
            startInfo.FileName = path;

            if (File.Exists(startInfo.FileName))
            {
                Process.Start(startInfo);

                for (int i = 0; i < 100000; i++) //time out
                {
                    Process[] procName1 = Process.GetProcessesByName("t32mppc");
                    if (procName1.Length > 0)
                    {
                        error = "started t32mppc";
                        break;
                    }
                    Thread.Sleep(1);
                }
            }
            else
            {
                error = "t32mppc file is not exist.";
                return false;
            }

            return true;
        }

        //window CMD창에서 수행하는 것을 코드에서 하게 함
        private void RunCmd(string cmd, ref string resultValue)
        {
            ProcessStartInfo processInfo = new ProcessStartInfo();
            Process process = new Process();

            processInfo.FileName = "cmd.exe";
            processInfo.CreateNoWindow = true;
            processInfo.UseShellExecute = false;

            // *** Redirect the output ***
            processInfo.RedirectStandardInput = true;
            processInfo.RedirectStandardOutput = true;
            processInfo.RedirectStandardError = true;
            process.StartInfo = processInfo;

            process.Start();
            process.StandardInput.WriteLine(cmd);
            process.StandardInput.Close();

            resultValue = process.StandardOutput.ReadToEnd();
            process.WaitForExit();

            process.Close();

            BkLogger.Logger.Instance.Info(cmd);
        }

        //process validation
        private bool CheckPreprocess(ref string errorMsg)
        {
            bool bOk = false;

            String connectionString = string.Format("server = {0},1433; uid = {1}; pwd = {2}; database = {3}",
                                dbConf.IP, dbConf.UserID, dbConf.Pwd, dbConf.DBName);
            SqlConnection sqlConnection = new SqlConnection();
            sqlConnection.ConnectionString = connectionString;

            try
            {
                sqlConnection.Open();
            }
            catch (Exception)
            {
                errorMsg = "Failed to open DB!";
                BkLogger.Logger.Instance.Error("DB connecting error : " + dbConf.IP + " / " + dbConf.DBName);
                return false;
            }

            if (sqlConnection.State == System.Data.ConnectionState.Open)
            {
                string strSql = "EXEC SP_SMD_IF_PCB_CHECK_SUNROOF '10', @barcode, @machineCode, @fwVersion";
                BkLogger.Logger.Instance.Debug(strSql + " : " + Barcode);

                SqlCommand cmd = new SqlCommand();
                cmd.Connection = sqlConnection;
                cmd.CommandText = strSql;
                // Values go in as SqlCommand parameters, so the barcode text is never part of the
                // SQL string.
                cmd.Parameters.AddWithValue("@barcode", Barcode ?? "");
                cmd.Parameters.AddWithValue("@machineCode", "machinecode");
                cmd.Parameters.AddWithValue("@fwVersion", "fwversion");

                try
                {
                    using (SqlDataReader rdr = cmd.ExecuteReader())
                    {
                        // [t-SQL의 select문의 실행결과를 table형태로 클라이언트로 보냄]

                        if (rdr.Read())
                        {
                            string result;
                            result = rdr.GetString(0);

                            // Only the exact string "OK" in the first column of the first row
                            // passes; any other text becomes an NG message, no row at all is
                            // reported separately, and a non-string column throws and is caught
                            // below.
                            if (result.Equals("OK"))
                            {
                                bOk = true;
                            }
                            else
                            {
                                errorMsg = "공정 체크 NG : " + result;
                                bOk = false;
                            }
                        }
                        else
                        {
                            errorMsg = "There is no *** Result matching the ***!";
                            bOk = false;
                        }
                    }
                }
                catch (Exception ex)
                {
                    errorMsg = "Failed to get *** Result!";
                    BkLogger.Logger.Instance.Error("DB execute error : " + cmd.CommandText + " : " + ex.Message);
                    bOk = false;
                }

                // Reached on both the success and the caught-exception paths once the connection
                // is open.
                sqlConnection.Close();
            }
            return bOk;
        }

        /// <summary>
        /// Uses the same connection pattern as CheckPreprocess, but calls mode '11' with one JSON
        /// parameter and treats a first-column "OK" as saved.
        /// </summary>
        public bool SaveToDB(bool result, ref string errorMsg)
        {
            bool bOk = false;

            String connectionString = string.Format("server = {0},1433; uid = {1}; pwd = {2}; database = {3}",
                                dbConf.IP, dbConf.UserID, dbConf.Pwd, dbConf.DBName);
            SqlConnection sqlConnection = new SqlConnection();
            sqlConnection.ConnectionString = connectionString;

            try
            {
                sqlConnection.Open();
            }
            catch (Exception)
            {
                errorMsg = "Failed to open DB!";
                BkLogger.Logger.Instance.Error("DB connecting error : " + dbConf.IP + " / " + dbConf.DBName);
                return false;
            }

            if (sqlConnection.State == System.Data.ConnectionState.Open)
            {
                // Doubled braces in the format string produce literal braces; for example Barcode
                // "AB12" with a pass gives {"barcode_no":"AB12",
                // "machine_code":"machinecode","process_result":"합"}, and a fail writes "불"
                // instead.
                string json = string.Format("{{\"barcode_no\":\"{0}\", \"machine_code\":\"{1}\",\"process_result\":\"{2}\"}}",
                    Barcode, "machinecode", result ? "합" : "불");
                string strSql = "EXEC SP_SMD_IF_PCB_CHECK_SUNROOF '11', @json";

                BkLogger.Logger.Instance.Debug(strSql + " : " + json);

                SqlCommand cmd = new SqlCommand();
                cmd.Connection = sqlConnection;
                cmd.CommandText = strSql;
                cmd.Parameters.AddWithValue("@json", json);

                try
                {
                    using (SqlDataReader rdr = cmd.ExecuteReader())
                    {
                        // [t-SQL의 select문의 실행결과를 table형태로 클라이언트로 보냄]

                        if (rdr.Read())
                        {
                            string dbResult;
                            dbResult = rdr.GetString(0);

                            if (dbResult.Equals("OK"))
                            {
                                bOk = true;
                            }
                            else
                            {
                                errorMsg = "실적 처리 : " + dbResult;
                                bOk = false;
                            }
                        }
                        else
                        {
                            errorMsg = "There is no *** Result matching the ***!";
                            bOk = false;
                        }
                    }
                }
                catch (Exception ex)
                {
                    errorMsg = "Failed to !";
                    BkLogger.Logger.Instance.Error("DB execute error : " + cmd.CommandText + " : " + ex.Message);
                    bOk = false;
                }

                sqlConnection.Close();
            }
            return bOk;
        }

        private bool InsertDb(SqlConnection sqlConnection, string ScannedQR, string qrScanResult,
            string markingResult, string error_code, ref string errorMsg)
        {
            bool bOk = false;
            return bOk;
        }

        private bool UpdateDb(SqlConnection sqlConnection, string ScannedQR, string qrScanResult,
            string markingResult, string error_code, ref string errorMsg)
        {
            bool bOk = false;
            return bOk;
        }
        #endregion
        #region Read

        /// <summary>
        /// Returns true only when the file exists, has a /DBInfo root and contains Addr, User and
        /// Pwd; DBName is optional and falls back to a fixed text. A load or parse exception is
        /// logged and gives false.
        /// </summary>
        public bool ReadDBInfo()
        {
            if (File.Exists(dbInfoFile))
            {
                XmlDocument doc = new XmlDocument();
                try
                {
                    doc.Load(dbInfoFile);
                    XmlNode node1 = doc.SelectSingleNode("/DBInfo");
                    if (node1 != null)
                    {
                        if (node1["Addr"] == null || node1["User"] == null || node1["Pwd"] == null)
                            return false;

                        dbConf.IP = node1["Addr"].InnerText;
                        dbConf.UserID = node1["User"].InnerText;
                        dbConf.Pwd = node1["Pwd"].InnerText;
                        dbConf.DBName = node1["DBName"] == null ? "    ***   " : node1["DBName"].InnerText;
                        return true;
                    }
                }
                catch (Exception ex)
                {
                    BkLogger.Logger.Instance.Error("MainWindow:ReadDBInfo : " + ex.Message + " ---" + dbInfoFile);
                    return false;
                }
            }
            else
                return false;

            return false;
        }

        //read config
        public Config ReadConfig(ref string error)
        {
            // Deserializes Config with XmlSerializer. A missing file or a deserialization
            // exception returns null with error set, and Window_ContentRendered then ends the
            // process.
            Config config1 = null;
            if (File.Exists(ConfigFile))
            {
                try
                {
                    using (StreamReader sr = new StreamReader(ConfigFile))
                    {
                        XmlSerializer serializer = new XmlSerializer(typeof(Config));
                        config1 = (Config)serializer.Deserialize(sr);
                    }
                }
                catch (Exception ex)
                {
                    error = "Failed to read config.";
                    BkLogger.Logger.Instance.Warn(error + ex.Message);
                    return config1;
                }
            }
            else
            {
                error = "Config file could not be found!";
                BkLogger.Logger.Instance.Warn(error);
                return config1;
            }
            return config1;
        }

        public bool ReadPLCInterface(ref string error)
        {
            // The file name carries PCName as a suffix: PCName "A" reads Config\PLCInterfaceA.xml.
            // Each PLCInterface element under /Root fills the next slot in order. A missing /Root
            // or a missing child element throws on SelectNodes or InnerText, and the catch returns
            // false.
            string plcInterfaceFile = System.Environment.CurrentDirectory + @"\Config\PLCInterface" + config.PCName + ".xml";
            if (File.Exists(plcInterfaceFile))
            {
                XmlDocument doc = new XmlDocument();
                try
                {
                    doc.Load(plcInterfaceFile);
                    int i = 0;
                    XmlNode node = doc.SelectSingleNode("/Root");
                    XmlNodeList plc_nodeList = node.SelectNodes("PLCInterface"); //잘못하면 예외발생함
                    foreach (XmlNode node1 in plc_nodeList)
                    {
                        //0 : 1번기, 1 : 2번기
                        plcInterfaceList[i] = new PLCInterface();
                        plcInterfaceList[i].MODELID = node1["MODELID"].InnerText;
                        plcInterfaceList[i].START = node1["START"].InnerText;
                        plcInterfaceList[i].DONE = node1["DONE"].InnerText;
                        plcInterfaceList[i].BARCODE = node1["BARCODE"].InnerText;
                        plcInterfaceList[i].READY = node1["READY"].InnerText;
                        plcInterfaceList[i].COMPLETE = node1["COMPLETE"].InnerText;
                        plcInterfaceList[i].OK = node1["OK"].InnerText;
                        plcInterfaceList[i].NG = node1["NG"].InnerText;
                        i++;
                    }
                }
                catch (Exception ex)
                {
                    error = "PLC Interface 를 확인하십시오.";
                    BkLogger.Logger.Instance.Warn(ex.Message);
                    return false;
                }
            }
            else
            {
                error = "PLC Interface 설정 파일이 없습니다.";
                BkLogger.Logger.Instance.Warn(error + " : " + plcInterfaceFile);
                return false;
            }
            return true;
        }

        #endregion

        //////////////////////////////////////////////////////////////////////////////////////////////
        #region PLC 처리
        public bool PLCOpen(int stationNumber)
        {
            // Sets the logical station number before opening; only a return code of 0 counts as
            // success.
            actUtlType.ActLogicalStationNumber = stationNumber;
            int retValue = actUtlType.Open();
            if (retValue == 0)
            {
                return true;
            }
            else
                return false;
        }

        //pass Barcode -> start
        public void StartRead(PLCInterface[] plcInterface)
        {
            // Swaps in the interface list and starts a fresh polling task; it is called once at
            // startup and again after each run.
            this.plcInterface = plcInterface;

            bPLCReading = true;
            Task.Run(() => ReadPLCDataProc());
        }

        //non blocking thread
        private void ReadPLCDataProc()
        {
            // Each pass checks station 1 START, station 2 START, station 1 DONE and station 2
            // DONE, in that order. A START of 1 reads that station's model id, raises StartOnEvent
            // on this task and returns, which ends polling until Start calls StartRead again; if
            // both STARTs are set, station 1 wins. A DONE of 1 clears OK, NG and COMPLETE and sets
            // READY to 6, and this repeats on every pass while DONE stays 1. Thread.Sleep(0) only
            // yields, so the loop polls without a delay.
            int readValue = 0;
            int readCmd = 0;
            int readCmd2 = 0;

            while (bPLCReading)
            {
                actUtlType.GetDevice(plcInterface[0].START, out readCmd);
                if (readCmd == 1)
                {
                    BkLogger.Logger.Instance.Debug("[PLC RX] 1 START ");

                    int modelId = -1;
                    actUtlType.GetDevice(plcInterface[0].MODELID, out modelId); //read selected model id
                    StartOnEvent(plcInterface[0], modelId);
                    return;
                }
                actUtlType.GetDevice(plcInterface[1].START, out readCmd2);
                if (readCmd2 == 1)
                {
                    BkLogger.Logger.Instance.Debug("[PLC RX] 2 START");

                    int modelId = -1;
                    actUtlType.GetDevice(plcInterface[1].MODELID, out modelId); //read selected model id
                    StartOnEvent(plcInterface[1], modelId);
                    return;
                }
                //ReadDone
                actUtlType.GetDevice(plcInterface[0].DONE, out readValue);
                if (readValue == 1)
                {
                    BkLogger.Logger.Instance.Debug("[PLC RX] 1 DONE ");
                    actUtlType.SetDevice(plcInterface[0].OK, 0);
                    actUtlType.SetDevice(plcInterface[0].NG, 0);
                    actUtlType.SetDevice(plcInterface[0].COMPLETE, 0);
                    BkLogger.Logger.Instance.Debug("[PLC TX] 1 OK,NG 0.");

                    actUtlType.SetDevice(plcInterface[0].READY, 6);
                    BkLogger.Logger.Instance.Debug("[PLC TX] 1 Ready");
                }
                actUtlType.GetDevice(plcInterface[1].DONE, out readValue);
                if (readValue == 1)
                {
                    BkLogger.Logger.Instance.Debug("[PLC RX] 2 DONE ");
                    actUtlType.SetDevice(plcInterface[1].OK, 0);
                    actUtlType.SetDevice(plcInterface[1].NG, 0);
                    actUtlType.SetDevice(plcInterface[1].COMPLETE, 0);
                    BkLogger.Logger.Instance.Debug("[PLC TX] 2 OK,NG 0.");
                    actUtlType.SetDevice(plcInterface[1].READY, 6);
                    BkLogger.Logger.Instance.Debug("[PLC TX] 2 Ready");
                }
                Thread.Sleep(0);
            }
        }

        //plc write result (ok/ng , complete)
        private void WriteResult(PLCInterface plcInterface, bool bOK, string details)
        {
            // Writes 8 to the OK device on a pass or 9 to the NG device on a fail, then writes 7
            // to COMPLETE last, after the result value. The label is updated through the
            // dispatcher because this runs on a worker task.
            if (bOK)
            {
                actUtlType.SetDevice(plcInterface.OK, 8);
                SetLabelBackground(lblResult, Colors.MediumSeaGreen, "OK");
            }
            else
            {
                actUtlType.SetDevice(plcInterface.NG, 9);
                SetLabelBackground(lblResult, Colors.Salmon, "NG");
            }
            //write complete..
            actUtlType.SetDevice(plcInterface.COMPLETE, 7);
        }

        /// <summary>
        /// Clearing the flag stops the polling loop at its next check, and then the shared PLC
        /// connection is closed.
        /// </summary>
        private void PLCClose()
        {
            bPLCReading = false;
            actUtlType.Close();
        }

        #endregion

        #region config save
        /// <summary>
        /// Writes a Config element with six children over ConfigFile; UsePLC comes from the
        /// checkbox's current state. ReadConfig reads this file back with XmlSerializer on the next
        /// start.
        /// </summary>
        public void SaveConfig()
        {
            XDocument doc = new XDocument();
            XElement root = new XElement("Config",
                    new XElement("PCName", config.PCName),
                    new XElement("PSPort", config.PSPort),
                    new XElement("PSBaudrate", config.PSBaudrate),
                    new XElement("RelayPort", config.RelayPort),
                    new XElement("UseDB", config.UseDB),
                    new XElement("UsePLC", cmbUseHandler.IsChecked)
                    );

            doc.Add(root);
            doc.Save(ConfigFile);
        }
        #endregion

        /// <summary>
        /// The Start button is enabled only when the handler box is unchecked. config.UsePLC
        /// changes only in memory here: no PLC connection is opened or closed, and the value is
        /// saved on close.
        /// </summary>
        private void cmbUseHandler_Click(object sender, RoutedEventArgs e)
        {
            if (cmbUseHandler.IsChecked == true)
                btnStart.IsEnabled = false;
            else
                btnStart.IsEnabled = true;

            config.UsePLC = (bool)cmbUseHandler.IsChecked;
        }

        #region window button
        /// <summary>
        /// Stops polling and closes the PLC and relay; any exception there is caught so that
        /// SaveConfig still runs.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                PLCClose(); //plc thread 삭제
                relayHandler.CloseDevice(0);
            }
            catch (Exception)
            {

            }

            SaveConfig();
        }

        /// <summary>
        /// Swaps the Restore and Maximize buttons and sets an 8-pixel border while maximized and
        /// none otherwise.
        /// </summary>
        private void Window_StateChanged(object sender, EventArgs e)
        {
            if (WindowState == WindowState.Maximized)
            {
                MainWindowBorder.BorderThickness = new Thickness(8);
                RestoreButton.Visibility = Visibility.Visible;
                MaximizeButton.Visibility = Visibility.Collapsed;
            }
            else
            {
                MainWindowBorder.BorderThickness = new Thickness(0);
                RestoreButton.Visibility = Visibility.Collapsed;
                MaximizeButton.Visibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// The window commands can always be executed.
        /// </summary>
        private void CommandBinding_CanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        /// <summary>
        /// The title-bar commands are passed to the standard SystemCommands window actions.
        /// </summary>
        private void CommandBinding_Minimize(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            SystemCommands.MinimizeWindow(this);
        }

        private void CommandBinding_Maximize(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            SystemCommands.MaximizeWindow(this);
        }

        private void CommandBinding_Restore(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            SystemCommands.RestoreWindow(this);
        }

        private void CommandBinding_Close(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            SystemCommands.CloseWindow(this);
        }
        #endregion
    }
}
