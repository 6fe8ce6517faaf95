using System.ComponentModel;
namespace iScadaBasic
{
	/// <summary>
	/// Address of a ModbusTcp device shown in the editor's property pane. The property names are
	/// the labels GetpropertyGrid_PropertyValueChanged dispatches on.
	/// </summary>
	public class UserDLLInfo
	{
		private string ip="";
		/// <summary>
		/// Kept as text, as DeviceManage.Rename holds it; the runtime converts it to int.
		/// </summary>
		private string port="";

		[Category("IP地址"),Description("ModbusTcp设备的IP地址")]
		public string Ip
		{
			set{ip=value;}
			get{return ip;}
		}
		[Category("端口号"),Description("ModbusTcp设备的端口号")]
		public string Port
		{
			set{port=value;}
			get{return port;}
		}
	}
}
