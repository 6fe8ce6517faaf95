/*
 * Holds a list of DeviceManage objects read from an XML file, shown in a maximized window without
 * minimize or maximize buttons. The constructor sets up the window and an empty list, LoadVar
 * later swaps in the deserialized list, and DeviceList lets callers read or replace it directly.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Xml.Serialization;
using iScadaBasic;
using System.Resources;
using Microsoft.CSharp;

namespace iScadaRun
{
    public class virtualForm : Form
    {
        private MainMenu mainMenu1;
        private List<DeviceManage> devicelist;//设备列表
        private System.ComponentModel.IContainer components = null;

        public virtualForm()
        {
            InitializeComponent();
            // Starts empty so DeviceList is never null before a successful LoadVar.
            DeviceList = new List<DeviceManage>();

        }

        public List<DeviceManage> DeviceList
        {
            get
            {
                return devicelist;
            }
            set
            {
                // Any value is stored as given, including null, which would undo the empty-list
                // start set in the constructor.
                devicelist = value;
            }
        }

        /// <summary>
        /// 读取设备XML配置文件
        /// </summary>
        /// <param name="pathname"></param>
        public void LoadVar(string pathname)
        {
            try
            {
                using (FileStream fs = new FileStream(pathname, FileMode.Open))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(List<DeviceManage>));
                    // Replaces the whole list rather than merging. If the file is missing or the XML
                    // does not match List<DeviceManage>, the previous list is kept and the error is
                    // shown, not thrown.
                    DeviceList = (List<DeviceManage>)serializer.Deserialize(fs);
                }
            }
            catch (Exception ee)
            {
                // ToString includes the exception type, message and stack trace, so the box can be
                // long.
                MessageBox.Show("Exception:" + ee.ToString(), "Load error:");
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Dpi scaling against a 96 DPI base resizes the layout on other screen densities; the 638
        /// by 455 client size only applies when the window leaves the maximized state.
        /// </summary>
        private void InitializeComponent()
        {
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(638, 455);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "virtualForm";
            this.Text = "virtualForm";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.ResumeLayout(false);
        }
    }
}
