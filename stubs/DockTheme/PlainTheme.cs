// Stand-in for a DockPanelSuite 3.1.1 theme package (such as ThemeVS2005, not served here): a
// ThemeBase with every factory the DockPanel needs, and the content activation on click that
// DockPanelSuite leaves off on Mono.
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace DockTheme
{
    public class PlainTheme : ThemeBase, IMessageFilter
    {
        static readonly PropertyInfo IsActivated = typeof(DockContentHandler).GetProperty("IsActivated");

        public PlainTheme()
        {
            Factory f = new Factory();
            Extender.AutoHideStripFactory = f;
            Extender.AutoHideWindowFactory = f;
            Extender.DockIndicatorFactory = f;
            Extender.DockOutlineFactory = f;
            Extender.DockPaneCaptionFactory = f;
            Extender.DockPaneFactory = f;
            Extender.DockPaneSplitterControlFactory = f;
            Extender.DockPaneStripFactory = f;
            Extender.DockWindowFactory = f;
            Extender.FloatWindowFactory = f;
            Extender.PaneIndicatorFactory = f;
            Extender.PanelIndicatorFactory = f;
            Extender.WindowSplitterControlFactory = f;
            Application.AddMessageFilter(this);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Application.RemoveMessageFilter(this);
            base.Dispose(disposing);
        }

        /// <summary>A mouse press into a content of a panel with this theme (or its caption) makes
        /// it the active content before the press reaches the control; tab clicks are handled by
        /// the tab strip.</summary>
        public bool PreFilterMessage(ref Message m)
        {
            if (m.Msg != 0x201 && m.Msg != 0x204 && m.Msg != 0x207)
                return false;
            for (Control c = Control.FromChildHandle(m.HWnd); c != null && !(c is DockPaneStripBase); c = c.Parent)
            {
                DockPaneCaptionBase caption = c as DockPaneCaptionBase;
                IDockContent content = caption != null ? caption.DockPane.ActiveContent : c as IDockContent;
                if (content != null && content.DockHandler.DockPanel != null && content.DockHandler.DockPanel.Theme == this)
                {
                    Activate(content);
                    break;
                }
            }
            return false;
        }

        /// <summary>As DockPanelSuite does on Windows: IsActivated true for this content only, and
        /// its Activated (the previous one's Deactivate) raised.</summary>
        internal static void Activate(IDockContent content)
        {
            if (content == null || content.DockHandler.DockPanel == null || content.DockHandler.IsActivated)
                return;
            DockPanel panel = content.DockHandler.DockPanel;
            foreach (IDockContent other in panel.Contents)
            {
                if (other.DockHandler.IsActivated)
                {
                    IsActivated.SetValue(other.DockHandler, false, null);
                    other.OnDeactivate(EventArgs.Empty);
                }
            }
            IsActivated.SetValue(content.DockHandler, true, null);
            content.OnActivated(EventArgs.Empty);
            foreach (DockPane pane in panel.Panes)
                pane.Invalidate(true);
        }

        /// <summary>Mono draws the MdiClient of an MDI container form over the DockPanel; documents
        /// shown as docking windows do not use it.</summary>
        static void HideMdiClient(object sender, EventArgs e)
        {
            DockPanel panel = (DockPanel)sender;
            if (panel.Parent != null && panel.DocumentStyle != DocumentStyle.DockingMdi)
                foreach (Control c in panel.Parent.Controls)
                    if (c is MdiClient)
                        c.Visible = false;
        }

        const TextFormatFlags Flags = TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine
            | TextFormatFlags.NoPrefix | TextFormatFlags.EndEllipsis;

        /// <summary>Tabs: along the top for documents; for tool windows only when a pane holds several.</summary>
        class Strip : DockPaneStripBase
        {
            public Strip(DockPane pane) : base(pane)
            {
                SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer
                    | ControlStyles.ResizeRedraw, true);
            }

            protected override int MeasureHeight()
            {
                return Appearance == DockPane.AppearanceStyle.ToolWindow && Tabs.Count <= 1 ? 0 : Font.Height + 8;
            }

            /// <summary>
            /// The body is empty, so tabs never scroll and a tab past the strip's right edge stays
            /// out of view. DockPanelSuite's VS2005 strip instead shifts its document tabs until
            /// this content's tab shows.
            /// </summary>
            protected override void EnsureTabVisible(IDockContent content)
            {
            }

            public override System.Drawing.Drawing2D.GraphicsPath GetOutline(int index)
            {
                System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
                path.AddRectangle(RectangleToScreen(GetTabBounds(Tabs[index])));
                return path;
            }

            protected override Rectangle GetTabBounds(Tab tab)
            {
                int x = 2;
                foreach (Tab t in Tabs)
                {
                    int w = TextRenderer.MeasureText(t.Content.DockHandler.TabText ?? "", Font).Width + 12;
                    if (t == tab)
                        return new Rectangle(x, 2, w, Height - 2);
                    x += w;
                }
                return Rectangle.Empty;
            }

            protected override int HitTest(Point point)
            {
                for (int i = 0; i < Tabs.Count; i++)
                    if (GetTabBounds(Tabs[i]).Contains(point))
                        return i;
                return -1;
            }

            /// <summary>
            /// Each tab is drawn as a flat box with its text and nothing else. DockPanelSuite's
            /// VS2005 document strip also draws a close button and a window-list button beside the
            /// tabs.
            /// </summary>
            protected override void OnPaint(PaintEventArgs e)
            {
                e.Graphics.Clear(SystemColors.Control);
                foreach (Tab t in Tabs)
                {
                    Rectangle r = GetTabBounds(t);
                    e.Graphics.FillRectangle(t.Content == DockPane.ActiveContent ? SystemBrushes.Window : SystemBrushes.ControlLight, r);
                    e.Graphics.DrawRectangle(SystemPens.ControlDark, r.X, r.Y, r.Width - 1, r.Height - 1);
                    TextRenderer.DrawText(e.Graphics, t.Content.DockHandler.TabText, Font, r, SystemColors.ControlText, Flags | TextFormatFlags.HorizontalCenter);
                }
            }

            protected override void OnMouseDown(MouseEventArgs e)
            {
                base.OnMouseDown(e);
                if (HitTest(e.Location) >= 0)
                    Activate(DockPane.ActiveContent);
            }

            protected override void OnRefreshChanges()
            {
                Invalidate();
            }
        }

        /// <summary>A tool window's caption: its text and an "x" that closes (hides) the active content.</summary>
        class Caption : DockPaneCaptionBase
        {
            public Caption(DockPane pane) : base(pane)
            {
                SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer
                    | ControlStyles.ResizeRedraw, true);
            }

            /// <summary>
            /// This close box is the caption's only button. DockPanelSuite's VS2005 caption also
            /// has an auto-hide pin and an options button.
            /// </summary>
            Rectangle CloseBox { get { return new Rectangle(Width - Height, 0, Height, Height); } }

            protected override int MeasureHeight()
            {
                return Font.Height + 6;
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                bool active = DockPane.ActiveContent != null && DockPane.ActiveContent.DockHandler.IsActivated;
                e.Graphics.Clear(active ? SystemColors.ActiveCaption : SystemColors.InactiveCaption);
                Color fore = active ? SystemColors.ActiveCaptionText : SystemColors.InactiveCaptionText;
                TextRenderer.DrawText(e.Graphics, DockPane.CaptionText, Font, new Rectangle(4, 0, Width - Height - 4, Height), fore, Flags);
                TextRenderer.DrawText(e.Graphics, "x", Font, CloseBox, fore, Flags | TextFormatFlags.HorizontalCenter);
            }

            protected override void OnMouseDown(MouseEventArgs e)
            {
                // No base: it would start a drag of the pane, which needs the indicators this theme leaves out.
            }

            protected override void OnMouseUp(MouseEventArgs e)
            {
                if (e.Button == MouseButtons.Left && CloseBox.Contains(e.Location))
                    DockPane.CloseActiveContent();
            }

            protected override void OnRefreshChanges()
            {
                Invalidate();
            }

            protected override void WndProc(ref Message m)
            {
                if (m.Msg != 0x203) // a double click would float the pane
                    base.WndProc(ref m);
            }
        }

        /// <summary>Auto-hide is not offered: no tabs, no height, and no size.</summary>
        class AutoHideStrip : AutoHideStripBase
        {
            public AutoHideStrip(DockPanel panel) : base(panel)
            {
            }

            protected override Rectangle GetTabBounds(Tab tab)
            {
                return Rectangle.Empty;
            }

            protected override IDockContent HitTest(Point point)
            {
                return null;
            }

            protected override int MeasureHeight()
            {
                return 0;
            }

            protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
            {
                base.SetBoundsCore(0, 0, 0, 0, specified); // Mono ignores Region: at full size it would cover the panel
            }
        }

        class Window : DockWindow
        {
            public Window(DockPanel panel, DockState state) : base(panel, state)
            {
            }
        }

        class Splitter : SplitterBase
        {
            protected override int SplitterSize { get { return 4; } }
        }

        class Pane : DockPane
        {
            public Pane(IDockContent content, DockState state, bool show) : base(content, state, show) { }
            public Pane(IDockContent content, FloatWindow window, bool show) : base(content, window, show) { }
            public Pane(IDockContent content, DockPane previous, DockAlignment alignment, double proportion, bool show)
                : base(content, previous, alignment, proportion, show) { }
            public Pane(IDockContent content, Rectangle bounds, bool show) : base(content, bounds, show) { }

            /// <summary>When the content the pane shows closes, the one shown in its place is activated,
            /// as DockPanelSuite does on Windows.</summary>
            public override IDockContent ActiveContent
            {
                get { return base.ActiveContent; }
                set
                {
                    IDockContent closed = base.ActiveContent;
                    base.ActiveContent = value;
                    if (closed != null && !Contents.Contains(closed))
                        PlainTheme.Activate(value);
                }
            }
        }

        class Float : FloatWindow
        {
            public Float(DockPanel panel, DockPane pane) : base(panel, pane) { }
            public Float(DockPanel panel, DockPane pane, Rectangle bounds) : base(panel, pane, bounds) { }
        }

        /// <summary>The factories; drag indicators and outlines are left out (no drag-to-dock on Mono).</summary>
        class Factory : DockPanelExtender.IAutoHideStripFactory, DockPanelExtender.IAutoHideWindowFactory,
            DockPanelExtender.IDockIndicatorFactory, DockPanelExtender.IDockOutlineFactory,
            DockPanelExtender.IDockPaneCaptionFactory, DockPanelExtender.IDockPaneFactory,
            DockPanelExtender.IDockPaneSplitterControlFactory, DockPanelExtender.IDockPaneStripFactory,
            DockPanelExtender.IDockWindowFactory, DockPanelExtender.IFloatWindowFactory,
            DockPanelExtender.IPaneIndicatorFactory, DockPanelExtender.IPanelIndicatorFactory,
            DockPanelExtender.IWindowSplitterControlFactory
        {
            public AutoHideStripBase CreateAutoHideStrip(DockPanel panel) { return new AutoHideStrip(panel); }
            public DockPanel.AutoHideWindowControl CreateAutoHideWindow(DockPanel panel) { return new DockPanel.AutoHideWindowControl(panel); }
            public DockPanel.DockDragHandler.DockIndicator CreateDockIndicator(DockPanel.DockDragHandler dockDragHandler) { return null; }
            public DockOutlineBase CreateDockOutline() { return null; }
            public DockPaneCaptionBase CreateDockPaneCaption(DockPane pane) { return new Caption(pane); }
            public DockPane CreateDockPane(IDockContent content, DockState visibleState, bool show) { return new Pane(content, visibleState, show); }
            public DockPane CreateDockPane(IDockContent content, FloatWindow floatWindow, bool show) { return new Pane(content, floatWindow, show); }
            public DockPane CreateDockPane(IDockContent content, DockPane previousPane, DockAlignment alignment, double proportion, bool show)
            {
                return new Pane(content, previousPane, alignment, proportion, show);
            }
            public DockPane CreateDockPane(IDockContent content, Rectangle floatWindowBounds, bool show) { return new Pane(content, floatWindowBounds, show); }
            public DockPane.SplitterControlBase CreateSplitterControl(DockPane pane) { return new DockPane.SplitterControlBase(pane); }
            public SplitterBase CreateSplitterControl(ISplitterHost host) { return new Splitter(); }
            public DockPaneStripBase CreateDockPaneStrip(DockPane pane) { return new Strip(pane); }
            public DockWindow CreateDockWindow(DockPanel dockPanel, DockState dockState)
            {
                dockPanel.HandleCreated -= HideMdiClient;
                dockPanel.HandleCreated += HideMdiClient;
                return new Window(dockPanel, dockState);
            }
            public FloatWindow CreateFloatWindow(DockPanel dockPanel, DockPane pane) { return new Float(dockPanel, pane); }
            public FloatWindow CreateFloatWindow(DockPanel dockPanel, DockPane pane, Rectangle bounds) { return new Float(dockPanel, pane, bounds); }
            public DockPanel.IPaneIndicator CreatePaneIndicator(ThemeBase theme) { return null; }
            public DockPanel.IPanelIndicator CreatePanelIndicator(DockStyle style, ThemeBase theme) { return null; }
        }
    }
}
