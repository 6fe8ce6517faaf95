/*
 * Runs a loaded project. The Open menu reads a project XML whose sections create screen windows
 * and device forms. ConnectDriver then starts a 10 ms timer for virtual variables and one-second
 * poll timers for serial RTU and TCP devices. Every refreshed variable goes through
 * var_OnVirDataChanged, which updates the shape properties bound to its name on every screen, and
 * through var_OnVirEventDataChange, which fires an event string when an event condition changes
 * state. DealEvent parses those event strings, whether they come from clicks or from conditions,
 * and either shows a screen or sets a variable on a worker thread. Bindings and conditions share
 * one AccidenceAnalyzer, created before any timer, whose callbacks look names up in the static
 * device-form list.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Threading;

using VisualGraph;
using iScadaBasic;
using System.Xml;
using System.IO.Ports;


namespace iScadaRun
{
	/// <summary>
	/// Summary description for mainForm.
	/// </summary>
	public class mainForm : System.Windows.Forms.Form
	{
		#region 变量定义

        /// <summary>
        /// Static because the static analyzer callback express_OnAccidenceAnalysis has to search
        /// it.
        /// </summary>
        private  static List<virtualForm> DeviceFormList=new List<virtualForm>();      //设备驱动链表
        /// <summary>
        /// OpenDevForm sets this to the device form it has just created, so after a project load it
        /// refers to the last device entry in document order. The timers and lookups walk
        /// DeviceFormList, not this field.
        /// </summary>
        private virtualForm DevForm=null;                               //设备窗体

        /// <summary>
        /// Holds the TCP masters in creation order, one for each device of a form whose title
        /// contains "ModbusTcpDev". ConnectUserDriver clears and refills it, and CloseDriver
        /// disconnects each entry. Opening a new project does not clear it, so the old entries
        /// remain until the next connect replaces them.
        /// </summary>
        private List<UserDLL> DLLList = new List<UserDLL>();            //驱动DLL链表
        /// <summary>
        /// Holds the serial masters in the order their ports were opened. Like DLLList, it is
        /// cleared only when the drivers are connected again, not when a project is closed. That is
        /// why CloseDriver, which OpenSolution calls before loading, can still reach every port
        /// opened for the previous project.
        /// </summary>
        private List<RTUDLL> RTUDLLList = new List<RTUDLL>();

        /// <summary>
        /// Holds the screens in the order ChildNodes opened them. That order decides which screen
        /// wins a title search in DealEvent and ShowForm and which flagged main screen starts.
        /// var_OnVirDataChanged walks this whole list on every variable change, so a screen takes
        /// part in bindings whether it is shown or not.
        /// </summary>
        private List<FormEdit> editFormList = new List<FormEdit>();     //画面链表
        /// <summary>
        /// The current screen. newFormEdit points it at each new screen, and ShowForm, the 打开画面
        /// event and OpenSolution move it. drawArea_MouseDown hit-tests the draw area of this field
        /// rather than that of the event's sender, so it has to follow the active window for clicks
        /// to land on the right objects.
        /// </summary>
        private FormEdit frmedit;                                       //画面窗体

        /// <summary>
        /// Created in ConnectDriver and disposed when another project is opened. Its Interval is
        /// the unit in which virTimer_Tick counts each virtual variable's refresh period, so
        /// changing the interval keeps the periods in milliseconds correct.
        /// </summary>
        private System.Windows.Forms.Timer virTimer;           //虚拟驱动定时器

        /// <summary>
        /// The directory of the chosen .iScada file. OpenDevForm resolves each "&lt;name&gt;.dev"
        /// device file against it.
        /// </summary>
        private string myProjectPath="";                                  //工程路径
        /// <summary>
        /// The project file name without its ".iScada" extension, set in OpenSolution.
        /// </summary>
        private string myProjectName="";                                  //工程名
        /// <summary>
        /// After OpenSolution this holds the same directory as myProjectPath. openForm joins a
        /// screen name to it to build the path handed to CommandOpen, so screen files sit next to
        /// the project file.
        /// </summary>
        public string myProjectFullName="";                               //工程全名
        /// <summary>
        /// Mirrors the project XML and is built by openTreeSolution. ChildNodes reads the text of
        /// each tree node's parent to decide what a child entry opens, so the tree has to be built
        /// while the screens and devices are being opened, not afterwards.
        /// </summary>
        private TreeView treeExplore = new TreeView();                  //工程树

        /// <summary>
        /// The one-second TCP poll timer. It is created only when at least one TCP device was
        /// registered and stays null otherwise, which OpenSolution allows for when it disposes the
        /// timers.
        /// </summary>
        private System.Windows.Forms.Timer TcpTimer;                      //TCP定时器
        /// <summary>
        /// The one-second RTU poll timer. ConnectRTUDriver creates it under the same rule as
        /// TcpTimer: only when at least one serial port opened.
        /// </summary>
        private System.Windows.Forms.Timer RtuTimer;                      //RTU定时器

        /// <summary>
        /// The expression analyzer shared by the shape bindings and the event conditions.
        /// ConnectDriver replaces it on every project load and hooks its name and function
        /// callbacks. In the shown code, Evaluate is only ever called right after a successful
        /// Parse on this same instance.
        /// </summary>
        private AccidenceAnalyzer express;                              //表达式解释器

        /// <summary>
        /// Counts RegTimer ticks since the form was constructed. It is never reset, so opening
        /// another project does not extend the run time.
        /// </summary>
        private uint regCount=0;
        /// <summary>
        /// Started in the constructor and independent of the project timers. OpenSolution does not
        /// dispose it, so it keeps counting across project loads.
        /// </summary>
        private System.Windows.Forms.Timer RegTimer;

        /// <summary>
        /// Together with the next two fields, holds the parts of the last event string that
        /// DealEvent parsed. They are fields so that the parser and its switch can share them. Each
        /// call overwrites them, which is why the 设置变量值 case copies them into locals before it
        /// starts its thread.
        /// </summary>
        private string sEventType = "";                                 //事件类型
        /// <summary>
        /// The text between the second and third '#'. For 打开画面 it is searched for screen titles,
        /// and for 设置变量值 it is the variable name.
        /// </summary>
        private string sEventContent = "";                              //事件内容
        /// <summary>
        /// The optional fourth field. It is empty when the event string ends right after the
        /// content's closing '#'.
        /// </summary>
        private string sEventValue = "";                                //事件值

        private System.Windows.Forms.MainMenu mainMenu1;
        /// <summary>
        /// The Open item. Its Click handler is the only caller of OpenSolution, so it is the one
        /// way a project gets loaded.
        /// </summary>
        private System.Windows.Forms.MenuItem menuItem1;
        #endregion

		/// <summary>
		/// Required designer variable.
		/// </summary>
		/// 
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// InitializeComponent builds the menu and also hooks the Load and Closed handlers. The
		/// constructor then starts RegTimer. No project is loaded here; the form waits for the Open
		/// menu.
		/// </summary>
		public mainForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            //
            // 启用定时器注册定时器
            //
            RegTimer = new System.Windows.Forms.Timer();
            // Registered in the constructor, so the one-hour countdown starts before any project
            // is opened.
            this.RegTimer.Tick += new System.EventHandler(this.RegTimer_Tick);
            // The interval and the limit of 720 in RegTimer_Tick multiply to give the run time.
            // With an interval of 2500 ms, for example, the exit would come after about half an
            // hour.
            RegTimer.Interval = 5000;
            // This is a Windows Forms timer, so each tick runs on the UI thread. A tick is delayed
            // while that thread is busy, for example during a long RTU poll, which can only
            // stretch the hour, never shorten it.
            RegTimer.Enabled = true;
		}

        #region 注册计时器
        /// <summary>
        /// Runs every 5000 ms and exits the application once regCount passes 720, on the 721st
        /// tick. That is about 721 × 5 s = 3605 s, roughly one hour after the form is constructed,
        /// whatever the user is doing.
        /// </summary>
        private void RegTimer_Tick(object sender, System.EventArgs e)
        {
            regCount++;
            if (regCount >720)
            {
                System.Windows.Forms.Application.Exit();
            }   
        }
        #endregion

        #region 打开工程文件
        /// <summary>
        /// Clears and rebuilds the tree; OpenSolution has dropped an earlier project's screens
        /// and devices before.
        /// </summary>
        private void openTreeSolution(string path)
        {
            // Only the tree is reset here. The screen and device lists must already be empty,
            // because ChildNodes appends to them. OpenSolution clears both lists before it calls
            // this method.
            treeExplore.Nodes.Clear();
            XmlDocument XMLdoc = new XmlDocument();
            // Load parses the whole file at once and throws on a missing file or malformed XML.
            // Nothing catches that exception in this method.
            XMLdoc.Load(path);
            // The root element is read, so a file may begin with an XML declaration.
            foreach (XmlNode childNode in XMLdoc.DocumentElement.ChildNodes)
            {
                // Top-level elements become the section nodes whose names ChildNodes compares. For
                // example, a section element named 画面编辑 turns every element directly under it into
                // a screen. The section element itself opens nothing.
                TreeNode tvNode = treeExplore.Nodes.Add(childNode.Name);
                //Add all childs
                if (childNode.ChildNodes != null)
                {
                    // The recursion walks every depth, but only children whose immediate parent is
                    // a section node open anything. Deeper descendants only add tree nodes.
                    ChildNodes(childNode, tvNode);
                }
            }
        }
        #endregion

        #region InitializeComponent()
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.menuItem1);
            // 
            // menuItem1
            // 
            this.menuItem1.Text = "Open";
            this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
            // 
            // mainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(638, 455);
            this.Menu = this.mainMenu1;
            this.Name = "mainForm";
            this.Text = "MainForm";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.mainForm_Load);
            this.Closed += new System.EventHandler(this.mainForm_Closed);
            this.ResumeLayout(false);

        }
        #endregion

        #region newFormEdit
        /// <summary>
        /// Creates and registers a screen. frmedit always points at the newest one until another
        /// screen is activated. Lookups by title depend on the Text set here.
        /// </summary>
        public void newFormEdit(string name)
        {
            // 设置画面属性（画面名、画面宽度、画面高度、画面背景图片、画面背景颜色）
            frmedit = new FormEdit();
            // The screen joins editFormList at once. That makes it reachable for redraws, for
            // title searches and for disposal on the next project load.
            editFormList.Add(frmedit);

            // 640×480 is only the initial size. CommandOpen in openForm loads the real screen.
            frmedit.NewFormEdit(name, 640,480);
            // The window title is the only key used to find the screen later. DealEvent searches
            // for it as a substring of the event content, and ShowForm compares it exactly.
            // Renaming a screen file therefore changes which events reach it.
            frmedit.Text = name;
            //画面连接
            frmedit.drawArea.MouseDown += new System.Windows.Forms.MouseEventHandler(drawArea_MouseDown);
            // All screens share the same three handlers. Only frmedit_Activated uses its sender;
            // the mouse handler works on frmedit and the key handler on the form as a whole.
            frmedit.Activated += new System.EventHandler(frmedit_Activated);
            // Key handling is attached to the draw area, so Q and Escape only act while a screen's
            // drawing surface has the keyboard focus.
            frmedit.drawArea.KeyDown +=new KeyEventHandler(drawArea_KeyDown);
        }
        #endregion

        #region 处理按钮事件
        /// <summary>
        /// Parses an event string of the form "#type#content#" or "#type#content#value#". Example:
        /// "#设置变量值#T1#5#" gives type 设置变量值, content T1, value 5. Returns false for an empty or
        /// malformed string. The three fields are cleared first, so a failed parse never leaves the
        /// previous event's parts behind.
        /// </summary>
        private bool DealEvent(string sEvent)
        {
            // Worked trace for "#打开画面#Main#". The leading '#' is removed and the type ends at the
            // next '#'. The content "Main" follows, and nothing is left after it, so the value
            // stays empty.
            string strParse = sEvent;

            // The empty string returns before the three fields are reset. This is the one case
            // that leaves them as the previous call set them.
            if (strParse == "")
            {
                return false;
            }

            // Because the fields are reset before parsing, a later failure can leave only parts of
            // this string set. For example, "#A#" fails on the missing content but leaves
            // sEventType holding "A".
            sEventType = "";
            sEventContent = "";
            sEventValue = "";

            if (strParse.Length > 0)
            {
                int iPos = strParse.IndexOf('#');
                // The string must begin with '#'. Anything else is rejected before any field is
                // set.
                if (iPos == 0)
                {
                    strParse = strParse.Remove(0, 1);
                    iPos = strParse.IndexOf('#');
                    // The type must be non-empty. "##..." gives iPos == 0 and is rejected.
                    if (iPos > 0)
                    {
                        // Example: for "#A#B#" the remainder is "A#B#", iPos is 1 and the type is
                        // "A". Removing iPos + 1 characters drops the type together with its
                        // closing '#', which leaves "B#".
                        sEventType = strParse.Substring(0, iPos);
                        strParse = strParse.Remove(0, iPos + 1);
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }

                iPos = strParse.IndexOf('#');
                // The content must be non-empty and followed by '#'. "#type#" alone fails here.
                if (iPos > 0)
                {
                    // With "B#" left, iPos is 1 and the content is "B". The remainder becomes
                    // empty, so the string parses without a value.
                    sEventContent = strParse.Substring(0, iPos);
                    strParse = strParse.Remove(0, iPos + 1);
                }
                else
                {
                    return false;
                }

                // After the content, either nothing remains, which means no value, or exactly one
                // "value#" remains. Any text after the value's closing '#' rejects the whole
                // string.
                if (strParse != "")
                {
                    iPos = strParse.IndexOf('#');
                    if (iPos > 0)
                    {
                        // Example: with "5#" left, the value is "5" and the remainder becomes
                        // empty, so parsing succeeds. With "5#x" left, the leftover "x" rejects
                        // the string.
                        sEventValue = strParse.Substring(0, iPos);
                        strParse = strParse.Remove(0, iPos + 1);

                        if (strParse != "")
                        {
                            return false;
                        }
                    }
                    else
                    {
                        // A value without a closing '#', as in "#A#B#5", is rejected here. So is
                        // an empty one, as in "#A#B##".
                        return false;
                    }
                }
                else
                {
                    sEventValue = "";
                }
            }

            // Types other than the two cases parse successfully but do nothing, and the method
            // still returns true.
            switch (sEventType)
            {
                case "打开画面":
                    foreach (FormEdit frm in editFormList)
                    {
                        // A screen matches when its title appears anywhere inside the content, not
                        // only on exact equality. The first screen in load order wins. Example:
                        // content "Main2" also matches a screen titled "Main" if that screen was
                        // loaded first.
                        if (sEventContent.IndexOf(frm.Text) >= 0)
                        {
                            frmedit = frm;
                            // frmedit is moved before Show, so later clicks are hit-tested on the
                            // screen just opened. Show brings up the screen without hiding the
                            // others.
                            frmedit.Show();
                            break;
                        }
                    }
                    break;
                case "设置变量值":
                    // The worker thread gets this event's parts as they are now, so another
                    // DealEvent call before it runs does not change what it writes.
                    string type = sEventType, content = sEventContent, value = sEventValue;
                    // The thread is a foreground thread, since that is the default for a new
                    // Thread, and it is never joined. It ends when Event_Thread returns.
                    Thread et = new Thread(delegate() { Event_Thread(type, content, value); });
                    et.Start();
                    break;
                default:
                    break;
            }
            // True means only that the string parsed. It says nothing about whether a matching
            // screen or variable was found.
            return true;
        }
        #endregion

        #region 事件线程
        /// <summary>
        /// Runs on its own thread. Only the "设置变量值" case does any work.
        /// </summary>
        private void Event_Thread(string sEventType, string sEventContent, string sEventValue)
        {
            switch (sEventType)
            {
                case "打开画面":
                    break;
                // This case runs off the UI thread and only writes Value. Nothing here redraws, so
                // bound shapes change only when the variable's next refresh passes it to
                // var_OnVirDataChanged. For an RTU variable, the next poll overwrites the written
                // value anyway.
                case "设置变量值":

                    // Searches every device form, including RTU, TCP and event forms, for the
                    // first variable with exactly this name. Only that first match is written.
                    foreach (virtualForm frm in DeviceFormList)
                    {
                        
                        foreach (DeviceManage dm in frm.DeviceList)
                        {
                            foreach (Variable var in dm.AllVarList)
                            {
                                // Equals here is ordinal and case-sensitive, so "t1" does not
                                // match a variable named "T1".
                                if (var.Name.Equals(sEventContent))
                                {
                                    // An event with no value part leaves the variable unchanged.
                                    if (sEventValue != "")
                                    {
                                        // The value is assigned as the raw string from the event
                                        // text. Bindings that later read it go through
                                        // Convert.ToDecimal or Convert.ToInt32, so it must be
                                        // numeric text.
                                        var.Value = sEventValue;

                                        // Returning ends all three loops at once. With an empty
                                        // value, the loops instead run on to the end without
                                        // writing anything.
                                        return;
                                    }
                                }
                            }
                        }
                    }
                    break;
                case "执行程序":
                    break;
                case "播放声音":
                    break;
                default:
                    break;
            }
        }
        #endregion

        #region 控件事件
        private void drawArea_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // The event coordinates are relative to the draw area that raised the click, and
                // they are passed to GetObjectAtPoint unchanged.
                System.Drawing.Point _mousePt = new System.Drawing.Point(e.X, e.Y);
                //选中控件
                BaseDrawObject drawObj = frmedit.drawArea.GetObjectAtPoint(_mousePt);
                // A click on empty space finds no object and does nothing.
                if (drawObj != null)
                {
                    // Only the first event slot of an object is handled on click.
                    if (drawObj.eventContent1 != "")
                    {
                        // The parse result is ignored, so a malformed event string simply has no
                        // effect.
                        DealEvent(drawObj.eventContent1);
                    }
                }

            }
        }

        private void drawArea_KeyDown(object sender, KeyEventArgs e)
        {
            // Q or Escape asks for confirmation before shutting down.
            if (e.KeyCode == Keys.Q || e.KeyCode == Keys.Escape)
            {
                // The message box is modal, and the Windows Forms timers keep ticking while it
                // waits. Answering No leaves everything running.
                if (MessageBox.Show("确定要退出该程序么？", "退出", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    Dispose(true);
                    Close();
                    Application.Exit();
                }
            }
        }
        #endregion

        #region 窗口管理
        /// <summary>
        /// Despite its name, this only selects a screen. It moves frmedit to the first screen with
        /// exactly this title and returns whether one was found, without calling Show.
        /// </summary>
        public bool ShowForm(string sFormname)
        {
            bool bret = false;

            // Exact, case-sensitive title match. The first match in load order wins.
            foreach (FormEdit frm in editFormList)
            {
                if (sFormname.Equals(frm.Text))
                {
                    frmedit = frm;
                    bret = true;
                    break;
                }
            }

            if (!bret)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Keeps frmedit in step with the active screen, so clicks and screen switches act on the
        /// window the user is looking at.
        /// </summary>
        private void frmedit_Activated(object sender, System.EventArgs e)
        {
            bool bret = false;
            // The cast relies on this handler being attached only to FormEdit screens, which
            // newFormEdit does.
            FormEdit frm = (FormEdit)sender;
            // The match is by title, so with two screens of the same title frmedit lands on the
            // first of them, whichever window was activated. Titles must be unique for the
            // tracking to hold.
            bret = ShowForm(frm.Text);

            if (!bret)
            {
                // The search covers the same list the screen came from. So this message appears
                // only for a screen that is no longer in editFormList, for example one left over
                // from a project loaded earlier.
                System.Windows.Forms.MessageBox.Show("没发现该窗体！");
            }
        }
        #endregion

        #region 串口连接
        /// <summary>
        /// Opens one serial master per configured RTU device. The first port that fails to open
        /// shows a message and returns false. Masters opened before it remain in RTUDLLList, so
        /// CloseDriver still closes them.
        /// </summary>
        public bool ConnectRTUDriver()
        {
            // Clearing drops the entries of the previous connect. Their ports must already have
            // been closed by CloseDriver, or they stay open with nothing referring to them.
            RTUDLLList.Clear();
            bool bret = false;

            foreach (virtualForm frm in DeviceFormList)
            {
                // Device forms are recognised only by the marker in their title, which OpenDevForm
                // copies from the project entry name.
                if (frm.Text.IndexOf("ModbusRtuDev") >= 0)
                {
                    foreach (DeviceManage dm in frm.DeviceList)
                    {
                        // DeviceAddr holds the serial port name, for example COM3. The same value
                        // is also the key of the driver entry.
                        string comName = dm.DeviceAddr;
                        int baudrate = dm.BaudRate;
                        int databit = dm.Databit;
                        int stopbit = dm.Stopbit;
                        int paritybit = dm.Paritybit;
                        // Each device gets its own master, and each master opens its own port. Two
                        // devices with the same DeviceAddr therefore cannot both open: the second
                        // Open fails because the port is already in use, which ends the whole
                        // connect.
                        MasterRTU mrtu = new MasterRTU();
                        try
                        {
                            // The stored parity and stop-bit numbers are cast directly to the
                            // Parity and StopBits enums. They must therefore use those enums'
                            // numeric values, for example Parity.None = 0 and StopBits.One = 1.
                            mrtu.Open(comName, baudrate, databit, (Parity)paritybit, (StopBits)stopbit);
                        }
                        catch
                        {
                            // The message names the port taken from DeviceAddr. Devices later in
                            // the list are not opened.
                            string str="open "+comName+" error!";
                            MessageBox.Show(str);
                            // Returning here skips the timer creation, so masters opened before
                            // this point stay idle until CloseDriver closes them.
                            return false;
                        }
                        RTUDLL rtu = new RTUDLL();
                        // The entry is added only after Open succeeded, so every master in
                        // RTUDLLList has an open port.
                        RTUDLLList.Add(rtu);
                        // Keyed by the port name in DeviceAddr. RtuTimer_Tick matches drivers to
                        // devices on this value.
                        rtu.Devname = dm.DeviceAddr;    //不需要用到name属性
                        rtu.myRtu = mrtu;
                        bret = true;
                    }

                }
            }
            // The poll timer starts only if at least one RTU device was opened. With none, the
            // method still returns true.
            if (bret)
            {
                // A new timer is created on every connect. OpenSolution disposes the previous one
                // before connecting again.
                RtuTimer = new System.Windows.Forms.Timer();
                // Each tick polls every variable of every RTU device in sequence on the UI thread,
                // so slow replies delay screen handling.
                RtuTimer.Interval = 1000;
                this.RtuTimer.Tick += new System.EventHandler(this.RtuTimer_Tick);
                RtuTimer.Enabled = true;
            }
            // The caller reads true as permission to continue with the TCP drivers.
            return true;
        }
        #endregion

        #region RtuTimer_Tick
        /// <summary>
        /// Polls every variable of every RTU device once per tick, in list order and one request at
        /// a time. It then passes each variable to the redraw and event handlers, whether or not
        /// its read succeeded. A slave that never answers costs about 500 ms per variable, because
        /// MasterRTU waits that long for the first reply bytes. Two such variables already fill the
        /// one-second interval.
        /// </summary>
        private void RtuTimer_Tick(object sender, System.EventArgs e)
        {
            foreach (virtualForm frm in DeviceFormList)
            {
                if (frm.Text.IndexOf("ModbusRtuDev") >= 0)
                {
                    foreach (DeviceManage dm in frm.DeviceList)
                    {
                        // Each device looks up its master by port name. A device whose port did
                        // not open has no entry and is skipped.
                        foreach (RTUDLL rtuDLL in RTUDLLList)
                        {
                            if (rtuDLL.Devname.Equals(dm.DeviceAddr))
                            {
                                foreach (Variable var in dm.AllVarList)
                                {
                                    // The first two characters of sType select the Modbus function
                                    // code ("01" to "04"). An sType shorter than two characters
                                    // throws here. Any other code leaves the value untouched.
                                    string stype = var.sType.Substring(0, 2);
                                    // Only "01" to "04" read anything. For any other code the
                                    // variable keeps its value, but it is still passed to both
                                    // handlers below.
                                    switch (stype)
                                    {
                                        case "01": 	//功能码01读线圈状态(0:偶数呈蓝色，填充色为White；1:奇数呈红色，填充色为red)
                                            // A one-element array is enough because exactly one
                                            // bit is requested. SendFc1 fills values[0] with 0 or
                                            // 1 from bit 0 of the first data byte.
                                            short[] svalue = new short[1];
                                            // Varway is read as the slave id, which must fit in a
                                            // byte (0–255). Addr is the start address, which must
                                            // fit in 0–65535, or the Convert call throws.
                                            bool flag1 = rtuDLL.myRtu.SendFc1(Convert.ToByte(var.Varway), Convert.ToUInt16(var.Addr), 1, ref svalue);
                                            if (flag1)
                                            {
                                                // A short 0 or 1 is stored, so bindings that test
                                                // for non-zero see the coil state directly.
                                                var.Value = svalue[0];
                                            }
                                            else
                                            {
                                                // On a failed read the variable is forced to 0
                                                // rather than keeping its last value, so bound
                                                // shapes show 0 while a device is unreachable.
                                                var.Value = 0;
                                            }
                                            break;
                                        case "02":	//功能码02读输入状态(0:关；1:开)
                                            short[] svalue1 = new short[1];
                                            // Works like the coil read but with function code 2.
                                            // Varway and Addr are limited to the same ranges.
                                            bool flag2 = rtuDLL.myRtu.SendFc2(Convert.ToByte(var.Varway), Convert.ToUInt16(var.Addr), 1, ref svalue1);
                                            if (flag2)
                                            {
                                                var.Value = svalue1[0];
                                            }
                                            else
                                            {
                                                var.Value = 0;
                                            }
                                            break;
                                        case "03":	//功能码03读保持寄存器
                                            // Valuetype decides how many registers are read and
                                            // how they are combined: one for Int16, two for Int32
                                            // and Single, four for Double. Any other type reads
                                            // nothing and leaves the value as it was.
                                            if (var.Valuetype.Equals(System.TypeCode.Int32))
                                            {
                                                // Two registers are read, starting at Addr.
                                                // ReadRegisters stores them in reply order, so
                                                // svalue3[0] comes from Addr and svalue3[1] from
                                                // Addr + 1.
                                                ushort[] svalue3 = new ushort[2];
                                                bool flag3 = rtuDLL.myRtu.SendFc3(Convert.ToByte(var.Varway), Convert.ToUInt16(var.Addr), 2, ref svalue3);
                                                if (flag3)
                                                {
                                                    //判断高低字节，设置为大端模式
                                                    int temp = svalue3[1];
                                                    // The register at Addr + 1 is the high word.
                                                    // Example: 0x0001 at Addr and 0x0002 at Addr + 1
                                                    // give 0x00020001, which is 131073.
                                                    temp <<= 16;
                                                    // The shift wraps for high words of 0x8000 or more,
                                                    // which gives the usual two's-complement reading.
                                                    // For example, 0xFFFF and 0xFFFF combine to -1.
                                                    temp += svalue3[0];
                                                    var.Value = temp;
                                                }
                                                else
                                                {
                                                    var.Value = 0;
                                                }
                                            }
                                            else if (var.Valuetype.Equals(System.TypeCode.Int16))
                                            {
                                                ushort[] svalue3 = new ushort[1];
                                                bool flag3 = rtuDLL.myRtu.SendFc3(Convert.ToByte(var.Varway), Convert.ToUInt16(var.Addr), 1, ref svalue3);
                                                if (flag3)
                                                {
                                                    // The register is stored unsigned as an int, so
                                                    // 0xFFFE gives 65534, not -2.
                                                    var.Value = (int)svalue3[0];
                                                }
                                                else
                                                {
                                                    var.Value = 0;
                                                }
                                            }
                                            else if (var.Valuetype.Equals(System.TypeCode.Single))
                                            {
                                                ushort[] svalue3 = new ushort[2];
                                                bool flag3 = rtuDLL.myRtu.SendFc3(Convert.ToByte(var.Varway), Convert.ToUInt16(var.Addr), 2, ref svalue3);
                                                if (flag3)
                                                {
                                                    //判断高低字节，设置为大端模式
                                                    int temp = svalue3[1];
                                                    temp <<= 16;
                                                    temp += svalue3[0];
                                                    // The 32 bits are reinterpreted, not converted.
                                                    // GetBytes and ToSingle use the same byte order, so
                                                    // the int's bit pattern becomes the float. Example:
                                                    // 0x0000 at Addr and 0x3F80 at Addr + 1 give
                                                    // 0x3F800000, which is 1.0f.
                                                    var.Value = BitConverter.ToSingle(BitConverter.GetBytes(temp),0);
                                                }
                                                else
                                                {
                                                    var.Value = 0;
                                                }
                                            }
                                            else if (var.Valuetype.Equals(System.TypeCode.Double))
                                            { 
                                                // Four registers are read. svalue3[0] holds the
                                                // lowest word and svalue3[3] the highest.
                                                ushort[] svalue3 = new ushort[4];
                                                bool flag3 = rtuDLL.myRtu.SendFc3(Convert.ToByte(var.Varway), Convert.ToUInt16(var.Addr), 4, ref svalue3);
                                                if (flag3)
                                                {
                                                    //组合四个寄存器，最后一个为最高位
                                                    long temp = svalue3[3];
                                                    // Shifting a long by 48 keeps all 64 bits. A top
                                                    // word of 0x8000 or more makes temp negative, which
                                                    // only sets the sign bit of the resulting double.
                                                    temp <<= 48;
                                                    long temp2 = svalue3[2];
                                                    temp2 <<= 32;
                                                    temp += temp2;
                                                    long temp1 = svalue3[1];
                                                    temp1 <<= 16;
                                                    temp += temp1;
                                                    // Example: the registers 0, 0, 0 and 0x3FF0, from
                                                    // Addr upward, combine to 0x3FF0000000000000, which
                                                    // BitConverter turns into 1.0.
                                                    temp += svalue3[0];
                                                    var.Value = BitConverter.ToDouble(BitConverter.GetBytes(temp), 0);
                                                }
                                                else
                                                {
                                                    var.Value = 0;
                                                }
                                            }
                                            break;
                                        // Input registers are decoded exactly like the holding
                                        // registers above. Only the function code of the request
                                        // differs.
                                        case "04":	//功能码04读输入寄存器
                                            if (var.Valuetype.Equals(System.TypeCode.Int32))
                                            {
                                                ushort[] svalue4 = new ushort[2];
                                                bool flag4 = rtuDLL.myRtu.SendFc4(Convert.ToByte(var.Varway), Convert.ToUInt16(var.Addr), 2, ref svalue4);
                                                if (flag4)
                                                {
                                                    //判断高低字节，设置为大端模式
                                                    int temp = svalue4[1];
                                                    temp <<= 16;
                                                    temp += svalue4[0];
                                                    var.Value = temp;
                                                }
                                                else
                                                {
                                                    var.Value = 0;
                                                }
                                            }
                                            else if (var.Valuetype.Equals(System.TypeCode.Int16))
                                            {
                                                ushort[] svalue4 = new ushort[1];
                                                bool flag4 = rtuDLL.myRtu.SendFc4(Convert.ToByte(var.Varway), Convert.ToUInt16(var.Addr), 1, ref svalue4);
                                                if (flag4)
                                                {
                                                    var.Value = (int)svalue4[0];
                                                }
                                                else
                                                {
                                                    var.Value = 0;
                                                }
                                            }
                                            else if (var.Valuetype.Equals(System.TypeCode.Single))
                                            {
                                                ushort[] svalue4 = new ushort[2];
                                                bool flag4 = rtuDLL.myRtu.SendFc4(Convert.ToByte(var.Varway), Convert.ToUInt16(var.Addr), 2, ref svalue4);
                                                if (flag4)
                                                {
                                                    //判断高低字节，设置为大端模式
                                                    int temp = svalue4[1];
                                                    temp <<= 16;
                                                    temp += svalue4[0];
                                                    var.Value = BitConverter.ToSingle(BitConverter.GetBytes(temp),0);
                                                }
                                                else
                                                {
                                                    var.Value = 0;
                                                }
                                            }
                                            else if (var.Valuetype.Equals(System.TypeCode.Double))
                                            {
                                                ushort[] svalue4 = new ushort[4];
                                                bool flag4 = rtuDLL.myRtu.SendFc4(Convert.ToByte(var.Varway), Convert.ToUInt16(var.Addr), 4, ref svalue4);
                                                if (flag4)
                                                {
                                                    //组合四个寄存器，最后一个为最高位
                                                    long temp = svalue4[3];
                                                    temp <<= 48;
                                                    long temp2 = svalue4[2];
                                                    temp2 <<= 32;
                                                    temp += temp2;
                                                    long temp1 = svalue4[1];
                                                    temp1 <<= 16;
                                                    temp += temp1;
                                                    temp += svalue4[0];
                                                    var.Value = BitConverter.ToDouble(BitConverter.GetBytes(temp), 0);
                                                }
                                                else
                                                {
                                                    var.Value = 0;
                                                }
                                            }
                                            break;
                                        default:
                                            break;
                                    }
                                    //数据变化处理
                                    var_OnVirDataChanged(var);
                                    // Both handlers run for every polled variable, even when the
                                    // read failed and the value was forced to 0. An event
                                    // condition can therefore fire when a device is lost.
                                    var_OnVirEventDataChange(var);
                                }
                                // Only the first driver entry whose Devname equals the device
                                // address is used for this device.
                                break;
                            }
                        }
                    }
                }
            }
        }

        #endregion

        #region 连接驱动函数
        /// <summary>
        /// Each driver or event entry becomes its own device form, loaded from "&lt;project
        /// dir&gt;\&lt;name&gt;.dev". The form title is the entry name, and the rest of the code
        /// dispatches on substrings of that title ("VirtualDev", "ModbusRtuDev", "ModbusTcpDev",
        /// "事件设备"), so entry names must contain the matching marker.
        /// </summary>
        private void OpenDevForm(string spath)
        {
            string path = myProjectPath + "\\" + spath + ".dev";
            string devtype = spath;

            // The form joins the static list at once. OpenSolution clears that list before
            // loading, so forms from an earlier project are not searched again.
            DevForm = new virtualForm();
            DeviceFormList.Add(DevForm);

            DeviceManage dm = new DeviceManage();
            // Each device form holds exactly one DeviceManage, named after the entry.
            DevForm.DeviceList.Add(dm);
            //全部改为以文件夹名为DevName
            dm.DeviceName = devtype;
            // The device and the form both take the entry name, so DeviceName and the form's Text
            // always agree.
            DevForm.Text = devtype;

            // LoadVar runs last, after the device has been attached to the form and named.
            DevForm.LoadVar(path);
        }
        #endregion

        #region openForm
        /// <summary>
        /// The screen is created first, because CommandOpen and Invalidate act on frmedit, which
        /// newFormEdit has just set.
        /// </summary>
        public void openForm(string name)
        {
            newFormEdit(name);

            // myProjectFullName is the project directory, so the path is "<dir>\<screen name>". No
            // extension is added here.
            string path = myProjectFullName +"\\"+ name;
            frmedit.CommandOpen(path, name);

            // Invalidate only queues a repaint of the draw area. Nothing in this method calls
            // Show.
            frmedit.drawArea.Invalidate();
        }
        #endregion

        #region ChildNodes
        /// <summary>
        /// Walks the project XML recursively. The text of the parent tree node decides what each
        /// child opens, so the section names in the file must match these literals exactly. Screens
        /// and devices are opened in document order.
        /// </summary>
        private void ChildNodes(XmlNode ParentNode, TreeNode tvNode)
        {
            foreach (XmlNode childNode in ParentNode.ChildNodes)
            {
                // Tree nodes carry the XML element names unchanged. A section must therefore be
                // spelled exactly like one of the literals below to open anything.
                TreeNode tvChild = tvNode.Nodes.Add(childNode.Name);
                //创建子结点
                if (tvChild.Parent.Text.Equals("画面编辑"))
                {
                    // Every child under the screen section becomes a screen. The load order
                    // decides which screen wins a substring match in DealEvent.
                    openForm(childNode.Name);
                }
                //虚拟驱动连接
                if (tvChild.Parent.Text.Equals("虚拟驱动"))
                {
                    // The three driver sections and the event section all go through the same
                    // OpenDevForm. Later handling depends on the entry name's marker, not on the
                    // section, so an RTU entry placed under the TCP section still behaves as RTU.
                    OpenDevForm(childNode.Name);
                }
                //RTU驱动连接
                if (tvChild.Parent.Text.Equals("ModbusRtu驱动"))
                {
                    OpenDevForm(childNode.Name);
                }
                //Tcp驱动连接
                if (tvChild.Parent.Text.Equals("ModbusTcp驱动"))
                {
                    OpenDevForm(childNode.Name);
                }

                //事件管理
                if (tvChild.Parent.Text.Equals("事件设置"))
                {
                    OpenDevForm(childNode.Name);
                }

                //创建子结点
                if (childNode.ChildNodes != null)
                {
                    // Recursing into an entry visits the entry's own children, whose parent node
                    // is the entry. They open nothing unless the entry happens to carry one of the
                    // section names.
                    ChildNodes(childNode, tvChild);
                }
            }
        }
        #endregion

        #region 虚拟驱动数据变化改变运行状态
        /// <summary>
        /// Starts each virtual variable with its own period MTime, or stops them all. Only forms
        /// whose title contains "VirtualDev" are affected.
        /// </summary>
        private void OnVirDeviceDataChange(bool brun)
        {
            // OpenSolution calls this with false before the lists are cleared, so the old
            // project's virtual variables are stopped first. With an empty list it does nothing.
            foreach (virtualForm frm in DeviceFormList)
            {
                if (frm.Text.IndexOf("VirtualDev") >= 0)
                {
                    foreach (DeviceManage dm in frm.DeviceList)
                    {
                        foreach (Variable var in dm.AllVarList)
                        {
                            if (brun)
                            {
                                // MTime is both the value passed to Start and the period that
                                // virTimer_Tick counts for the redraw.
                                var.Start(var.MTime);
                            }
                            else
                            {
                                var.Stop();
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region ExpressValue
        //计算表达式的值，失败返回null
        private object ExpressValue(string sExpress)
        {
            // Evaluate runs only after a successful Parse, and it takes no expression of its own,
            // so it works on the text parsed just before. No other Parse may come between the two
            // calls.
            bool bParse = express.Parse(sExpress);
            if (bParse)
            {
                bool isOk = false;
                // During Evaluate the analyzer calls back into express_OnAccidenceAnalysis for
                // names and into express_OnCallBack for functions. The result therefore uses the
                // current values of every variable the text mentions.
                object oValue = express.Evaluate(ref isOk);
                if (isOk)
                {
                    return oValue;
                }
            }
            // null covers both a failed parse and a failed evaluation. Callers then skip the
            // binding, and the property keeps its value.
            return null;
        }
        #endregion

        #region express_OnCallBack
        /// <summary>
        /// Implements the built-in functions for the expression analyzer. Names are
        /// case-insensitive because of ToUpper, and only param[0] is used. An unknown name sets
        /// isOk to false and returns 0, which makes the whole evaluation fail.
        /// </summary>
        private static object express_OnCallBack(string funcName, object[] param, ref bool isOk)
        {
            // isOk is set true up front, so every recognised function reports success and only the
            // final branch clears it. Every branch reads param[0], so a call with no argument
            // throws there.
            isOk = true;
            // Example: "sqrt", "Sqrt" and "SQRT" all reach the SQRT branch.
            string strFunc = funcName.ToUpper();
            //常用数学函数
            if (strFunc.Equals("SIN"))//正弦
            {
                // Math.Sin takes radians, so SIN(0) is 0 and SIN(1.5708) is about 1.
                return Math.Sin(Convert.ToDouble(param[0]));
            }
            else if (strFunc.Equals("COS"))//余弦
            {
                return Math.Cos(Convert.ToDouble(param[0]));
            }
            else if (strFunc.Equals("LOG10"))//计算指数是10的对数
            {
                // LOG10(100) is 2. An argument of zero gives negative infinity and a negative
                // argument gives NaN. A later Convert.ToDecimal in a binding throws on either.
                return Math.Log10(Convert.ToDouble(param[0]));
            }
            else if (strFunc.Equals("EXP"))//计算e的指数函数
            {
                return Math.Exp(Convert.ToDouble(param[0]));
            }
            else if (strFunc.Equals("ASIN"))//反正弦
            {
                // ASIN here, and ACOS below, return NaN for arguments outside -1 to 1.
                return Math.Asin(Convert.ToDouble(param[0]));
            }
            else if (strFunc.Equals("ACOS"))//反余弦
            {
                return Math.Acos(Convert.ToDouble(param[0]));
            }
            else if (strFunc.Equals("ABS"))//绝对值
            {
                // ABS works on decimal, so its result is a decimal, not a double. Values outside
                // the decimal range throw.
                return Math.Abs(Convert.ToDecimal(param[0]));
            }
            else if (strFunc.Equals("ATAN"))//反正切
            {
                return Math.Atan(Convert.ToDouble(param[0]));
            }
            else if (strFunc.Equals("CEILING"))//向上取整
            {
                // CEILING(2.1) is 3 and CEILING(-2.1) is -2, both returned as doubles.
                return Math.Ceiling(Convert.ToDouble(param[0]));
            }
            else if (strFunc.Equals("COSH"))//双曲余弦
            {
                return Math.Cosh(Convert.ToDouble(param[0]));
            }
            else if (strFunc.Equals("FLOOR"))//向下取整
            {
                // FLOOR(2.9) is 2 and FLOOR(-2.1) is -3.
                return Math.Floor(Convert.ToDouble(param[0]));
            }
            else if (strFunc.Equals("SINH"))//双曲正弦
            {
                return Math.Sinh(Convert.ToDouble(param[0]));
            }
            else if (strFunc.Equals("SQRT"))//计算平方根
            {
                // SQRT(-4) gives NaN rather than an error.
                return Math.Sqrt(Convert.ToDouble(param[0]));
            }
            else if (strFunc.Equals("TAN"))//正切
            {
                return Math.Tan(Convert.ToDouble(param[0]));
            }
            else if (strFunc.Equals("TANH"))//双曲正切
            {
                return Math.Tanh(Convert.ToDouble(param[0]));
            }
            else
            {
                //自定义函数
                isOk = false;
                return 0;
            }
        }
        #endregion

        #region express_OnAccidenceAnalysis
        /// <summary>
        /// Resolves an operand name to a live value by searching virtual, RTU and TCP device forms
        /// in load order. The first variable with that exact name wins. An unknown name becomes the
        /// value 0 and returns false.
        /// </summary>
        private static bool express_OnAccidenceAnalysis(ref Operand opd)
        {
            foreach (virtualForm frm in DeviceFormList)
            {
                // Event forms are left out unless their title also carries one of the three driver
                // markers. An event variable named inside an expression therefore resolves to 0.
                if ((frm.Text.IndexOf("VirtualDev") >= 0) || (frm.Text.IndexOf("ModbusRtuDev") >= 0) || frm.Text.IndexOf("ModbusTcpDev") >= 0)
                {
                    foreach (DeviceManage dm in frm.DeviceList)
                    {
                        foreach (Variable var in dm.AllVarList)
                        {
                            // opd.Value holds the operand's name text on entry. The comparison is
                            // ordinal and case-sensitive.
                            if (var.Name.Equals(opd.Value.ToString()))
                            {
                                opd.Type = OperandType.VALUE;
                                // The operand is rewritten in place through ref and receives
                                // var.Value unconverted. A value written by a 设置变量值 event is
                                // therefore still the event's string at this point.
                                opd.Value = var.Value;
                                return true;
                            }
                        }
                    }
                }
            }

            opd.Type = OperandType.VALUE;
            opd.Value = 0;
            return false;
        }
        #endregion

        #region OpenSolution
        private void OpenSolution()
        {
            OpenFileDialog OpenDialog = new OpenFileDialog();
            OpenDialog.InitialDirectory = "";
            OpenDialog.FileName = "";
            // The filter only narrows what the dialog lists. A name of another type typed in by
            // hand still comes back and meets the check below.
            OpenDialog.Filter = "iScada Files (*.iScada)|*.iScada";

            if (OpenDialog.ShowDialog() == DialogResult.OK)
            {
                string fullname = OpenDialog.FileName;
                myProjectPath = new System.IO.FileInfo(fullname).DirectoryName;
                string name = new System.IO.FileInfo(fullname).Name;
                // Accepts any file name containing ".iScada" after the first character.
                if (name.IndexOf(".iScada") > 0)
                {
                    // Strips the 7-character ".iScada" suffix. Example: "Plant.iScada" becomes
                    // "Plant".
                    myProjectName = name.Substring(0, name.Length - 7);     //设置myProject名
                    // The full name is just the project directory, and screens are opened from
                    // "<dir>\<screen name>".
                    myProjectFullName = myProjectPath; 
                    // A project opened before this one stops, and its screens and devices go.
                    OnVirDeviceDataChange(false);
                    // Covers the three timers a previous connect may have created. A timer never
                    // created in this run is still null and is skipped.
                    foreach (System.Windows.Forms.Timer timer in new System.Windows.Forms.Timer[] { virTimer, TcpTimer, RtuTimer })
                    {
                        if (timer != null)
                        {
                            timer.Dispose();
                        }
                    }
                    // Ports and TCP connections are closed while their entries still exist. The
                    // next connect clears the lists without closing anything.
                    CloseDriver();
                    foreach (FormEdit frm in editFormList)
                    {
                        // Disposing a screen closes its window. Its entry is removed from the list
                        // right after.
                        frm.Dispose();
                    }
                    editFormList.Clear();
                    // After this, name lookups in express_OnAccidenceAnalysis and every timer loop
                    // see only the devices of the new project.
                    DeviceFormList.Clear();
                    // Refills both lists through ChildNodes. If this throws, the exception leaves
                    // OpenSolution with the old project already torn down and no timer running.
                    openTreeSolution(fullname);          //打开工程文件

                    //查找主启动画面
                    bool bret = false;
                    // The first screen flagged as the main screen, in load order, becomes the
                    // start screen.
                    foreach (FormEdit frm in editFormList)
                    {
                        // IsMainform is read from each screen's document as CommandOpen loaded it.
                        if (frm.drawArea.Document.IsMainform)
                        {
                            bret = true;
                            frmedit = frm;
                            break;
                        }
                    }
                    if (bret)
                    {
                        frmedit.Show();
                        frmedit.BringToFront();
                        // Every object on every screen is switched to run mode and locked before
                        // the drivers start.
                        foreach (FormEdit frm in editFormList)
                        {
                            foreach (BaseDrawObject obj in frm.drawArea.Document.DrawObjectList)
                            {
                                // Every object on every screen is switched, not only those on the
                                // start screen, so a screen opened later by an event is already in
                                // run mode.
                                obj.Run = true;
                                obj.Lock = true;
                            }
                        }
                        // ConnectDriver creates the analyzer before it starts any timer, so no
                        // binding or condition is ever evaluated without one.
                        ConnectDriver();   //启动定时器
                    }
                    else
                    {
                        // A project without a main screen ends the application.
                        System.Windows.Forms.MessageBox.Show("您没有设置启动画面的主启动画面!");
                        System.Windows.Forms.Application.Exit();
                    }
                }
                else
                {
                    // The earlier project keeps running in this case, because nothing has been
                    // torn down yet.
                    System.Windows.Forms.MessageBox.Show("没有发现工程文件");
                }
            }
            else
            {
                // Cancelling the dialog disposes the main form.
                Dispose();
            }
            // The dialog is disposed on every path, including the one where the form itself has
            // just been disposed.
            OpenDialog.Dispose();
        }
        #endregion

        #region mainForm_Load
        /// <summary>
        /// Empty; a project is loaded only through the Open menu.
        /// </summary>
        private void mainForm_Load(object sender, System.EventArgs e)
        {
        }
        #endregion

        #region connectDriver
        //定时器连接驱动
        private bool ConnectDriver()
        {
            //初始化变量值地址表达式分析器实例
            express = new AccidenceAnalyzer();
            //设置变量解释器注册函数
            express.OnAccidenceAnalysis += (express_OnAccidenceAnalysis);
            //设置函数解释器注册函数
            express.OnCallBack += (express_OnCallBack);

            //装载虚拟设备数据更改为运行方式
            OnVirDeviceDataChange(true);

            //建立虚拟驱动定时器
            virTimer = new System.Windows.Forms.Timer();
            // A 10 ms base tick. Per-variable periods are counted in multiples of it in
            // virTimer_Tick.
            virTimer.Interval = 10;
            this.virTimer.Tick += new System.EventHandler(this.virTimer_Tick);
            // Enabled after OnVirDeviceDataChange(true), so the virtual variables are already
            // started when the first tick counts them.
            virTimer.Enabled = true;
            //连接modbusRTU驱动
            bool brtu = ConnectRTUDriver();
            // If the RTU connection fails, the TCP drivers are never created. The virtual timer is
            // already running by then.
            if (!brtu)
            {
                // The message box is modal, but the virtual timer that is already running keeps
                // ticking behind it.
                System.Windows.Forms.MessageBox.Show("ModbusRTU驱动连接错误!");
                return false;
            }
            //连接modbusTCP驱动
            bool bret = ConnectUserDriver();
            if (!bret)
            {
                System.Windows.Forms.MessageBox.Show("ModbusTCP驱动连接错误!");
                return false;
            }
            // true only when both driver kinds connected. The virtual timer runs in every case.
            return true;
        }
        #endregion

        #region ConnectUserDriver
        public bool ConnectUserDriver()
        {
            // Cleared as in ConnectRTUDriver. CloseDriver must have disconnected the previous
            // masters first.
            DLLList.Clear();
            bool bret = false;

            foreach (virtualForm frm in DeviceFormList)
            {
                if (frm.Text.IndexOf("ModbusTcpDev") >= 0)
                {
                    foreach (DeviceManage dm in frm.DeviceList)
                    {
                        string adr = dm.DeviceAddr;
                        // The TCP port number is stored in Rename. A non-numeric value throws
                        // FormatException here and stops the rest of startup.
                        int portnum = Convert.ToInt32(dm.Rename);
                        // One master is built per device from the address and the port number.
                        // Several devices at the same address each get their own master, but
                        // TcpTimer_Tick sends the requests for all of them through the first one
                        // registered.
                        Master user = new Master(adr, portnum);
                        // Replies arrive through these events and carry the Variable that was
                        // passed with the request, which is how each response finds its variable.
                        user.OnResponseData += new Master.ResponseData(MBmaster_OnResponseData);
                        user.OnException += new Master.ExceptionData(MBmaster_OnException);

                        UserDLL userDLL = new UserDLL();
                        DLLList.Add(userDLL);
                        // Keyed by device address. TcpTimer_Tick pairs each device with its driver
                        // through this value.
                        userDLL.Devname = dm.DeviceAddr;    //不需要用到name属性
                        userDLL.Tcp = user;
                        bret = true;
                    }
                }
            }

            //创建TCP定时器
            if (bret)
            {
                TcpTimer = new System.Windows.Forms.Timer();
                // One second passes between rounds of requests. Replies are handled whenever they
                // arrive, not on this timer.
                TcpTimer.Interval = 1000;
                this.TcpTimer.Tick += new System.EventHandler(this.TcpTimer_Tick);
                TcpTimer.Enabled = true;
            }
            

            return true;
        }
        #endregion

        #region TcpTimer_Tick
        //一秒发一次命令
        private void TcpTimer_Tick(object sender, System.EventArgs e)
        {
            foreach (virtualForm frm in DeviceFormList)
            {
                if (frm.Text.IndexOf("ModbusTcpDev") >= 0)
                {
                    foreach (DeviceManage dm in frm.DeviceList)
                    {
                        foreach (UserDLL userDLL in DLLList)
                        {
                            if (userDLL.Devname.Equals(dm.DeviceAddr))
                            {
                                // The requests for all variables of a device go out back to back
                                // within one tick. Their values come back later through the
                                // master's events.
                                foreach (Variable var in dm.AllVarList)
                                {
                                    string stype = var.sType.Substring(0, 2);
                                    // The function code comes from the first two characters of
                                    // sType, as in the RTU path.
                                    switch (stype)
                                    {
                                        case "01": //功能码01读线圈状态(0:偶数呈蓝色，填充色为White；1:奇数呈红色，填充色为red)
                                            // Reads are only requested here. Values arrive later
                                            // in MBmaster_OnResponseData.
                                            userDLL.Tcp.ReadCoils(var, Convert.ToByte(var.Varway), Convert.ToInt32(var.Addr), 1);
                                            break;
                                        case "02":	//功能码02读输入状态(0:关；1:开)
                                            userDLL.Tcp.ReadDiscreteInputs(var, Convert.ToByte(var.Varway), Convert.ToInt32(var.Addr), 1);
                                            break;
                                        case "03":	//功能码03读保持寄存器
                                            if (var.Valuetype.Equals(System.TypeCode.Int32))
                                            {
                                                // The length passed for a TCP read differs from the
                                                // register count used by the RTU path for the same
                                                // type. The response handler reads 4 bytes for Int32
                                                // and Single and 2 bytes for Int16.
                                                userDLL.Tcp.ReadHoldingRegister(var, Convert.ToByte(var.Varway), Convert.ToInt32(var.Addr), 4);
                                            }
                                            else if (var.Valuetype.Equals(System.TypeCode.Int16))
                                            {
                                                userDLL.Tcp.ReadHoldingRegister(var, Convert.ToByte(var.Varway), Convert.ToInt32(var.Addr), 2);
                                            }
                                            else if (var.Valuetype.Equals(System.TypeCode.Single))
                                            {
                                                userDLL.Tcp.ReadHoldingRegister(var, Convert.ToByte(var.Varway), Convert.ToInt32(var.Addr), 4);
                                            }
                                            else if (var.Valuetype.Equals(System.TypeCode.Double))
                                            {
                                                userDLL.Tcp.ReadHoldingRegister(var, Convert.ToByte(var.Varway), Convert.ToInt32(var.Addr), 8);
                                            }
                                            break;
                                        case "04":	//功能码04读输入寄存器
                                            if (var.Valuetype.Equals(System.TypeCode.Int32))
                                            {
                                                userDLL.Tcp.ReadInputRegister(var, Convert.ToByte(var.Varway), Convert.ToInt32(var.Addr), 4);
                                            }
                                            else if (var.Valuetype.Equals(System.TypeCode.Int16))
                                            {
                                                userDLL.Tcp.ReadInputRegister(var, Convert.ToByte(var.Varway), Convert.ToInt32(var.Addr), 2);
                                            }
                                            else if (var.Valuetype.Equals(System.TypeCode.Single))
                                            {
                                                userDLL.Tcp.ReadInputRegister(var, Convert.ToByte(var.Varway), Convert.ToInt32(var.Addr), 4);
                                            }
                                            else if (var.Valuetype.Equals(System.TypeCode.Double))
                                            {
                                                userDLL.Tcp.ReadInputRegister(var, Convert.ToByte(var.Varway), Convert.ToInt32(var.Addr), 8);
                                            }
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                // Only the first driver matching the device address is polled.
                                break;
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region MBmaster_OnResponseData
        //Modbus TCP 应答数据处理
        private void MBmaster_OnResponseData(Variable ID, byte function, byte[] values)
        {
            // Only codes 1 to 4 decode values. Any other code leaves the value as it was but still
            // runs the handlers below.
            switch (function)
            {
                case 1:
                case 2:
                    // For coil and discrete-input reads the whole first data byte is stored. With
                    // a count of 1 only bit 0 can be set, so the value is 0 or 1.
                    ID.Value = values[0];
                    break;
                case 3:
                case 4:
                    if (ID.Valuetype.Equals(System.TypeCode.Int32))
                    {
                        // TCP register bytes arrive big-endian within each word. Bytes 0–1 form
                        // the low word and bytes 2–3 the high word, the same word order as the RTU
                        // path. Example: bytes 00 01 00 02 give low 1, high 2, so 0x00020001 =
                        // 131073.
                        int high = (values[2] << 8) + values[3];
                        int low = (values[0] << 8) + values[1];
                        // high << 16 wraps to a negative int for high words of 0x8000 or more,
                        // which matches the RTU Int32 result for the same registers.
                        ID.Value = (high << 16) + low;
                    }
                    else if (ID.Valuetype.Equals(System.TypeCode.Int16))
                    {
                        // Two bytes are read as a signed 16-bit value. Example: FF FE gives 65534,
                        // which the short cast turns into -2. This differs from the RTU Int16
                        // path, which stores the register unsigned.
                        ID.Value = (short)(values[0] * 256 + values[1]);
                    }
                    else if (ID.Valuetype.Equals(System.TypeCode.Single))
                    {
                        // The same byte and word layout as Int32, reinterpreted as an IEEE single.
                        // Example: bytes 00 00 3F 80 give 0x3F800000, which is 1.0f.
                        int high = (values[2] << 8) + values[3];
                        int low = (values[0] << 8) + values[1];
                        int temp = (high << 16) + low;
                        ID.Value = BitConverter.ToSingle(BitConverter.GetBytes(temp), 0);
                    }
                    // A Double-typed variable is not decoded in this handler. Its value stays as
                    // it was, but the redraw and event handlers below still run.
                    break;
                default:
                    break;
            }
            //数据变化处理
            var_OnVirDataChanged(ID);
            // This handler does not switch threads itself, so the redraw and event checks run on
            // whichever thread the master raises the event on.
            var_OnVirEventDataChange(ID);
        }
        #endregion

        #region MBmaster_OnException
        /// <summary>
        /// Codes 1–6 and 10 are Modbus exception codes returned by the slave. 253–255 describe the
        /// local connection state.
        /// </summary>
        private void MBmaster_OnException(Variable id, byte function, byte exception)
        {
            // For a code not listed below, for example 7 or 11, only this prefix is shown.
            string exc = "Modbus says error: ";
            switch (exception)
            {
                case 1:
                    exc += "Illegal function!";
                    break;
                case 2:
                    exc += "Illegal data adress!";
                    break;
                case 3:
                    exc += "Illegal data value!";
                    break;
                case 4:
                    exc += "Slave device failure!";
                    break;
                case 5:
                    exc += "Acknoledge!";
                    break;
                case 6:
                    exc += "Memory parity error!";
                    break;
                case 10:
                    exc += "Gateway path unavailbale!";
                    break;
                case Master.excTimeout:
                    exc += "Slave timed out!";
                    break;
                case Master.excConnectionLost:
                    exc += "Connection is lost!";
                    break;
                case Master.excNotConnected:
                    exc += "Not connected!";
                    break;
                default:
                    break;
            }
            // A failed read leaves the variable at 0, as a failed RTU read does, and the error
            // shows in the title bar.
            id.Value = 0;
            var_OnVirDataChanged(id);
            var_OnVirEventDataChange(id);
            // BeginInvoke throws when the window handle does not exist yet. The title is therefore
            // only updated once the form has a handle, and the call posts the change without
            // waiting for it.
            if (IsHandleCreated)
            {
                // The title shows only the latest error. The next error replaces it, and nothing
                // in this class restores the original title.
                BeginInvoke(new MethodInvoker(delegate { Text = exc; }));
            }
        }
        #endregion

        #region 数据变化刷新画面
        /// <summary>
        /// Walks every object on every screen and re-applies each property bound to this variable,
        /// then invalidates each screen. A variable affects only objects whose binding text
        /// contains its name.
        /// </summary>
        private void var_OnVirDataChanged(Variable var)
        {
            // Locks on the variable object for the whole redraw, so two updates of the same
            // variable never walk the screens at the same time.
            lock (var)
            {
                // Every screen is checked for each variable change, not only the visible one.
                foreach (FormEdit frm in editFormList)
                {
                    // The count is taken once per screen, so the loop relies on the object list
                    // not changing while it runs.
                    int obj_count = frm.drawArea.Document.DrawObjectList.Count;
                    for (int iList = 0; iList < obj_count; iList++)
                    {
                        BaseDrawObject obj = frm.drawArea.Document.DrawObjectList[iList];
                        // Objects without an action are skipped. Type 10 is let through but has no
                        // case below, so nothing is done for it.
                        if (!(obj.bHaveAction || obj.GraphType == 10))
                        {
                            continue;
                        }

                        // The GraphType numbers select the shape class to cast to. A mismatch
                        // between number and class throws InvalidCastException.
                        switch (obj.GraphType)
                        {
                            #region 1.直线
                            // A line has colour, width and visibility bindings, but no fill
                            // binding.
                            case 1:
                                {
                                    DrawLine drawLine = (DrawLine)obj;

                                    if (drawLine.edgeColorName != "")
                                    {
                                        // Every binding follows one rule. If the binding text
                                        // equals the variable name, the raw value is used
                                        // directly. If it only contains the name, it is treated as
                                        // an expression and re-evaluated through the analyzer.
                                        // Substring matching means "A1" also triggers a binding on
                                        // "A10".
                                        if (drawLine.edgeColorName == var.Name)
                                        {
                                            // A non-zero value selects the "new" colour and zero
                                            // restores the configured colour. Convert.ToDecimal
                                            // throws for values that are not numeric.
                                            if (Convert.ToDecimal(var.Value) != 0)
                                            {
                                                // Example: values 5 and -1 both select newEdgeColor.
                                                // Only 0 restores the configured colour.
                                                drawLine.SetLineColor(drawLine.newEdgeColor);
                                            }
                                            else
                                            {
                                                drawLine.SetLineColor(drawLine.SingleLineColor);
                                            }
                                        }
                                        else if (drawLine.edgeColorName.IndexOf(var.Name) >= 0)
                                        {
                                            // The whole binding text is evaluated, not just this
                                            // variable. The names of other variables inside it are
                                            // looked up with their current values.
                                            object oExpress = ExpressValue(drawLine.edgeColorName);
                                            if (oExpress != null)
                                            {
                                                // Expression results may be bool or numeric. A bool
                                                // is used as is, and a number counts as true when it
                                                // is non-zero.
                                                if (oExpress is bool)
                                                {
                                                    if (Convert.ToBoolean(oExpress))
                                                    {
                                                        drawLine.SetLineColor(drawLine.newEdgeColor);
                                                    }
                                                    else
                                                    {
                                                        drawLine.SetLineColor(drawLine.SingleLineColor);
                                                    }
                                                }
                                                else
                                                {
                                                    // Example: a result of 0.5 counts as true and a
                                                    // result of 0 as false.
                                                    if (Convert.ToDecimal(oExpress) != 0)
                                                    {
                                                        drawLine.SetLineColor(drawLine.newEdgeColor);
                                                    }
                                                    else
                                                    {
                                                        drawLine.SetLineColor(drawLine.SingleLineColor);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    if (drawLine.edgeWidthName != "")
                                    {
                                        if (drawLine.edgeWidthName == var.Name)
                                        {
                                            // The line width is taken straight from the value.
                                            // Fractional values are rounded by Convert.ToInt32.
                                            drawLine.LineWidth = Convert.ToInt32(var.Value);
                                        }
                                        else if (drawLine.edgeWidthName.IndexOf(var.Name) >= 0)
                                        {
                                            object oExpress = ExpressValue(drawLine.edgeWidthName);
                                            if (oExpress != null)
                                            {
                                                // Numeric properties such as width or position
                                                // ignore a bool expression result and keep their
                                                // previous value.
                                                if (oExpress is bool)
                                                {
                                                }
                                                else
                                                {
                                                    // Example: a result of 2.5 gives width 2 and a
                                                    // result of 3.5 gives width 4.
                                                    drawLine.LineWidth = Convert.ToInt32(oExpress);
                                                }
                                            }
                                        }
                                    }
                                    if (drawLine.visibleName != "")
                                    {
                                        if (drawLine.visibleName == var.Name)
                                        {
                                            // Visibility follows the same non-zero rule as the
                                            // colours.
                                            drawLine.Visible = Convert.ToDecimal(var.Value) != 0;
                                        }
                                        else if (drawLine.visibleName.IndexOf(var.Name) >= 0)
                                        {
                                            object oExpress = ExpressValue(drawLine.visibleName);
                                            if (oExpress != null)
                                            {
                                                if (oExpress is bool)
                                                {
                                                    drawLine.Visible = Convert.ToBoolean(oExpress);
                                                }
                                                else
                                                {
                                                    drawLine.Visible = Convert.ToDecimal(oExpress) != 0;
                                                }
                                            }
                                        }
                                    }
                                    
                                }
                                break;
                            #endregion

                            #region 2.多边形
                            // A polygon adds a fill-colour binding to the line's three. The colour
                            // restored for its edge is PloyLineColor.
                            case 2:
                                {
                                    DrawPolygon drawPolygon = (DrawPolygon)obj;

                                    if (drawPolygon.edgeColorName != "")
                                    {
                                        if (drawPolygon.edgeColorName == var.Name)
                                        {
                                            if (Convert.ToDecimal(var.Value) != 0)
                                            {
                                                drawPolygon.SetLineColor(drawPolygon.newEdgeColor);
                                            }
                                            else
                                            {
                                                drawPolygon.SetLineColor(drawPolygon.PloyLineColor);
                                            }
                                        }
                                        else if (drawPolygon.edgeColorName.IndexOf(var.Name) >= 0)
                                        {
                                            object oExpress = ExpressValue(drawPolygon.edgeColorName);
                                            if (oExpress != null)
                                            {
                                                if (oExpress is bool)
                                                {
                                                    if (Convert.ToBoolean(oExpress))
                                                    {
                                                        drawPolygon.SetLineColor(drawPolygon.newEdgeColor);
                                                    }
                                                    else
                                                    {
                                                        drawPolygon.SetLineColor(drawPolygon.PloyLineColor);
                                                    }
                                                }
                                                else
                                                {
                                                    if (Convert.ToDecimal(oExpress) != 0)
                                                    {
                                                        drawPolygon.SetLineColor(drawPolygon.newEdgeColor);
                                                    }
                                                    else
                                                    {
                                                        drawPolygon.SetLineColor(drawPolygon.PloyLineColor);
                                                    }
                                                }
                                            }
                                        }

                                    }
                                    if (drawPolygon.edgeWidthName != "")
                                    {
                                        if (drawPolygon.edgeWidthName == var.Name)
                                        {
                                            drawPolygon.LineWidth = Convert.ToInt32(var.Value);
                                        }
                                        else if (drawPolygon.edgeWidthName.IndexOf(var.Name) >= 0)
                                        {
                                            object oExpress = ExpressValue(drawPolygon.edgeWidthName);
                                            if (oExpress != null)
                                            {
                                                if (oExpress is bool)
                                                {
                                                }
                                                else
                                                {
                                                    drawPolygon.LineWidth = Convert.ToInt32(oExpress);
                                                }
                                            }
                                        }
                                    }
                                    if (drawPolygon.visibleName != "")
                                    {
                                        if (drawPolygon.visibleName == var.Name)
                                        {
                                            drawPolygon.Visible = Convert.ToDecimal(var.Value) != 0;
                                        }
                                        else if (drawPolygon.visibleName.IndexOf(var.Name) >= 0)
                                        {
                                            object oExpress = ExpressValue(drawPolygon.visibleName);
                                            if (oExpress != null)
                                            {
                                                if (oExpress is bool)
                                                {
                                                    drawPolygon.Visible = Convert.ToBoolean(oExpress);
                                                }
                                                else
                                                {
                                                    drawPolygon.Visible = Convert.ToDecimal(oExpress) != 0;
                                                }
                                            }
                                        }
                                    }
                                    // The fill follows the same non-zero rule as the edge:
                                    // non-zero selects newFillColor and zero restores FillColor.
                                    if (drawPolygon.FillColorName != "")
                                    {
                                        if (drawPolygon.FillColorName == var.Name)
                                        {
                                            if (Convert.ToDecimal(var.Value) != 0)
                                            {
                                                drawPolygon.SetFillColor(drawPolygon.newFillColor);
                                            }
                                            else
                                            {
                                                drawPolygon.SetFillColor(drawPolygon.FillColor);
                                            }
                                        }
                                        else if (drawPolygon.FillColorName.IndexOf(var.Name) >= 0)
                                        {
                                            object oExpress = ExpressValue(drawPolygon.FillColorName);
                                            if (oExpress != null)
                                            {
                                                if (oExpress is bool)
                                                {
                                                    if (Convert.ToBoolean(oExpress))
                                                    {
                                                        drawPolygon.SetFillColor(drawPolygon.newFillColor);
                                                    }
                                                    else
                                                    {
                                                        drawPolygon.SetFillColor(drawPolygon.FillColor);
                                                    }
                                                }
                                                else
                                                {
                                                    if (Convert.ToDecimal(oExpress) != 0)
                                                    {
                                                        drawPolygon.SetFillColor(drawPolygon.newFillColor);
                                                    }
                                                    else
                                                    {
                                                        drawPolygon.SetFillColor(drawPolygon.FillColor);
                                                    }
                                                }
                                            }

                                        }
                                    }
                                }
                                break;
                            #endregion

                            #region 3.椭圆和矩形
                            // Types 3 and 4 share the quad-shape handling.
                            case 3:
                            // Types 3 and 4 are both cast to BaseDrawQuardShape, so both shape
                            // classes must derive from it.
                            case 4:
                                {
                                    // x, y, width and height bindings are applied with
                                    // Convert.ToInt32, which rounds fractional values to the
                                    // nearest even integer at .5.
                                    BaseDrawQuardShape quardShape = (BaseDrawQuardShape)obj;
                                    if (quardShape.xName != "")
                                    {
                                        if (quardShape.xName == var.Name)
                                        {
                                            quardShape.X = Convert.ToInt32(var.Value);
                                        }
                                        else if (quardShape.xName.IndexOf(var.Name) >= 0)
                                        {
                                            object oExpress = ExpressValue(quardShape.xName);
                                            if (oExpress != null)
                                            {
                                                if (oExpress is bool)
                                                {
                                                }
                                                else
                                                {
                                                    quardShape.X = Convert.ToInt32(oExpress);
                                                }
                                            }
                                        }
                                    }
                                    if (quardShape.yName != "")
                                    {
                                        if (quardShape.yName == var.Name)
                                        {
                                            quardShape.Y = Convert.ToInt32(var.Value);
                                        }
                                        else if (quardShape.yName.IndexOf(var.Name) >= 0)
                                        {
                                            object oExpress = ExpressValue(quardShape.yName);
                                            if (oExpress != null)
                                            {
                                                if (oExpress is bool)
                                                {
                                                }
                                                else
                                                {
                                                    quardShape.Y = Convert.ToInt32(oExpress);
                                                }
                                            }
                                        }
                                    }
                                    if (quardShape.widthName != "")
                                    {
                                        if (quardShape.widthName == var.Name)
                                        {
                                            // Width and height take the value with no limit
                                            // applied here. A value of 0 or below is passed
                                            // straight to the shape.
                                            quardShape.Width = Convert.ToInt32(var.Value);
                                        }
                                        else if (quardShape.widthName.IndexOf(var.Name) >= 0)
                                        {
                                            object oExpress = ExpressValue(quardShape.widthName);
                                            if (oExpress != null)
                                            {
                                                if (oExpress is bool)
                                                {
                                                }
                                                else
                                                {
                                                    quardShape.Width = Convert.ToInt32(oExpress);
                                                }
                                            }
                                        }
                                    }
                                    if (quardShape.heightName != "")
                                    {
                                        if (quardShape.heightName == var.Name)
                                        {
                                            quardShape.Height = Convert.ToInt32(var.Value);
                                        }
                                        else if (quardShape.heightName.IndexOf(var.Name) >= 0)
                                        {
                                            object oExpress = ExpressValue(quardShape.heightName);
                                            if (oExpress != null)
                                            {
                                                if (oExpress is bool)
                                                {
                                                }
                                                else
                                                {
                                                    quardShape.Height = Convert.ToInt32(oExpress);
                                                }
                                            }

                                        }
                                    }
                                    if (quardShape.edgeColorName != "")
                                    {
                                        if (quardShape.edgeColorName == var.Name)
                                        {
                                            if (Convert.ToDecimal(var.Value) != 0)
                                            {
                                                quardShape.SetEdgeColor(quardShape.newEdgeColor);
                                            }
                                            else
                                            {
                                                quardShape.SetEdgeColor(quardShape.LineColor);
                                            }
                                        }
                                        else if (quardShape.edgeColorName.IndexOf(var.Name) >= 0)
                                        {
                                            object oExpress = ExpressValue(quardShape.edgeColorName);
                                            if (oExpress != null)
                                            {
                                                if (oExpress is bool)
                                                {
                                                    if (Convert.ToBoolean(oExpress))
                                                    {
                                                        quardShape.SetEdgeColor(quardShape.newEdgeColor);
                                                    }
                                                    else
                                                    {
                                                        quardShape.SetEdgeColor(quardShape.LineColor);
                                                    }
                                                }
                                                else
                                                {
                                                    if (Convert.ToDecimal(oExpress) != 0)
                                                    {
                                                        quardShape.SetEdgeColor(quardShape.newEdgeColor);
                                                    }
                                                    else
                                                    {
                                                        quardShape.SetEdgeColor(quardShape.LineColor);
                                                    }
                                                }
                                            }

                                        }
                                    }
                                    if (quardShape.FillColorName != "")
                                    {
                                        if (quardShape.FillColorName == var.Name)
                                        {
                                            if (Convert.ToDecimal(var.Value) != 0)
                                            {
                                                quardShape.SetFillColor(quardShape.newFillColor);
                                            }
                                            else
                                            {
                                                quardShape.SetFillColor(quardShape.FillColor);
                                            }
                                        }
                                        else if (quardShape.FillColorName.IndexOf(var.Name) >= 0)
                                        {
                                            object oExpress = ExpressValue(quardShape.FillColorName);
                                            if (oExpress != null)
                                            {
                                                if (oExpress is bool)
                                                {
                                                    if (Convert.ToBoolean(oExpress))
                                                    {
                                                        quardShape.SetFillColor(quardShape.newFillColor);
                                                    }
                                                    else
                                                    {
                                                        quardShape.SetFillColor(quardShape.FillColor);
                                                    }
                                                }
                                                else
                                                {
                                                    if (Convert.ToDecimal(oExpress) != 0)
                                                    {
                                                        quardShape.SetFillColor(quardShape.newFillColor);
                                                    }
                                                    else
                                                    {
                                                        quardShape.SetFillColor(quardShape.FillColor);
                                                    }
                                                }
                                            }

                                        }
                                    }
                                    if (quardShape.edgeWidthName != "")
                                    {
                                        if (quardShape.edgeWidthName == var.Name)
                                        {
                                            quardShape.LineWidth = Convert.ToInt32(var.Value);
                                        }
                                        else if (quardShape.edgeWidthName.IndexOf(var.Name) >= 0)
                                        {
                                            object oExpress = ExpressValue(quardShape.edgeWidthName);
                                            if (oExpress != null)
                                            {
                                                if (oExpress is bool)
                                                {
                                                }
                                                else
                                                {
                                                    quardShape.LineWidth = Convert.ToInt32(oExpress);
                                                }
                                            }
                                        }
                                    }
                                    if (quardShape.visibleName != "")
                                    {
                                        if (quardShape.visibleName == var.Name)
                                        {
                                            quardShape.Visible = Convert.ToDecimal(var.Value) != 0;
                                        }
                                        else if (quardShape.visibleName.IndexOf(var.Name) >= 0)
                                        {
                                            object oExpress = ExpressValue(quardShape.visibleName);
                                            if (oExpress != null)
                                            {
                                                if (oExpress is bool)
                                                {
                                                    quardShape.Visible = Convert.ToBoolean(oExpress);
                                                }
                                                else
                                                {
                                                    quardShape.Visible = Convert.ToDecimal(oExpress) != 0;
                                                }
                                            }
                                        }
                                    }
                                }
                                break;
                            #endregion

                            #region 4.文本
                            // Text objects bind their text along with the quad-shape set:
                            // position, size, edge and fill colour, edge width and visibility.
                            case 5:
                                {
                                    DrawText drawText = (DrawText)obj;
                                    if (drawText.textName != "")
                                    {
                                        if (drawText.textName == var.Name)
                                        {
                                            // Single and Double values use the object's own Format
                                            // string. Integer values are shown with plain
                                            // ToString.
                                            if (var.Valuetype == System.TypeCode.Single)
                                            {
                                                // Format is a composite format string applied to the
                                                // value as argument 0. Example: with Format
                                                // "{0:F1}", a value of 3.14159 shows as "3.1".
                                                drawText.Text = string.Format(drawText.Format, var.Value);
                                            }
                                            else if (var.Valuetype == System.TypeCode.Double)
                                            {
                                                drawText.Text = string.Format(drawText.Format, var.Value);
                                            }
                                            else
                                            {
                                                // Integer and other value types are shown without
                                                // formatting.
                                                drawText.Text = var.Value.ToString();
                                            }
                                        }
                                        else if (drawText.textName.IndexOf(var.Name) >= 0)
                                        {
                                            object oExpress = ExpressValue(drawText.textName);
                                            if (oExpress != null)
                                            {
                                                if (oExpress is bool)
                                                {
                                                    // A bool result shows as "True" or "False".
                                                    drawText.Text = oExpress.ToString();
                                                }
                                                else
                                                {
                                                    // Only results whose text contains '.' after the
                                                    // first character go through the text's Format
                                                    // string. Example: 3.5 is formatted and 3 is shown
                                                    // as "3". Under a culture whose decimal separator is
                                                    // a comma, fractional results take the plain
                                                    // ToString path.
                                                    if (oExpress.ToString().IndexOf('.') > 0)
                                                    {
                                                        drawText.Text = string.Format(drawText.Format, oExpress);
                                                    }
                                                    else
                                                    {
                                                        drawText.Text = oExpress.ToString();
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    if (drawText.xName != "")
                                    {
                                        if (drawText.xName == var.Name)
                                        {
                                            drawText.X = Convert.ToInt32(var.Value);
                                        }
                                        else if (drawText.xName.IndexOf(var.Name) >= 0)
                                        {
                                            object oExpress = ExpressValue(drawText.xName);
                                            if (oExpress != null)
                                            {
                                                if (oExpress is bool)
                                                {
                                                }
                                                else
                                                {
                                                    drawText.X = Convert.ToInt32(oExpress);
                                                }
                                            }
                                        }
                                    }
                                    if (drawText.yName != "")
                                    {
                                        if (drawText.yName == var.Name)
                                        {
                                            drawText.Y = Convert.ToInt32(var.Value);
                                        }
                                        else if (drawText.yName.IndexOf(var.Name) >= 0)
                                        {
                                            object oExpress = ExpressValue(drawText.yName);
                                            if (oExpress != null)
                                            {
                                                if (oExpress is bool)
                                                {
                                                }
                                                else
                                                {
                                                    drawText.Y = Convert.ToInt32(oExpress);
                                                }
                                            }
                                        }
                                    }
                                    if (drawText.widthName != "")
                                    {
                                        if (drawText.widthName == var.Name)
                                        {
                                            drawText.Width = Convert.ToInt32(var.Value);
                                        }
                                        else if (drawText.widthName.IndexOf(var.Name) >= 0)
                                        {
                                            object oExpress = ExpressValue(drawText.widthName);
                                            if (oExpress != null)
                                            {
                                                if (oExpress is bool)
                                                {
                                                }
                                                else
                                                {
                                                    drawText.Width = Convert.ToInt32(oExpress);
                                                }
                                            }
                                        }
                                    }
                                    if (drawText.heightName != "")
                                    {
                                        if (drawText.heightName == var.Name)
                                        {
                                            drawText.Height = Convert.ToInt32(var.Value);
                                        }
                                        else if (drawText.heightName.IndexOf(var.Name) >= 0)
                                        {
                                            object oExpress = ExpressValue(drawText.heightName);
                                            if (oExpress != null)
                                            {
                                                if (oExpress is bool)
                                                {
                                                }
                                                else
                                                {
                                                    drawText.Height = Convert.ToInt32(oExpress);
                                                }
                                            }

                                        }
                                    }
                                    if (drawText.edgeColorName != "")
                                    {
                                        if (drawText.edgeColorName == var.Name)
                                        {
                                            if (Convert.ToDecimal(var.Value) != 0)
                                            {
                                                drawText.SetEdgeColor(drawText.newEdgeColor);
                                            }
                                            else
                                            {
                                                drawText.SetEdgeColor(drawText.LineColor);
                                            }
                                        }
                                        else if (drawText.edgeColorName.IndexOf(var.Name) >= 0)
                                        {
                                            object oExpress = ExpressValue(drawText.edgeColorName);
                                            if (oExpress != null)
                                            {
                                                if (oExpress is bool)
                                                {
                                                    if (Convert.ToBoolean(oExpress))
                                                    {
                                                        drawText.SetEdgeColor(drawText.newEdgeColor);
                                                    }
                                                    else
                                                    {
                                                        drawText.SetEdgeColor(drawText.LineColor);
                                                    }
                                                }
                                                else
                                                {
                                                    if (Convert.ToDecimal(oExpress) != 0)
                                                    {
                                                        drawText.SetEdgeColor(drawText.newEdgeColor);
                                                    }
                                                    else
                                                    {
                                                        drawText.SetEdgeColor(drawText.LineColor);
                                                    }
                                                }
                                            }

                                        }
                                    }
                                    if (drawText.FillColorName != "")
                                    {
                                        if (drawText.FillColorName == var.Name)
                                        {
                                            if (Convert.ToDecimal(var.Value) != 0)
                                            {
                                                drawText.SetFillColor(drawText.newFillColor);
                                            }
                                            else
                                            {
                                                drawText.SetFillColor(drawText.FillColor);
                                            }
                                        }
                                        else if (drawText.FillColorName.IndexOf(var.Name) >= 0)
                                        {
                                            object oExpress = ExpressValue(drawText.FillColorName);
                                            if (oExpress != null)
                                            {
                                                if (oExpress is bool)
                                                {
                                                    if (Convert.ToBoolean(oExpress))
                                                    {
                                                        drawText.SetFillColor(drawText.newFillColor);
                                                    }
                                                    else
                                                    {
                                                        drawText.SetFillColor(drawText.FillColor);
                                                    }
                                                }
                                                else
                                                {
                                                    if (Convert.ToDecimal(oExpress) != 0)
                                                    {
                                                        drawText.SetFillColor(drawText.newFillColor);
                                                    }
                                                    else
                                                    {
                                                        drawText.SetFillColor(drawText.FillColor);
                                                    }
                                                }
                                            }

                                        }
                                    }
                                    if (drawText.edgeWidthName != "")
                                    {
                                        if (drawText.edgeWidthName == var.Name)
                                        {
                                            drawText.LineWidth = Convert.ToInt32(var.Value);
                                        }
                                        else if (drawText.edgeWidthName.IndexOf(var.Name) >= 0)
                                        {
                                            object oExpress = ExpressValue(drawText.edgeWidthName);
                                            if (oExpress != null)
                                            {
                                                if (oExpress is bool)
                                                {
                                                }
                                                else
                                                {
                                                    drawText.LineWidth = Convert.ToInt32(oExpress);
                                                }
                                            }
                                        }
                                    }
                                    if (drawText.visibleName != "")
                                    {
                                        if (drawText.visibleName == var.Name)
                                        {
                                            drawText.Visible = Convert.ToDecimal(var.Value) != 0;
                                        }
                                        else if (drawText.visibleName.IndexOf(var.Name) >= 0)
                                        {
                                            object oExpress = ExpressValue(drawText.visibleName);
                                            if (oExpress != null)
                                            {
                                                if (oExpress is bool)
                                                {
                                                    drawText.Visible = Convert.ToBoolean(oExpress);
                                                }
                                                else
                                                {
                                                    drawText.Visible = Convert.ToDecimal(oExpress) != 0;
                                                }
                                            }
                                        }
                                    }
                                }
                                break;
                            #endregion

                            #region 5.按钮
                            // Buttons bind text, position, size, edge colour, edge width and
                            // visibility, but no fill colour.
                            case 6:
                                {
                                    DrawButton drawButton = (DrawButton)obj;
                                    if (drawButton.textName != "")
                                    {
                                        if (drawButton.textName == var.Name)
                                        {
                                            if (var.Valuetype == System.TypeCode.Double)
                                            {
                                                // Buttons always use two decimals for floating
                                                // values. Example: 3.14159 is shown as "3.14".
                                                drawButton.Text = string.Format("{0:F2}", var.Value);
                                            }
                                            else if (var.Valuetype == System.TypeCode.Single)
                                            {
                                                drawButton.Text = string.Format("{0:F2}", var.Value);
                                            }
                                            else
                                            {
                                                // Integer values are shown without decimals. The
                                                // same value 5 shows as "5" for an Int32 variable
                                                // and as "5.00" for a Single one.
                                                drawButton.Text = var.Value.ToString();
                                            }
                                        }
                                        else if (drawButton.textName.IndexOf(var.Name) >= 0)
                                        {
                                            object oExpress = ExpressValue(drawButton.textName);
                                            if (oExpress != null)
                                            {
                                                if (oExpress is bool)
                                                {
                                                    drawButton.Text = oExpress.ToString();
                                                }
                                                else
                                                {
                                                    // Non-bool expression results on buttons are always
                                                    // shown with two decimals, even when they are whole
                                                    // numbers. Example: 5 becomes "5.00".
                                                    drawButton.Text = string.Format("{0:F2}", oExpress);
                                                }
                                            }
                                        }
                                    }
                                    if (drawButton.xName != "")
                                    {
                                        if (drawButton.xName == var.Name)
                                        {
                                            drawButton.X = Convert.ToInt32(var.Value);
                                        }
                                        else if (drawButton.xName.IndexOf(var.Name) >= 0)
                                        {
                                            object oExpress = ExpressValue(drawButton.xName);
                                            if (oExpress != null)
                                            {
                                                if (oExpress is bool)
                                                {
                                                }
                                                else
                                                {
                                                    drawButton.X = Convert.ToInt32(oExpress);
                                                }
                                            }
                                        }
                                    }
                                    if (drawButton.yName != "")
                                    {
                                        if (drawButton.yName == var.Name)
                                        {
                                            drawButton.Y = Convert.ToInt32(var.Value);
                                        }
                                        else if (drawButton.yName.IndexOf(var.Name) >= 0)
                                        {
                                            object oExpress = ExpressValue(drawButton.yName);
                                            if (oExpress != null)
                                            {
                                                if (oExpress is bool)
                                                {
                                                }
                                                else
                                                {
                                                    drawButton.Y = Convert.ToInt32(oExpress);
                                                }
                                            }
                                        }
                                    }
                                    if (drawButton.widthName != "")
                                    {
                                        if (drawButton.widthName == var.Name)
                                        {
                                            drawButton.Width = Convert.ToInt32(var.Value);
                                        }
                                        else if (drawButton.widthName.IndexOf(var.Name) >= 0)
                                        {
                                            object oExpress = ExpressValue(drawButton.widthName);
                                            if (oExpress != null)
                                            {
                                                if (oExpress is bool)
                                                {
                                                }
                                                else
                                                {
                                                    drawButton.Width = Convert.ToInt32(oExpress);
                                                }
                                            }
                                        }
                                    }
                                    // Each bound property is updated independently, so a variable
                                    // may drive several properties of the same object.
                                    if (drawButton.heightName != "")
                                    {
                                        if (drawButton.heightName == var.Name)
                                        {
                                            drawButton.Height = Convert.ToInt32(var.Value);
                                        }
                                        else if (drawButton.heightName.IndexOf(var.Name) >= 0)
                                        {
                                            object oExpress = ExpressValue(drawButton.heightName);
                                            if (oExpress != null)
                                            {
                                                if (oExpress is bool)
                                                {
                                                }
                                                else
                                                {
                                                    drawButton.Height = Convert.ToInt32(oExpress);
                                                }
                                            }

                                        }
                                    }
                                    if (drawButton.edgeColorName != "")
                                    {
                                        if (drawButton.edgeColorName == var.Name)
                                        {
                                            if (Convert.ToDecimal(var.Value) != 0)
                                            {
                                                drawButton.SetEdgeColor(drawButton.newEdgeColor);
                                            }
                                            else
                                            {
                                                drawButton.SetEdgeColor(drawButton.LineColor);
                                            }
                                        }
                                        else if (drawButton.edgeColorName.IndexOf(var.Name) >= 0)
                                        {
                                            object oExpress = ExpressValue(drawButton.edgeColorName);
                                            if (oExpress != null)
                                            {
                                                if (oExpress is bool)
                                                {
                                                    if (Convert.ToBoolean(oExpress))
                                                    {
                                                        drawButton.SetEdgeColor(drawButton.newEdgeColor);
                                                    }
                                                    else
                                                    {
                                                        drawButton.SetEdgeColor(drawButton.LineColor);
                                                    }
                                                }
                                                else
                                                {
                                                    if (Convert.ToDecimal(oExpress) != 0)
                                                    {
                                                        drawButton.SetEdgeColor(drawButton.newEdgeColor);
                                                    }
                                                    else
                                                    {
                                                        drawButton.SetEdgeColor(drawButton.LineColor);
                                                    }
                                                }
                                            }

                                        }
                                    }
                                    if (drawButton.edgeWidthName != "")
                                    {
                                        if (drawButton.edgeWidthName == var.Name)
                                        {
                                            drawButton.LineWidth = Convert.ToInt32(var.Value);
                                        }
                                        else if (drawButton.edgeWidthName.IndexOf(var.Name) >= 0)
                                        {
                                            object oExpress = ExpressValue(drawButton.edgeWidthName);
                                            if (oExpress != null)
                                            {
                                                if (oExpress is bool)
                                                {
                                                }
                                                else
                                                {
                                                    drawButton.LineWidth = Convert.ToInt32(oExpress);
                                                }
                                            }
                                        }
                                    }
                                    if (drawButton.visibleName != "")
                                    {
                                        if (drawButton.visibleName == var.Name)
                                        {
                                            drawButton.Visible = Convert.ToDecimal(var.Value) != 0;
                                        }
                                        else if (drawButton.visibleName.IndexOf(var.Name) >= 0)
                                        {
                                            object oExpress = ExpressValue(drawButton.visibleName);
                                            if (oExpress != null)
                                            {
                                                if (oExpress is bool)
                                                {
                                                    drawButton.Visible = Convert.ToBoolean(oExpress);
                                                }
                                                else
                                                {
                                                    drawButton.Visible = Convert.ToDecimal(oExpress) != 0;
                                                }
                                            }
                                        }
                                    }
                                }
                                break;
                            #endregion

                            #region 6.图片
                            // Pictures bind position, size, edge colour, edge width and
                            // visibility. They have no text or fill binding.
                            case 7:
                                {
                                    DrawPic drawPic = (DrawPic)obj;

                                    if (drawPic.xName != "")
                                    {
                                        if (drawPic.xName == var.Name)
                                        {
                                            drawPic.X = Convert.ToInt32(var.Value);
                                        }
                                        else if (drawPic.xName.IndexOf(var.Name) >= 0)
                                        {
                                            object oExpress = ExpressValue(drawPic.xName);
                                            if (oExpress != null)
                                            {
                                                if (oExpress is bool)
                                                {
                                                }
                                                else
                                                {
                                                    drawPic.X = Convert.ToInt32(oExpress);
                                                }
                                            }
                                        }
                                    }
                                    if (drawPic.yName != "")
                                    {
                                        if (drawPic.yName == var.Name)
                                        {
                                            drawPic.Y = Convert.ToInt32(var.Value);
                                        }
                                        else if (drawPic.yName.IndexOf(var.Name) >= 0)
                                        {
                                            object oExpress = ExpressValue(drawPic.yName);
                                            if (oExpress != null)
                                            {
                                                if (oExpress is bool)
                                                {
                                                }
                                                else
                                                {
                                                    drawPic.Y = Convert.ToInt32(oExpress);
                                                }
                                            }
                                        }
                                    }
                                    if (drawPic.widthName != "")
                                    {
                                        if (drawPic.widthName == var.Name)
                                        {
                                            drawPic.Width = Convert.ToInt32(var.Value);
                                        }
                                        else if (drawPic.widthName.IndexOf(var.Name) >= 0)
                                        {
                                            object oExpress = ExpressValue(drawPic.widthName);
                                            if (oExpress != null)
                                            {
                                                if (oExpress is bool)
                                                {
                                                }
                                                else
                                                {
                                                    drawPic.Width = Convert.ToInt32(oExpress);
                                                }
                                            }
                                        }
                                    }
                                    if (drawPic.heightName != "")
                                    {
                                        if (drawPic.heightName == var.Name)
                                        {
                                            drawPic.Height = Convert.ToInt32(var.Value);
                                        }
                                        else if (drawPic.heightName.IndexOf(var.Name) >= 0)
                                        {
                                            object oExpress = ExpressValue(drawPic.heightName);
                                            if (oExpress != null)
                                            {
                                                if (oExpress is bool)
                                                {
                                                }
                                                else
                                                {
                                                    drawPic.Height = Convert.ToInt32(oExpress);
                                                }
                                            }
                                        }
                                    }
                                    if (drawPic.edgeColorName != "")
                                    {
                                        if (drawPic.edgeColorName == var.Name)
                                        {
                                            if (Convert.ToDecimal(var.Value) != 0)
                                            {
                                                drawPic.SetEdgeColor(drawPic.newEdgeColor);
                                            }
                                            else
                                            {
                                                drawPic.SetEdgeColor(drawPic.LineColor);
                                            }
                                        }
                                        else if (drawPic.edgeColorName.IndexOf(var.Name) >= 0)
                                        {
                                            object oExpress = ExpressValue(drawPic.edgeColorName);
                                            if (oExpress != null)
                                            {
                                                if (oExpress is bool)
                                                {
                                                    if (Convert.ToBoolean(oExpress))
                                                    {
                                                        drawPic.SetEdgeColor(drawPic.newEdgeColor);
                                                    }
                                                    else
                                                    {
                                                        drawPic.SetEdgeColor(drawPic.LineColor);
                                                    }
                                                }
                                                else
                                                {
                                                    if (Convert.ToDecimal(oExpress) != 0)
                                                    {
                                                        drawPic.SetEdgeColor(drawPic.newEdgeColor);
                                                    }
                                                    else
                                                    {
                                                        drawPic.SetEdgeColor(drawPic.LineColor);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    if (drawPic.edgeWidthName != "")
                                    {
                                        if (drawPic.edgeWidthName == var.Name)
                                        {
                                            drawPic.LineWidth = Convert.ToInt32(var.Value);
                                        }
                                        else if (drawPic.edgeWidthName.IndexOf(var.Name) >= 0)
                                        {
                                            object oExpress = ExpressValue(drawPic.edgeWidthName);
                                            if (oExpress != null)
                                            {
                                                if (oExpress is bool)
                                                {
                                                }
                                                else
                                                {
                                                    drawPic.LineWidth = Convert.ToInt32(oExpress);
                                                }
                                            }
                                        }
                                    }
                                    if (drawPic.visibleName != "")
                                    {
                                        if (drawPic.visibleName == var.Name)
                                        {
                                            drawPic.Visible = Convert.ToDecimal(var.Value) != 0;
                                        }
                                        else if (drawPic.visibleName.IndexOf(var.Name) >= 0)
                                        {
                                            object oExpress = ExpressValue(drawPic.visibleName);
                                            if (oExpress != null)
                                            {
                                                if (oExpress is bool)
                                                {
                                                    drawPic.Visible = Convert.ToBoolean(oExpress);
                                                }
                                                else
                                                {
                                                    drawPic.Visible = Convert.ToDecimal(oExpress) != 0;
                                                }
                                            }
                                        }
                                    }
                                }
                                break;
                            #endregion

                            #region 7.动画
                            // Type 8 passes the action filter when bHaveAction is set, but it has
                            // no bindings to apply.
                            case 8:
                                {
                                }
                                break;
                            #endregion
                            // A curve needs bHaveAction set to get here, since the filter above
                            // lets only type 10 through without it. The raw value is appended, and
                            // no expression is evaluated.
                            case 9:
                                {
                                    // Example: with textName "T1,T2", a change of either T1 or T2
                                    // appends that variable's value, so both feed the same curve.
                                    DrawCurve curve = (DrawCurve)obj;
                                    // A curve appends one point every time a matching variable
                                    // changes. The point rate follows the poll or refresh rate of
                                    // that variable.
                                    if (curve.textName.IndexOf(var.Name) >= 0)
                                    {
                                        // The value must convert to float, or this throws.
                                        curve.AddPoint(Convert.ToSingle(var.Value));
                                    }
                                }
                                break;
                            default:
                                break;
                        }
                    }

                    //画面需要刷新
                    frm.drawArea.Invalidate();
                }
            }
        }
        #endregion

        #region virTimer_Tick
        /// <summary>
        /// The 10 ms tick drives only virtual variables. RTU and TCP variables are refreshed by
        /// their own timers and are skipped below.
        /// </summary>
        private void virTimer_Tick(object sender, System.EventArgs e)
        {
            foreach (virtualForm frm in DeviceFormList)
            {
                // Event forms fail this test, so event variables are never counted here. Their
                // nCounter stays free for the 0/99 state in var_OnVirEventDataChange.
                if ((frm.Text.IndexOf("VirtualDev") >= 0) || (frm.Text.IndexOf("ModbusRtuDev") >= 0) || (frm.Text.IndexOf("ModbusTcpDev") >= 0))
                {
                    foreach (DeviceManage dm in frm.DeviceList)
                    {
                        foreach (Variable var in dm.AllVarList)
                        {
                            // RTU and TCP variables are refreshed by their own poll timers, so
                            // counting them here would redraw them a second time.
                            if ((frm.Text.IndexOf("ModbusRtuDev") >= 0) || (frm.Text.IndexOf("ModbusTcpDev") >= 0))
                            {
                                continue;
                            }

                            //控制刷新速度
                            var.nCounter += 1;
                            // Each variable refreshes once its own period MTime in ms has elapsed.
                            // Example: with MTime 500 and a 10 ms interval it fires when nCounter
                            // reaches 50. The Windows Forms timer is coarser than 10 ms, so real
                            // periods run longer.
                            if (var.nCounter * virTimer.Interval >= var.MTime)
                            {
                                // The counter is reset before the handlers run, so the next period
                                // starts from this tick. Example: MTime 15 fires every second
                                // tick, because 2 × 10 = 20 is the first product that reaches 15.
                                // MTime 0 fires on every tick.
                                var.nCounter = 0;
                                var_OnVirDataChanged(var);
                                var_OnVirEventDataChange(var);
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region var_OnVirEventDataChange
        //事件设备：条件表达式成立时执行Addr中的事件，不再成立时执行sType中的事件
        private void var_OnVirEventDataChange(Variable sender)
        {
            // Runs after every refresh of any variable and rescans all event variables each time,
            // so the work grows with both counts.
            foreach (virtualForm frm in DeviceFormList)
            {
                // Only forms whose title contains "事件设备" hold event variables.
                if (frm.Text.IndexOf("事件设备") >= 0)
                {
                    foreach (DeviceManage dm in frm.DeviceList)
                    {
                        // For event variables, Varway holds the condition, Addr the event fired
                        // when the condition becomes true and sType the event fired when it
                        // becomes false. On RTU and TCP variables the same fields hold the slave
                        // id, the register address and the function code.
                        foreach (Variable var in dm.AllVarList)
                        {
                            // The trigger is a substring test on the condition text, so a change
                            // to "A1" also re-evaluates a condition that only mentions "A10". The
                            // evaluation then reads every variable's current value, not only the
                            // sender's.
                            if (var.Varway.IndexOf(sender.Name) >= 0)
                            {
                                // The same analyzer that the screen bindings use also evaluates
                                // event conditions.
                                bool bParse = express.Parse(var.Varway);
                                if (bParse)
                                {
                                    bool isOk = false;
                                    object oValue = express.Evaluate(ref isOk);
                                    if (isOk)
                                    {
                                        bool bTrue;
                                        if (oValue is bool)
                                        {
                                            bTrue = Convert.ToBoolean(oValue);
                                        }
                                        else
                                        {
                                            // A numeric result counts as true when it is non-zero.
                                            // A NaN result throws in Convert.ToDecimal.
                                            bTrue = Convert.ToDecimal(oValue) != 0;
                                        }

                                        if (bTrue)
                                        {
                                            // Only the 0 state fires the "true" event, so repeated
                                            // true evaluations on later ticks do nothing until the
                                            // condition has been false once.
                                            if (var.nCounter == 0)
                                            {
                                                // Worked cycle for the condition "T1>5": T1 rising
                                                // from 3 to 6 runs the Addr event and sets nCounter
                                                // to 99. A later value of 7 does nothing. Falling to
                                                // 4 runs the sType event and sets nCounter back to
                                                // 0.
                                                DealEvent(var.Addr);
                                                // nCounter is set after DealEvent returns. A 设置变量值
                                                // event has by then only started its thread, not
                                                // necessarily written the value.
                                                var.nCounter = 99;
                                                // The condition's result is stored into the event
                                                // variable itself. The stored value is whatever the
                                                // expression produced, bool or number.
                                                var.Value = oValue;
                                            }
                                        }
                                        else
                                        {
                                            // The "false" event runs only after a "true" event has
                                            // fired. A condition that starts out false never runs
                                            // sType.
                                            if (var.nCounter == 99)
                                            {
                                                var.nCounter = 0;
                                                // An empty sType makes DealEvent return false, so in
                                                // that case only nCounter and the value change.
                                                DealEvent(var.sType);
                                                var.Value = oValue;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region CloseDriver
        /// <summary>
        /// Disconnects every TCP master and closes every serial port that was registered, including
        /// those opened before a failed RTU connect.
        /// </summary>
        private void CloseDriver()
        {
            // The lists are not cleared here. ConnectUserDriver and ConnectRTUDriver clear them
            // when the next project connects.
            if (this.DLLList.Count > 0)
            {
                foreach (UserDLL userDLL in DLLList)
                {
                    // Each TCP master is disconnected in list order.
                    userDLL.Tcp.disconnect();
                }
            }

            if (this.RTUDLLList.Count > 0)
            {
                foreach (RTUDLL rtuDLL in RTUDLLList)
                {
                    // Closing the serial port frees the port name, so the next connect can open it
                    // again.
                    rtuDLL.myRtu.Close();
                }
            }
        }
        #endregion

        #region menuItem1_Click——打开窗体
        private void menuItem1_Click(object sender, System.EventArgs e)
        {
            OpenSolution();
        }
        #endregion

        #region mainForm_Closed
        /// <summary>
        /// Drivers are closed before the form is disposed and the application exits.
        /// </summary>
        private void mainForm_Closed(object sender, System.EventArgs e)
        {
            CloseDriver();
            Dispose(true);
            Close();
            Application.Exit();
        }
        #endregion

        #region Dispose
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // InitializeComponent leaves components null, so only base.Dispose does any work here.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
		
	}
}
