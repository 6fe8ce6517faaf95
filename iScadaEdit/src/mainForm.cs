/*
 * Runs the main window of a SCADA screen editor. The constructor docks six tool windows: the
 * project tree, the toolbox, the property grid, the output window, the animation grid and the
 * event grid. Around them it manages two kinds of document: screen editors (FormEdit), kept in
 * editFormList, and device forms (virtualForm), kept in the static DeviceFormList. The fields
 * frmedit and DevForm point at the current one of each kind and are reassigned on creation,
 * opening, viewing and activation. Most handlers work through those two fields or through the
 * project tree's SelectedNode text, so a screen or node must be chosen before they act. Edits from
 * the three grids are written back into the selected draw object or into the DeviceManage record
 * whose name matches the tree node. Saving writes the tree, one .dev file per device form and one
 * file per screen into the project folder.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using VisualGraph;
using PropertyGridEx;
using SourceGrid;
using SourceGrid.Cells;
using SourceGrid.Cells.Controllers;
using SourceGrid.Cells.Views;
using SourceGrid.Selection;
using WeifenLuo.WinFormsUI.Docking;
using iScadaBasic;

namespace iScadaEdit
{
    public partial class mainForm : Form
    {
        
        /// <summary>
        /// Dock window holding the project tree (solutionwindow). Node texts in this tree choose
        /// the context menus, the property grid content and the device form that most handlers act
        /// on.
        /// </summary>
        Solution m_solutionExplorer;
        /// <summary>
        /// Property dock window. Its grid shows one of three things: the selected draw object, the
        /// screen's Document when nothing is selected, or an RTUInfo or UserDLLInfo snapshot of a
        /// device's settings.
        /// </summary>
        Property m_propertyWindow;
        OutputWindow m_outputWindow;
        ToolboxWindow m_toolWindow;
        /// <summary>
        /// Animation dock window. Its grid is rebuilt as custom items on each left click in a
        /// screen, with one item per binding that the selected object's GraphType supports.
        /// </summary>
        Action m_actionWindow;
        /// <summary>
        /// Event dock window. Its grid carries a single "鼠标单击" item for the selected object, edited
        /// through CustomEventItem_OnClick.
        /// </summary>
        Event m_eventWindow;
        /// <summary>
        /// Every screen editor created or opened while the current project is open. Editors are
        /// found by Text, and the same Text is the screen's file name inside the project folder.
        /// </summary>
        List<FormEdit> editFormList = new List<FormEdit>();
        /// <summary>
        /// Static, so all mainForm instances share it. Each virtualForm holds a DeviceList whose
        /// entry with DeviceName equal to the form's Text carries that device's settings. The whole
        /// list is handed to VarForm.actionList whenever an expression is edited.
        /// </summary>
        static List<virtualForm> DeviceFormList = new List<virtualForm>();
        /// <summary>
        /// Device form most recently created, opened, viewed or activated. The row add and remove
        /// menu items call their methods on this form.
        /// </summary>
        virtualForm DevForm = null;
        /// <summary>
        /// Current screen editor. newFormEdit, ShowForm, LookOrCreateForm, DeleteForm and
        /// CloseProject set it. It is null until the first screen exists, and the handlers that
        /// dereference it directly need a screen to have been created or opened first.
        /// </summary>
        FormEdit frmedit = null;
        /// <summary>
        /// An empty string means no project is open. Save and the tree's right-click menus return
        /// early on it, and New and Open use it to decide whether to close the current project
        /// first.
        /// </summary>
        string myProjectPath;
        string myProjectName;
        /// <summary>
        /// Folder that holds all project files. For a new project it is the chosen path joined with
        /// the project name. For an opened project it is the folder of the .iScada file.
        /// </summary>
        string myProjectFullName;

        public mainForm()
        {
            // InitializeComponent must run first, because it creates dockPanel1, which every Show
            // call below docks into.
            InitializeComponent();
            // Each dock window is created and shown before any handler is attached. The
            // subscriptions that follow dereference these fields and their inner controls, so they
            // must come after.
            m_solutionExplorer = new Solution();
            m_solutionExplorer.Show(this.dockPanel1);
            m_toolWindow = new ToolboxWindow();
            m_toolWindow.Show(this.dockPanel1);
            m_propertyWindow = new Property();
            m_propertyWindow.Show(this.dockPanel1);
            m_outputWindow = new OutputWindow();
            m_outputWindow.Show(this.dockPanel1);
            m_actionWindow = new Action();
            m_actionWindow.Show(this.dockPanel1);
            m_eventWindow = new Event();
            m_eventWindow.Show(this.dockPanel1);

            // Connects the three grids to the handlers that copy edited values back: event edits
            // to the selected object, animation bindings to the selected object, and plain
            // properties to devices or the canvas size.
            this.m_eventWindow.GetEventProperty.PropertyValueChanged +=new System.Windows.Forms.PropertyValueChangedEventHandler(GetEventProperty_PropertyValueChanged);
            this.m_actionWindow.propertyGrid.PropertyValueChanged +=new System.Windows.Forms.PropertyValueChangedEventHandler(propertyGrid_PropertyValueChanged);
            this.m_propertyWindow.propertyGrid.PropertyValueChanged +=new System.Windows.Forms.PropertyValueChangedEventHandler(GetpropertyGrid_PropertyValueChanged);

            // Left clicks (MouseClick) load device settings into the property grid. Right presses
            // (MouseDown) choose the node's context menu before the tree shows it.
            this.m_solutionExplorer.solutionwindow.MouseClick += new System.Windows.Forms.MouseEventHandler(this.solutionwindow_MouseClick);
            this.m_solutionExplorer.solutionwindow.MouseDown += new System.Windows.Forms.MouseEventHandler(this.solutionwindow_MouseDown);
            this.m_toolWindow.ToolTreeWindow.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ToolTreeWindow_MouseDown);
            // Starts with no project, so the tree menus stay inert until New or Open sets a path.
            myProjectPath = "";

            // Idle fires each time the message queue empties, so the Tools menu's enabled state
            // follows the current selection without any explicit calls.
            Application.Idle += delegate { SetStateOfControls(); };

        }


        /// <summary>
        /// Writes property-grid edits back to their owner. The first switch covers device settings.
        /// It looks for the virtualForm whose Text equals the selected tree node, then the
        /// DeviceManage inside it whose DeviceName equals that text, and stores the new value
        /// there. After that, if a screen is current and nothing is selected, Height and Width
        /// resize the drawing area. For example, setting Width to 800 with an empty selection gives
        /// drawArea.Width = 800. Labels that match no case fall through to the refresh.
        /// </summary>
        private void GetpropertyGrid_PropertyValueChanged(object s, System.Windows.Forms.PropertyValueChangedEventArgs e)
        {
            switch (e.ChangedItem.Label)
            {
                case "Ip":
                    foreach (virtualForm theForm in DeviceFormList)
                    {
                        // SelectedNode is the node that solutionwindow_MouseClick used to build
                        // the object in the grid. Matching on its text therefore finds the same
                        // device the grid is showing. Both loops stop at the first match.
                        if (theForm.Text.Equals(this.m_solutionExplorer.solutionwindow.SelectedNode.Text))
                        {
                            foreach (DeviceManage theDev in theForm.DeviceList)
                            {
                                if (theDev.DeviceName.Equals(theForm.Text))
                                {
                                    theDev.DeviceAddr = e.ChangedItem.Value.ToString();
                                    break;
                                }
                            }
                            break;
                        }
                    }
                    break;
                // The TCP port is kept as a string in Rename. A new ModbusTcp device starts with
                // "502" there, and solutionwindow_MouseClick reads it back into UserDLLInfo.Port.
                case "Port":
                    foreach (virtualForm theForm in DeviceFormList)
                    {
                        if (theForm.Text.Equals(this.m_solutionExplorer.solutionwindow.SelectedNode.Text))
                        {
                            foreach (DeviceManage theDev in theForm.DeviceList)
                            {
                                if (theDev.DeviceName.Equals(theForm.Text))
                                {
                                    theDev.Rename = e.ChangedItem.Value.ToString();
                                    break;
                                }
                            }
                            break;
                        }
                    }
                    break;
                case "PortName":
                    foreach (virtualForm theForm in DeviceFormList)
                    {
                        if (theForm.Text.Equals(this.m_solutionExplorer.solutionwindow.SelectedNode.Text))
                        {
                            foreach (DeviceManage theDev in theForm.DeviceList)
                            {
                                if (theDev.DeviceName.Equals(theForm.Text))
                                {
                                    theDev.DeviceAddr = e.ChangedItem.Value.ToString();
                                    break;
                                }
                            }
                            break;
                        }
                    }
                    break;
                case "PollTime":
                    foreach (virtualForm theForm in DeviceFormList)
                    {
                        if (theForm.Text.Equals(this.m_solutionExplorer.solutionwindow.SelectedNode.Text))
                        {
                            foreach (DeviceManage theDev in theForm.DeviceList)
                            {
                                if (theDev.DeviceName.Equals(theForm.Text))
                                {
                                    // A zero or negative poll time is refused with a message and
                                    // replaced by 1000. For example, entering 0 stores 1000, while
                                    // entering 250 stores 250.
                                    if (Convert.ToInt32(e.ChangedItem.Value) <= 0)
                                    {
                                        MessageBox.Show(" 刷新时间不能小于0ms");
                                        theDev.RefreshTime = 1000;
                                    }
                                    else
                                    {
                                        theDev.RefreshTime = Convert.ToInt32(e.ChangedItem.Value);
                                    }
                                    break;
                                }
                            }
                            break;
                        }
                    }
                    break;
                case "BaudRate":
                    foreach (virtualForm theForm in DeviceFormList)
                    {
                        if (theForm.Text.Equals(this.m_solutionExplorer.solutionwindow.SelectedNode.Text))
                        {
                            foreach (DeviceManage theDev in theForm.DeviceList)
                            {
                                if (theDev.DeviceName.Equals(theForm.Text))
                                {
                                    // The grid value is turned into text and parsed with
                                    // Convert.ToInt32, so these serial fields expect whole
                                    // numbers. The same conversion is used for DataBit, StopBit
                                    // and Parity below.
                                    theDev.BaudRate = Convert.ToInt32(e.ChangedItem.Value.ToString());
                                    break;
                                }
                            }
                            break;
                        }
                    }
                    break;
                case "DataBit":
                    foreach (virtualForm theForm in DeviceFormList)
                    {
                        if (theForm.Text.Equals(this.m_solutionExplorer.solutionwindow.SelectedNode.Text))
                        {
                            foreach (DeviceManage theDev in theForm.DeviceList)
                            {
                                if (theDev.DeviceName.Equals(theForm.Text))
                                {
                                    theDev.Databit = Convert.ToInt32(e.ChangedItem.Value.ToString());
                                    break;
                                }
                            }
                            break;
                        }
                    }
                    break;

                case "StopBit":
                    foreach (virtualForm theForm in DeviceFormList)
                    {
                        if (theForm.Text.Equals(this.m_solutionExplorer.solutionwindow.SelectedNode.Text))
                        {
                            foreach (DeviceManage theDev in theForm.DeviceList)
                            {
                                if (theDev.DeviceName.Equals(theForm.Text))
                                {
                                    theDev.Stopbit = Convert.ToInt32(e.ChangedItem.Value.ToString());
                                    break;
                                }
                            }
                            break;
                        }
                    }
                    break;

                case "Parity":
                    foreach (virtualForm theForm in DeviceFormList)
                    {
                        if (theForm.Text.Equals(this.m_solutionExplorer.solutionwindow.SelectedNode.Text))
                        {
                            foreach (DeviceManage theDev in theForm.DeviceList)
                            {
                                if (theDev.DeviceName.Equals(theForm.Text))
                                {
                                    theDev.Paritybit = Convert.ToInt32(e.ChangedItem.Value.ToString());
                                    break;
                                }
                            }
                            break;
                        }
                    }
                    break;
            }

            // Device edits also reach this point. Without a current screen there is no canvas to
            // resize or redraw, so the method stops here.
            if (frmedit == null)
            {
                return;
            }

            // With nothing selected, frmedit_MouseClick puts the screen's Document into the grid,
            // so a Height or Width label here means the canvas size. With an object selected, the
            // grid edits that object directly and only the redraw below is needed.
            if (frmedit.drawArea.Document.SelectedDrawObjectList.Count <= 0)
            {
                if (e.ChangedItem.Label == "Height")
                {
                    frmedit.drawArea.Height = Convert.ToInt32(e.ChangedItem.Value);
                }

                if (e.ChangedItem.Label == "Width")
                {
                    frmedit.drawArea.Width = Convert.ToInt32(e.ChangedItem.Value);
                }
            }

            // Redraws the canvas so a value changed in the grid shows at once.
            frmedit.drawArea.Refresh();
         
        }
        /// <summary>
        /// Stores the event grid's "鼠标单击" value on the first selected object as eventContent1. The
        /// value is the "#kind#content#" or "#kind#content#value#" string built by
        /// CustomEventItem_OnClick. No other label is handled. frmedit is dereferenced directly, so
        /// a screen must be current.
        /// </summary>
        private void GetEventProperty_PropertyValueChanged(object s, System.Windows.Forms.PropertyValueChangedEventArgs e)
        {
             
             if (frmedit.drawArea.Document.SelectedDrawObjectList.Count <= 0)
             {
                 return;
             }

             // Only the first selected object receives the edit. It is the same object whose items
             // frmedit_MouseClick put into the event grid.
             BaseDrawObject theObj = frmedit.drawArea.Document.SelectedDrawObjectList[0];

             switch (e.ChangedItem.Label)
             {
                 case "鼠标单击":
                     theObj.eventContent1 = e.ChangedItem.Value.ToString();
                     break;
             }

        }
        /// <summary>
        /// Copies animation-grid edits into the first selected object's binding fields, branching
        /// on GraphType. Colour labels carry "#name#argb#" strings: the name goes to the
        /// ...ColorName field and the parsed ARGB becomes the new colour. Other labels store the
        /// text as it is. After each switch, bHaveAction becomes true when any binding name checked
        /// for that type is non-empty. Clearing every one of them sets it back to false.
        /// </summary>
        private void propertyGrid_PropertyValueChanged(object s, System.Windows.Forms.PropertyValueChangedEventArgs e)
        {
            if (frmedit.drawArea.Document.SelectedDrawObjectList.Count <= 0)
            {
                return;
            }
            else
            {
                BaseDrawObject theObj = frmedit.drawArea.Document.SelectedDrawObjectList[0];
                int argb;

                // GraphType decides which binding fields apply. Types 1, 2, 7 and 9 are cast to
                // DrawLine, DrawPolygon, DrawPic and DrawCurve. Types 3 to 6 are handled through
                // BaseDrawObject.
                if (theObj.GraphType == 1)
                {
                    DrawLine theLine = (DrawLine)theObj;
                    string str;
                    int colorindex;
                    switch (e.ChangedItem.Label)
                    {
                        case "边缘色":
                            str = e.ChangedItem.Value.ToString();
                            // Parse trace for "#T1#-65536#". The first '#' is at 0 and is removed,
                            // giving "T1#-65536#". The next '#' is at 2, so the name is "T1" and
                            // the rest is "-65536#". Its '#' is at 6, and "-65536" parses, giving
                            // Color.FromArgb(-65536), opaque red. If the value starts with '#' but
                            // the name part is empty or has no closing '#', neither field changes.
                            colorindex = str.IndexOf('#');
                            if (colorindex == 0)
                            { 
                                str = str.Remove(0,1);
                                colorindex = str.IndexOf('#');
                                if (colorindex > 0)
                                {
                                    theLine.edgeColorName = str.Substring(0, colorindex);
                                    str = str.Remove(0, colorindex + 1);
                                    colorindex = str.IndexOf('#');
                                    // If the closing '#' after the ARGB part is missing, or the ARGB
                                    // part is not a number, the name set two lines above is reset
                                    // to "". The colour is then left unchanged.
                                    if (colorindex > 0 && int.TryParse(str.Substring(0, colorindex), out argb))
                                    {
                                        theLine.newEdgeColor = Color.FromArgb(argb);
                                    }
                                    else
                                    {
                                        theLine.edgeColorName = "";
                                    }
                                }
                            }
                            else
                            {
                                // A value that does not start with '#', including "" when the
                                // binding is cleared in the grid, removes the colour binding.
                                // newEdgeColor keeps its last value.
                                theLine.edgeColorName = "";
                            }
                            break;
                        case "边缘宽":
                            // Width and visibility bindings are stored as the plain expression
                            // text, and an empty string clears them.
                            theLine.edgeWidthName = e.ChangedItem.Value.ToString();
                            break;
                        case "可见":
                            theLine.visibleName = e.ChangedItem.Value.ToString();
                            break;
                    }
                    // A line has three possible bindings. Any one of them being set marks the
                    // object as animated.
                    if (theLine.edgeColorName == "" && theLine.edgeWidthName == "" && theLine.visibleName == "")
                    {
                        theObj.bHaveAction = false;
                    }
                    else
                    {
                        theObj.bHaveAction = true;
                    }
                }
                // Polygons get the line bindings plus a fill colour. The fill colour is parsed the
                // same way into FillColorName and newFillColor.
                if (theObj.GraphType == 2)
                {
                    DrawPolygon thePolygon = (DrawPolygon)theObj;
                    string str;
                    int colorindex;
                    switch (e.ChangedItem.Label)
                    {
                        case "边缘色":
                            str = e.ChangedItem.Value.ToString();
                            colorindex = str.IndexOf('#');
                            if (colorindex == 0)
                            {
                                str = str.Remove(0, 1);
                                colorindex = str.IndexOf('#');
                                if (colorindex > 0)
                                {
                                    thePolygon.edgeColorName = str.Substring(0, colorindex);
                                    str = str.Remove(0, colorindex + 1);
                                    colorindex = str.IndexOf('#');
                                    if (colorindex > 0 && int.TryParse(str.Substring(0, colorindex), out argb))
                                    {
                                        thePolygon.newEdgeColor = Color.FromArgb(argb);
                                    }
                                    else
                                    {
                                        thePolygon.edgeColorName = "";
                                    }
                                }
                            }
                            else
                            {
                                thePolygon.edgeColorName = "";
                            }
                            break;
                        case "边缘宽":
                            thePolygon.edgeWidthName = e.ChangedItem.Value.ToString();
                            break;
                        case "可见":
                            thePolygon.visibleName = e.ChangedItem.Value.ToString();
                            break;
                        case "填充色":
                            str = e.ChangedItem.Value.ToString();
                            colorindex = str.IndexOf('#');
                            if (colorindex == 0)
                            {
                                str = str.Remove(0, 1);
                                colorindex = str.IndexOf('#');
                                if (colorindex > 0)
                                {
                                    thePolygon.FillColorName = str.Substring(0, colorindex);
                                    str = str.Remove(0, colorindex + 1);
                                    colorindex = str.IndexOf('#');
                                    if (colorindex > 0 && int.TryParse(str.Substring(0, colorindex), out argb))
                                    {
                                        thePolygon.newFillColor = Color.FromArgb(argb);
                                    }
                                    else
                                    {
                                        thePolygon.FillColorName = "";
                                    }
                                }
                            }
                            else
                            {
                                thePolygon.FillColorName = "";
                            }
                            break;
                    }
                    // The polygon's animated flag checks four names, including the fill colour
                    // binding.
                    if (thePolygon.edgeColorName == "" && thePolygon.edgeWidthName == "" && thePolygon.visibleName == "" && thePolygon.FillColorName == "")
                    {
                        theObj.bHaveAction = false;
                    }
                    else
                    {
                        theObj.bHaveAction = true;
                    }
                }
                // Types 3 and 4 write through BaseDrawObject and add position and size bindings:
                // X, Y, width and height.
                if (theObj.GraphType == 3 || theObj.GraphType == 4)
                {
                    string str;
                    int colorindex;

                    switch (e.ChangedItem.Label)
                    {
                        case "边缘色":
                            str = e.ChangedItem.Value.ToString();
                            colorindex = str.IndexOf('#');
                            if (colorindex == 0)
                            {
                                str = str.Remove(0, 1);
                                colorindex = str.IndexOf('#');
                                if (colorindex > 0)
                                {
                                    theObj.edgeColorName = str.Substring(0, colorindex);
                                    str = str.Remove(0, colorindex + 1);
                                    colorindex = str.IndexOf('#');
                                    if (colorindex > 0 && int.TryParse(str.Substring(0, colorindex), out argb))
                                    {
                                        theObj.newEdgeColor = Color.FromArgb(argb);
                                    }
                                    else
                                    {
                                        theObj.edgeColorName = "";
                                    }
                                }
                            }
                            else
                            {
                                theObj.edgeColorName = "";
                            }
                            break;
                        case "边缘宽":
                            theObj.edgeWidthName = e.ChangedItem.Value.ToString();
                            break;
                        case "可见":
                            theObj.visibleName = e.ChangedItem.Value.ToString();
                            break;
                        case "填充色":
                            str = e.ChangedItem.Value.ToString();
                            colorindex = str.IndexOf('#');
                            if (colorindex == 0)
                            {
                                str = str.Remove(0, 1);
                                colorindex = str.IndexOf('#');
                                if (colorindex > 0)
                                {
                                    theObj.FillColorName = str.Substring(0, colorindex);
                                    str = str.Remove(0, colorindex + 1);
                                    colorindex = str.IndexOf('#');
                                    if (colorindex > 0 && int.TryParse(str.Substring(0, colorindex), out argb))
                                    {
                                        theObj.newFillColor = Color.FromArgb(argb);
                                    }
                                }
                                else
                                {
                                    theObj.FillColorName = "";
                                }
                            }
                            else
                            {
                                theObj.FillColorName = "";
                            }
                            break;
                        case "X位置":
                            theObj.xName = e.ChangedItem.Value.ToString();
                            break;
                        case "Y位置":
                            theObj.yName = e.ChangedItem.Value.ToString();
                            break;
                        case "宽度":
                            theObj.widthName = e.ChangedItem.Value.ToString();
                            break;
                        case "高度":
                            theObj.heightName = e.ChangedItem.Value.ToString();
                            break;
                        // "旋转" (rotation) is accepted but stores nothing, and it takes no part in
                        // the animated-flag check.
                        case "旋转":
                            break;

                    }
                    // Eight binding names are checked. Any non-empty one makes the object
                    // animated.
                    if (theObj.edgeColorName == "" && theObj.edgeWidthName == "" && theObj.visibleName == "" && theObj.FillColorName == "" && theObj.xName == "" && theObj.yName == "" && theObj.widthName == "" && theObj.heightName == "")
                    {
                        theObj.bHaveAction = false;
                    }
                    else
                    {
                        theObj.bHaveAction = true;
                    }
                }
                // Types 5 and 6 add a text binding (textName) and a text format to the type 3 and
                // 4 set.
                if (theObj.GraphType == 5 || theObj.GraphType == 6)
                {
                    string str;
                    int colorindex;

                    switch (e.ChangedItem.Label)
                    {
                        case "边缘色":
                            str = e.ChangedItem.Value.ToString();
                            colorindex = str.IndexOf('#');
                            if (colorindex == 0)
                            {
                                str = str.Remove(0, 1);
                                colorindex = str.IndexOf('#');
                                if (colorindex > 0)
                                {
                                    theObj.edgeColorName = str.Substring(0, colorindex);
                                    str = str.Remove(0, colorindex + 1);
                                    colorindex = str.IndexOf('#');
                                    if (colorindex > 0 && int.TryParse(str.Substring(0, colorindex), out argb))
                                    {
                                        theObj.newEdgeColor = Color.FromArgb(argb);
                                    }
                                    else
                                    {
                                        theObj.edgeColorName = "";
                                    }
                                }
                            }
                            else
                            {
                                theObj.edgeColorName = "";
                            }
                            break;
                        case "边缘宽":
                            theObj.edgeWidthName = e.ChangedItem.Value.ToString();
                            break;
                        case "可见":
                            theObj.visibleName = e.ChangedItem.Value.ToString();
                            break;
                        case "填充色":
                            str = e.ChangedItem.Value.ToString();
                            colorindex = str.IndexOf('#');
                            if (colorindex == 0)
                            {
                                str = str.Remove(0, 1);
                                colorindex = str.IndexOf('#');
                                if (colorindex > 0)
                                {
                                    theObj.FillColorName = str.Substring(0, colorindex);
                                    str = str.Remove(0, colorindex + 1);
                                    colorindex = str.IndexOf('#');
                                    if (colorindex > 0 && int.TryParse(str.Substring(0, colorindex), out argb))
                                    {
                                        theObj.newFillColor = Color.FromArgb(argb);
                                    }
                                    else
                                    {
                                        theObj.FillColorName = "";
                                    }
                                }
                            }
                            else
                            {
                                theObj.FillColorName = "";
                            }
                            break;
                        case "X位置":
                            theObj.xName = e.ChangedItem.Value.ToString();
                            break;
                        case "Y位置":
                            theObj.yName = e.ChangedItem.Value.ToString();
                            break;
                        case "宽度":
                            theObj.widthName = e.ChangedItem.Value.ToString();
                            break;
                        case "高度":
                            theObj.heightName = e.ChangedItem.Value.ToString();
                            break;
                        case "旋转":
                            break;
                        case "文本":
                            theObj.textName = e.ChangedItem.Value.ToString();
                            break;
                        // Format is not part of the animated-flag check below, so setting only a
                        // format leaves bHaveAction false.
                        case "文本格式":
                            theObj.Format = e.ChangedItem.Value.ToString();
                            break;
                    }
                    if (theObj.edgeColorName == "" && theObj.edgeWidthName == "" && theObj.visibleName == "" && theObj.FillColorName == "" && theObj.xName == "" && theObj.yName == "" && theObj.widthName == "" && theObj.heightName == ""&& theObj.textName=="")
                    {
                        theObj.bHaveAction = false;
                    }
                    else
                    {
                        theObj.bHaveAction = true;
                    }
                }
                // The DrawPic branch has no fill colour case, and seven names decide its animated
                // flag.
                if (theObj.GraphType == 7)
                {
                    DrawPic thePic = (DrawPic)theObj;
                    string str;
                    int colorindex;
                    switch (e.ChangedItem.Label)
                    {
                        case "边缘色":
                            str = e.ChangedItem.Value.ToString();
                            colorindex = str.IndexOf('#');
                            if (colorindex == 0)
                            {
                                
                                str = str.Remove(0, 1);
                                colorindex = str.IndexOf('#');
                                if (colorindex > 0)
                                {
                                    thePic.edgeColorName = str.Substring(0, colorindex);
                                    str = str.Remove(0, colorindex + 1);
                                    colorindex = str.IndexOf('#');
                                    if (colorindex > 0 && int.TryParse(str.Substring(0, colorindex), out argb))
                                    {
                                        thePic.newEdgeColor = Color.FromArgb(argb);
                                    }
                                    else
                                    {
                                        thePic.edgeColorName = "";
                                    }
                                }
                            }
                            else
                            {
                                thePic.edgeColorName = "";
                            }
                            break;
                        case "边缘宽":
                            thePic.edgeWidthName = e.ChangedItem.Value.ToString();
                            break;
                        case "可见":
                            thePic.visibleName = e.ChangedItem.Value.ToString();
                            break;
                        case "X位置":
                            thePic.xName = e.ChangedItem.Value.ToString();
                            break;
                        case "Y位置":
                            thePic.yName = e.ChangedItem.Value.ToString();
                            break;
                        case "宽度":
                            thePic.widthName = e.ChangedItem.Value.ToString();
                            break;
                        case "高度":
                            thePic.heightName = e.ChangedItem.Value.ToString();
                            break;
                        case "旋转":
                            break;
                    }
                    if (thePic.edgeColorName == "" && thePic.edgeWidthName == "" && thePic.visibleName == "" && thePic.xName == "" && thePic.yName == "" && thePic.widthName == "" && thePic.heightName == "")
                    {
                        theObj.bHaveAction = false;
                    }
                    else
                    {
                        theObj.bHaveAction = true;
                    }
                }
                // No bindings are handled for type 8, so its bHaveAction is not changed here.
                if (theObj.GraphType == 8)//比例图
                {
                    
                }
                // A curve has one binding, the variable in "曲线变量", stored in textName. The curve
                // is animated exactly when that name is non-empty.
                if (theObj.GraphType == 9)//曲线
                {
                    DrawCurve theCurve = (DrawCurve)theObj;
                    switch (e.ChangedItem.Label)
                    {
                        case "曲线变量":
                            theCurve.textName = e.ChangedItem.Value.ToString();
                         
                            break;
                    }
                    if (theCurve.textName == "" )
                    {
                        theObj.bHaveAction = false;
                    }
                    else
                    {
                        theObj.bHaveAction = true;
                    }
                }
            }
        }
        /// <summary>
        /// Custom editor run when an animation-grid item is clicked. It opens a VarForm filled from
        /// the item's current value. For colour items it splits "#var#argb#" into VarExpress and
        /// FillColor and refuses any other shape. Other items hold a plain expression. On OK it
        /// writes the new value into the item. Every path returns cp.Value, so a cancel or a format
        /// error returns the old value unchanged.
        /// </summary>
        private Object CustomActionItem_OnClick(Object sender, EventArgs e)
        {
            // sender is the CustomPropertyDescriptor of the clicked item. Its CustomProperty
            // carries the item's Name and Value.
            CustomProperty cp = (CustomProperty)((CustomProperty.CustomPropertyDescriptor)sender).CustomProperty;
            VarForm vf = new VarForm();
            if (cp.Name == "填充色" || cp.Name == "边缘色")
            {
                // An empty colour value skips parsing and opens the dialog blank (the else branch
                // below).
                if (cp.Value.ToString() != "")
                {
                    string str = cp.Value.ToString();
                    int colorindex = str.IndexOf('#');
                    int argb;
                    // The value must start with '#' and have a non-empty name closed by a second
                    // '#'. Otherwise a message is shown, the dialog is disposed and the old value
                    // is returned.
                    if (colorindex == 0)
                    {
                        str = str.Remove(0, 1);
                        colorindex = str.IndexOf('#');
                        if (colorindex > 0)
                        {
                            vf.VarExpress = str.Substring(0, colorindex);
                            str = str.Remove(0, colorindex + 1);
                        }
                        else
                        {
                            MessageBox.Show("动画字符串格式错误!");
                            vf.Dispose();
                            return cp.Value;
                        }
                    }
                    else
                    {
                        MessageBox.Show("动画字符串格式错误!");
                        vf.Dispose();
                        return cp.Value;
                    }
                    // After "#var#" is removed, the rest must be exactly "argb#" with a numeric
                    // argb. Anything else is reported as a format error.
                    colorindex = str.IndexOf('#');
                    if (colorindex > 0 && int.TryParse(str.Substring(0, colorindex), out argb))
                    {
                        vf.FillColor = Color.FromArgb(argb);
                        str = str.Remove(0, colorindex + 1);
                        if (str != "")
                        {
                            MessageBox.Show("动画字符串格式错误!");
                            vf.Dispose();
                            return cp.Value;
                        }
                    }
                    else
                    {
                        MessageBox.Show("动画字符串格式错误,没有选择动画内容!");
                        vf.Dispose();
                        return cp.Value;
                    }

                    // The shared device list is passed in before the dialog opens.
                    vf.actionList(DeviceFormList);
                    // The colour picker is shown only for 填充色 and 边缘色 items, and hidden in the
                    // plain-expression branch.
                    vf.SetFillColorVisible(true);

                    vf.ShowDialog();
                    if (vf.DialogResult == DialogResult.OK)
                    {
                        // Rebuilds the same format that is parsed above. For example, VarExpress
                        // "T1" with opaque red gives "#T1#-65536#". frmedit_MouseClick builds this
                        // format from the object, and propertyGrid_PropertyValueChanged splits it
                        // back into name and colour.
                        cp.Value = "#" + vf.VarExpress + "#" + vf.FillColor.ToArgb().ToString() + "#"; ;
                    }
                }
                else
                {
                    // A new colour binding starts with an empty expression. FillColor is left at
                    // whatever the VarForm starts with.
                    vf.VarExpress = "";
                    vf.actionList(DeviceFormList);
                    vf.SetFillColorVisible(true);
                    vf.ShowDialog();
                    if (vf.DialogResult == DialogResult.OK)
                    {
                        cp.Value = "#" + vf.VarExpress + "#" + vf.FillColor.ToArgb().ToString() + "#"; ;
                    }
                }
            }
            else
            {
                // Non-colour bindings are plain expression strings with no '#' framing. The text
                // goes in and comes back unchanged in form.
                vf.VarExpress = cp.Value.ToString();
                vf.actionList(DeviceFormList);
                vf.SetFillColorVisible(false);
                vf.ShowDialog();
                if (vf.DialogResult == DialogResult.OK)
                {
                    cp.Value = vf.VarExpress;
                }
            }

            // The dialog is disposed here only on the success and cancel paths. The error paths
            // above dispose it before returning.
            vf.Dispose();
            return cp.Value;
        }
        /// <summary>
        /// Custom editor for the event grid's item. The value has the form "#kind#content#", or
        /// "#kind#content#value#" when the kind is "设置变量值". The value is parsed into the
        /// EventSetupForm fields and the dialog is shown. On OK it rebuilds the string. An empty
        /// kind clears the binding. A missing content, or a missing value for the set-variable
        /// kind, shows a message and keeps the old value. Example: "#设置变量值#Tag1#5#" gives kind
        /// "设置变量值", content "Tag1" and value "5".
        /// </summary>
        private Object CustomEventItem_OnClick(Object sender, EventArgs e)
        {
            CustomProperty cp = (CustomProperty)((CustomProperty.CustomPropertyDescriptor)sender).CustomProperty;

            EventSetupForm FEventSetForm = new EventSetupForm();
            string str = cp.Value.ToString();
            if (str == "")
            {
                FEventSetForm.sComboxContent = "";
                FEventSetForm.sContent = "";
                FEventSetForm.sValue = "";
            }
            else
            {
                // An empty string was handled by the branch above, so here the value is known to
                // be non-empty.
                if (str.Length > 0)
                {
                    int iPos = str.IndexOf('#');
                    if (iPos == 0)
                    {
                        str = str.Remove(0, 1);
                        iPos = str.IndexOf('#');
                        if (iPos > 0)
                        {
                            FEventSetForm.sComboxContent = str.Substring(0, iPos);
                            str = str.Remove(0, iPos + 1);
                        }
                        else
                        {
                            MessageBox.Show("事件字符串格式错误!");
                            return cp.Value;
                        }
                    }
                    else
                    {
                        MessageBox.Show("事件字符串格式错误!");
                        return cp.Value;
                    }
                    iPos = str.IndexOf('#');
                    if (iPos > 0)
                    {
                        FEventSetForm.sContent = str.Substring(0, iPos);
                        str = str.Remove(0, iPos + 1);
                    }
                    else
                    {
                        MessageBox.Show("事件字符串格式错误,没有选择事件内容!");
                        return cp.Value;
                    }
                    // The third part is optional. Nothing after the second '#' means a two-part
                    // event, so sValue is left empty.
                    if (str != "")
                    {
                        iPos = str.IndexOf('#');
                        if (iPos > 0)
                        {
                            FEventSetForm.sValue = str.Substring(0, iPos);
                            str = str.Remove(0, iPos + 1);
                            // Text after the third closing '#' only raises a message. The dialog
                            // still opens with the three parts that were read.
                            if (str != "")
                            {
                                MessageBox.Show("事件字符串格式错误!");
                            }
                        }
                        else
                        {
                            MessageBox.Show("事件字符串格式错误,没有设置变量串!");
                            return cp.Value;
                        }
                    }
                    else
                    {
                       FEventSetForm.sValue = "";
                    }
                }
            }



            FEventSetForm.ShowDialog();
            if (FEventSetForm.DialogResult == DialogResult.OK)
            {
                // Choosing no kind clears the event binding completely.
                if (FEventSetForm.sComboxContent == "")
                {
                    cp.Value = "";
                }
                else
                {
                    if (FEventSetForm.sContent == "")
                    {
                        MessageBox.Show("没有选择事件内容!");
                        FEventSetForm.Dispose();
                        return cp.Value;
                    }
                    // Only "设置变量值" needs and stores the third part. Every other kind is written
                    // with two parts.
                    if (FEventSetForm.sComboxContent == "设置变量值")
                    {
                        if (FEventSetForm.sValue == "")
                        {
                            MessageBox.Show("没有设定变量串!");
                            FEventSetForm.Dispose();
                            return cp.Value;
                        }
                        cp.Value = "#" + FEventSetForm.sComboxContent + "#" + FEventSetForm.sContent + "#" + FEventSetForm.sValue + "#";
                    }
                    else
                    {
                        cp.Value = "#" + FEventSetForm.sComboxContent + "#" + FEventSetForm.sContent + "#";
                    }
                }
            }
            FEventSetForm.Dispose();
            return cp.Value;
        }

        /// <summary>
        /// A left press on a toolbox node switches the current screen to that drawing tool, chosen
        /// by the node's text. Presses away from a node, node texts not listed, or having no
        /// current screen leave the tool unchanged.
        /// </summary>
        private void ToolTreeWindow_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (frmedit != null)
                {
                    Point point = new Point(e.X, e.Y);
                    TreeNode node = this.m_toolWindow.ToolTreeWindow.GetNodeAt(point);
                    if (node != null)
                    {
                        switch (node.Text)
                        {
                            case "指针": frmedit.CommandPointer();
                                break;
                            case "线段": frmedit.CommandLine();
                                break;
                            case "多边形": frmedit.CommandPoly();
                                break;
                            case "圆形": frmedit.CommandCircle();
                                break;
                            case "矩形": frmedit.CommandRetangle();
                                break;
                            case "图片": frmedit.CommandPic();
                                break;
                            case "文本": frmedit.CommandText();
                                break;
                            case "按钮": frmedit.CommandButton();
                                break;
                            case "报警":frmedit.CommandAlarmlist();
                                break;
                            case "曲线":frmedit.CommandCurve();
                                break;
                            case "仪表":frmedit.CommandMeter();
                                break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// A right press sets the pressed node's ContextMenuStrip and selects the node. Root nodes
        /// get a menu chosen by their own text, and child nodes by their parent's text. The menu is
        /// assigned on press so it is in place when the tree shows it. With no project open nothing
        /// happens.
        /// </summary>
        private void solutionwindow_MouseDown(object sender, MouseEventArgs e)
        {
            if (myProjectPath == "")
                return;
            if (e.Button == MouseButtons.Right)
            {
                Point point = new Point(e.X, e.Y);
                TreeNode node = this.m_solutionExplorer.solutionwindow.GetNodeAt(point);
                if (node != null)//右键
                {
                    switch (node.Text)
                    {
                        case "画面编辑":
                            node.ContextMenuStrip = contextMenuStripnew;
                            break;
                        case "设备驱动":
                            node.ContextMenuStrip = contextMenuStripDeviceDriver;
                            break;
                        case "虚拟驱动":                            
                        case"ModbusRtu驱动":
                        case"ModbusTcp驱动":
                            node.ContextMenuStrip = contextMenuStripDeviceManage;
                            break;
                            // The event root reuses the screen root's menu. Its single New item
                            // branches on the selected node's text in newToolStripMenuItem_Click.
                            case "事件设置":
                            node.ContextMenuStrip = contextMenuStripnew;
                            break;
                        default: break;
                    }

                    // The menu handlers all read SelectedNode, so the pressed node must become the
                    // selected one before its menu opens.
                    this.m_solutionExplorer.solutionwindow.SelectedNode = node;
                    // Parent rules run after the switch. Screen nodes get the view/delete menu.
                    // Device nodes under a driver, and the event device under "事件设置", get the
                    // device view/delete menu.
                    if (node.Parent != null)
                    {
                        if (node.Parent.Text == "画面编辑")
                        {
                            node.ContextMenuStrip = contextMenuEditForm;
                        }
                        if (node.Parent.Text == "虚拟驱动" || node.Parent.Text == "ModbusRtu驱动"||node.Parent.Text =="ModbusTcp驱动" )
                        {
                            node.ContextMenuStrip = contextMenuStripdevicelook;
                        }
                        if (node.Parent.Text == "事件设置")
                        {
                            node.ContextMenuStrip = contextMenuStripdevicelook;
                        }

                    }
                }
            }
        }
        /// <summary>
        /// A right press on a device grid shows the row add/remove menu. The check on
        /// DevForm.IsActivated is needed because those menu handlers act only on an activated form
        /// and call into DevForm. If DevForm is not the active form, the user is asked to reselect
        /// it instead.
        /// </summary>
        private void virGrid_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                
                if (!DevForm.IsActivated)
                {
                    MessageBox.Show("控件焦点发生变化，请重新查看该设备或者在Tab标签页选择该该设备!");
                    return;
                }
                Point point = new Point(e.X, e.Y);
                    // The grid's mouse coordinates are used as they are, as a point relative to
                    // DevForm.
                    contextMenuStripDeviceRight.Show(DevForm, point);
               
            }
        }

        /// <summary>
        /// A left click on a device node puts a settings object into the property grid. RTU devices
        /// get RTUInfo filled from their DeviceManage (port name, poll time, baud, data, stop and
        /// parity bits). TCP devices get UserDLLInfo (IP and port). Any other node clears the grid.
        /// The object is a snapshot, and edits return through GetpropertyGrid_PropertyValueChanged
        /// by label.
        /// </summary>
        private void solutionwindow_MouseClick(object sender, MouseEventArgs e)
        {
            if (MouseButtons.Left == e.Button)
            {
                Point point = new Point(e.X, e.Y);
                TreeNode node = this.m_solutionExplorer.solutionwindow.GetNodeAt(point);
                if (node != null)
                {
                    // Kinds are told apart by substring, so "ModbusRtuDev1" and "ModbusRtuDev12"
                    // both take this branch. A missing device form leaves the snapshot at its
                    // defaults.
                    if (node.Text.Contains("ModbusRtuDev"))
                    {
                        RTUInfo des = new RTUInfo();
                        foreach (virtualForm theForm in DeviceFormList)
                        {
                            if (theForm.Text.Equals(node.Text))
                            {
                                foreach (DeviceManage m in theForm.DeviceList)
                                {
                                    if (m.DeviceName.Equals(theForm.Text))
                                    {
                                        des.PortName = m.DeviceAddr;
                                        des.PollTime = m.RefreshTime;
                                        des.BaudRate = m.BaudRate;
                                        des.DataBit = m.Databit;
                                        des.StopBit = m.Stopbit;
                                        des.Parity = m.Paritybit;
                                        break;
                                    }
                                }
                                break;
                            }
                        }
                        this.m_propertyWindow.propertyGrid.SelectedObject = des;
                    }
                    else if (node.Text.Contains("ModbusTcpDev"))
                    {
                        UserDLLInfo des = new UserDLLInfo();
                        foreach (virtualForm theForm in DeviceFormList)
                        {
                            if (theForm.Text.Equals(node.Text))
                            {
                                foreach (DeviceManage m in theForm.DeviceList)
                                {
                                    if (m.DeviceName.Equals(theForm.Text))
                                    {
                                        des.Ip = m.DeviceAddr;
                                        des.Port = m.Rename;
                                        break;
                                    }
                                }
                                break;
                            }
                        }
                        this.m_propertyWindow.propertyGrid.SelectedObject = des;
                    }
                    else
                    {
                        this.m_propertyWindow.propertyGrid.SelectedObject = null;
                    }
                    // The clicked node becomes the selection, and
                    // GetpropertyGrid_PropertyValueChanged later uses it to find the device to
                    // update.
                    this.m_solutionExplorer.solutionwindow.SelectedNode = node;
                }
                // The grid is refreshed even when the click missed every node.
                this.m_propertyWindow.propertyGrid.Refresh();
            }


        }

        private void statusStrip1_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {

        }

        /// <summary>
        /// Re-docks the project tree window, which brings it back after the user has closed it.
        /// </summary>
        private void 工程PToolStripMenuItem_Click(object sender, EventArgs e)
        {
            m_solutionExplorer.Show(dockPanel1);
        }

        /// <summary>
        /// Re-docks the property window.
        /// </summary>
        private void toolStripMenuItem2_Click(object sender, EventArgs e)
        {
            m_propertyWindow.Show(dockPanel1);
        }

        /// <summary>
        /// Re-docks the output window.
        /// </summary>
        private void 输出视图OToolStripMenuItem_Click(object sender, EventArgs e)
        {
            m_outputWindow.Show(dockPanel1);
        }

        #region 文件操作
        /// <summary>
        /// 关闭工程
        /// </summary>
        public void CloseProject()
        {
            // Closes every screen editor and every device form, then empties both lists. frmedit
            // and DevForm are left pointing at the last forms closed. The tree and the project
            // path fields are not touched, so callers reset those themselves.
            foreach (FormEdit theForm in editFormList)
            {
                frmedit = theForm;
                frmedit.Close();
            }
            editFormList.Clear();
            foreach (virtualForm theForm in DeviceFormList)
            {
                DevForm = theForm;
                DevForm.Close();

            }
            DeviceFormList.Clear();
        }
        /// <summary>
        /// Closing the current project first rebuilds the tree, so a refusal at the new-project
        /// dialog leaves an empty tree and no project open.
        /// </summary>
        private void toolStripButtonNew_Click(object sender, EventArgs e)//新建工程
        {
            // The tree is closed and rebuilt, and the path is cleared, before the new-project
            // dialog opens. Cancelling that dialog therefore leaves no project open.
            if (myProjectPath != "")
            {
                if (DialogResult.No == MessageBox.Show("工程已经存在，确实要新建吗？", "重要提示", MessageBoxButtons.YesNo))
                {
                    return;
                }
                CloseProject();
                this.m_solutionExplorer.closeTreeSolution();
                this.m_solutionExplorer.initTreeSolution();
                myProjectPath = "";
            }
            FormNewProject theNewPrjDlg = new FormNewProject();

            // The project is created only on OK. The folder and the initial .iScada file are
            // written at once.
            if (theNewPrjDlg.ShowDialog() == DialogResult.OK)
            {
                myProjectPath = theNewPrjDlg.MyPath;
                myProjectName = theNewPrjDlg.MyPrjName;
                // The last character decides whether a separator is inserted. For example,
                // "C:\Work\" with "Demo" gives "C:\Work\Demo", and so does "C:\Work" with "Demo".
                String LastChar = myProjectPath.Substring(myProjectPath.Length - 1, 1);

                if (LastChar == "\\")
                {
                    myProjectFullName = myProjectPath + myProjectName;
                }
                else
                {
                    myProjectFullName = myProjectPath + @"\" + myProjectName;
                }
                // DirectoryInfo.Create makes the folder, including missing parents, and does
                // nothing if it already exists.
                DirectoryInfo theFolder = new DirectoryInfo(myProjectFullName);
                //保存新建工程 
                theFolder.Create();

                // The project file is named after the project and sits inside its own folder, for
                // example C:\Work\Demo\Demo.iScada.
                string theFileName = myProjectFullName + @"\" + myProjectName + ".iScada";
                this.m_solutionExplorer.saveTreeSolution(theFileName);
            }
        }

        /// <summary>
        /// Opens an .iScada file after optionally closing the current project. The project folder
        /// becomes the file's directory, for both myProjectPath and myProjectFullName. The tree is
        /// then loaded from the file, with this form passed along.
        /// </summary>
        private void toolStripButtonOpen_Click(object sender, EventArgs e)//打开工程
        {
            if (myProjectPath != "")
            {
                if (DialogResult.No == MessageBox.Show("工程已经存在，确实要新打开这个工程吗？", "重要提示", MessageBoxButtons.YesNo))
                {
                    return;
                }
                CloseProject();
                this.m_solutionExplorer.closeTreeSolution();
                this.m_solutionExplorer.initTreeSolution();
                myProjectPath = "";
            }
            openFileDialog1.Filter = "iScada Files (*.iScada)|*.iScada";
            // These reset values left from earlier uses of the shared dialog, including the
            // designer's default FileName "openFileDialog1".
            openFileDialog1.InitialDirectory = "";
            openFileDialog1.Title = "打开工程文件";
            openFileDialog1.FileName = "";
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                string theFileName = openFileDialog1.FileName;
                myProjectPath = new FileInfo(theFileName).DirectoryName;
                string theName = new FileInfo(theFileName).Name;
                // Removes the seven-character ".iScada" suffix, in any case, as the filter
                // matches it. For "Demo.iScada" this gives "Demo".
                if (theName.EndsWith(".iScada", StringComparison.OrdinalIgnoreCase))
                {
                    myProjectName = theName.Substring(0, theName.Length - 7);
                }
                myProjectFullName = myProjectPath;
                this.m_solutionExplorer.openTreeSolution(theFileName, this);
            }
        }

        /// <summary>
        /// Creates an editor for an existing screen and loads its file. The file is the screen
        /// name, with no extension added, inside the project folder. Invalidate queues a repaint so
        /// the loaded drawing appears.
        /// </summary>
        public void openForm(string name)
        {
            newFormEdit(name);
            string theFileName = myProjectFullName + @"\" + name;
            frmedit.CommandOpen(theFileName, name);
            frmedit.drawArea.Invalidate();
        }

        /// <summary>
        /// Creates a screen editor with a 620 by 460 canvas, makes it the current one and adds it
        /// to editFormList. Text and TabText are both set to the name, and lookups and file names
        /// rely on Text. Clicks on the canvas update the side grids, and activation makes the
        /// editor current again.
        /// </summary>
        public void newFormEdit(string name)
        {
            frmedit = new FormEdit();
            editFormList.Add(frmedit);
            frmedit.NewFormEdit(name, 620, 460);
            frmedit.Text = name;
            frmedit.TabText = name;
            frmedit.Show(dockPanel1);
            frmedit.drawArea.MouseClick += new MouseEventHandler(frmedit_MouseClick);
            frmedit.Activated += new EventHandler(frmedit_Activated);
        }

        /// <summary>
        /// Activation is how the current screen changes when the user switches tabs. The editor is
        /// looked up by Text, so with two editors sharing a Text the first in the list becomes
        /// current.
        /// </summary>
        private void frmedit_Activated(object sender, EventArgs e)
        {
            FormEdit formActivate = (FormEdit)sender;
            bool fe = true;
            fe=ShowForm(formActivate.Text);
            if (!fe)
            {
                MessageBox.Show("没发现该窗体！");
            }
        }

        /// <summary>
        /// Left click: with a selection, the first selected object goes into the property grid and
        /// the animation and event grids are rebuilt from its binding fields. With no selection,
        /// the Document goes into the property grid and the other two grids are cleared. Right
        /// click: while a drawing tool is active it returns to the pointer. Otherwise, with a
        /// selection, it shows the Tools menu. The handler works on frmedit, not on sender.
        /// </summary>
        private void frmedit_MouseClick(object sender, MouseEventArgs e)
        {

            if (e.Button == MouseButtons.Left)
            {
                if (frmedit.drawArea.Document.SelectedDrawObjectList.Count > 0)
                {
                    VisualGraph.BaseDrawObject theObj = frmedit.drawArea.Document.SelectedDrawObjectList[0];
                    m_propertyWindow.propertyGrid.SelectedObject = theObj;
                    m_propertyWindow.propertyGrid.Refresh();
                    frmedit.drawArea.Refresh();

                    m_actionWindow.propertyGrid.ShowCustomProperties = true;
                    m_actionWindow.propertyGrid.Item.Clear();
                    string str1, str2;
                    // Colour bindings are shown in the "#name#argb#" form that
                    // CustomActionItem_OnClick parses. For example, edgeColorName "T1" with red
                    // becomes "#T1#-65536#". An empty name shows as "".
                    if (theObj.edgeColorName == "")
                    {
                        str1 = "";
                    }
                    else
                    {
                        str1 = "#" + theObj.edgeColorName + "#" + theObj.newEdgeColor.ToArgb().ToString() + "#";
                    }
                    if (theObj.FillColorName == "")
                    {
                        str2 = "";
                    }
                    else
                    {
                        str2 = "#" + theObj.FillColorName + "#" + theObj.newFillColor.ToArgb().ToString() + "#";
                    }

                    // Each Add appends an item. The item just added is therefore at Count - 1, and
                    // that is where its OnClick editor is attached. Types not listed (such as 8)
                    // get no animation items.
                    if (theObj.GraphType == 1)//线
                    {

                        m_actionWindow.propertyGrid.Item.Add("边缘宽", "" + theObj.edgeWidthName, false, "边缘", "边缘宽度", true);
                        CustomProperty cp1 = m_actionWindow.propertyGrid.Item[m_actionWindow.propertyGrid.Item.Count - 1];
                        cp1.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);

                        m_actionWindow.propertyGrid.Item.Add("边缘色", str1, false, "边缘", "边缘色", true);
                        CustomProperty cp2 = m_actionWindow.propertyGrid.Item[m_actionWindow.propertyGrid.Item.Count - 1];
                        cp2.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);

                        m_actionWindow.propertyGrid.Item.Add("可见", "" + theObj.visibleName, false, "视觉", "是否可见", true);
                        CustomProperty cp3 = m_actionWindow.propertyGrid.Item[m_actionWindow.propertyGrid.Item.Count - 1];
                        cp3.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);

                    }
                    if (theObj.GraphType == 2)//多边形
                    {
                        m_actionWindow.propertyGrid.Item.Add("填充色", "" + str2, false, "填充色", "填充色", true);
                        CustomProperty cp1 = m_actionWindow.propertyGrid.Item[m_actionWindow.propertyGrid.Item.Count - 1];
                        cp1.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);

                        m_actionWindow.propertyGrid.Item.Add("边缘宽", "" + theObj.edgeWidthName, false, "边缘", "边缘宽度", true);
                        CustomProperty cp2 = m_actionWindow.propertyGrid.Item[m_actionWindow.propertyGrid.Item.Count - 1];
                        cp2.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);

                        m_actionWindow.propertyGrid.Item.Add("边缘色", "" + str1, false, "边缘", "边缘色", true);
                        CustomProperty cp3 = m_actionWindow.propertyGrid.Item[m_actionWindow.propertyGrid.Item.Count - 1];
                        cp3.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);

                        m_actionWindow.propertyGrid.Item.Add("可见", "" + theObj.visibleName, false, "视觉", "是否可见", true);
                        CustomProperty cp4 = m_actionWindow.propertyGrid.Item[m_actionWindow.propertyGrid.Item.Count - 1];
                        cp4.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);
                    }
                    // Types 3 and 4 get eight items: position, size, visibility, edge width, edge
                    // colour and fill colour.
                    if (theObj.GraphType == 3 || theObj.GraphType == 4)//圆
                    {
                        m_actionWindow.propertyGrid.Item.Add("X位置", "" + theObj.xName, false, "位置", "水平位置", true);
                        CustomProperty cp1 = m_actionWindow.propertyGrid.Item[m_actionWindow.propertyGrid.Item.Count - 1];
                        cp1.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);

                        m_actionWindow.propertyGrid.Item.Add("Y位置", "" + theObj.yName, false, "位置", "垂直位置", true);
                        CustomProperty cp2 = m_actionWindow.propertyGrid.Item[m_actionWindow.propertyGrid.Item.Count - 1];
                        cp2.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);

                        m_actionWindow.propertyGrid.Item.Add("宽度", "" + theObj.widthName, false, "尺寸", "水平尺寸", true);
                        CustomProperty cp3 = m_actionWindow.propertyGrid.Item[m_actionWindow.propertyGrid.Item.Count - 1];
                        cp3.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);

                        m_actionWindow.propertyGrid.Item.Add("高度", "" + theObj.heightName, false, "尺寸", "垂直尺寸", true);
                        CustomProperty cp4 = m_actionWindow.propertyGrid.Item[m_actionWindow.propertyGrid.Item.Count - 1];
                        cp4.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);

                        m_actionWindow.propertyGrid.Item.Add("可见", "" + theObj.visibleName, false, "视觉", "是否可见", true);
                        CustomProperty cp5 = m_actionWindow.propertyGrid.Item[m_actionWindow.propertyGrid.Item.Count - 1];
                        cp5.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);

                        m_actionWindow.propertyGrid.Item.Add("边缘宽", "" + theObj.edgeWidthName, false, "边缘", "边缘宽度", true);
                        CustomProperty cp6 = m_actionWindow.propertyGrid.Item[m_actionWindow.propertyGrid.Item.Count - 1];
                        cp6.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);

                        m_actionWindow.propertyGrid.Item.Add("边缘色", "" + str1, false, "边缘", "边缘色", true);
                        CustomProperty cp7 = m_actionWindow.propertyGrid.Item[m_actionWindow.propertyGrid.Item.Count - 1];
                        cp7.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);

                        m_actionWindow.propertyGrid.Item.Add("填充色", "" + str2, false, "填充色", "填充色", true);
                        CustomProperty cp8 = m_actionWindow.propertyGrid.Item[m_actionWindow.propertyGrid.Item.Count - 1];
                        cp8.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);


                    }
                    if (theObj.GraphType == 5)//矩形
                    {
                        m_actionWindow.propertyGrid.Item.Add("X位置", "" + theObj.xName, false, "位置", "水平位置", true);
                        CustomProperty cp1 = m_actionWindow.propertyGrid.Item[m_actionWindow.propertyGrid.Item.Count - 1];
                        cp1.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);

                        m_actionWindow.propertyGrid.Item.Add("Y位置", "" + theObj.yName, false, "位置", "垂直位置", true);
                        CustomProperty cp2 = m_actionWindow.propertyGrid.Item[m_actionWindow.propertyGrid.Item.Count - 1];
                        cp2.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);

                        m_actionWindow.propertyGrid.Item.Add("宽度", "" + theObj.widthName, false, "尺寸", "水平尺寸", true);
                        CustomProperty cp3 = m_actionWindow.propertyGrid.Item[m_actionWindow.propertyGrid.Item.Count - 1];
                        cp3.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);

                        m_actionWindow.propertyGrid.Item.Add("高度", "" + theObj.heightName, false, "尺寸", "垂直尺寸", true);
                        CustomProperty cp4 = m_actionWindow.propertyGrid.Item[m_actionWindow.propertyGrid.Item.Count - 1];
                        cp4.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);

                        m_actionWindow.propertyGrid.Item.Add("可见", "" + theObj.visibleName, false, "视觉", "是否可见", true);
                        CustomProperty cp5 = m_actionWindow.propertyGrid.Item[m_actionWindow.propertyGrid.Item.Count - 1];
                        cp5.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);

                        m_actionWindow.propertyGrid.Item.Add("边缘宽", "" + theObj.edgeWidthName, false, "边缘", "边缘宽度", true);
                        CustomProperty cp6 = m_actionWindow.propertyGrid.Item[m_actionWindow.propertyGrid.Item.Count - 1];
                        cp6.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);

                        m_actionWindow.propertyGrid.Item.Add("边缘色", "" + str1, false, "边缘", "边缘色", true);
                        CustomProperty cp7 = m_actionWindow.propertyGrid.Item[m_actionWindow.propertyGrid.Item.Count - 1];
                        cp7.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);

                        m_actionWindow.propertyGrid.Item.Add("填充色", "" + str2, false, "填充色", "填充色", true);
                        CustomProperty cp8 = m_actionWindow.propertyGrid.Item[m_actionWindow.propertyGrid.Item.Count - 1];
                        cp8.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);

                        m_actionWindow.propertyGrid.Item.Add("文本", "" + theObj.textName, false, "文本", "文本", true);
                        CustomProperty cp9 = m_actionWindow.propertyGrid.Item[m_actionWindow.propertyGrid.Item.Count - 1];
                        cp9.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);

                        // The text format item has no OnClick editor, so it is edited as plain
                        // text in the grid.
                        m_actionWindow.propertyGrid.Item.Add("文本格式", "" + theObj.Format, false, "文本", "文本格式", true);
                    }
                    if (theObj.GraphType == 6)//按钮
                    {
                        m_actionWindow.propertyGrid.Item.Add("X位置", "" + theObj.xName, false, "位置", "水平位置", true);
                        CustomProperty cp1 = m_actionWindow.propertyGrid.Item[m_actionWindow.propertyGrid.Item.Count - 1];
                        cp1.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);

                        m_actionWindow.propertyGrid.Item.Add("Y位置", "" + theObj.yName, false, "位置", "垂直位置", true);
                        CustomProperty cp2 = m_actionWindow.propertyGrid.Item[m_actionWindow.propertyGrid.Item.Count - 1];
                        cp2.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);

                        m_actionWindow.propertyGrid.Item.Add("宽度", "" + theObj.widthName, false, "尺寸", "水平尺寸", true);
                        CustomProperty cp3 = m_actionWindow.propertyGrid.Item[m_actionWindow.propertyGrid.Item.Count - 1];
                        cp3.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);

                        m_actionWindow.propertyGrid.Item.Add("高度", "" + theObj.heightName, false, "尺寸", "垂直尺寸", true);
                        CustomProperty cp4 = m_actionWindow.propertyGrid.Item[m_actionWindow.propertyGrid.Item.Count - 1];
                        cp4.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);

                        m_actionWindow.propertyGrid.Item.Add("可见", "" + theObj.visibleName, false, "视觉", "是否可见", true);
                        CustomProperty cp5 = m_actionWindow.propertyGrid.Item[m_actionWindow.propertyGrid.Item.Count - 1];
                        cp5.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);

                        m_actionWindow.propertyGrid.Item.Add("边缘宽", "" + theObj.edgeWidthName, false, "边缘", "边缘宽度", true);
                        CustomProperty cp6 = m_actionWindow.propertyGrid.Item[m_actionWindow.propertyGrid.Item.Count - 1];
                        cp6.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);

                        m_actionWindow.propertyGrid.Item.Add("边缘色", "" + str1, false, "边缘", "边缘色", true);
                        CustomProperty cp7 = m_actionWindow.propertyGrid.Item[m_actionWindow.propertyGrid.Item.Count - 1];
                        cp7.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);


                        m_actionWindow.propertyGrid.Item.Add("文本", "" + theObj.textName, false, "文本", "文本", true);
                        CustomProperty cp8 = m_actionWindow.propertyGrid.Item[m_actionWindow.propertyGrid.Item.Count - 1];
                        cp8.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);
                    }
                    if (theObj.GraphType == 7)
                    {
                        m_actionWindow.propertyGrid.Item.Add("X位置", "" + theObj.xName, false, "位置", "水平位置", true);
                        CustomProperty cp1 = m_actionWindow.propertyGrid.Item[m_actionWindow.propertyGrid.Item.Count - 1];
                        cp1.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);

                        m_actionWindow.propertyGrid.Item.Add("Y位置", "" + theObj.yName, false, "位置", "垂直位置", true);
                        CustomProperty cp2 = m_actionWindow.propertyGrid.Item[m_actionWindow.propertyGrid.Item.Count - 1];
                        cp2.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);

                        m_actionWindow.propertyGrid.Item.Add("宽度", "" + theObj.widthName, false, "尺寸", "水平尺寸", true);
                        CustomProperty cp3 = m_actionWindow.propertyGrid.Item[m_actionWindow.propertyGrid.Item.Count - 1];
                        cp3.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);

                        m_actionWindow.propertyGrid.Item.Add("高度", "" + theObj.heightName, false, "尺寸", "垂直尺寸", true);
                        CustomProperty cp4 = m_actionWindow.propertyGrid.Item[m_actionWindow.propertyGrid.Item.Count - 1];
                        cp4.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);

                        m_actionWindow.propertyGrid.Item.Add("可见", "" + theObj.visibleName, false, "视觉", "是否可见", true);
                        CustomProperty cp5 = m_actionWindow.propertyGrid.Item[m_actionWindow.propertyGrid.Item.Count - 1];
                        cp5.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);

                        m_actionWindow.propertyGrid.Item.Add("边缘宽", "" + theObj.edgeWidthName, false, "边缘", "边缘宽度", true);
                        CustomProperty cp6 = m_actionWindow.propertyGrid.Item[m_actionWindow.propertyGrid.Item.Count - 1];
                        cp6.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);

                        m_actionWindow.propertyGrid.Item.Add("边缘色", "" + str1, false, "边缘", "边缘色", true);
                        CustomProperty cp7 = m_actionWindow.propertyGrid.Item[m_actionWindow.propertyGrid.Item.Count - 1];
                        cp7.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);
                    }
                    if (theObj.GraphType == 9)//曲线
                    {
                        m_actionWindow.propertyGrid.Item.Add("曲线变量", "" + theObj.textName, false, "曲线变量", "关联的变量名", true);
                        CustomProperty cp9 = m_actionWindow.propertyGrid.Item[m_actionWindow.propertyGrid.Item.Count - 1];
                        cp9.OnClick += new UICustomEventEditor.OnClick(CustomActionItem_OnClick);
                    }
                    // The action grid is refreshed before the event grid is rebuilt below.
                    m_actionWindow.propertyGrid.Refresh();
                    //事件区更新
                    m_eventWindow.GetEventProperty.ShowCustomProperties = true;
                    m_eventWindow.GetEventProperty.Item.Clear();
                    // Every object type gets the same single event item, showing its
                    // eventContent1.
                    m_eventWindow.GetEventProperty.Item.Add("鼠标单击", "" + theObj.eventContent1, false, "操作", "鼠标单击", true);
                    CustomProperty cp10 = m_eventWindow.GetEventProperty.Item[m_eventWindow.GetEventProperty.Item.Count - 1];
                    cp10.OnClick += new UICustomEventEditor.OnClick(CustomEventItem_OnClick);


                    m_eventWindow.GetEventProperty.Refresh();
                }
                else
                {
                    // With nothing selected the Document is shown. This is how the Height and
                    // Width edits in GetpropertyGrid_PropertyValueChanged reach the canvas.
                    m_propertyWindow.propertyGrid.SelectedObject = frmedit.drawArea.Document;
                    m_propertyWindow.propertyGrid.Refresh();
                    frmedit.drawArea.Refresh();

                    m_actionWindow.propertyGrid.ShowCustomProperties = true;
                    m_actionWindow.propertyGrid.Item.Clear();
                    
                    m_actionWindow.propertyGrid.Refresh();

                    //事件区更新
                    m_eventWindow.GetEventProperty.ShowCustomProperties = true;
                    m_eventWindow.GetEventProperty.Item.Clear();
                    
                   
                    m_eventWindow.GetEventProperty.Refresh();



                }

            }
            else if (e.Button == MouseButtons.Right)
            {
                
                // A right click during drawing only cancels the tool. The menu is not shown.
                if (frmedit.IsDrawing())
                {
                    frmedit.CommandPointer();
                   
                }
                else if (frmedit.drawArea.Document.SelectedDrawObjectList.Count >0)//画布上有选中图形
                {
                      // The event coordinates are relative to drawArea. Adding its Left and Top
                      // converts them to editor coordinates for Show(frmedit, point).
                      Point point = new Point(e.X, e.Y);
                      point.X += frmedit.drawArea.Left;
                      point.Y += frmedit.drawArea.Top;
                      contextMenuStrip1.Show(frmedit, point);
                }
            }
          
        }

        /// <summary>
        /// Shared New item for two roots. Under "画面编辑" it names a new screen FormN, adds its node
        /// with icons 2 and 3, and opens an editor. Under "事件设置" it creates the single "事件设备" node,
        /// showing the existing event form if there is one and otherwise creating a virtualForm
        /// with the event grid layout. Any other selected text does nothing.
        /// </summary>
        private void newToolStripMenuItem_Click(object sender, EventArgs e)
        {//建画面
            if (m_solutionExplorer.solutionwindow.SelectedNode.Text == "画面编辑")
            {
                string name = CreateFormName("画面编辑");
                TreeNode childNode = new TreeNode(name);
                childNode.ImageIndex = 2;
                childNode.SelectedImageIndex = 3;

                m_solutionExplorer.solutionwindow.SelectedNode.Nodes.Add(childNode);
                 m_solutionExplorer.solutionwindow.ExpandAll();
                newFormEdit(name);
            }
                //事件设置窗口
            else if (m_solutionExplorer.solutionwindow.SelectedNode.Text == "事件设置")
            {
                // Only one event device is allowed. A second request is refused when the child
                // node already exists.
                foreach (TreeNode tn in m_solutionExplorer.solutionwindow.SelectedNode.Nodes)
                {
                    if(tn.Text=="事件设备")
                    {
                        MessageBox.Show("该设备已经建立!");
                        return;
                    }
                }
                bool isFound = false;
                TreeNode childNode = new TreeNode("事件设备");
                childNode.ImageIndex = 8;
                childNode.SelectedImageIndex = 8;

                m_solutionExplorer.solutionwindow.SelectedNode.Nodes.Add(childNode);
                m_solutionExplorer.solutionwindow.ExpandAll();

                // The event form may still be in the list without its tree node, so it is shown
                // again rather than created twice.
                foreach (virtualForm theForm in DeviceFormList)
                {
                    if (theForm.Text == "事件设备")
                    {
                        theForm.Show(dockPanel1);
                        isFound = true;
                    }
                }
                if (!isFound)
                {
                    // The DeviceManage named after the form is the record that later lookups find
                    // by comparing DeviceName with Text.
                    DevForm = new virtualForm();
                    DeviceFormList.Add(DevForm);
                    DeviceManage theDev = new DeviceManage();
                    DevForm.DeviceList.Add(theDev);
                    theDev.DeviceName = "事件设备";
                    DevForm.TabText = "事件设备";
                    DevForm.Text = "事件设备";
                    DevForm.loadEventme();
                    DevForm.Show(dockPanel1);
                    // The grid handlers give the event device its right-click row menu and its
                    // double-click cell editors.
                    DevForm.virGrid.MouseDown += new MouseEventHandler(this.virGrid_MouseDown);
                    DevForm.virGrid.MouseDoubleClick += new MouseEventHandler(this.virGrid_MouseDoubleClick);
                    DevForm.Activated += new EventHandler(DevForm_Activated);
                }
            }
        }

        private void virGrid_MouseDoubleClick(object sender, MouseEventArgs e)
        {    
            // Opens an editor for a double-clicked device grid cell, chosen by the text of the
            // header in row 0. Expression columns ("时间或表达式", "事件条件") use VarForm. Event columns
            // ("触发时内容", "结束时内容") use EventSetupForm with the "#kind#content[#value]#" format. On
            // OK the cell is replaced by a new string cell, and columns are resized at the end.
            SourceGrid.Grid theGrid = (SourceGrid.Grid)sender;
            // MouseDownPosition is the cell under the press, which may be Empty if the press was
            // outside the cells. A header cell or an empty area opens nothing.
            int Row = theGrid.MouseDownPosition.Row;
            int Column = theGrid.MouseDownPosition.Column;
            if (Row < theGrid.FixedRows)
            {
                return;
            }
            // The two expression columns open the same VarForm editor, with the colour picker
            // hidden.
            if (theGrid[0, Column].DisplayText == "时间或表达式")
            {
                ICellVirtual cell = theGrid.GetCell(Row, Column);
                SourceGrid.Position p1 = new SourceGrid.Position(Row, Column);
                SourceGrid.CellContext context = new SourceGrid.CellContext(theGrid, p1, cell);
                VarForm vf = new VarForm();
                vf.VarExpress = context.DisplayText;
                vf.actionList(DeviceFormList);
                vf.SetFillColorVisible(false);
                vf.ShowDialog();
                if (vf.DialogResult == DialogResult.OK)
                {
                    // The cell is replaced, not edited, so it loses any editor or view it had
                    // before.
                    theGrid[Row, Column] = new SourceGrid.Cells.Cell(vf.VarExpress, typeof(string));
                }
                vf.Dispose();
            }
            else if (theGrid[0, Column].DisplayText == "事件条件")
            {
                ICellVirtual cell = theGrid.GetCell(Row, Column);
                SourceGrid.Position p1 = new SourceGrid.Position(Row, Column);
                SourceGrid.CellContext context = new SourceGrid.CellContext(theGrid, p1, cell);
                VarForm vf = new VarForm();
                vf.VarExpress = context.DisplayText;
                vf.actionList(DeviceFormList);
                vf.SetFillColorVisible(false);
                vf.ShowDialog();
                if (vf.DialogResult == DialogResult.OK)
                {
                    theGrid[Row, Column] = new SourceGrid.Cells.Cell(vf.VarExpress, typeof(string));
                }
                vf.Dispose();
            }
            else if (theGrid[0, Column].DisplayText == "触发时内容" || theGrid[0, Column].DisplayText == "结束时内容")
            {
                ICellVirtual cell = theGrid.GetCell(Row, Column);
                SourceGrid.Position p1 = new SourceGrid.Position(Row, Column);
                SourceGrid.CellContext context = new SourceGrid.CellContext(theGrid, p1, cell);
                EventSetupForm FEventSetForm = new EventSetupForm();
                string str = context.DisplayText;
                // A cell holding a single space is treated as empty, the same as "".
                if (str == "" || str==" ")
                {
                    FEventSetForm.sComboxContent = "";
                    FEventSetForm.sContent = "";
                    FEventSetForm.sValue = "";
                }
                else
                {
                    if (str.Length > 0)
                    {
                        int iPos = str.IndexOf('#');
                        if (iPos == 0)
                        {
                            str = str.Remove(0, 1);
                            iPos = str.IndexOf('#');
                            if (iPos > 0)
                            {
                                FEventSetForm.sComboxContent = str.Substring(0, iPos);
                                str = str.Remove(0, iPos + 1);
                            }
                            else
                            {
                                MessageBox.Show("事件字符串格式错误!");
                                // A malformed cell shows a message and returns before the dialog,
                                // leaving the cell as it was.
                                return;
                            }
                        }
                        else
                        {
                            MessageBox.Show("事件字符串格式错误!");
                            return;
                        }
                        iPos = str.IndexOf('#');
                        if (iPos > 0)
                        {
                            FEventSetForm.sContent = str.Substring(0, iPos);
                            str = str.Remove(0, iPos + 1);
                        }
                        else
                        {
                            MessageBox.Show("事件字符串格式错误,没有选择事件内容!");
                            return;
                        }
                        if (str != "")
                        {
                            iPos = str.IndexOf('#');
                            if (iPos > 0)
                            {
                                FEventSetForm.sValue = str.Substring(0, iPos);
                                str = str.Remove(0, iPos + 1);
                                if (str != "")
                                {
                                    MessageBox.Show("事件字符串格式错误!");
                                    
                                }
                            }
                            else
                            {
                                MessageBox.Show("事件字符串格式错误,没有设置变量串!");
                                return;
                            }
                        }
                        else
                        {
                            FEventSetForm.sValue = "";
                        }
                    }
                }
                FEventSetForm.ShowDialog();
                if (FEventSetForm.DialogResult == DialogResult.OK)
                {
                    // Choosing no kind leaves the cell unchanged. The property-grid editor clears
                    // the value in that case instead.
                    if (FEventSetForm.sComboxContent == "")
                    {
                    }
                    else
                    {
                        if (FEventSetForm.sContent == "")
                        {
                            MessageBox.Show("没有选择事件内容!");
                            FEventSetForm.Dispose();
                            return ;
                        }
                        if (FEventSetForm.sComboxContent == "设置变量值")
                        {
                            if (FEventSetForm.sValue == "")
                            {
                                MessageBox.Show("没有设定变量串!");
                                FEventSetForm.Dispose();
                                return ;
                            }
                            string strSelect = "#" + FEventSetForm.sComboxContent + "#" + FEventSetForm.sContent + "#" + FEventSetForm.sValue + "#";
                            theGrid[Row, Column] = new SourceGrid.Cells.Cell(strSelect, typeof(string));
                        }
                        else
                        {
                            string strSelect = "#" + FEventSetForm.sComboxContent + "#" + FEventSetForm.sContent + "#";
                            theGrid[Row, Column] = new SourceGrid.Cells.Cell(strSelect, typeof(string));
                        }
                    }
                }
                FEventSetForm.Dispose();
            }
            // Cells are resized after any path that reaches here, including cancel.
            theGrid.AutoSizeCells();
        }
        /// <summary>
        /// Saves the project to the project folder: the tree to Name.iScada, each open device form
        /// to Text.dev, and each open screen editor to a file named by its Text. For example, Form1
        /// is saved as C:\Work\Demo\Form1. Screens and devices never opened in this session are not
        /// rewritten. With no project open nothing is saved.
        /// </summary>
        private void toolStripButtonSave_Click(object sender, EventArgs e)
        {
            if (myProjectPath == "")
                return;
            //保存工程文件
            string theFileName = myProjectFullName + @"\" + myProjectName +".iScada";
            m_solutionExplorer.saveTreeSolution(theFileName);
            //保存动画设备
            string fileName;
            foreach (virtualForm theForm in DeviceFormList)
            {
                fileName = myProjectFullName + @"\" + theForm.Text + ".dev";
                theForm.SaveVar(fileName);
            }
            //保存画面
            foreach (FormEdit theForm in editFormList)
            {
                fileName = myProjectFullName + @"\" + theForm.Text;
                theForm.CommandSave(fileName);
            }
        }
        //搜索选中的窗口
        public bool ShowForm(string sFormname)
        {
            bool isFound = false;
            foreach (FormEdit theForm in editFormList)
            {
                if (sFormname.Equals(theForm.Text))
                {
                    frmedit = theForm;
                    isFound = true;
                    break;
                }

            }
            if (!isFound)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Device-form counterpart of ShowForm. It sets DevForm to the first match by Text.
        /// </summary>
        public bool ShowDevForm(string sFormname)
        {
            bool isFound = false;
            foreach (virtualForm theForm in DeviceFormList)
            {
                if (theForm.Text == sFormname)
                {
                    DevForm = theForm;
                    isFound = true;
                    break;
                }
            }
            if (!isFound)
            {
                return false;
            }
            return true;
        }
        //如果找不到窗口就创建
        public bool LookOrCreateForm(string sFormname)
        {
            bool isFound = false;
            foreach (FormEdit theForm in editFormList)
            {
                if (theForm.Text.Equals(sFormname))
                {
                    frmedit = theForm;
                    frmedit.Show();
                    isFound = true;
                    break;
                }

            }
            if (!isFound)
            {
                openForm(sFormname);
                 return false;
            }

            return true;
        }
        /// <summary>
        /// Returns the first device form with that Text, or null. CreateFormName uses it to test
        /// whether a device name is taken.
        /// </summary>
        IDockContent FindDeviceDocument(string text)
        {
           foreach (virtualForm theForm in DeviceFormList)
                	{
                    if (theForm.Text==text) 
                        return theForm;
                }
           return null;
        }
        /// <summary>
        /// Returns the first screen editor with that Text, or null. Used for the same purpose for
        /// screen names.
        /// </summary>
        IDockContent FindDocument(string text)
        {
             foreach (FormEdit theForm in editFormList)
                	{
                    if (theForm.Text==text) 
                        return theForm;
                }
           return null;
        }
        
        /// <summary>
        /// Picks the smallest number from 1 whose prefix+number name is not used by an open form of
        /// that kind. The prefix is chosen by substring in this order: screens, virtual, RTU, TCP.
        /// For example, with Form1 and Form3 open, a new screen gets Form2. Only open forms are
        /// checked, not tree nodes or files. An unknown kind returns "error".
        /// </summary>
        public string CreateFormName(string name)
        {
            int windowsnum;
            string str;
            if (name.Contains("画面编辑"))
            {
                windowsnum = 1;
                str = "Form" + windowsnum.ToString();
                while (FindDocument(str) != null)
                {
                    windowsnum++;
                    str = "Form" + windowsnum.ToString();
                }
                return str;
            }
            if (name.Contains("虚拟驱动"))
            {
                windowsnum = 1;
                str = "VirtualDev" + windowsnum.ToString();
                while (FindDeviceDocument(str) != null)
                {
                    windowsnum++;
                    str = "VirtualDev" + windowsnum.ToString();
                }
                return str;
            }
            if (name.Contains("ModbusRtu驱动"))
            {
                windowsnum = 1;
                str = "ModbusRtuDev" + windowsnum.ToString();
                while (FindDeviceDocument(str) != null)
                {
                    windowsnum++;
                    str = "ModbusRtuDev" + windowsnum.ToString();
                }
                return str;


            }
            if (name.Contains("ModbusTcp驱动"))
            {
                windowsnum = 1;
                str = "ModbusTcpDev" + windowsnum.ToString();
                while (FindDeviceDocument(str) != null)
                {
                    windowsnum++;
                    str = "ModbusTcpDev" + windowsnum.ToString();
                }
                return str;
            }
            return "error";
        }
        #endregion
        #region 内容下拉菜单响应
        //更新动画区设置
        public void SetStateOfControls()
        {
            if (null!=frmedit)
            {
                bool enabled = (frmedit.drawArea.Document.SelectedDrawObjectList.Count > 0);
                contextMenuStrip1.Enabled = enabled;//翻转效果菜单
            }
            else
            {
                contextMenuStrip1.Enabled = false;//翻转效果菜单
            }
        }
        #region 动画区响应
        //翻转效果菜单
        private void moveToFrontToolStripMenuItem_Click(object sender, EventArgs e)
        {
            frmedit.drawArea.Document.MoveSelectionToBack();
            frmedit.drawArea.Refresh();
        }
        //翻转效果菜单
        private void moveToBackToolStripMenuItem_Click(object sender, EventArgs e)
        {
            frmedit.drawArea.Document.MoveSelectionToFront();
            frmedit.drawArea.Refresh();
        }
        //复制菜单
        private void copyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Copy, paste and delete act on the current screen's Document, and each is followed by
            // a redraw.
            frmedit.drawArea.Document.Copy();
            frmedit.drawArea.Refresh();
        }
        //粘贴菜单
        private void pasteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            frmedit.drawArea.Document.Paste();
            frmedit.drawArea.Refresh();
        }
        //删除菜单
        private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            frmedit.drawArea.Document.Delete();
            frmedit.drawArea.Refresh();
        }
        #endregion
        #region 数据设备驱动菜单响应
        //添加虚拟驱动
        private void ToolStripMenuItemVirtual_Click(object sender, EventArgs e)
        {
            foreach (TreeNode tn in m_solutionExplorer.solutionwindow.SelectedNode.Nodes)
            {
                if (tn.Text == "虚拟驱动")
                {

                    MessageBox.Show("该设备已经建立!");
                    return;
                }
            }
            //建立虚拟设备驱动
            string name = @"虚拟驱动";
            TreeNode childNode = new TreeNode(name);
            childNode.ImageIndex = 4;
            childNode.SelectedImageIndex = 4;

            m_solutionExplorer.solutionwindow.SelectedNode.Nodes.Add(childNode);
            m_solutionExplorer.solutionwindow.ExpandAll();
        }
        //ModbusRtu驱动
        private void ToolStripMenuItemOPC_Click(object sender, EventArgs e)
        {
            foreach (TreeNode tn in m_solutionExplorer.solutionwindow.SelectedNode.Nodes)
            {
                if (tn.Text == "ModbusRtu驱动")
                {
                    MessageBox.Show("该设备已经建立!");
                    return;
                }
            }
            //建立ModbusRtu设备驱动
            string name = @"ModbusRtu驱动";
            TreeNode childNode = new TreeNode(name);
            childNode.ImageIndex = 4;
            childNode.SelectedImageIndex = 4;

            m_solutionExplorer.solutionwindow.SelectedNode.Nodes.Add(childNode);
            m_solutionExplorer.solutionwindow.ExpandAll();
        }
        //ModbusTcp驱动
        private void ToolStripMenuItemUser_Click(object sender, EventArgs e)
        {
            foreach (TreeNode tn in m_solutionExplorer.solutionwindow.SelectedNode.Nodes)
            {
                if (tn.Text == "ModbusTcp驱动")
                {
                    MessageBox.Show("该设备已经建立!");
                    return;
                }
            }
            //建立ModbusTcp设备驱动
            string name = @"ModbusTcp驱动";
            TreeNode childNode = new TreeNode(name);
            childNode.ImageIndex = 4;
            childNode.SelectedImageIndex = 4;

            m_solutionExplorer.solutionwindow.SelectedNode.Nodes.Add(childNode);
            m_solutionExplorer.solutionwindow.ExpandAll();
        }
        #endregion
        #region 设备驱动关联动画菜单响应
        /// <summary>
        /// Rebuilds a device form from spath.dev. The file is read from myProjectPath, which after
        /// Open is the folder holding the .iScada file, the same folder that save writes .dev files
        /// to. The grid layout is chosen by substring of the name (VirtualDev, ModbusRtuDev,
        /// ModbusTcpDev, 事件设备) before LoadVar fills it. The new form becomes DevForm and is added
        /// to the shared list.
        /// </summary>
        public void OpenDevForm(string spath)
        {
            string theFileName = myProjectPath + @"\" + spath + ".dev";
            string name = spath;
            DevForm = new virtualForm();
            DeviceFormList.Add(DevForm);

            DeviceManage theDev = new DeviceManage();
            DevForm.DeviceList.Add(theDev);
            theDev.DeviceName = name;
            DevForm.Text = name;
            DevForm.TabText = name;

            if (name.Contains("VirtualDev"))
            {
                DevForm.loadvirtualme();
            }
            else if (name.Contains("ModbusRtuDev"))
            {
                DevForm.loadOPCme();
            }
            else if (name.Contains("ModbusTcpDev"))
            {
                DevForm.loadUSERme();
            }
            else if (name.Contains("事件设备"))
            {
                DevForm.loadEventme();
            }
            DevForm.LoadVar(theFileName);
            DevForm.Show(dockPanel1);
            DevForm.virGrid.MouseDown += new MouseEventHandler(this.virGrid_MouseDown);
            DevForm.virGrid.MouseDoubleClick += new MouseEventHandler(this.virGrid_MouseDoubleClick);
            DevForm.Activated += new EventHandler(DevForm_Activated);
        }
        //建立设备类
        private void ToolStripMenuItemNew_Click(object sender, EventArgs e)
        {
            string Nodename = m_solutionExplorer.solutionwindow.SelectedNode.Text;
            if (Nodename.Contains("虚拟驱动"))
            {
                string name = CreateFormName(Nodename);
                TreeNode childNode = new TreeNode(name);
                childNode.ImageIndex = 5;
                childNode.SelectedImageIndex = 5;
                m_solutionExplorer.solutionwindow.SelectedNode.Nodes.Add(childNode);
                m_solutionExplorer.solutionwindow.ExpandAll();

                DevForm = new virtualForm();
                DeviceFormList.Add(DevForm);
                DeviceManage theDev = new DeviceManage();
                DevForm.DeviceList.Add(theDev);
                theDev.DeviceName = name;
                DevForm.Text = name;
                DevForm.TabText = name;
                DevForm.loadvirtualme();
                DevForm.Show(dockPanel1);
                DevForm.virGrid.MouseDown += new MouseEventHandler(this.virGrid_MouseDown);
                DevForm.virGrid.MouseDoubleClick += new MouseEventHandler(this.virGrid_MouseDoubleClick);
                DevForm.Activated += new EventHandler(DevForm_Activated);
                
                
            }
            else if (Nodename.Contains("ModbusRtu驱动"))
            {
                string name = CreateFormName(Nodename);
                TreeNode childNode = new TreeNode(name);
                childNode.ImageIndex = 5;
                childNode.SelectedImageIndex = 5;
                m_solutionExplorer.solutionwindow.SelectedNode.Nodes.Add(childNode);
                m_solutionExplorer.solutionwindow.ExpandAll();
                DevForm = new virtualForm();
                DeviceFormList.Add(DevForm);
                DeviceManage theDev = new DeviceManage();
                DevForm.DeviceList.Add(theDev);
                theDev.DeviceName = name;
                theDev.DeviceAddr = "COM1";
                DevForm.Text = name;
                DevForm.TabText = name;
                DevForm.loadOPCme();
                DevForm.Show(dockPanel1);
                DevForm.virGrid.MouseDown += new MouseEventHandler(this.virGrid_MouseDown);
                DevForm.Activated += new EventHandler(DevForm_Activated);
                
            }

            else if (Nodename.Contains("ModbusTcp驱动"))
            {
                string name = CreateFormName(Nodename);
                TreeNode childNode = new TreeNode(name);
                childNode.ImageIndex = 5;
                childNode.SelectedImageIndex = 5;
                m_solutionExplorer.solutionwindow.SelectedNode.Nodes.Add(childNode);
                m_solutionExplorer.solutionwindow.ExpandAll();
                DevForm = new virtualForm();
                DeviceFormList.Add(DevForm);
                DeviceManage theDev = new DeviceManage();
                DevForm.DeviceList.Add(theDev);
                theDev.DeviceName = name;
                theDev.DeviceAddr = "127.0.0.1";
                theDev.Rename = "502";
                DevForm.Text = name;
                DevForm.TabText = name;
                DevForm.loadUSERme();
                DevForm.Show(dockPanel1);
                DevForm.virGrid.MouseDown += new MouseEventHandler(this.virGrid_MouseDown);
                DevForm.Activated += new EventHandler(DevForm_Activated);
                
            }
           
        }
        /// <summary>
        /// Activation of a device tab makes that form DevForm, which the row add and remove menu
        /// items then act on.
        /// </summary>
        void DevForm_Activated(object sender, EventArgs e)
        {
            virtualForm devActivate = (virtualForm)sender;
            bool fe = true;
            fe = ShowDevForm(devActivate.Text);
            if (!fe)
            {
                MessageBox.Show("没发现该设备窗体！");
            }
        }
        //删除设备类如动画模拟器
        private void ToolStripMenuItemDelete_Click(object sender, EventArgs e)
        {
            string Nodename = m_solutionExplorer.solutionwindow.SelectedNode.Text;
            if (Nodename.Contains("虚拟驱动") || Nodename.Contains("ModbusRtu驱动") || Nodename.Contains("ModbusTcp驱动"))
            {
                if (DialogResult.No == MessageBox.Show("删除该驱动将导致其下属全部设备驱动被删除，确实要删除吗？", "重要提示", MessageBoxButtons.YesNo))
                {
                    return;
                }
                foreach (TreeNode tn in m_solutionExplorer.solutionwindow.SelectedNode.Nodes)
                {
                    if (tn != null)
                    {
                        foreach (virtualForm theForm in DeviceFormList)
                        {
                            if (tn.Text == theForm.Text)
                            {
                                theForm.Close();
                                string fileName = myProjectFullName + @"\" + tn.Text + ".dev";
                                FileInfo fileInf = new FileInfo(fileName);
                                if (fileInf.Exists)
                                {
                                    fileInf.Delete();
                                }
                                DeviceFormList.Remove(theForm);
                                break;
                            }
                        }
                    }
                }
            }
            // The node is removed whatever its text is, and for texts other than driver names no
            // prompt is shown.
            m_solutionExplorer.solutionwindow.SelectedNode.Remove();

        }
        //查看设备类如数据仓
        private void ToolStripMenuItemDevlook_Click(object sender, EventArgs e)
        {
            if (m_solutionExplorer.solutionwindow.SelectedNode.Parent != null)
            {
                if (m_solutionExplorer.solutionwindow.SelectedNode.Parent.Text == "虚拟驱动"
                    || m_solutionExplorer.solutionwindow.SelectedNode.Parent.Text == "事件设置"
                    ||m_solutionExplorer.solutionwindow.SelectedNode.Parent.Text == "ModbusRtu驱动"
                    || m_solutionExplorer.solutionwindow.SelectedNode.Parent.Text == "ModbusTcp驱动")
                {
                    string Nodename = m_solutionExplorer.solutionwindow.SelectedNode.Text;
                    foreach (virtualForm theForm in DeviceFormList)
                    {
                        if (theForm.Text == Nodename)
                        {
                            DevForm = theForm;
                            DevForm.Show();
                            break;
                        }
                    }
                }
            }
               
        }
        //删除设备类如数据仓
        private void ToolStripMenuItemDevDel_Click(object sender, EventArgs e)
        {
            string Nodename = m_solutionExplorer.solutionwindow.SelectedNode.Text;
            foreach (virtualForm theForm in DeviceFormList)
            {
                if (Nodename == theForm.Text)
                {
                    if (DialogResult.No == MessageBox.Show("确实要删除该设备吗？", "重要提示", MessageBoxButtons.YesNo))
                    {
                        return;
                    }
                    theForm.Close();
                    string fileName = myProjectFullName + @"\" + Nodename + ".dev";
                    FileInfo fileInf = new FileInfo(fileName);
                    if (fileInf.Exists)
                    {
                        fileInf.Delete();
                    }
                    // The break after Remove ends the foreach before the changed list is
                    // enumerated again.
                    DeviceFormList.Remove(theForm);
                    m_solutionExplorer.solutionwindow.SelectedNode.Remove();
                    break;
                }
            }

        }
        #endregion
        #region 数据右键菜单响应
        //添加一行数据
        private void ToolStripMenuItemAdd_Click(object sender, EventArgs e)
        {
            foreach (virtualForm theForm in DeviceFormList)
            {
                if (theForm.IsActivated)
                {

                    if (theForm.Text.Contains("VirtualDev"))
                    {
                        DevForm.addvirrow(this);
                    }
                    if (theForm.Text.Contains("ModbusRtuDev"))
                    {
                        DevForm.addOPCrow(this);
                    }
                    else if (theForm.Text.Contains("事件设备"))
                    {
                        DevForm.addEventrow(this);
                    }
                    else if (theForm.Text.Contains("ModbusTcpDev"))
                    {
                        DevForm.addUSERrow(this);
                    }
                }
            }

        }
        //删除一行数据
        private void ToolStripMenuItemRemove_Click(object sender, EventArgs e)
        {
            foreach (virtualForm theForm in DeviceFormList)
            {
                if (theForm.IsActivated)
                {
                    DevForm.deletevirrow(this);
                }
            }
        }
        #endregion

        #endregion


        #region 显示动画和事件区
        /// <summary>
        /// Re-docks the animation window.
        /// </summary>
        private void 动画视图ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            m_actionWindow.Show(dockPanel1);
        }

        /// <summary>
        /// Re-docks the event window.
        /// </summary>
        private void EToolStripMenuItem_event_Click(object sender, EventArgs e)
        {
            m_eventWindow.Show(dockPanel1);
        }
        #endregion
        #region 右侧工具窗口
        /// <summary>
        /// Re-docks the toolbox window.
        /// </summary>
        private void DToolStripMenuItem_toolBox_Click(object sender, EventArgs e)
        {
            m_toolWindow.Show(dockPanel1);
        }
        #endregion
        #region 主菜单响应
        /// <summary>
        /// The File menu items forward to the toolbar buttons through PerformClick, so each action
        /// is handled in one place.
        /// </summary>
        private void 新建NewToolStripMenuItem_Click(object sender, EventArgs e)
        {
            toolStripButtonNew.PerformClick();
        }

        private void 打开OpenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            toolStripButtonOpen.PerformClick();
        }

        private void 保存SaveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            toolStripButtonSave.PerformClick();
        }

        /// <summary>
        /// Exit saves first through the Save button, which does nothing when no project is open. It
        /// then disposes and closes the window and ends the application.
        /// </summary>
        private void 退出ExitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            toolStripButtonSave.PerformClick();
            this.Dispose();
            this.Close();
            Application.Exit();
        }
        /// <summary>
        /// Shows the about dialog modally.
        /// </summary>
        private void ToolStripMenuItemAbout_Click(object sender, EventArgs e)
        {
            about abt = new about();
            abt.ShowDialog();
        }
        #endregion
        /// <summary>
        /// Opens the screen named by the selected node, or brings it forward if it is already open.
        /// </summary>
        private void 查看ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            LookOrCreateForm(m_solutionExplorer.solutionwindow.SelectedNode.Text);
        }
        /// <summary>
        /// Closes and forgets the screen whose Text is name, then deletes its file. The
        /// return value is true only when a file was deleted. A screen never opened is not in the
        /// list, so its file is kept.
        /// </summary>
        private bool DeleteForm(string name)
        {
            bool isFound = false;
            foreach (FormEdit theForm in editFormList)
            {
                if (theForm.Text == name)
                {
                    // The deleted editor becomes frmedit before it is closed, so frmedit points at
                    // a closed form afterwards.
                    frmedit = theForm;
                    frmedit.Close();
                    // Removing inside the foreach works only because the break below ends the
                    // enumeration immediately.
                    editFormList.Remove(theForm);
                    // Screen files have no extension, so the path is the project folder plus the
                    // screen name.
                    string fileName = myProjectFullName + @"\" + name;
                    FileInfo fileInf = new FileInfo(fileName);
                    if (fileInf.Exists)
                    {
                        isFound = true;
                        fileInf.Delete();
                    }
                    break;
                }

            }
            if (!isFound)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Deletes a screen after confirmation. The tree node is removed whatever DeleteForm
        /// returns, so a screen never opened loses its node but keeps its file.
        /// </summary>
        private void 删除ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string fn = m_solutionExplorer.solutionwindow.SelectedNode.Text;
            if (fn != "")
            {
                if (DialogResult.No == MessageBox.Show("确实要删除该画面吗？", "重要提示", MessageBoxButtons.YesNo))
                {
                    return;
                }
                DeleteForm(fn);
                m_solutionExplorer.solutionwindow.SelectedNode.Remove();
            }
        }
       
    }
}
