namespace iScadaEdit
{
    partial class mainForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(mainForm));
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonNew = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonOpen = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonSave = new System.Windows.Forms.ToolStripButton();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.文件FToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.新建NewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.打开OpenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.保存SaveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.退出ExitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.视图VToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.工程PToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.输出视图OToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_Action = new System.Windows.Forms.ToolStripMenuItem();
            this.EToolStripMenuItem_event = new System.Windows.Forms.ToolStripMenuItem();
            this.DToolStripMenuItem_toolBox = new System.Windows.Forms.ToolStripMenuItem();
            this.工具TToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.moveToFrontToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.moveToBackToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pasteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.WToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.帮助HToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItemAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.dockPanel1 = new WeifenLuo.WinFormsUI.Docking.DockPanel();
            this.contextMenuStripnew = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.newToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuEditForm = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.查看ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.删除ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.contextMenuStripDeviceDriver = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ToolStripMenuItemVirtual = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItemOPC = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItemUser = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStripDeviceManage = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ToolStripMenuItemNew = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItemDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStripdevicelook = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ToolStripMenuItemDevlook = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItemDevDel = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStripDeviceRight = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ToolStripMenuItemAdd = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItemRemove = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip.SuspendLayout();
            this.menuStrip.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.contextMenuStripnew.SuspendLayout();
            this.contextMenuEditForm.SuspendLayout();
            this.contextMenuStripDeviceDriver.SuspendLayout();
            this.contextMenuStripDeviceManage.SuspendLayout();
            this.contextMenuStripdevicelook.SuspendLayout();
            this.contextMenuStripDeviceRight.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip
            // 
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonNew,
            this.toolStripButtonOpen,
            this.toolStripButtonSave});
            this.toolStrip.Location = new System.Drawing.Point(0, 25);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new System.Drawing.Size(682, 25);
            this.toolStrip.TabIndex = 0;
            this.toolStrip.Text = "toolStrip1";
            // 
            // toolStripButtonNew
            // 
            this.toolStripButtonNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonNew.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonNew.Image")));
            this.toolStripButtonNew.ImageTransparentColor = System.Drawing.Color.White;
            this.toolStripButtonNew.Name = "toolStripButtonNew";
            this.toolStripButtonNew.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonNew.Text = "toolStripButton1";
            this.toolStripButtonNew.ToolTipText = "新建";
            this.toolStripButtonNew.Click += new System.EventHandler(this.toolStripButtonNew_Click);
            // 
            // toolStripButtonOpen
            // 
            this.toolStripButtonOpen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonOpen.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonOpen.Image")));
            this.toolStripButtonOpen.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonOpen.Name = "toolStripButtonOpen";
            this.toolStripButtonOpen.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonOpen.Text = "toolStripButton1";
            this.toolStripButtonOpen.ToolTipText = "打开";
            this.toolStripButtonOpen.Click += new System.EventHandler(this.toolStripButtonOpen_Click);
            // 
            // toolStripButtonSave
            // 
            this.toolStripButtonSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonSave.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonSave.Image")));
            this.toolStripButtonSave.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonSave.Name = "toolStripButtonSave";
            this.toolStripButtonSave.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonSave.Text = "toolStripButton2";
            this.toolStripButtonSave.ToolTipText = "保存";
            this.toolStripButtonSave.Click += new System.EventHandler(this.toolStripButtonSave_Click);
            // 
            // statusStrip
            // 
            this.statusStrip.Location = new System.Drawing.Point(0, 444);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(682, 22);
            this.statusStrip.TabIndex = 1;
            this.statusStrip.Text = "statusStrip1";
            this.statusStrip.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.statusStrip1_ItemClicked);
            // 
            // menuStrip
            // 
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.文件FToolStripMenuItem,
            this.视图VToolStripMenuItem,
            this.工具TToolStripMenuItem,
            this.WToolStripMenuItem,
            this.帮助HToolStripMenuItem});
            this.menuStrip.Location = new System.Drawing.Point(0, 0);
            this.menuStrip.MdiWindowListItem = this.WToolStripMenuItem;
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Size = new System.Drawing.Size(682, 25);
            this.menuStrip.TabIndex = 2;
            this.menuStrip.Text = "menuStrip1";
            // 
            // 文件FToolStripMenuItem
            // 
            this.文件FToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.新建NewToolStripMenuItem,
            this.打开OpenToolStripMenuItem,
            this.保存SaveToolStripMenuItem,
            this.退出ExitToolStripMenuItem});
            this.文件FToolStripMenuItem.Name = "文件FToolStripMenuItem";
            this.文件FToolStripMenuItem.Size = new System.Drawing.Size(58, 21);
            this.文件FToolStripMenuItem.Text = "文件(&F)";
            // 
            // 新建NewToolStripMenuItem
            // 
            this.新建NewToolStripMenuItem.Name = "新建NewToolStripMenuItem";
            this.新建NewToolStripMenuItem.Size = new System.Drawing.Size(140, 22);
            this.新建NewToolStripMenuItem.Text = "新建(&New)";
            this.新建NewToolStripMenuItem.Click += new System.EventHandler(this.新建NewToolStripMenuItem_Click);
            // 
            // 打开OpenToolStripMenuItem
            // 
            this.打开OpenToolStripMenuItem.Name = "打开OpenToolStripMenuItem";
            this.打开OpenToolStripMenuItem.Size = new System.Drawing.Size(140, 22);
            this.打开OpenToolStripMenuItem.Text = "打开(&Open)";
            this.打开OpenToolStripMenuItem.Click += new System.EventHandler(this.打开OpenToolStripMenuItem_Click);
            // 
            // 保存SaveToolStripMenuItem
            // 
            this.保存SaveToolStripMenuItem.Name = "保存SaveToolStripMenuItem";
            this.保存SaveToolStripMenuItem.Size = new System.Drawing.Size(140, 22);
            this.保存SaveToolStripMenuItem.Text = "保存(&Save)";
            this.保存SaveToolStripMenuItem.Click += new System.EventHandler(this.保存SaveToolStripMenuItem_Click);
            // 
            // 退出ExitToolStripMenuItem
            // 
            this.退出ExitToolStripMenuItem.Name = "退出ExitToolStripMenuItem";
            this.退出ExitToolStripMenuItem.Size = new System.Drawing.Size(140, 22);
            this.退出ExitToolStripMenuItem.Text = "退出(&Exit)";
            this.退出ExitToolStripMenuItem.Click += new System.EventHandler(this.退出ExitToolStripMenuItem_Click);
            // 
            // 视图VToolStripMenuItem
            // 
            this.视图VToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.工程PToolStripMenuItem,
            this.toolStripMenuItem2,
            this.输出视图OToolStripMenuItem,
            this.ToolStripMenuItem_Action,
            this.EToolStripMenuItem_event,
            this.DToolStripMenuItem_toolBox});
            this.视图VToolStripMenuItem.Name = "视图VToolStripMenuItem";
            this.视图VToolStripMenuItem.Size = new System.Drawing.Size(60, 21);
            this.视图VToolStripMenuItem.Text = "视图(&V)";
            // 
            // 工程PToolStripMenuItem
            // 
            this.工程PToolStripMenuItem.Name = "工程PToolStripMenuItem";
            this.工程PToolStripMenuItem.Size = new System.Drawing.Size(153, 22);
            this.工程PToolStripMenuItem.Text = "工程视图(&T)";
            this.工程PToolStripMenuItem.Click += new System.EventHandler(this.工程PToolStripMenuItem_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(153, 22);
            this.toolStripMenuItem2.Text = "属性视图(&P)";
            this.toolStripMenuItem2.Click += new System.EventHandler(this.toolStripMenuItem2_Click);
            // 
            // 输出视图OToolStripMenuItem
            // 
            this.输出视图OToolStripMenuItem.Name = "输出视图OToolStripMenuItem";
            this.输出视图OToolStripMenuItem.Size = new System.Drawing.Size(153, 22);
            this.输出视图OToolStripMenuItem.Text = "输出视图(&O)";
            this.输出视图OToolStripMenuItem.Click += new System.EventHandler(this.输出视图OToolStripMenuItem_Click);
            // 
            // ToolStripMenuItem_Action
            // 
            this.ToolStripMenuItem_Action.Name = "ToolStripMenuItem_Action";
            this.ToolStripMenuItem_Action.Size = new System.Drawing.Size(153, 22);
            this.ToolStripMenuItem_Action.Text = "动画视图(&A)";
            this.ToolStripMenuItem_Action.Click += new System.EventHandler(this.动画视图ToolStripMenuItem_Click);
            // 
            // EToolStripMenuItem_event
            // 
            this.EToolStripMenuItem_event.Name = "EToolStripMenuItem_event";
            this.EToolStripMenuItem_event.Size = new System.Drawing.Size(153, 22);
            this.EToolStripMenuItem_event.Text = "事件视图(&E)";
            this.EToolStripMenuItem_event.Click += new System.EventHandler(this.EToolStripMenuItem_event_Click);
            // 
            // DToolStripMenuItem_toolBox
            // 
            this.DToolStripMenuItem_toolBox.Name = "DToolStripMenuItem_toolBox";
            this.DToolStripMenuItem_toolBox.Size = new System.Drawing.Size(153, 22);
            this.DToolStripMenuItem_toolBox.Text = "工具箱视图(&D)";
            this.DToolStripMenuItem_toolBox.Click += new System.EventHandler(this.DToolStripMenuItem_toolBox_Click);
            // 
            // 工具TToolStripMenuItem
            // 
            this.工具TToolStripMenuItem.DropDown = this.contextMenuStrip1;
            this.工具TToolStripMenuItem.Name = "工具TToolStripMenuItem";
            this.工具TToolStripMenuItem.Size = new System.Drawing.Size(59, 21);
            this.工具TToolStripMenuItem.Text = "工具(&T)";
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.moveToFrontToolStripMenuItem,
            this.moveToBackToolStripMenuItem,
            this.copyToolStripMenuItem,
            this.pasteToolStripMenuItem,
            this.deleteToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(125, 114);
            // 
            // moveToFrontToolStripMenuItem
            // 
            this.moveToFrontToolStripMenuItem.Name = "moveToFrontToolStripMenuItem";
            this.moveToFrontToolStripMenuItem.Size = new System.Drawing.Size(124, 22);
            this.moveToFrontToolStripMenuItem.Text = "移到顶层";
            this.moveToFrontToolStripMenuItem.Click += new System.EventHandler(this.moveToFrontToolStripMenuItem_Click);
            // 
            // moveToBackToolStripMenuItem
            // 
            this.moveToBackToolStripMenuItem.Name = "moveToBackToolStripMenuItem";
            this.moveToBackToolStripMenuItem.Size = new System.Drawing.Size(124, 22);
            this.moveToBackToolStripMenuItem.Text = "移到底层";
            this.moveToBackToolStripMenuItem.Click += new System.EventHandler(this.moveToBackToolStripMenuItem_Click);
            // 
            // copyToolStripMenuItem
            // 
            this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
            this.copyToolStripMenuItem.Size = new System.Drawing.Size(124, 22);
            this.copyToolStripMenuItem.Text = "复制";
            this.copyToolStripMenuItem.Click += new System.EventHandler(this.copyToolStripMenuItem_Click);
            // 
            // pasteToolStripMenuItem
            // 
            this.pasteToolStripMenuItem.Name = "pasteToolStripMenuItem";
            this.pasteToolStripMenuItem.Size = new System.Drawing.Size(124, 22);
            this.pasteToolStripMenuItem.Text = "粘贴";
            this.pasteToolStripMenuItem.Click += new System.EventHandler(this.pasteToolStripMenuItem_Click);
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            this.deleteToolStripMenuItem.Size = new System.Drawing.Size(124, 22);
            this.deleteToolStripMenuItem.Text = "删除";
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
            // 
            // WToolStripMenuItem
            // 
            this.WToolStripMenuItem.Name = "WToolStripMenuItem";
            this.WToolStripMenuItem.Size = new System.Drawing.Size(64, 21);
            this.WToolStripMenuItem.Text = "窗口(&W)";
            // 
            // 帮助HToolStripMenuItem
            // 
            this.帮助HToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripMenuItemAbout});
            this.帮助HToolStripMenuItem.Name = "帮助HToolStripMenuItem";
            this.帮助HToolStripMenuItem.Size = new System.Drawing.Size(61, 21);
            this.帮助HToolStripMenuItem.Text = "帮助(&H)";
            // 
            // ToolStripMenuItemAbout
            // 
            this.ToolStripMenuItemAbout.Image = ((System.Drawing.Image)(resources.GetObject("ToolStripMenuItemAbout.Image")));
            this.ToolStripMenuItemAbout.Name = "ToolStripMenuItemAbout";
            this.ToolStripMenuItemAbout.Size = new System.Drawing.Size(100, 22);
            this.ToolStripMenuItemAbout.Text = "关于";
            this.ToolStripMenuItemAbout.Click += new System.EventHandler(this.ToolStripMenuItemAbout_Click);
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Silver;
            this.imageList.Images.SetKeyName(0, "NEW.BMP");
            this.imageList.Images.SetKeyName(1, "OPEN.BMP");
            this.imageList.Images.SetKeyName(2, "SAVE.BMP");
            this.imageList.Images.SetKeyName(3, "undo.bmp");
            this.imageList.Images.SetKeyName(4, "redo.bmp");
            this.imageList.Images.SetKeyName(5, "PlayHS.png");
            this.imageList.Images.SetKeyName(6, "StopHS.png");
            // 
            // dockPanel1
            // 
            this.dockPanel1.ActiveAutoHideContent = null;
            this.dockPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dockPanel1.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.dockPanel1.Location = new System.Drawing.Point(0, 50);
            this.dockPanel1.Name = "dockPanel1";
            this.dockPanel1.RightToLeftLayout = true;
            this.dockPanel1.Size = new System.Drawing.Size(682, 394);
            this.dockPanel1.TabIndex = 3;
            this.dockPanel1.Theme = new DockTheme.PlainTheme();
            // 
            // contextMenuStripnew
            // 
            this.contextMenuStripnew.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newToolStripMenuItem});
            this.contextMenuStripnew.Name = "contextMenuStripnew";
            this.contextMenuStripnew.Size = new System.Drawing.Size(101, 26);
            // 
            // newToolStripMenuItem
            // 
            this.newToolStripMenuItem.Name = "newToolStripMenuItem";
            this.newToolStripMenuItem.Size = new System.Drawing.Size(100, 22);
            this.newToolStripMenuItem.Text = "新建";
            this.newToolStripMenuItem.Click += new System.EventHandler(this.newToolStripMenuItem_Click);
            // 
            // contextMenuEditForm
            // 
            this.contextMenuEditForm.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.查看ToolStripMenuItem,
            this.删除ToolStripMenuItem});
            this.contextMenuEditForm.Name = "contextMenuEditForm";
            this.contextMenuEditForm.Size = new System.Drawing.Size(101, 48);
            // 
            // 查看ToolStripMenuItem
            // 
            this.查看ToolStripMenuItem.Name = "查看ToolStripMenuItem";
            this.查看ToolStripMenuItem.Size = new System.Drawing.Size(100, 22);
            this.查看ToolStripMenuItem.Text = "查看";
            this.查看ToolStripMenuItem.Click += new System.EventHandler(this.查看ToolStripMenuItem_Click);
            // 
            // 删除ToolStripMenuItem
            // 
            this.删除ToolStripMenuItem.Name = "删除ToolStripMenuItem";
            this.删除ToolStripMenuItem.Size = new System.Drawing.Size(100, 22);
            this.删除ToolStripMenuItem.Text = "删除";
            this.删除ToolStripMenuItem.Click += new System.EventHandler(this.删除ToolStripMenuItem_Click);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            // 
            // contextMenuStripDeviceDriver
            // 
            this.contextMenuStripDeviceDriver.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripMenuItemVirtual,
            this.ToolStripMenuItemOPC,
            this.ToolStripMenuItemUser});
            this.contextMenuStripDeviceDriver.Name = "contextMenuStripDeviceDriver";
            this.contextMenuStripDeviceDriver.Size = new System.Drawing.Size(171, 70);
            // 
            // ToolStripMenuItemVirtual
            // 
            this.ToolStripMenuItemVirtual.Name = "ToolStripMenuItemVirtual";
            this.ToolStripMenuItemVirtual.Size = new System.Drawing.Size(170, 22);
            this.ToolStripMenuItemVirtual.Text = "虚拟驱动";
            this.ToolStripMenuItemVirtual.Click += new System.EventHandler(this.ToolStripMenuItemVirtual_Click);
            // 
            // ToolStripMenuItemOPC
            // 
            this.ToolStripMenuItemOPC.Name = "ToolStripMenuItemOPC";
            this.ToolStripMenuItemOPC.Size = new System.Drawing.Size(170, 22);
            this.ToolStripMenuItemOPC.Text = "ModbusRtu驱动";
            this.ToolStripMenuItemOPC.Click += new System.EventHandler(this.ToolStripMenuItemOPC_Click);
            // 
            // ToolStripMenuItemUser
            // 
            this.ToolStripMenuItemUser.Name = "ToolStripMenuItemUser";
            this.ToolStripMenuItemUser.Size = new System.Drawing.Size(170, 22);
            this.ToolStripMenuItemUser.Text = "ModbusTcp驱动";
            this.ToolStripMenuItemUser.Click += new System.EventHandler(this.ToolStripMenuItemUser_Click);
            // 
            // contextMenuStripDeviceManage
            // 
            this.contextMenuStripDeviceManage.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripMenuItemNew,
            this.ToolStripMenuItemDelete});
            this.contextMenuStripDeviceManage.Name = "contextMenuStripDeviceManage";
            this.contextMenuStripDeviceManage.Size = new System.Drawing.Size(101, 48);
            // 
            // ToolStripMenuItemNew
            // 
            this.ToolStripMenuItemNew.Name = "ToolStripMenuItemNew";
            this.ToolStripMenuItemNew.Size = new System.Drawing.Size(100, 22);
            this.ToolStripMenuItemNew.Text = "新建";
            this.ToolStripMenuItemNew.Click += new System.EventHandler(this.ToolStripMenuItemNew_Click);
            // 
            // ToolStripMenuItemDelete
            // 
            this.ToolStripMenuItemDelete.Name = "ToolStripMenuItemDelete";
            this.ToolStripMenuItemDelete.Size = new System.Drawing.Size(100, 22);
            this.ToolStripMenuItemDelete.Text = "删除";
            this.ToolStripMenuItemDelete.Click += new System.EventHandler(this.ToolStripMenuItemDelete_Click);
            // 
            // contextMenuStripdevicelook
            // 
            this.contextMenuStripdevicelook.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripMenuItemDevlook,
            this.ToolStripMenuItemDevDel});
            this.contextMenuStripdevicelook.Name = "contextMenuStripdevicelook";
            this.contextMenuStripdevicelook.Size = new System.Drawing.Size(101, 48);
            // 
            // ToolStripMenuItemDevlook
            // 
            this.ToolStripMenuItemDevlook.Name = "ToolStripMenuItemDevlook";
            this.ToolStripMenuItemDevlook.Size = new System.Drawing.Size(100, 22);
            this.ToolStripMenuItemDevlook.Text = "查看";
            this.ToolStripMenuItemDevlook.Click += new System.EventHandler(this.ToolStripMenuItemDevlook_Click);
            // 
            // ToolStripMenuItemDevDel
            // 
            this.ToolStripMenuItemDevDel.Name = "ToolStripMenuItemDevDel";
            this.ToolStripMenuItemDevDel.Size = new System.Drawing.Size(100, 22);
            this.ToolStripMenuItemDevDel.Text = "删除";
            this.ToolStripMenuItemDevDel.Click += new System.EventHandler(this.ToolStripMenuItemDevDel_Click);
            // 
            // contextMenuStripDeviceRight
            // 
            this.contextMenuStripDeviceRight.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripMenuItemAdd,
            this.ToolStripMenuItemRemove});
            this.contextMenuStripDeviceRight.Name = "contextMenuStripDeviceRight";
            this.contextMenuStripDeviceRight.Size = new System.Drawing.Size(101, 48);
            // 
            // ToolStripMenuItemAdd
            // 
            this.ToolStripMenuItemAdd.Name = "ToolStripMenuItemAdd";
            this.ToolStripMenuItemAdd.Size = new System.Drawing.Size(100, 22);
            this.ToolStripMenuItemAdd.Text = "添加";
            this.ToolStripMenuItemAdd.Click += new System.EventHandler(this.ToolStripMenuItemAdd_Click);
            // 
            // ToolStripMenuItemRemove
            // 
            this.ToolStripMenuItemRemove.Name = "ToolStripMenuItemRemove";
            this.ToolStripMenuItemRemove.Size = new System.Drawing.Size(100, 22);
            this.ToolStripMenuItemRemove.Text = "删除";
            this.ToolStripMenuItemRemove.Click += new System.EventHandler(this.ToolStripMenuItemRemove_Click);
            // 
            // mainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(682, 466);
            this.Controls.Add(this.dockPanel1);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.toolStrip);
            this.Controls.Add(this.menuStrip);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.IsMdiContainer = true;
            this.MainMenuStrip = this.menuStrip;
            this.Name = "mainForm";
            this.Text = "APMC工业控制组态软件";
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.contextMenuStrip1.ResumeLayout(false);
            this.contextMenuStripnew.ResumeLayout(false);
            this.contextMenuEditForm.ResumeLayout(false);
            this.contextMenuStripDeviceDriver.ResumeLayout(false);
            this.contextMenuStripDeviceManage.ResumeLayout(false);
            this.contextMenuStripdevicelook.ResumeLayout(false);
            this.contextMenuStripDeviceRight.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.MenuStrip menuStrip;
        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.ToolStripMenuItem 文件FToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 视图VToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 工具TToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem WToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 帮助HToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 新建NewToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 打开OpenToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 保存SaveToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 退出ExitToolStripMenuItem;
        private WeifenLuo.WinFormsUI.Docking.DockPanel dockPanel1;
        private System.Windows.Forms.ToolStripButton toolStripButtonNew;
        private System.Windows.Forms.ToolStripButton toolStripButtonOpen;
        private System.Windows.Forms.ToolStripButton toolStripButtonSave;
        private System.Windows.Forms.ToolStripMenuItem 工程PToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem 输出视图OToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripnew;
        private System.Windows.Forms.ToolStripMenuItem newToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip contextMenuEditForm;
        private System.Windows.Forms.ToolStripMenuItem 查看ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 删除ToolStripMenuItem;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripDeviceDriver;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemVirtual;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemOPC;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemUser;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripDeviceManage;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemNew;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemDelete;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripdevicelook;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemDevlook;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemDevDel;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripDeviceRight;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemAdd;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemRemove;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem moveToFrontToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem moveToBackToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem copyToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem pasteToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_Action;
        private System.Windows.Forms.ToolStripMenuItem EToolStripMenuItem_event;
        private System.Windows.Forms.ToolStripMenuItem DToolStripMenuItem_toolBox;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemAbout;
    }
}
