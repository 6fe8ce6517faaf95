using System.Collections.Generic;
namespace iScadaBasic
{
	/// <summary>
	/// One device (one device window) and its variables, saved with the others as
	/// List&lt;DeviceManage&gt; to the .dev file by XmlSerializer.
	/// </summary>
	public class DeviceManage
	{
		private string deviceName="";
		/// <summary>
		/// ModbusRtu: serial port name. ModbusTcp: IP address.
		/// </summary>
		private string deviceAddr="";
		/// <summary>
		/// ModbusTcp: port number as text.
		/// </summary>
		private string rename="";
		private int refreshTime=1000;
		private int baudRate=9600;
		private int databit=8;
		/// <summary>
		/// Cast by the runtime to System.IO.Ports.StopBits, so 1 is One.
		/// </summary>
		private int stopbit=1;
		/// <summary>
		/// Cast by the runtime to System.IO.Ports.Parity, so 0 is None.
		/// </summary>
		private int paritybit=0;
		private List<Variable> allVarList=new List<Variable>();

		public string DeviceName
		{
			set{deviceName=value;}
			get{return deviceName;}
		}
		public string DeviceAddr
		{
			set{deviceAddr=value;}
			get{return deviceAddr;}
		}
		public string Rename
		{
			set{rename=value;}
			get{return rename;}
		}
		public int RefreshTime
		{
			set{refreshTime=value;}
			get{return refreshTime;}
		}
		public int BaudRate
		{
			set{baudRate=value;}
			get{return baudRate;}
		}
		public int Databit
		{
			set{databit=value;}
			get{return databit;}
		}
		public int Stopbit
		{
			set{stopbit=value;}
			get{return stopbit;}
		}
		public int Paritybit
		{
			set{paritybit=value;}
			get{return paritybit;}
		}
		public List<Variable> AllVarList
		{
			set{allVarList=value;}
			get{return allVarList;}
		}
	}
}
