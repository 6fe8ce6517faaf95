/*
 * Holds an OPC server name, empty by default, and a refresh time as plain attributed properties.
 */
using System.ComponentModel;
namespace iScadaBasic
{
	public class OPCInfo
	{
		private string _opcservername="";
		/// <summary>
		/// Defaults to 1000; the setter stores any int, including zero or negative values, as
		/// given.
		/// </summary>
		private int refreshTime=1000;
		
		[Category("服务器名称"),Description("OPC服务器的名称")]
		public string OpcServerName
		{
            set
            {
                _opcservername = value;
            }
            get { return _opcservername; }
		}
		[Category("刷新时间"),Description("刷新时间")]
		public int RefreshTime
		{
			set{refreshTime=value;}
			get{return refreshTime;}
		}
	}
}
