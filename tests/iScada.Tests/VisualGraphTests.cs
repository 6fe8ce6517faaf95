/*
 * Exercises the VisualGraph drawing layer and the editor that hosts it: XML save and reload of a
 * screen, hit testing, colour binding as seen in rendered pixels, clipboard and z-order operations
 * on the selection, and the mouse-driven drawing and pointer tools. Most tests build a DrawDoc or
 * a Canvas directly and place shapes with Add, then assert on DrawObjectList and
 * SelectedDrawObjectList. The editor test instead drives a real iScadaEdit main form through the
 * RuntimeTests helpers, picking a toolbox node and then feeding mouse events to the form's draw
 * area.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using VisualGraph;
using Xunit;

namespace iScada.Tests
{
    public class VisualGraphTests
    {
        /// <summary>
        /// Subclass that reaches the protected mouse handlers, so tests can replay clicks and drags
        /// without a window or message loop.
        /// </summary>
        class Canvas : VisualGraph.VisualGraph
        {
            /// <summary>
            /// The clicks argument lets a test send a double click (2); the button lets it send a
            /// right click.
            /// </summary>
            public void Down(int x, int y, int clicks = 1, MouseButtons b = MouseButtons.Left) { OnMouseDown(new MouseEventArgs(b, clicks, x, y, 0)); }
            /// <summary>
            /// A move reports the left button with zero clicks, so it reads as a drag step while
            /// the button is down.
            /// </summary>
            public void Move(int x, int y) { OnMouseMove(new MouseEventArgs(MouseButtons.Left, 0, x, y, 0)); }
            public void Up(int x, int y) { OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0)); }
            /// <summary>
            /// One move straight to the end point, then release there; no intermediate positions
            /// are sent.
            /// </summary>
            public void Drag(int x0, int y0, int x1, int y1) { Down(x0, y0); Move(x1, y1); Up(x1, y1); }
            public List<BaseDrawObject> List { get { return Document.DrawObjectList; } }
        }

        /// <summary>
        /// Appends the shape to the end of the document list, where hit testing treats it as above
        /// earlier shapes.
        /// </summary>
        static T Add<T>(DrawDoc doc, int x, int y, int w, int h) where T : BaseDrawObject, new()
        {
            T o = new T { X = x, Y = y, Width = w, Height = h };
            doc.DrawObjectList.Add(o);
            return o;
        }

        [Fact]
        public void EveryShapeTypeRoundTripsThroughTheScreenXml()
        {
            DrawDoc doc = new DrawDoc();
            DrawLine line = Add<DrawLine>(doc, 1, 2, 30, 40);
            Add<DrawPolygon>(doc, 5, 5, 0, 0);
            Add<DrawCircle>(doc, 0, 0, 10, 10);
            Add<DrawRectangle>(doc, 0, 0, 10, 10);
            Add<DrawText>(doc, 0, 0, 10, 10);
            Add<DrawButton>(doc, 0, 0, 10, 10);
            Add<DrawPic>(doc, 0, 0, 10, 10);
            Add<DrawCurve>(doc, 0, 0, 10, 10);
            // Selection and Run are set only so the reload can show that neither survives
            // serialization.
            doc.SelectedDrawObjectList.Add(line);
            line.Run = true;

            XmlSerializer xs = new XmlSerializer(typeof(DrawDoc));
            MemoryStream ms = new MemoryStream();
            xs.Serialize(ms, doc);
            // Rewinds the stream, or Deserialize would start reading at the end of what was just
            // written.
            ms.Position = 0;
            DrawDoc back = (DrawDoc)xs.Deserialize(ms);

            // The numbers the runtime (iScadaRun mainForm, var_OnVirDataChanged) and the editor switch on
            // to pick the class they cast to: 1 DrawLine, 2 DrawPolygon, 3 and 4 BaseDrawQuardShape,
            // 5 DrawText, 6 DrawButton, 7 DrawPic, 9 DrawCurve.
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7, 9 }, back.DrawObjectList.ConvertAll(o => o.GraphType));
            // Reload keeps both list order and the concrete subclass of each entry.
            Assert.Equal(new[] { typeof(DrawLine), typeof(DrawPolygon), typeof(DrawCircle), typeof(DrawRectangle), typeof(DrawText), typeof(DrawButton), typeof(DrawPic), typeof(DrawCurve) },
                back.DrawObjectList.ConvertAll(o => o.GetType()));
            // not saved
            Assert.Empty(back.SelectedDrawObjectList);
            Assert.False(back.DrawObjectList[0].Run);
        }

        [Fact]
        public void GetObjectAtPointReturnsTheTopmostVisibleObject()
        {
            Canvas c = new Canvas();
            DrawRectangle rect = Add<DrawRectangle>(c.Document, 10, 10, 50, 50);
            DrawCircle circle = Add<DrawCircle>(c.Document, 30, 30, 50, 50);
            DrawLine line = Add<DrawLine>(c.Document, 100, 0, 0, 100);
            // A shape with Run and Lock set is still expected back from GetObjectAtPoint.
            rect.Run = rect.Lock = true;

            Assert.Same(rect, c.GetObjectAtPoint(new Point(15, 15)));
            // (40,40) lies in both the rectangle and the circle; the circle, added later, wins.
            Assert.Same(circle, c.GetObjectAtPoint(new Point(40, 40)));
            // The line runs along x = 100, so (101,50) is one pixel off it, and the test expects a
            // hit anyway.
            Assert.Same(line, c.GetObjectAtPoint(new Point(101, 50)));
            // The ellipse has centre (55,55) and radius 25: dx = -23, dy = 23 gives 0.85 + 0.85 =
            // 1.69 > 1, so the point is outside. It is also outside the rectangle, whose bottom
            // edge is at y = 60.
            Assert.Null(c.GetObjectAtPoint(new Point(32, 78)));   // in the circle's corner, outside the ellipse
            Assert.Null(c.GetObjectAtPoint(new Point(200, 200)));
            circle.Visible = false;
            // Hiding the circle exposes the rectangle beneath it at the same point.
            Assert.Same(rect, c.GetObjectAtPoint(new Point(40, 40)));
        }

        /// <summary>
        /// Renders a single shape onto a blank 100x100 bitmap and reads back one pixel. The
        /// Graphics is disposed before the read, so drawing is complete.
        /// </summary>
        static Color Pixel(BaseDrawObject o, int x, int y)
        {
            using (Bitmap bmp = new Bitmap(100, 100))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    o.Draw(g);
                }
                return bmp.GetPixel(x, y);
            }
        }

        [Fact]
        public void ColourBindingShowsTheNewColourAndRestoresTheConfiguredOne()
        {
            DrawRectangle rect = new DrawRectangle { X = 10, Y = 10, Width = 40, Height = 40 };
            // Applies the bound colours: red for the fill and green for the edge, as the pixels
            // below show.
            rect.SetFillColor(rect.newFillColor);
            rect.SetEdgeColor(rect.newEdgeColor);
            Assert.Equal(Color.FromArgb(255, 0, 0).ToArgb(), Pixel(rect, 30, 30).ToArgb());
            // (10,30) lies on the left edge of the rectangle, so it shows the edge colour rather
            // than the fill.
            Assert.Equal(Color.FromArgb(0, 255, 0).ToArgb(), Pixel(rect, 10, 30).ToArgb());
            // The configured FillColor property keeps light grey while the bound colour is
            // displayed.
            Assert.Equal(Color.FromArgb(211, 211, 211).ToArgb(), rect.FillColor.ToArgb());
            rect.SetFillColor(rect.FillColor);
            Assert.Equal(Color.FromArgb(211, 211, 211).ToArgb(), Pixel(rect, 30, 30).ToArgb());

            // Height is left at its default, so the line runs horizontally through y = 50 and
            // covers pixel (50,50).
            DrawLine line = new DrawLine { X = 0, Y = 50, Width = 100, LineWidth = 3 };
            line.SetLineColor(line.newEdgeColor);
            Assert.Equal(Color.FromArgb(0, 255, 0).ToArgb(), Pixel(line, 50, 50).ToArgb());
            line.SetLineColor(line.SingleLineColor);
            Assert.Equal(Color.Black.ToArgb(), Pixel(line, 50, 50).ToArgb());
        }

        [Fact]
        public void CopyPasteDeleteAndOrderMovesActOnTheSelection()
        {
            DrawDoc doc = new DrawDoc();
            DrawRectangle a = Add<DrawRectangle>(doc, 10, 10, 5, 5);
            DrawCircle b = Add<DrawCircle>(doc, 0, 0, 5, 5);
            DrawLine c = Add<DrawLine>(doc, 0, 0, 5, 5);
            doc.SelectedDrawObjectList.Add(a);

            doc.MoveSelectionToBack();
            // The test expects MoveSelectionToBack to put the selected shape at the end of the
            // list and MoveSelectionToFront to put it at index 0.
            Assert.Equal(new BaseDrawObject[] { b, c, a }, doc.DrawObjectList);
            doc.MoveSelectionToFront();
            Assert.Equal(new BaseDrawObject[] { a, b, c }, doc.DrawObjectList);

            doc.Copy();
            doc.Paste();
            doc.Paste();
            Assert.Equal(5, doc.DrawObjectList.Count);
            BaseDrawObject second = doc.DrawObjectList[4];
            Assert.IsType<DrawRectangle>(second);
            // Two pastes of a at (10,10): the second copy is expected at (30,30), 20 further along
            // each axis.
            Assert.Equal(new[] { 30, 30 }, new[] { second.X, second.Y });
            Assert.Equal(new[] { second }, doc.SelectedDrawObjectList);
            // Pasting places copies without moving the original.
            Assert.Equal(10, a.X);

            doc.Delete();
            Assert.Equal(4, doc.DrawObjectList.Count);
            // Delete removes only the current selection, which the last paste set to the second
            // copy, and then empties the selection.
            Assert.DoesNotContain(second, doc.DrawObjectList);
            Assert.Empty(doc.SelectedDrawObjectList);
        }

        [Theory]
        [InlineData("line", typeof(DrawLine), 1)]
        [InlineData("retangle", typeof(DrawRectangle), 4)]
        public void EachEditorToolAddsItsShapeFromADrag(string tool, System.Type type, int graphType)
        {
            var frm = new iScadaEdit.mainForm();
            frm.Show();
            frm.newFormEdit("Form1");
            var f = RuntimeTests.Field<iScadaEdit.FormEdit>(frm, "frmedit");
            TreeView tools = RuntimeTests.Field<iScadaEdit.ToolboxWindow>(frm, "m_toolWindow").ToolTreeWindow;
            System.Action<string> pick = name =>
            {
                Rectangle node = tools.Nodes.Find(name, true)[0].Bounds;
                // Clicks 2 px inside the tool node's bounds to pick that tool.
                RuntimeTests.Call(frm, "ToolTreeWindow_MouseDown", tools, new MouseEventArgs(MouseButtons.Left, 1, node.X + 2, node.Y + 2, 0));
            };
            System.Action<string, int, int> mouse = (ev, x, y) =>
                RuntimeTests.Call(f.drawArea, ev, new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));

            pick(tool);
            Assert.True(f.IsDrawing());
            mouse("OnMouseDown", 60, 40); mouse("OnMouseMove", 10, 10); mouse("OnMouseUp", 10, 10);
            BaseDrawObject o = Assert.Single(f.drawArea.Document.DrawObjectList);
            Assert.IsType(type, o);
            Assert.Equal(graphType, o.GraphType);
            // Dragging from (60,40) back to (10,10) normalises the rectangle to X = 10, Y = 10, W
            // = 50, H = 30.
            Assert.Equal(new Rectangle(10, 10, 50, 30), o.GetBounds());
            Assert.Same(o, f.drawArea.Document.SelectedDrawObjectList[0]);
            mouse("OnMouseDown", 5, 5); mouse("OnMouseUp", 5, 5);   // a click without a drag adds nothing
            Assert.Single(f.drawArea.Document.DrawObjectList);
            pick("pointer");
            Assert.False(f.IsDrawing());
            frm.CloseProject();
            frm.Dispose();
        }

        [Fact]
        public void PolygonToolTakesOnePointPerClickUntilADoubleClick()
        {
            // DrawingType 2 matches the polygon graph-type number.
            Canvas c = new Canvas { DrawingType = 2 };
            c.Down(10, 10); c.Up(10, 10);
            c.Move(50, 10); c.Down(50, 10); c.Up(50, 10);
            c.Move(30, 40); c.Down(30, 40); c.Up(30, 40); c.Down(30, 40, 2);
            DrawPolygon poly = Assert.IsType<DrawPolygon>(Assert.Single(c.List));
            // Points are stored relative to the first click at (10,10): (50,10) becomes (40,0) and
            // (30,40) becomes (20,30). The double click closes the shape without adding a fourth
            // point.
            Assert.Equal(new[] { new Point(0, 0), new Point(40, 0), new Point(20, 30) }, poly.Points);

            c.Down(100, 100); c.Move(120, 100); c.Down(120, 100);
            // Only two points have been placed (100,100 and 120,100), so the right click discards
            // the shape.
            c.Down(120, 100, 1, MouseButtons.Right);   // under 3 points: dropped
            Assert.Single(c.List);
        }

        [Fact]
        public void PointerSelectsMovesAndClearsTheSelection()
        {
            Canvas c = new Canvas();
            DrawRectangle rect = Add<DrawRectangle>(c.Document, 10, 10, 40, 40);
            DrawCircle locked = Add<DrawCircle>(c.Document, 100, 100, 20, 20);
            locked.Lock = true;

            c.Drag(20, 20, 30, 25);
            Assert.Equal(new[] { rect }, c.Document.SelectedDrawObjectList);
            // The drag moves by (10,5), so the rectangle goes from (10,10) to (20,15).
            Assert.Equal(new Point(20, 15), new Point(rect.X, rect.Y));

            c.Drag(110, 110, 130, 130);
            Assert.Equal(new[] { locked }, c.Document.SelectedDrawObjectList);
            // The locked circle can be selected, but the drag does not move it.
            Assert.Equal(100, locked.X);

            // A click on empty canvas clears the selection.
            c.Down(80, 5); c.Up(80, 5);
            Assert.Empty(c.Document.SelectedDrawObjectList);

            rect.Run = true;   // run mode: not selectable
            c.Down(30, 30); c.Up(30, 30);
            Assert.Empty(c.Document.SelectedDrawObjectList);
        }
    }
}
