/*
 * Hosts a drawing canvas that fills a maximized form and lets callers either load a picture from
 * an XML file or reset the current picture to a blank one of a given size. The constructor builds
 * the canvas with a default document and then calls the platform's native shell functions to hide
 * the start icon. All picture state lives in the canvas's Document, which CommandOpen replaces
 * with the loaded one and NewFormEdit changes in place. drawArea hands other code the live canvas.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Xml.Serialization;
using VisualGraph;
using iScadaBasic;
using Microsoft.CSharp;
using System.Runtime.InteropServices;

namespace iScadaRun
{
    /// <summary>
    /// 界面编辑主程序
    /// </summary>
    public class FormEdit : Form
    {
        private MainMenu mainMenu1;
        /// <summary>
        /// Its Document is the only picture state here; every public method reads or changes it.
        /// </summary>
        private VisualGraph.VisualGraph visualGraph1;
        private System.ComponentModel.IContainer components = null;
        
        public FormEdit()
        {
            // Runs first so the canvas already holds a non-null default document before any other
            // method uses it.
            InitializeComponent();

            // Taking mouse capture briefly makes GetCapture return this form's window handle.
            // Capture is released before the handle goes to SHFullScreen, which hides the start
            // icon.
            this.Capture = true;
            IntPtr capWnd = GetCapture();
            this.Capture = false;
            SHFullScreen(capWnd, SHFS_HIDESTARTICON);
        }

        [DllImport("aygshell.dll")]
		private static extern uint SHFullScreen(IntPtr hwndRequester, uint dwState);
        [DllImport("coredll.dll")]
        public static extern IntPtr GetCapture();

		/// <summary>
		/// Each flag is a separate bit, so flags can be combined with OR. Only SHFS_HIDESTARTICON
		/// is used here.
		/// </summary>
		private const uint SHFS_HIDESIPBUTTON = 8;
		private const uint SHFS_SHOWSIPBUTTON = 4;
		private const uint SHFS_HIDETASKBAR = 2;
		private const uint SHFS_SHOWTASKBAR = 1;
		private const uint SHFS_SHOWSTARTICON =16;
		private const uint SHFS_HIDESTARTICON = 32;

        /// <summary>
        /// 清空画面并打开画面文件
        /// </summary>
        /// <param name="spath"></param>
        /// <param name="name"></param>
        public void CommandOpen(string spath,string name)
        {
            // The loaded file then replaces the document. If opening or reading throws, the
            // exception reaches the caller and the canvas keeps its current document with its
            // objects already cleared.
            visualGraph1.Document.DrawObjectList.Clear();

            // FileMode.Open throws if the file does not exist; the using block closes the stream
            // even when deserializing fails.
            using (FileStream fs = new FileStream(spath, FileMode.Open))
            {
                //read document from xml file
                XmlSerializer serializer = new XmlSerializer(typeof(DrawDoc));
                // The canvas gets a new document object, so any reference held to the previous
                // document no longer matches what is drawn.
                visualGraph1.Document = (DrawDoc)serializer.Deserialize(fs);
            }
            

            // Set after loading so the caller's name overrides any name stored in the file.
            visualGraph1.Document.Name = name;
            // Queues a repaint so the newly loaded objects appear.
            visualGraph1.Invalidate(); 
            
        }
        
        /// <summary>
        /// 获取画面控件
        /// </summary>
        public VisualGraph.VisualGraph drawArea
        {
            get
            {
                // Returns the control itself, so changes made through it act directly on this
                // form's canvas.
                return visualGraph1;
            }
        }

        /// <summary>
        /// Reuses the current document object: it removes drawn objects and resets styles to a
        /// solid light grey fill.
        /// </summary>
        public void NewFormEdit(string name, int width,int height)
        {
            visualGraph1.Document.Name = name;
            visualGraph1.Document.Width = width;
            visualGraph1.Document.Height = height;
            visualGraph1.Document.DrawObjectList.Clear();

            visualGraph1.Document.LineStyle = LineStyle.Default;
            visualGraph1.Document.FillStyle = FillStyle.Default;
            // Set after the default fill is assigned, so this pattern and colour replace whatever
            // the default carries.
            visualGraph1.Document.FillStyle.FillPattern = FillStyle.FillPatternStyle.Solid;
            visualGraph1.Document.FillStyle.Color = Color.FromArgb(220, 220, 220);
        }

        protected override void Dispose(bool disposing)
        {
            // components is disposed only when disposing is true and it exists;
            // InitializeComponent never assigns it, so it stays null here.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a document with zero width and height and a solid white fill, then docks the 638
        /// by 455 canvas to fill the form. Layout stays suspended until the canvas has been added.
        /// </summary>
        private void InitializeComponent()
        {
            VisualGraph.DrawDoc drawDoc1 = new VisualGraph.DrawDoc();
            VisualGraph.FillStyle fillStyle1 = new VisualGraph.FillStyle();
            VisualGraph.LineStyle lineStyle1 = new VisualGraph.LineStyle();
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.visualGraph1 = new VisualGraph.VisualGraph();
            this.SuspendLayout();
            // 
            // visualGraph1
            // 
            this.visualGraph1.BackColor = System.Drawing.Color.White;
            this.visualGraph1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.visualGraph1.Dock = System.Windows.Forms.DockStyle.Fill;
            drawDoc1.Alpha = 255;
            drawDoc1.bHaveAction = false;
            drawDoc1.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            drawDoc1.edgeColorName = "";
            drawDoc1.edgeWidthName = "";
            drawDoc1.eventContent1 = "";
            drawDoc1.eventContent2 = "";
            drawDoc1.FillColor = System.Drawing.Color.FromArgb(211, 211, 211);
            drawDoc1.FillColorName = "";
            drawDoc1.FillColorXmlWrapper = "-2894893";
            fillStyle1.Alpha = 255;
            fillStyle1.Color = System.Drawing.Color.FromArgb(255, 255, 255);
            fillStyle1.ColorXmlWrapper = "-1";
            fillStyle1.FillPattern = VisualGraph.FillStyle.FillPatternStyle.Solid;
            fillStyle1.ImagePattern = null;
            drawDoc1.FillStyle = fillStyle1;
            drawDoc1.Format = "{0:F2}Unit";
            drawDoc1.GraphType = 0;
            drawDoc1.Height = 0;
            drawDoc1.heightName = "";
            drawDoc1.Id = "";
            drawDoc1.IsMainform = false;
            drawDoc1.LineColor = System.Drawing.Color.FromArgb(0, 0, 0);
            drawDoc1.LineColorXmlWrapper = "-16777216";
            lineStyle1.Alpha = 255;
            lineStyle1.Color2 = System.Drawing.Color.FromArgb(0, 0, 0);
            lineStyle1.ColorXmlWrapper = "-16777216";
            lineStyle1.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            lineStyle1.Width = 1;
            drawDoc1.LineStyle = lineStyle1;
            drawDoc1.LineWidth = 1;
            drawDoc1.Lock = false;
            drawDoc1.Name = "";
            drawDoc1.newEdgeColor = System.Drawing.Color.FromArgb(0, 255, 0);
            drawDoc1.NewEdgeColorXmlWrapper = "-16711936";
            drawDoc1.newFillColor = System.Drawing.Color.FromArgb(255, 0, 0);
            drawDoc1.NewFillColorXmlWrapper = "-65536";
            drawDoc1.Run = false;
            drawDoc1.Selectable = true;
            drawDoc1.StartPoint = new System.Drawing.Point(0, 0);
            drawDoc1.textName = "";
            drawDoc1.Visible = true;
            drawDoc1.visibleName = "";
            drawDoc1.Width = 0;
            drawDoc1.widthName = "";
            drawDoc1.X = 0;
            drawDoc1.xName = "";
            drawDoc1.Y = 0;
            drawDoc1.yName = "";
            this.visualGraph1.Document = drawDoc1;
            this.visualGraph1.Location = new System.Drawing.Point(0, 0);
            this.visualGraph1.Name = "visualGraph1";
            this.visualGraph1.Size = new System.Drawing.Size(638, 455);
            this.visualGraph1.TabIndex = 0;
            // 
            // FormEdit
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(638, 455);
            this.Controls.Add(this.visualGraph1);
            this.Name = "FormEdit";
            this.Text = "FormEdit";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.ResumeLayout(false);
        }
    }
}
