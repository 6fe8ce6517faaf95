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
        class Canvas : VisualGraph.VisualGraph
        {
            public void Down(int x, int y, int clicks = 1, MouseButtons b = MouseButtons.Left) { OnMouseDown(new MouseEventArgs(b, clicks, x, y, 0)); }
            public void Move(int x, int y) { OnMouseMove(new MouseEventArgs(MouseButtons.Left, 0, x, y, 0)); }
            public void Up(int x, int y) { OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0)); }
            public void Drag(int x0, int y0, int x1, int y1) { Down(x0, y0); Move(x1, y1); Up(x1, y1); }
            public List<BaseDrawObject> List { get { return Document.DrawObjectList; } }
        }

        static T Add<T>(DrawDoc doc, int x, int y, int w, int h) where T : BaseDrawObject, new()
        {
            T o = new T { X = x, Y = y, Width = w, Height = h };
            doc.DrawObjectList.Add(o);
            return o;
        }

        [Fact]
        public void EveryShapeTypeRoundTripsThroughTheScreenXml()
        {
            DrawDoc doc = new DrawDoc { Name = "画面1", Width = 620, Height = 460, IsMainform = true };
            DrawLine line = Add<DrawLine>(doc, 1, 2, 30, 40);
            line.edgeColorName = "A"; line.newEdgeColor = Color.Blue; line.SingleLineColor = Color.Yellow;
            line.bHaveAction = true; line.eventContent1 = "#设置变量值#A#1#";
            DrawPolygon poly = Add<DrawPolygon>(doc, 5, 5, 0, 0);
            poly.Points.AddRange(new[] { new Point(0, 0), new Point(20, 0), new Point(10, 20) });
            poly.FillColor = Color.Green;
            Add<DrawCircle>(doc, 0, 0, 10, 10).xName = "X1";
            Add<DrawRectangle>(doc, 0, 0, 10, 10).FillColorName = "F";
            Add<DrawText>(doc, 0, 0, 10, 10).Text = "温度";
            Add<DrawButton>(doc, 0, 0, 10, 10).textName = "B";
            Add<DrawPic>(doc, 0, 0, 10, 10).Picture = new Bitmap(2, 3);
            Add<DrawCurve>(doc, 0, 0, 10, 10).textName = "C";
            doc.SelectedDrawObjectList.Add(line);
            line.Run = true;

            XmlSerializer xs = new XmlSerializer(typeof(DrawDoc));
            MemoryStream ms = new MemoryStream();
            xs.Serialize(ms, doc);
            ms.Position = 0;
            DrawDoc back = (DrawDoc)xs.Deserialize(ms);

            Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7, 9 }, back.DrawObjectList.ConvertAll(o => o.GraphType));
            Assert.Equal(new[] { typeof(DrawLine), typeof(DrawPolygon), typeof(DrawCircle), typeof(DrawRectangle), typeof(DrawText), typeof(DrawButton), typeof(DrawPic), typeof(DrawCurve) },
                back.DrawObjectList.ConvertAll(o => o.GetType()));
            Assert.True(back.IsMainform);
            Assert.Empty(back.SelectedDrawObjectList);
            DrawLine l2 = (DrawLine)back.DrawObjectList[0];
            Assert.Equal(new object[] { 1, 2, 30, 40, "A", Color.Blue.ToArgb(), Color.Yellow.ToArgb(), true, "#设置变量值#A#1#", false, "" },
                new object[] { l2.X, l2.Y, l2.Width, l2.Height, l2.edgeColorName, l2.newEdgeColor.ToArgb(), l2.SingleLineColor.ToArgb(), l2.bHaveAction, l2.eventContent1, l2.Run, l2.visibleName });
            DrawPolygon p2 = (DrawPolygon)back.DrawObjectList[1];
            Assert.Equal(poly.Points, p2.Points);
            Assert.Equal(Color.Green.ToArgb(), p2.FillColor.ToArgb());
            Assert.Equal("X1", back.DrawObjectList[2].xName);
            Assert.Equal("F", back.DrawObjectList[3].FillColorName);
            Assert.Equal("温度", ((DrawText)back.DrawObjectList[4]).Text);
            Assert.Equal("B", back.DrawObjectList[5].textName);
            Assert.Equal(new Size(2, 3), ((DrawPic)back.DrawObjectList[6]).Picture.Size);
            Assert.Equal("C", back.DrawObjectList[7].textName);
        }

        [Fact]
        public void GetObjectAtPointReturnsTheTopmostVisibleObject()
        {
            Canvas c = new Canvas();
            DrawRectangle rect = Add<DrawRectangle>(c.Document, 10, 10, 50, 50);
            DrawCircle circle = Add<DrawCircle>(c.Document, 30, 30, 50, 50);
            DrawLine line = Add<DrawLine>(c.Document, 100, 0, 0, 100);
            rect.Run = rect.Lock = true;

            Assert.Same(rect, c.GetObjectAtPoint(new Point(15, 15)));
            Assert.Same(circle, c.GetObjectAtPoint(new Point(40, 40)));
            Assert.Same(line, c.GetObjectAtPoint(new Point(101, 50)));
            Assert.Null(c.GetObjectAtPoint(new Point(32, 78)));   // in the circle's corner, outside the ellipse
            Assert.Null(c.GetObjectAtPoint(new Point(200, 200)));
            circle.Visible = false;
            Assert.Same(rect, c.GetObjectAtPoint(new Point(40, 40)));
        }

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
            rect.SetFillColor(rect.newFillColor);
            rect.SetEdgeColor(rect.newEdgeColor);
            Assert.Equal(Color.FromArgb(255, 0, 0).ToArgb(), Pixel(rect, 30, 30).ToArgb());
            Assert.Equal(Color.FromArgb(0, 255, 0).ToArgb(), Pixel(rect, 10, 30).ToArgb());
            Assert.Equal(Color.FromArgb(211, 211, 211).ToArgb(), rect.FillColor.ToArgb());
            rect.SetFillColor(rect.FillColor);
            Assert.Equal(Color.FromArgb(211, 211, 211).ToArgb(), Pixel(rect, 30, 30).ToArgb());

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
            Assert.Equal(new BaseDrawObject[] { b, c, a }, doc.DrawObjectList);
            doc.MoveSelectionToFront();
            Assert.Equal(new BaseDrawObject[] { a, b, c }, doc.DrawObjectList);

            doc.Copy();
            doc.Paste();
            doc.Paste();
            Assert.Equal(5, doc.DrawObjectList.Count);
            BaseDrawObject second = doc.DrawObjectList[4];
            Assert.IsType<DrawRectangle>(second);
            Assert.Equal(new[] { 30, 30 }, new[] { second.X, second.Y });
            Assert.Equal(new[] { second }, doc.SelectedDrawObjectList);
            Assert.Equal(10, a.X);

            doc.Delete();
            Assert.Equal(4, doc.DrawObjectList.Count);
            Assert.DoesNotContain(second, doc.DrawObjectList);
            Assert.Empty(doc.SelectedDrawObjectList);
        }

        [Theory]
        [InlineData("CommandLine", typeof(DrawLine))]
        [InlineData("CommandCircle", typeof(DrawCircle))]
        [InlineData("CommandRetangle", typeof(DrawRectangle))]
        [InlineData("CommandText", typeof(DrawText))]
        [InlineData("CommandButton", typeof(DrawButton))]
        [InlineData("CommandPic", typeof(DrawPic))]
        [InlineData("CommandCurve", typeof(DrawCurve))]
        public void EachEditorToolAddsItsShapeFromADrag(string command, System.Type type)
        {
            using (var f = new iScadaEdit.FormEdit())
            {
                f.NewFormEdit("Form1", 400, 300);
                RuntimeTests.Call(f, command);
                Assert.True(f.IsDrawing());
                System.Action<string, int, int> mouse = (ev, x, y) =>
                    RuntimeTests.Call(f.drawArea, ev, new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
                mouse("OnMouseDown", 60, 40); mouse("OnMouseMove", 10, 10); mouse("OnMouseUp", 10, 10);
                BaseDrawObject o = Assert.Single(f.drawArea.Document.DrawObjectList);
                Assert.IsType(type, o);
                Assert.Equal(((BaseDrawObject)System.Activator.CreateInstance(type)).GraphType, o.GraphType);
                Assert.Equal(new Rectangle(10, 10, 50, 30), o.GetBounds());
                Assert.Same(o, f.drawArea.Document.SelectedDrawObjectList[0]);
                mouse("OnMouseDown", 5, 5); mouse("OnMouseUp", 5, 5);   // a click without a drag adds nothing
                Assert.Single(f.drawArea.Document.DrawObjectList);
                f.CommandPointer();
                Assert.False(f.IsDrawing());
            }
        }

        [Fact]
        public void PolygonToolTakesOnePointPerClickUntilADoubleClick()
        {
            Canvas c = new Canvas { DrawingType = 2 };
            c.Down(10, 10); c.Up(10, 10);
            c.Move(50, 10); c.Down(50, 10); c.Up(50, 10);
            c.Move(30, 40); c.Down(30, 40); c.Up(30, 40); c.Down(30, 40, 2);
            DrawPolygon poly = Assert.IsType<DrawPolygon>(Assert.Single(c.List));
            Assert.Equal(new[] { new Point(0, 0), new Point(40, 0), new Point(20, 30) }, poly.Points);

            c.Down(100, 100); c.Move(120, 100); c.Down(120, 100);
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
            Assert.Equal(new Point(20, 15), new Point(rect.X, rect.Y));

            c.Drag(110, 110, 130, 130);
            Assert.Equal(new[] { locked }, c.Document.SelectedDrawObjectList);
            Assert.Equal(100, locked.X);

            c.Down(80, 5); c.Up(80, 5);
            Assert.Empty(c.Document.SelectedDrawObjectList);

            rect.Run = true;   // run mode: not selectable
            c.Down(30, 30); c.Up(30, 30);
            Assert.Empty(c.Document.SelectedDrawObjectList);
        }
    }
}
