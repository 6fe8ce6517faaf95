using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml.Serialization;

namespace VisualGraph
{
	/// <summary>
	/// A screen: its size, background, and the shapes painted from index 0 up (the end of DrawObjectList is on top).
	/// A screen file is this class written by XmlSerializer.
	/// </summary>
	public class DrawDoc : BaseDrawObject
	{
		// Shapes copied by Copy(), shared by all screens, so a copy can be pasted on another screen.
		static List<BaseDrawObject> clipboard = new List<BaseDrawObject>();

		private string name="";
		private bool ismainform;
		private LineStyle linestyle=new LineStyle();
		private FillStyle fillstyle=new FillStyle();
		private List<BaseDrawObject> drawobjectlist=new List<BaseDrawObject>();
		private List<BaseDrawObject> selecteddrawobjectlist=new List<BaseDrawObject>();

		public string Name
		{
			set{name=value;}
			get{return name;}
		}
		public bool IsMainform
		{
			set{ismainform=value;}
			get{return ismainform;}
		}
		public LineStyle LineStyle
		{
			set{linestyle=value;}
			get{return linestyle;}
		}
		public FillStyle FillStyle
		{
			set{fillstyle=value;}
			get{return fillstyle;}
		}

		[Browsable(false)]
		public List<BaseDrawObject> DrawObjectList
		{
			get{return drawobjectlist;}
		}

		[XmlIgnore, Browsable(false)]
		public List<BaseDrawObject> SelectedDrawObjectList
		{
			get{return selecteddrawobjectlist;}
		}

		public void Copy()
		{
			clipboard = new List<BaseDrawObject>();
			foreach (BaseDrawObject o in SelectedDrawObjectList)
			{
				clipboard.Add(o.Clone());
			}
		}

		/// <summary>Adds a copy of what was copied, 10 pixels further than the last paste, and selects it.</summary>
		public void Paste()
		{
			SelectedDrawObjectList.Clear();
			foreach (BaseDrawObject o in clipboard)
			{
				o.X += 10;
				o.Y += 10;
				BaseDrawObject copy = o.Clone();
				DrawObjectList.Add(copy);
				SelectedDrawObjectList.Add(copy);
			}
		}

		public void Delete()
		{
			DrawObjectList.RemoveAll(SelectedDrawObjectList.Contains);
			SelectedDrawObjectList.Clear();
		}

		/// <summary>Moves the selection to the start of the list, painted first (underneath).</summary>
		public void MoveSelectionToFront()
		{
			List<BaseDrawObject> sel = DrawObjectList.FindAll(SelectedDrawObjectList.Contains);
			DrawObjectList.RemoveAll(SelectedDrawObjectList.Contains);
			DrawObjectList.InsertRange(0, sel);
		}

		/// <summary>Moves the selection to the end of the list, painted last (on top).</summary>
		public void MoveSelectionToBack()
		{
			List<BaseDrawObject> sel = DrawObjectList.FindAll(SelectedDrawObjectList.Contains);
			DrawObjectList.RemoveAll(SelectedDrawObjectList.Contains);
			DrawObjectList.AddRange(sel);
		}
	}

	/// <summary>A fill; DrawDoc.FillStyle is the screen background.</summary>
	public class FillStyle
	{
		public enum FillPatternStyle { Solid }

		public static FillStyle Default { get { return new FillStyle(); } }

		private int alpha=255;
		private Color color=Color.FromArgb(255, 255, 255);
		private FillPatternStyle fillpattern;
		private Image imagepattern;

		public int Alpha
		{
			set{alpha=value;}
			get{return alpha;}
		}
		[XmlIgnore]
		public Color Color
		{
			set{color=value;}
			get{return color;}
		}
		[Browsable(false)]
		public string ColorXmlWrapper { get { return BaseDrawObject.ToXml(Color); } set { Color = BaseDrawObject.FromXml(value); } }
		public FillPatternStyle FillPattern
		{
			set{fillpattern=value;}
			get{return fillpattern;}
		}
		[XmlIgnore]
		public Image ImagePattern
		{
			set{imagepattern=value;}
			get{return imagepattern;}
		}
	}

	public class LineStyle
	{
		public static LineStyle Default { get { return new LineStyle(); } }

		private int alpha=255;
		private Color color2=Color.FromArgb(0, 0, 0);
		private DashStyle dashstyle=DashStyle.Solid;
		private int width=1;

		public int Alpha
		{
			set{alpha=value;}
			get{return alpha;}
		}
		[XmlIgnore]
		public Color Color2
		{
			set{color2=value;}
			get{return color2;}
		}
		[Browsable(false)]
		public string ColorXmlWrapper { get { return BaseDrawObject.ToXml(Color2); } set { Color2 = BaseDrawObject.FromXml(value); } }
		public DashStyle DashStyle
		{
			set{dashstyle=value;}
			get{return dashstyle;}
		}
		public int Width
		{
			set{width=value;}
			get{return width;}
		}
	}
}
