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

		private int graphtype;
		private string id="";
		private int x;
		private int y;
		private int width;
		private int height;
		private int linewidth=1;
		private bool visible=true;
		private int alpha=255;
		private DashStyle dashstyle=DashStyle.Solid;
		private bool selectable=true;
		private Point startpoint;
		private bool run;
		private bool locked;
		private bool bhaveaction;
		private string format="{0:F2}Unit";
		private string eventcontent1="";
		private string eventcontent2="";

		private string edgecolorname="";
		private string edgewidthname="";
		private string visiblename="";
		private string fillcolorname="";
		private string xname="";
		private string yname="";
		private string widthname="";
		private string heightname="";
		private string textname="";

		private Color linecolor=Color.FromArgb(0, 0, 0);
		private Color fillcolor=Color.FromArgb(211, 211, 211);
		private Color newedgecolor=Color.FromArgb(0, 255, 0);
		private Color newfillcolor=Color.FromArgb(255, 0, 0);

		public int GraphType
		{
			set{graphtype=value;}
			get{return graphtype;}
		}
		public string Id
		{
			set{id=value;}
			get{return id;}
		}
		public int X
		{
			set{x=value;}
			get{return x;}
		}
		public int Y
		{
			set{y=value;}
			get{return y;}
		}
		public int Width
		{
			set{width=value;}
			get{return width;}
		}
		public int Height
		{
			set{height=value;}
			get{return height;}
		}
		public int LineWidth
		{
			set{linewidth=value;}
			get{return linewidth;}
		}
		public bool Visible
		{
			set{visible=value;}
			get{return visible;}
		}
		public int Alpha
		{
			set{alpha=value;}
			get{return alpha;}
		}
		public DashStyle DashStyle
		{
			set{dashstyle=value;}
			get{return dashstyle;}
		}
		public bool Selectable
		{
			set{selectable=value;}
			get{return selectable;}
		}
		public Point StartPoint
		{
			set{startpoint=value;}
			get{return startpoint;}
		}
		/// <summary>Run mode (set by the runtime): the object is not selected by the editing pointer.</summary>
		[XmlIgnore]
		public bool Run
		{
			set{run=value;}
			get{return run;}
		}
		/// <summary>A locked object is not moved by the pointer; it is still hit-tested.</summary>
		public bool Lock
		{
			set{locked=value;}
			get{return locked;}
		}
		public bool bHaveAction
		{
			set{bhaveaction=value;}
			get{return bhaveaction;}
		}
		public string Format
		{
			set{format=value;}
			get{return format;}
		}
		public string eventContent1
		{
			set{eventcontent1=value;}
			get{return eventcontent1;}
		}
		public string eventContent2
		{
			set{eventcontent2=value;}
			get{return eventcontent2;}
		}

		public string edgeColorName
		{
			set{edgecolorname=value;}
			get{return edgecolorname;}
		}
		public string edgeWidthName
		{
			set{edgewidthname=value;}
			get{return edgewidthname;}
		}
		public string visibleName
		{
			set{visiblename=value;}
			get{return visiblename;}
		}
		public string FillColorName
		{
			set{fillcolorname=value;}
			get{return fillcolorname;}
		}
		public string xName
		{
			set{xname=value;}
			get{return xname;}
		}
		public string yName
		{
			set{yname=value;}
			get{return yname;}
		}
		public string widthName
		{
			set{widthname=value;}
			get{return widthname;}
		}
		public string heightName
		{
			set{heightname=value;}
			get{return heightname;}
		}
		public string textName
		{
			set{textname=value;}
			get{return textname;}
		}

		[XmlIgnore]
		public Color LineColor
		{
			set{linecolor=value;}
			get{return linecolor;}
		}
		[XmlIgnore]
		public Color FillColor
		{
			set{fillcolor=value;}
			get{return fillcolor;}
		}
		[XmlIgnore]
		public Color newEdgeColor
		{
			set{newedgecolor=value;}
			get{return newedgecolor;}
		}
		[XmlIgnore]
		public Color newFillColor
		{
			set{newfillcolor=value;}
			get{return newfillcolor;}
		}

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

		/// <summary>Fills r (the ellipse in r when ellipse is true) with the shown fill colour and frames it with the edge pen.</summary>
		protected void FillAndFrame(Graphics g, Rectangle r, bool ellipse)
		{
			using (Brush brush = new SolidBrush(FillShown))
			using (Pen pen = EdgePen())
			{
				if (ellipse)
				{
					g.FillEllipse(brush, r);
					g.DrawEllipse(pen, r);
				}
				else
				{
					g.FillRectangle(brush, r);
					g.DrawRectangle(pen, r);
				}
			}
		}
	}
}
