using System.ComponentModel;
namespace iScadaBasic
{
	/// <summary>
	/// Serial settings of a ModbusRtu device shown in the editor's property pane. The property
	/// names are the labels GetpropertyGrid_PropertyValueChanged dispatches on.
	/// </summary>
	public class RTUInfo
	{
		private string portName="";
		private int pollTime=1000;
		private int baudRate=9600;
		private int dataBit=8;
		/// <summary>
		/// Numeric value of System.IO.Ports.StopBits (One=1), which the runtime casts to.
		/// </summary>
		private int stopBit=1;
		/// <summary>
		/// Numeric value of System.IO.Ports.Parity (None=0), which the runtime casts to.
		/// </summary>
		private int parity=0;

		[Category("串口号"),Description("串口名称，如COM1")]
		public string PortName
		{
			set{portName=value;}
			get{return portName;}
		}
		[Category("刷新时间"),Description("刷新时间(ms)")]
		public int PollTime
		{
			set{pollTime=value;}
			get{return pollTime;}
		}
		[Category("波特率"),Description("波特率")]
		public int BaudRate
		{
			set{baudRate=value;}
			get{return baudRate;}
		}
		[Category("数据位"),Description("数据位")]
		public int DataBit
		{
			set{dataBit=value;}
			get{return dataBit;}
		}
		[Category("停止位"),Description("停止位：1=One，2=Two，3=OnePointFive")]
		public int StopBit
		{
			set{stopBit=value;}
			get{return stopBit;}
		}
		[Category("校验位"),Description("校验位：0=None，1=Odd，2=Even，3=Mark，4=Space")]
		public int Parity
		{
			set{parity=value;}
			get{return parity;}
		}
	}
}
