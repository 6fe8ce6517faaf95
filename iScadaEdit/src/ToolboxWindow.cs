/*
 * A tool window that shows a tree view, expands it when built, and hands that same tree view out
 * through a read-only property.
 */
using System.Windows.Forms;
using System.Security.Permissions;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;
using SourceGrid;
using System.Drawing.Design;
using System.Windows.Forms.Design.Behavior;
namespace iScadaEdit
{
    public partial class ToolboxWindow : ToolWindow
    {
        public ToolboxWindow()
        {
            InitializeComponent();

             // This must follow InitializeComponent, which sets up the tree view; it expands only
             // the nodes present at this point.
             TooltreeView1.ExpandAll();
             
        }
        public TreeView ToolTreeWindow
        {
            get
            {
               return TooltreeView1;

            }
        }
    }
}
