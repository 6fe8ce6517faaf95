using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace VisualGraph
{
	/// <summary>
	/// The canvas: paints its Document and, for the editor, holds the drawing tool. With the pointer
	/// (DrawingType 0) a left press selects the object under it (or clears the selection) and a drag
	/// moves the selection; with another DrawingType a drag adds a shape of that GraphType (a polygon
	/// takes one point per click and ends with a double-click or a right click).
	/// </summary>
	public class VisualGraph : UserControl
	{
		DrawDoc document = new DrawDoc();
		int drawingType;
		BaseDrawObject drawing;   // shape being drawn by a tool
		Point lastPoint;
		bool moving;

		public VisualGraph()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint
				| ControlStyles.ResizeRedraw | ControlStyles.Selectable | ControlStyles.StandardClick, true);
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DrawDoc Document
		{
			get { return document; }
			set { document = value ?? new DrawDoc(); drawing = null; Invalidate(); }
		}

		/// <summary>GraphType of the shape the next drag adds; 0 is the pointer.</summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int DrawingType
		{
			get { return drawingType; }
			set { EndPolygon(); drawingType = value; }
		}

		/// <summary>The topmost visible object under a client point, or null.</summary>
		public BaseDrawObject GetObjectAtPoint(Point point)
		{
			for (int i = document.DrawObjectList.Count - 1; i >= 0; i--)
			{
				BaseDrawObject o = document.DrawObjectList[i];
				if (o.Visible && o.HitTest(point))
				{
					return o;
				}
			}
			return null;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			using (Brush back = new SolidBrush(document.FillStyle.Color))
			{
				g.FillRectangle(back, 0, 0, document.Width, document.Height);
			}
			foreach (BaseDrawObject o in document.DrawObjectList)
			{
				if (o.Visible)
				{
					o.Draw(g);
				}
			}
			using (Pen mark = new Pen(Color.Blue))
			{
				mark.DashStyle = DashStyle.Dash;
				foreach (BaseDrawObject o in document.SelectedDrawObjectList)
				{
					Rectangle r = o.GetBounds();
					r.Inflate(3, 3);
					g.DrawRectangle(mark, r);
				}
			}
			base.OnPaint(e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			Focus();
			Point p = e.Location;
			if (e.Button == MouseButtons.Right || (e.Button == MouseButtons.Left && e.Clicks > 1))
			{
				EndPolygon();
			}
			else if (e.Button == MouseButtons.Left && drawingType == 0)
			{
				BaseDrawObject hit = GetObjectAtPoint(p);
				if (hit == null || hit.Run)
				{
					document.SelectedDrawObjectList.Clear();
				}
				else if (!document.SelectedDrawObjectList.Contains(hit))
				{
					document.SelectedDrawObjectList.Clear();
					document.SelectedDrawObjectList.Add(hit);
				}
				moving = hit != null && !hit.Run;
			}
			else if (e.Button == MouseButtons.Left && drawing is DrawPolygon)
			{
				((DrawPolygon)drawing).Points.Add(new Point(p.X - drawing.X, p.Y - drawing.Y));
			}
			else if (e.Button == MouseButtons.Left)
			{
				drawing = CreateShape(drawingType);
				if (drawing != null)
				{
					drawing.X = p.X;
					drawing.Y = p.Y;
					if (drawing is DrawPolygon)
					{
						// the first point and the point that follows the mouse
						((DrawPolygon)drawing).Points.Add(Point.Empty);
						((DrawPolygon)drawing).Points.Add(Point.Empty);
					}
					document.DrawObjectList.Add(drawing);
					document.SelectedDrawObjectList.Clear();
					document.SelectedDrawObjectList.Add(drawing);
				}
			}
			lastPoint = p;
			Invalidate();
			base.OnMouseDown(e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			Point p = e.Location;
			if (drawing is DrawPolygon)
			{
				DrawPolygon poly = (DrawPolygon)drawing;
				poly.Points[poly.Points.Count - 1] = new Point(p.X - poly.X, p.Y - poly.Y);
				Invalidate();
			}
			else if (drawing != null && e.Button == MouseButtons.Left)
			{
				drawing.Width = p.X - drawing.X;
				drawing.Height = p.Y - drawing.Y;
				Invalidate();
			}
			else if (moving && e.Button == MouseButtons.Left)
			{
				foreach (BaseDrawObject o in document.SelectedDrawObjectList)
				{
					if (!o.Lock)
					{
						o.X += p.X - lastPoint.X;
						o.Y += p.Y - lastPoint.Y;
					}
				}
				Invalidate();
			}
			lastPoint = p;
			base.OnMouseMove(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			moving = false;
			if (drawing != null && !(drawing is DrawPolygon))
			{
				if (drawing.Width == 0 && drawing.Height == 0)
				{
					// a click without a drag adds nothing
					document.DrawObjectList.Remove(drawing);
					document.SelectedDrawObjectList.Remove(drawing);
				}
				else if (!(drawing is DrawLine))
				{
					Rectangle r = drawing.GetBounds();
					drawing.X = r.X;
					drawing.Y = r.Y;
					drawing.Width = r.Width;
					drawing.Height = r.Height;
				}
				drawing = null;
				Invalidate();
			}
			base.OnMouseUp(e);
		}

		/// <summary>Ends a polygon being drawn: drops the point following the mouse, and the polygon if under 3 points remain.</summary>
		void EndPolygon()
		{
			DrawPolygon poly = drawing as DrawPolygon;
			drawing = null;
			if (poly == null)
			{
				return;
			}
			poly.Points.RemoveAt(poly.Points.Count - 1);
			if (poly.Points.Count < 3)
			{
				document.DrawObjectList.Remove(poly);
				document.SelectedDrawObjectList.Remove(poly);
			}
			Invalidate();
		}

		static BaseDrawObject CreateShape(int graphType)
		{
			switch (graphType)
			{
				case 1: return new DrawLine();
				case 2: return new DrawPolygon();
				case 3: return new DrawCircle();
				case 4: return new DrawRectangle();
				case 5: return new DrawText();
				case 6: return new DrawButton();
				case 7: return new DrawPic();
				case 9: return new DrawCurve();
			}
			return null;
		}
	}
}
