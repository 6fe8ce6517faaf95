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

		public string Name { get; set; } = "";
		public bool IsMainform { get; set; }
		public LineStyle LineStyle { get; set; } = new LineStyle();
		public FillStyle FillStyle { get; set; } = new FillStyle();

		[Browsable(false)]
		public List<BaseDrawObject> DrawObjectList { get; } = new List<BaseDrawObject>();

		[XmlIgnore, Browsable(false)]
		public List<BaseDrawObject> SelectedDrawObjectList { get; } = new List<BaseDrawObject>();

		public void Copy()
		{
			clipboard = SelectedDrawObjectList.ConvertAll(o => o.Clone());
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

		public int Alpha { get; set; } = 255;
		[XmlIgnore]
		public Color Color { get; set; } = Color.FromArgb(255, 255, 255);
		[Browsable(false)]
		public string ColorXmlWrapper { get { return BaseDrawObject.ToXml(Color); } set { Color = BaseDrawObject.FromXml(value); } }
		public FillPatternStyle FillPattern { get; set; }
		[XmlIgnore]
		public Image ImagePattern { get; set; }
	}

	public class LineStyle
	{
		public static LineStyle Default { get { return new LineStyle(); } }

		public int Alpha { get; set; } = 255;
		[XmlIgnore]
		public Color Color2 { get; set; } = Color.FromArgb(0, 0, 0);
		[Browsable(false)]
		public string ColorXmlWrapper { get { return BaseDrawObject.ToXml(Color2); } set { Color2 = BaseDrawObject.FromXml(value); } }
		public DashStyle DashStyle { get; set; } = DashStyle.Solid;
		public int Width { get; set; } = 1;
	}
}
