/*
 * Holds an OLE DB connection string, defaulting to a relative .mdb file, with descriptive property
 * attributes.
 */
using System.ComponentModel;
namespace iScadaBasic
{
	public class DataBaseInfo
	{
		private string connectionString="Provider=Microsoft.Jet.OLEDB.4.0;Data Source=iscada.mdb";


		[Description("数据库的连接串"),Category("数据库连接串")]
		public string ConnectionString
		{
			set{connectionString=value;}
			get{return connectionString;}
		}
		
	}
}
