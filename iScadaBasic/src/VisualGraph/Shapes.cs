/*
 * Concrete screen shapes. Each constructor sets the GraphType number, and each shape draws itself
 * with GDI+ and answers hit tests for the pointer. Shapes that share the base fill-and-frame
 * drawing, as well as the line and the polygon, paint with the shown colours that the Set*Color
 * methods switch. Clone overrides give a copy its own point list, or an empty sample list, instead
 * of sharing the original's.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace VisualGraph
{
	/// <summary>GraphType 1: a line from (X, Y) to (X + Width, Y + Height).</summary>
	public class DrawLine : BaseDrawObject
	{
		public DrawLine() { GraphType = 1; }

		/// <summary>The configured line colour (stored as LineColor).</summary>
		[XmlIgnore]
		public Color SingleLineColor { get { return LineColor; } set { LineColor = value; } }

		/// <summary>
		/// Changes only the shown colour; LineColor, which is saved, keeps the configured value.
		/// </summary>
		public void SetLineColor(Color color) { shownEdge = color; }

		/// <summary>
		/// Projects p onto the segment, clamps it to the ends and compares the squared distance
		/// with the squared tolerance. Example: a line from (0,0) to (10,0) with LineWidth 1 gives
		/// tolerance 3.5. Here p=(5,3) has t=0.5 and distance 3, a hit; p=(15,0) clamps to t=1 and
		/// lies 5 away, a miss. A zero-length line measures from (X, Y).
		/// </summary>
		public override bool HitTest(Point p)
		{
			float dx = Width, dy = Height, len = dx * dx + dy * dy;
			float t = len == 0 ? 0 : Math.Max(0, Math.Min(1, ((p.X - X) * dx + (p.Y - Y) * dy) / len));
			float ex = X + t * dx - p.X, ey = Y + t * dy - p.Y;
			float tol = LineWidth / 2f + 3;
			return ex * ex + ey * ey <= tol * tol;
		}

		public override void Draw(Graphics g)
		{
			using (Pen pen = EdgePen())
			{
				g.DrawLine(pen, X, Y, X + Width, Y + Height);
			}
		}
	}

	/// <summary>GraphType 2: a closed polygon; Points are relative to (X, Y).</summary>
	public class DrawPolygon : BaseDrawObject
	{
		private List<Point> points=new List<Point>();

		public DrawPolygon() { GraphType = 2; }

		public List<Point> Points
		{
			set{points=value;}
			get{return points;}
		}

		/// <summary>The configured edge colour (stored as LineColor).</summary>
		[XmlIgnore]
		public Color PloyLineColor { get { return LineColor; } set { LineColor = value; } }

		public void SetLineColor(Color color) { shownEdge = color; }
		public void SetFillColor(Color color) { shownFill = color; }

		/// <summary>
		/// ToArray copies the Point values, so offsetting the array leaves the stored relative
		/// Points unchanged.
		/// </summary>
		Point[] Absolute()
		{
			Point[] pts = Points.ToArray();
			for (int i = 0; i < pts.Length; i++)
			{
				pts[i].Offset(X, Y);
			}
			return pts;
		}

		/// <summary>
		/// Built from the points rather than from Width and Height.
		/// </summary>
		public override Rectangle GetBounds()
		{
			Point[] pts = Absolute();
			if (pts.Length == 0)
			{
				return new Rectangle(X, Y, 0, 0);
			}
			int l = pts[0].X, t = pts[0].Y, r = l, b = t;
			foreach (Point p in pts)
			{
				l = Math.Min(l, p.X); t = Math.Min(t, p.Y); r = Math.Max(r, p.X); b = Math.Max(b, p.Y);
			}
			return Rectangle.FromLTRB(l, t, r, b);
		}

		/// <summary>
		/// A hit lies inside the filled polygon or within a band LineWidth + 6 wide along its
		/// outline. Fewer than two points never hit.
		/// </summary>
		public override bool HitTest(Point p)
		{
			if (Points.Count < 2)
			{
				return false;
			}
			using (GraphicsPath path = new GraphicsPath())
			using (Pen pen = new Pen(Color.Black, LineWidth + 6))
			{
				path.AddPolygon(Absolute());
				return path.IsVisible(p) || path.IsOutlineVisible(p, pen);
			}
		}

		public override void Draw(Graphics g)
		{
			if (Points.Count < 2)
			{
				return;
			}
			Point[] pts = Absolute();
			using (Brush brush = new SolidBrush(FillShown))
			using (Pen pen = EdgePen())
			{
				g.FillPolygon(brush, pts);
				g.DrawPolygon(pen, pts);
			}
		}

		/// <summary>
		/// MemberwiseClone would share the point list, so the copy gets its own list and can be
		/// edited alone.
		/// </summary>
		public override BaseDrawObject Clone()
		{
			DrawPolygon copy = (DrawPolygon)base.Clone();
			copy.Points = new List<Point>(Points);
			return copy;
		}
	}

	/// <summary>GraphType 3: an ellipse (circle) in its rectangle.</summary>
	public class DrawCircle : BaseDrawQuardShape
	{
		public DrawCircle() { GraphType = 3; }

		/// <summary>
		/// Tests the ellipse equation on the bounds grown by 2 on each side, which also keeps both
		/// radii at least 2. Example: bounds 0,0,20,10 grow to -2,-2,24,14, giving radii 12 and 7.
		/// The centre (10,5) gives 0, a hit; the corner (0,0) gives about 0.69 + 0.51 = 1.2, a miss
		/// although it lies in the rectangle.
		/// </summary>
		public override bool HitTest(Point p)
		{
			Rectangle r = GetBounds();
			r.Inflate(2, 2);
			float rx = r.Width / 2f, ry = r.Height / 2f;
			float dx = (p.X - r.X - rx) / rx, dy = (p.Y - r.Y - ry) / ry;
			return dx * dx + dy * dy <= 1;
		}

		public override void Draw(Graphics g)
		{
			FillAndFrame(g, GetBounds(), true);
		}
	}

	/// <summary>GraphType 4: a rectangle.</summary>
	public class DrawRectangle : BaseDrawQuardShape
	{
		public DrawRectangle() { GraphType = 4; }

		public override void Draw(Graphics g)
		{
			FillAndFrame(g, GetBounds(), false);
		}
	}

	/// <summary>GraphType 5: a text in a filled, framed rectangle.</summary>
	public class DrawText : BaseDrawQuardShape
	{
		private string text="文本";

		public DrawText() { GraphType = 5; }

		public string Text
		{
			set{text=value;}
			get{return text;}
		}

		public override void Draw(Graphics g)
		{
			Rectangle r = GetBounds();
			FillAndFrame(g, r, false);
			using (StringFormat sf = new StringFormat())
			{
				sf.Alignment = StringAlignment.Center;
				sf.LineAlignment = StringAlignment.Center;
				g.DrawString(Text, SystemFonts.DefaultFont, Brushes.Black, r, sf);
			}
		}
	}

	/// <summary>GraphType 6: a button face with its text.</summary>
	public class DrawButton : BaseDrawQuardShape
	{
		private string text="按钮";

		public DrawButton() { GraphType = 6; }

		public string Text
		{
			set{text=value;}
			get{return text;}
		}

		/// <summary>
		/// The face is drawn by ControlPaint in system colours, so the fill colour is not used.
		/// When a side is under 2 pixels, nothing is drawn.
		/// </summary>
		public override void Draw(Graphics g)
		{
			Rectangle r = GetBounds();
			if (r.Width < 2 || r.Height < 2)
			{
				return;
			}
			ControlPaint.DrawButton(g, r, ButtonState.Normal);
			using (Pen pen = EdgePen())
			using (StringFormat sf = new StringFormat())
			{
				sf.Alignment = StringAlignment.Center;
				sf.LineAlignment = StringAlignment.Center;
				g.DrawRectangle(pen, r);
				g.DrawString(Text, SystemFonts.DefaultFont, SystemBrushes.ControlText, r, sf);
			}
		}
	}

	/// <summary>GraphType 7: a picture stretched over its rectangle, or an empty frame.</summary>
	public class DrawPic : BaseDrawQuardShape
	{
		private Image picture;

		public DrawPic() { GraphType = 7; }

		[XmlIgnore]
		public Image Picture
		{
			set{picture=value;}
			get{return picture;}
		}

		/// <summary>The picture as base64 PNG, null when there is none.</summary>
		[Browsable(false)]
		public string PictureXmlWrapper
		{
			get
			{
				if (Picture == null)
				{
					return null;
				}
				using (MemoryStream ms = new MemoryStream())
				{
					Picture.Save(ms, ImageFormat.Png);
					return Convert.ToBase64String(ms.ToArray());
				}
			}
			set
			{
				// A null or empty string clears the picture. The MemoryStream is not disposed
				// here, so it lives as long as the image.
				Picture = string.IsNullOrEmpty(value) ? null : Image.FromStream(new MemoryStream(Convert.FromBase64String(value)));
			}
		}

		public override void Draw(Graphics g)
		{
			Rectangle r = GetBounds();
			if (Picture != null)
			{
				g.DrawImage(Picture, r);
			}
			using (Pen pen = EdgePen())
			{
				g.DrawRectangle(pen, r);
			}
		}
	}

	/// <summary>GraphType 9: a curve of the recent samples (one per pixel of width), scaled to their range.</summary>
	public class DrawCurve : BaseDrawQuardShape
	{
		List<float> samples = new List<float>();

		public DrawCurve() { GraphType = 9; }

		/// <summary>
		/// Keeps at most Width samples, dropping the oldest; Math.Max keeps room for two when Width
		/// is below 2. The lock is the one Draw takes, so adding a sample waits while a redraw
		/// reads the list.
		/// </summary>
		public void AddPoint(float value)
		{
			lock (samples)
			{
				samples.Add(value);
				while (samples.Count > Math.Max(Width, 2))
				{
					samples.RemoveAt(0);
				}
			}
		}

		public override void Draw(Graphics g)
		{
			Rectangle r = GetBounds();
			FillAndFrame(g, r, false);
			lock (samples)
			{
				if (samples.Count < 2)
				{
					return;
				}
				float min = float.MaxValue, max = float.MinValue;
				foreach (float v in samples)
				{
					min = Math.Min(min, v); max = Math.Max(max, v);
				}
				PointF[] pts = new PointF[samples.Count];
				for (int i = 0; i < pts.Length; i++)
				{
					// Scales each sample between the samples' own min at the bottom and max at the
					// top, spread evenly across the width. Example: samples 2, 4, 6 in a 100 by 50
					// rectangle at 0,0 land at (0,50), (50,25) and (100,0). Equal samples sit at
					// mid-height.
					float f = max > min ? (samples[i] - min) / (max - min) : 0.5f;
					pts[i] = new PointF(r.Left + (float)i * r.Width / (pts.Length - 1), r.Bottom - f * r.Height);
				}
				using (Pen pen = EdgePen())
				{
					g.DrawLines(pen, pts);
				}
			}
		}

		public override BaseDrawObject Clone()
		{
			DrawCurve copy = (DrawCurve)base.Clone();
			// A copy starts with no samples rather than sharing the original's list.
			copy.samples = new List<float>();
			return copy;
		}
	}
}
