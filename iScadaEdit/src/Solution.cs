using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using WeifenLuo.WinFormsUI.Docking;

namespace iScadaEdit
{
    /// <summary>
    /// Project pane. The tree is saved as the project file: one element per node, named by the
    /// node text, under a root element the runtime skips.
    /// </summary>
    public class Solution : ToolWindow
    {
        public TreeView solutionwindow = new TreeView();

        public Solution()
        {
            // mainForm gives nodes image indexes 2 to 8; the images are blank placeholders.
            ImageList images = new ImageList();
            for (int i = 0; i < 9; i++)
            {
                images.Images.Add(new Bitmap(16, 16));
            }
            solutionwindow.ImageList = images;
            InitPane("工程视图", DockState.DockRight, solutionwindow);
            initTreeSolution();
        }

        public void closeTreeSolution()
        {
            solutionwindow.Nodes.Clear();
        }

        public void initTreeSolution()
        {
            solutionwindow.Nodes.Add("画面编辑");
            solutionwindow.Nodes.Add("设备驱动");
            solutionwindow.Nodes.Add("事件设置");
        }

        /// <summary>
        /// Writes no XML declaration, so the runtime finds the root as ChildNodes[0].
        /// </summary>
        public void saveTreeSolution(string file)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("iScada");
            doc.AppendChild(root);
            SaveNodes(solutionwindow.Nodes, root);
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.OmitXmlDeclaration = true;
            settings.Indent = true;
            settings.Encoding = new UTF8Encoding(false);
            using (XmlWriter writer = XmlWriter.Create(file, settings))
            {
                doc.Save(writer);
            }
        }

        void SaveNodes(TreeNodeCollection nodes, XmlNode parent)
        {
            foreach (TreeNode node in nodes)
            {
                XmlNode element = parent.AppendChild(parent.OwnerDocument.CreateElement(node.Text));
                SaveNodes(node.Nodes, element);
            }
        }

        /// <summary>
        /// Rebuilds the tree and, as the runtime does, opens every screen and every device it
        /// names through frm.
        /// </summary>
        public void openTreeSolution(string file, mainForm frm)
        {
            solutionwindow.Nodes.Clear();
            XmlDocument doc = new XmlDocument();
            doc.Load(file);
            OpenNodes(doc.ChildNodes[0], solutionwindow.Nodes, "", frm);
            solutionwindow.ExpandAll();
        }

        void OpenNodes(XmlNode parent, TreeNodeCollection nodes, string parentText, mainForm frm)
        {
            foreach (XmlNode childNode in parent.ChildNodes)
            {
                TreeNode node = nodes.Add(childNode.Name);
                switch (parentText)
                {
                    case "画面编辑":
                        node.ImageIndex = 2;
                        node.SelectedImageIndex = 3;
                        frm.openForm(childNode.Name);
                        break;
                    case "设备驱动":
                        node.ImageIndex = node.SelectedImageIndex = 4;
                        break;
                    case "虚拟驱动":
                    case "ModbusRtu驱动":
                    case "ModbusTcp驱动":
                        node.ImageIndex = node.SelectedImageIndex = 5;
                        frm.OpenDevForm(childNode.Name);
                        break;
                    case "事件设置":
                        node.ImageIndex = node.SelectedImageIndex = 8;
                        frm.OpenDevForm(childNode.Name);
                        break;
                }
                OpenNodes(childNode, node.Nodes, childNode.Name, frm);
            }
        }
    }
}
