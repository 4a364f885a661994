/*
 * Writes a sample table into an Excel workbook beside the project file through the Excel ODBC
 * driver. The constructor opens the connection and leaves it null on failure. Export then drops
 * and recreates table Test, inserts one row of fixed values and closes the connection.
 */
using System.Text;
using System.Reflection;
using System.Data;
using System.Data.Odbc;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using log4net;


namespace GalraRo
{
	class ExcelFile
	{
		private readonly OdbcConnection m_db;
		private readonly PCD3Config m_pcd3Config;
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
		
		internal ExcelFile(PCD3Config config)
		{
			m_pcd3Config = config;
			
			//setup connection
			OdbcConnectionStringBuilder csb = new OdbcConnectionStringBuilder();
			
			//Microsoft Excel Driver (*.xls, *.xlsx, *.xlsm, *.xlsb)
			csb.Add("Driver", "{Microsoft Excel Driver (*.xls, *.xlsx, *.xlsm, *.xlsb)}");
			csb.Add("DriverId","790");
			csb.Add("FIL","Excel 8.0");
			csb.Add("DSN","");
			// The workbook path is the project path with its extension replaced, so "plant.prj"
			// becomes "plant.xls" in the same folder.
			csb.Add("Dbq", Path.ChangeExtension(m_pcd3Config.sPrjFile,".xls"));
			csb.Add("ReadOnly", "false");
			csb.Add("FirstRowHasNames", "1");
			
			m_db = new OdbcConnection(csb.ConnectionString);
			try {
				m_db.Open();
			} catch (OdbcException e) {
				log.Error("ExcelFile", e);
				// With a null connection every Export call skips all SQL work.
				m_db = null;										// error open, cannot use it
			}
		}
		
		internal bool Export(IWin32Window owner)
		{
			PCD3Device device = m_pcd3Config.GetServerDevice();
			var attributes = device.PropList.Cast<PCD3Property>().Select(x => new {Name = x.sName, Format = x.sFormat, Enums = x.DefinitionList}).ToArray();
			
			// Dropping first lets a repeated export replace the table. If Test does not exist yet
			// the drop fails, and that failure is only logged, so creation still runs.
			string committ_xml = "DROP TABLE Test";

			StringBuilder create_xml = new StringBuilder("CREATE TABLE Test (");
			create_xml.Append("F1 TEXT,");
			create_xml.Append("F2 TEXT,");
			create_xml.Append("F3 NUMBER,");
			create_xml.Append("F4 DATETIME,");
			create_xml.Append("F5 NUMBER,");
			create_xml.Append("F6 CURRENCY,");
			create_xml.Append("F7 LOGICAL)");

			StringBuilder insert_xml = new StringBuilder("INSERT INTO Test (");
			insert_xml.Append("F1, F2, F3, F4, F5, F6, F7) ");
			insert_xml.Append("VALUES(?, ?, ?, ?, ?, ?, ?)");

			if (m_db != null && m_db.State == System.Data.ConnectionState.Open) {
				try {
					OdbcCommand cmd = new OdbcCommand(committ_xml, m_db);
					try {
						cmd.ExecuteNonQuery();
					} catch (OdbcException es) {
						log.Warn("Export Warning: ", es);
					}
					cmd = new OdbcCommand(create_xml.ToString(), m_db);
					cmd.ExecuteNonQuery();

					// ODBC binds "?" placeholders by position, so the values added below must stay
					// in column order F1 to F7.
					cmd = new OdbcCommand(insert_xml.ToString(), m_db);
					cmd.Parameters.AddWithValue("?", "(1,0,1)");
					cmd.Parameters.AddWithValue("?", "1.1");
					cmd.Parameters.AddWithValue("?", 123);
					cmd.Parameters.AddWithValue("?", "2011/04/21");
					cmd.Parameters.AddWithValue("?", 3.14);
					cmd.Parameters.AddWithValue("?", -123.66);
					cmd.Parameters.AddWithValue("?", true);
					cmd.ExecuteNonQuery();

					// After this close, a later Export on the same instance finds the connection
					// not open and does nothing.
					m_db.Close();
				} catch (OdbcException es) {
					log.Warn("Export Warning: ", es);
				}
			}


			// The result is false on every path, including a successful export.
			return false;
		}
	}
}
