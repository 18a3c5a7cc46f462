/*
 * Runs MySQL statements over a connection that the caller opens with CreateDbConnections, passes
 * to each query method and finally hands to closeDBConnection. Each method catches its own
 * exceptions and reports failure as null, -1 or 0 instead of throwing, and most of them log the
 * error through clsLogWriter. The private fields only keep the last connection, command or adapter
 * created. No method reads them back on a later call, since the connection always arrives as an
 * argument.
 */
using System;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Configuration.Provider;
using MySql.Data.MySqlClient;
using System.Web.Configuration;

namespace evberex
{
    public class DataTransaction
    {
        private MySqlConnection objConnection;
        private MySqlCommand objCommand;
        private MySqlDataAdapter objDataAdapter;



        //Create Database Connection
        public MySqlConnection CreateDbConnections()
        {
            try
            {
                objConnection = null;
                // A missing DataConnString entry is not an error here: the method then returns
                // null without opening anything, which is the same value callers get when Open
                // fails.
                ConnectionStringSettings connectionStringSettings = WebConfigurationManager.ConnectionStrings["DataConnString"];
                if (connectionStringSettings != null)
                {
                    objConnection = new MySqlConnection(connectionStringSettings.ConnectionString);
                    // The returned connection is already open. The caller owns it and should pass
                    // it to closeDBConnection when done.
                    objConnection.Open();
                }
                return objConnection;
            }
            catch (Exception ex)
            {
                clsLogWriter.writeEx(ex, this);
                return null;
            }
        }
        public DataTable SelectDataTable(string strSQLStmt, MySqlConnection objConn)
        {
            try
            {
                // If objConn is closed, Fill opens it and closes it again afterwards, as
                // DbDataAdapter does. An open connection is left open.
                objDataAdapter = new MySqlDataAdapter(strSQLStmt, objConn);
                DataTable objDataTable1 = new DataTable();
                objDataAdapter.Fill(objDataTable1);
                // Run after Fill, FillSchema adds the source's column metadata, such as keys and
                // maximum lengths, to the table that already holds the rows.
                objDataAdapter.FillSchema(objDataTable1, SchemaType.Source);
                return objDataTable1;
            }
            catch (Exception ex)
            {
                clsLogWriter.writeSQLEx(strSQLStmt, ex, this);
                return null;
            }
        }

        public int executeNonSelectSQL(string strSQLStmt, MySqlConnection objConn)
        {
            int intStatus = -1;
            try
            {
                objCommand = new MySqlCommand(strSQLStmt, objConn);
                // Yields the affected row count. Any exception is logged together with the
                // statement and turned into -1.
                intStatus = objCommand.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                clsLogWriter.writeSQLEx(strSQLStmt, ex, this);
                intStatus = -1;
            }
            return intStatus;
        }

        public int executeNonSelectSQL(string strSQLStmt, MySqlConnection objConn, MySqlTransaction myTrans)
        {
            int intStatus = -1;
            try
            {
                objCommand = new MySqlCommand(strSQLStmt, objConn);
                // Enlisting the command in myTrans makes this statement part of the caller's
                // transaction. Committing or rolling back stays with the caller.
                objCommand.Transaction = myTrans;
                intStatus = objCommand.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                clsLogWriter.writeSQLEx(strSQLStmt, ex, this);
                intStatus = -1;
            }
            return intStatus;
        }
        public int executeTableProcedureSQL(string strSQLStmt, MySqlConnection objConn)
        {
            // Reports 1 for success and 0 for failure. The row count from ExecuteNonQuery is
            // ignored.
            int intStatus = 1;

            try
            {
                objCommand = new MySqlCommand(strSQLStmt, objConn);
                objCommand.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                clsLogWriter.writeSQLEx(strSQLStmt, ex, this);
                intStatus = 0;
            }
            return intStatus;
        }

        public long IncreaseTblUnqId(string strTblNm, string strFldNm, MySqlConnection objConn)
        {
            long intUnqId = -1;
            try
            {
                // The next id is the current maximum of the field plus one, read fresh on each
                // call.
                DataTable DtUnqId = SelectDataTable("select max(" + strFldNm + ") from " + strTblNm, objConn);

                // On an empty table MAX returns NULL, which the DataTable holds as DBNull and
                // ToString turns into an empty string, so numbering starts at 1. Otherwise a
                // maximum of 41 gives 42.
                if (DtUnqId.Rows[0][0].ToString() == "")
                {
                    intUnqId = 1;
                }
                else
                {
                    intUnqId = long.Parse(DtUnqId.Rows[0][0].ToString()) + 1;
                }

            }
            catch (Exception)
            {
                // Any failure, including the null table a failed select returns, yields -1 without
                // a log entry of its own.
                intUnqId = -1;
            }
            return intUnqId;
        }
        //Closing database connection
        public void closeDBConnection(MySqlConnection objConn)
        {
            try
            {

                // Only an open connection is closed. A null objConn throws here and is logged
                // rather than passed on.
                if (objConn.State.ToString().Equals("Open"))
                {
                    objConn.Close();
                }
            }
            catch (Exception ex)
            {
                clsLogWriter.writeEx(ex, this);

            }


        }

    }
}
