using System;
using System.Threading;
using System.Xml.Serialization;

namespace iScadaBasic
{
	/// <summary>
	/// One variable of a device. Varway, Addr and sType mean different things per device kind:
	/// virtual: Varway is the change mode; ModbusRtu/ModbusTcp: Varway is the station address,
	/// Addr the register address, sType the register kind ("03HoldingRegister"); event: Varway is
	/// the condition, Addr the event run when it holds, sType the event run when it stops holding.
	/// </summary>
	public class Variable
	{
		private string device="";
		private string name="";
		private string varway="";
		private string addr="";
		private string stype="";
		private string description="";
		private float minvalue;
		private float maxvalue;
		private float step;
		private uint mTime=1000;
		private TypeCode valuetype;
		private bool mbuse;
		private object value;
		private int ncounter;

		/// <summary>
		/// Drives the virtual simulation between Start and Stop.
		/// </summary>
		private Timer timer;
		/// <summary>
		/// Steps taken since the simulated value last left the start value (0 or 1 for BOOL变化).
		/// </summary>
		private int nStep;
		private static readonly Random random=new Random();

		public string Device
		{
			set{device=value;}
			get{return device;}
		}
		public string Name
		{
			set{name=value;}
			get{return name;}
		}
		public string Varway
		{
			set{varway=value;}
			get{return varway;}
		}
		public string Addr
		{
			set{addr=value;}
			get{return addr;}
		}
		public string sType
		{
			set{stype=value;}
			get{return stype;}
		}
		public string Description
		{
			set{description=value;}
			get{return description;}
		}
		/// <summary>
		/// Virtual device: start value (变量初值).
		/// </summary>
		public float Minvalue
		{
			set{minvalue=value;}
			get{return minvalue;}
		}
		/// <summary>
		/// Virtual device: end value (变量终值).
		/// </summary>
		public float Maxvalue
		{
			set{maxvalue=value;}
			get{return maxvalue;}
		}
		/// <summary>
		/// Virtual device: change per step (变化系数).
		/// </summary>
		public float Step
		{
			set{step=value;}
			get{return step;}
		}
		/// <summary>
		/// Virtual device: change period in ms (时间间隔).
		/// </summary>
		public uint MTime
		{
			set{mTime=value;}
			get{return mTime;}
		}
		public TypeCode Valuetype
		{
			set{valuetype=value;}
			get{return valuetype;}
		}
		public bool mbUse
		{
			set{mbuse=value;}
			get{return mbuse;}
		}
		/// <summary>
		/// Current value at run time; not saved.
		/// </summary>
		[XmlIgnore]
		public object Value
		{
			set{this.value=value;}
			get{return this.value;}
		}
		/// <summary>
		/// Run-time counter of the runtime (redraw ticks, event state); not saved.
		/// </summary>
		[XmlIgnore]
		public int nCounter
		{
			set{ncounter=value;}
			get{return ncounter;}
		}

		/// <summary>
		/// Virtual device: sets Value to the first value of the change mode in Varway, then changes
		/// it every period ms until Stop.
		/// </summary>
		public void Start(uint period)
		{
			Stop();
			lock (this)
			{
				nStep=0;
				SetValue();
			}
			timer=new Timer(OnTimer, null, period, period);
		}

		public void Stop()
		{
			if (timer!=null)
			{
				timer.Dispose();
				timer=null;
			}
		}

		/// <summary>
		/// Locks like the runtime's redraw, so Value does not change during a redraw.
		/// </summary>
		private void OnTimer(object state)
		{
			lock (this)
			{
				NextValue();
			}
		}

		/// <summary>
		/// One simulation step. The position Minvalue + nStep * Step counts by Step; past the end
		/// it goes back to the start, except 正向一周 which stays at the end. BOOL变化 toggles.
		/// </summary>
		internal void NextValue()
		{
			if (varway=="BOOL变化")
			{
				nStep=1-nStep;
			}
			else if (varway=="正向一周")
			{
				if (Inside(nStep))
				{
					nStep++;
				}
			}
			else
			{
				nStep=Inside(nStep+1) ? nStep+1 : 0;
			}
			SetValue();
		}

		private bool Inside(int n)
		{
			double x=(double)minvalue+n*(double)step;
			return x>=Math.Min(minvalue, maxvalue) && x<=Math.Max(minvalue, maxvalue);
		}

		private void SetValue()
		{
			double a=minvalue;
			double b=maxvalue;
			double x=a+nStep*(double)step;
			double v;
			switch (varway)
			{
				case "BOOL变化":
					value=(float)nStep;
					return;
				case "X^2变化":
					double t=(b==a) ? 0 : (x-a)/(b-a);
					v=a+(b-a)*t*t;
					break;
				case "SIN变化":
					// One sine period per pass; the pass has one step more than (b-a)/Step, so the
					// value at the wrap is not repeated.
					double d=b-a+step;
					v=(a+b)/2+(b-a)/2*Math.Sin(d==0 ? 0 : 2*Math.PI*(x-a)/d);
					break;
				case "随机变化":
					lock (random)
					{
						v=a+(b-a)*random.NextDouble();
					}
					break;
				default:
					// 循环变化 and 正向一周
					v=x;
					break;
			}
			value=(float)Math.Max(Math.Min(a, b), Math.Min(Math.Max(a, b), v));
		}
	}
}
