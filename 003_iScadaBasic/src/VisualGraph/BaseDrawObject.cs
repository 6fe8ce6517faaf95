using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Xml.Serialization;

namespace VisualGraph
{
	/// <summary>
	/// Base of every shape and of DrawDoc. GraphType tells the callers which class to cast to.
	/// The binding names (*Name) hold a variable name or an expression and are "" when unbound.
	/// </summary>
	[XmlInclude(typeof(DrawLine)), XmlInclude(typeof(DrawPolygon)), XmlInclude(typeof(DrawCircle)), XmlInclude(typeof(DrawRectangle)),
	 XmlInclude(typeof(DrawText)), XmlInclude(typeof(DrawButton)), XmlInclude(typeof(DrawPic)), XmlInclude(typeof(DrawCurve))]
	public abstract class BaseDrawObject
	{
		// Colours shown in place of the configured ones after a Set*Color call; Empty shows the configured colour.
		protected Color shownEdge = Color.Empty;
		protected Color shownFill = Color.Empty;

		public int GraphType { get; set; }
		public string Id { get; set; } = "";
		public int X { get; set; }
		public int Y { get; set; }
		public int Width { get; set; }
		public int Height { get; set; }
		public int LineWidth { get; set; } = 1;
		public bool Visible { get; set; } = true;
		public int Alpha { get; set; } = 255;
		public DashStyle DashStyle { get; set; } = DashStyle.Solid;
		public bool Selectable { get; set; } = true;
		public Point StartPoint { get; set; }
		/// <summary>Run mode (set by the runtime): the object is not selected by the editing pointer.</summary>
		[XmlIgnore]
		public bool Run { get; set; }
		/// <summary>A locked object is not moved by the pointer; it is still hit-tested.</summary>
		public bool Lock { get; set; }
		public bool bHaveAction { get; set; }
		public string Format { get; set; } = "{0:F2}Unit";
		public string eventContent1 { get; set; } = "";
		public string eventContent2 { get; set; } = "";

		public string edgeColorName { get; set; } = "";
		public string edgeWidthName { get; set; } = "";
		public string visibleName { get; set; } = "";
		public string FillColorName { get; set; } = "";
		public string xName { get; set; } = "";
		public string yName { get; set; } = "";
		public string widthName { get; set; } = "";
		public string heightName { get; set; } = "";
		public string textName { get; set; } = "";

		[XmlIgnore]
		public Color LineColor { get; set; } = Color.FromArgb(0, 0, 0);
		[XmlIgnore]
		public Color FillColor { get; set; } = Color.FromArgb(211, 211, 211);
		[XmlIgnore]
		public Color newEdgeColor { get; set; } = Color.FromArgb(0, 255, 0);
		[XmlIgnore]
		public Color newFillColor { get; set; } = Color.FromArgb(255, 0, 0);

		[Browsable(false)]
		public string LineColorXmlWrapper { get { return ToXml(LineColor); } set { LineColor = FromXml(value); } }
		[Browsable(false)]
		public string FillColorXmlWrapper { get { return ToXml(FillColor); } set { FillColor = FromXml(value); } }
		[Browsable(false)]
		public string NewEdgeColorXmlWrapper { get { return ToXml(newEdgeColor); } set { newEdgeColor = FromXml(value); } }
		[Browsable(false)]
		public string NewFillColorXmlWrapper { get { return ToXml(newFillColor); } set { newFillColor = FromXml(value); } }

		internal static string ToXml(Color c) { return c.ToArgb().ToString(CultureInfo.InvariantCulture); }
		internal static Color FromXml(string s) { return Color.FromArgb(int.Parse(s, CultureInfo.InvariantCulture)); }

		/// <summary>The configured edge colour (what a restore passes back).</summary>
		protected virtual Color ConfiguredEdge { get { return LineColor; } }
		protected Color EdgeShown { get { return shownEdge.IsEmpty ? ConfiguredEdge : shownEdge; } }
		protected Color FillShown { get { return shownFill.IsEmpty ? FillColor : shownFill; } }

		protected Pen EdgePen()
		{
			Pen pen = new Pen(EdgeShown, LineWidth);
			pen.DashStyle = DashStyle;
			return pen;
		}

		/// <summary>The rectangle X, Y, Width, Height with a positive size.</summary>
		public virtual Rectangle GetBounds()
		{
			return Rectangle.FromLTRB(Math.Min(X, X + Width), Math.Min(Y, Y + Height), Math.Max(X, X + Width), Math.Max(Y, Y + Height));
		}

		public virtual bool HitTest(Point p)
		{
			Rectangle r = GetBounds();
			r.Inflate(2, 2);
			return r.Contains(p);
		}

		public virtual void Draw(Graphics g) { }

		public virtual BaseDrawObject Clone() { return (BaseDrawObject)MemberwiseClone(); }
	}

	/// <summary>
	/// A shape drawn in its rectangle X, Y, Width, Height, with an edge and a fill whose shown colours can be switched.
	/// </summary>
	public abstract class BaseDrawQuardShape : BaseDrawObject
	{
		public void SetEdgeColor(Color color) { shownEdge = color; }
		public void SetFillColor(Color color) { shownFill = color; }
	}
}
