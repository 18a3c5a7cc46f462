/*
 * Holds one MySqlConnection per instance and runs statements on it. The connection is opened at
 * the start of each call and closed in finally, so it is held only for the length of one
 * statement. createDbConnections has to run first: it builds the connection from the
 * DataConnString entry, and its finally closes it again, leaving a closed connection for the query
 * methods to reopen. Failures are logged through clsLogWriter and reported as null, -1 or 0.
 * closeDbConnections disposes the connection, after which the instance can run no further queries.
 */
using System;
using System.Configuration;
using System.Data;
using System.Diagnostics;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Configuration.Provider;
using MySql.Data.MySqlClient;

namespace evberex
{
    public class DbTransactionUsingPooling
    {
        /// <summary>
        /// Shared by all query methods, each of which calls Open on it. Opening an already open
        /// connection throws, so one instance must not run two calls at the same time.
        /// </summary>
        private MySqlConnection objConnection;
        private MySqlCommand objCommand;
        private MySqlDataAdapter objDataAdapter;



        //Create Database Connection
        public void createDbConnections()
        {
            try
            {
                objConnection = null;
                ConnectionStringSettings connectionStringSettings = System.Web.Configuration.WebConfigurationManager.ConnectionStrings["DataConnString"];

                if (connectionStringSettings != null)
                {
                    objConnection = new MySqlConnection(connectionStringSettings.ConnectionString);
                    // Opening here checks that the server accepts the connection string. The
                    // finally block below closes it straight away.
                    objConnection.Open();
                }
            }

            catch (MySqlException ex)
            {
                // Only MySqlException is caught. Codes 0 and 1045, which the two messages
                // describe, are logged; any other code is neither logged nor rethrown, and other
                // exception types reach the caller.
                switch (ex.Number)
                {
                    case 0:
                        Debug.WriteLine("Cannot connect to server.  Contact administrator.");
                        clsLogWriter.writeEx(ex, this);
                        break;
                    case 1045:
                        Debug.WriteLine("Invalid username/password, please try again.");
                        clsLogWriter.writeEx(ex, this);
                        break;
                }
            }
            finally
            {
                // After a successful Open, this leaves the object holding a closed connection,
                // ready for the query methods to reopen.
                if (objConnection.State.ToString().Equals("Open"))
                {
                    objConnection.Close();
                }

            }
        }


        //Closing database connection
        public void closeDbConnections()
        {

            try
            {
                if (objConnection != null)
                {
                    // Close then Dispose. The field keeps pointing at the disposed connection, so
                    // this should be the instance's last call.
                    objConnection.Close();
                    objConnection.Dispose();
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine("Error to close database: " + ex.Message);
                clsLogWriter.writeEx(ex, this);
            }

        }

        public DataTable SelectDataTableRegistration(string strSQLStmt)
        {
            try
            {
                // The connection is opened before the adapter is built, so Fill finds it open and
                // leaves closing it to the finally block; every query method below follows this
                // pattern.
                objConnection.Open();
                objDataAdapter = new MySqlDataAdapter(strSQLStmt, objConnection);
                DataTable objDataTable1 = new DataTable();
                // Unlike SelectDataTable, no FillSchema follows, so the table carries only columns
                // and rows, without key or length metadata from the source.
                objDataAdapter.Fill(objDataTable1);
                return objDataTable1;
            }
            catch (Exception ex)
            {
                Debug.WriteLine("Error : " + ex.Message);
                clsLogWriter.writeSQLEx(strSQLStmt, ex, this);
                return null;
            }
            finally
            {

                if (objConnection.State.ToString().Equals("Open"))
                {
                    objConnection.Close();
                }

            }
        }
        /// <summary>
        /// Returns null on failure, after logging the statement together with the error. Values
        /// named in the statement as @name are passed in arrParams.
        /// </summary>
        public DataTable SelectDataTable(string strSQLStmt, params MySqlParameter[] arrParams)
        {
            try
            {
                objConnection.Open();
                objDataAdapter = new MySqlDataAdapter(strSQLStmt, objConnection);
                // With no parameters given, arrParams is an empty array and AddRange adds nothing.
                // The parameters sit on SelectCommand, which both Fill and FillSchema use.
                objDataAdapter.SelectCommand.Parameters.AddRange(arrParams);
                DataTable objDataTable1 = new DataTable();
                objDataAdapter.Fill(objDataTable1);
                objDataAdapter.FillSchema(objDataTable1, SchemaType.Source);

                return objDataTable1;
            }
            catch (Exception ex)
            {
                Debug.WriteLine("Error : " + ex.Message);
                clsLogWriter.writeSQLEx(strSQLStmt, ex, this);
                return null;
            }
            finally
            {

                // Runs on success and failure alike, so a failed query still closes its connection
                // even though null is returned.
                if (objConnection.State.ToString().Equals("Open"))
                {
                    objConnection.Close();
                }

            }
        }
        public DataTable SelectDataTableLong(string strSQLStmt)
        {
            try
            {
                objConnection.Open();
                objDataAdapter = new MySqlDataAdapter(strSQLStmt, objConnection);
                // 1800 seconds, that is thirty minutes, replaces the command's default timeout for
                // queries that run longer than usual.
                objDataAdapter.SelectCommand.CommandTimeout = 1800;
                DataTable objDataTable1 = new DataTable();
                objDataAdapter.Fill(objDataTable1);
                objDataAdapter.FillSchema(objDataTable1, SchemaType.Source);
                return objDataTable1;
            }
            catch (Exception ex)
            {
                Debug.WriteLine("Error : " + ex.Message);
                clsLogWriter.writeSQLEx(strSQLStmt, ex, this);
                return null;
            }
            finally
            {

                if (objConnection.State.ToString().Equals("Open"))
                {
                    objConnection.Close();
                }

            }
        }
        /// <summary>
        /// Returns -1 on error, otherwise the affected row count. Values named in the statement as
        /// @name are passed in arrParams.
        /// </summary>
        public int executeNonSelectSQL(string strSQLStmt, params MySqlParameter[] arrParams)
        {

            int intStatus = -1;
            try
            {
                objConnection.Open();
                objCommand = new MySqlCommand(strSQLStmt, objConnection);
                objCommand.Parameters.AddRange(arrParams);
                intStatus = objCommand.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                Debug.WriteLine("Error : " + ex.Message);
                clsLogWriter.writeSQLEx(strSQLStmt, ex, this);
                intStatus = -1;
            }
            finally
            {

                if (objConnection.State.ToString().Equals("Open"))
                {
                    objConnection.Close();
                }

            }
            return intStatus;
        }
        public int executeTableProcedureSQL(string strSQLStmt)
        {
            // Success is 1 and failure 0. The row count from ExecuteNonQuery is discarded.
            int intStatus = 1;

            try
            {
                objConnection.Open();
                objCommand = new MySqlCommand(strSQLStmt, objConnection);

                objCommand.ExecuteNonQuery();

            }
            catch (Exception ex)
            {
                clsLogWriter.writeSQLEx(strSQLStmt, ex, this);

                intStatus = 0;
            }
            finally
            {

                if (objConnection.State.ToString().Equals("Open"))
                {
                    objConnection.Close();
                }

            }
            return intStatus;
        }

        //Adding bulk data to database
        public int BulkCopy(string strDestinationTableName, DataTable dtSrcDataTable)
        {
            try
            {
                objConnection.Open();
                // The bulk copy is built from the connection string and opens a connection of its
                // own. KeepIdentity writes the source's identity values instead of letting the
                // server assign new ones.
                using (System.Data.SqlClient.SqlBulkCopy objBulkCopy = new System.Data.SqlClient.SqlBulkCopy(objConnection.ConnectionString, System.Data.SqlClient.SqlBulkCopyOptions.KeepIdentity))
                {
                    //Get Column Names to map with source table
                    foreach (DataColumn myCol in dtSrcDataTable.Columns)
                    {
                        // Each source column is mapped to a destination column of the same name,
                        // so every column of dtSrcDataTable must exist under that name in the
                        // destination table.
                        objBulkCopy.ColumnMappings.Add(myCol.ColumnName, myCol.ColumnName);
                    }
                    // WriteToServer gives up after 2000 seconds.
                    objBulkCopy.BulkCopyTimeout = 2000;
                    objBulkCopy.DestinationTableName = strDestinationTableName;
                    objBulkCopy.WriteToServer(dtSrcDataTable);
                }
                // 1 means WriteToServer finished; 0 means an exception was logged.
                return 1;
            }
            catch (Exception ex)
            {
                Debug.WriteLine("Error : " + ex.Message);
                clsLogWriter.writeEx(ex, this);

                return 0;
            }
            finally
            {
                if (objConnection.State.ToString().Equals("Open"))
                {
                    objConnection.Close();
                }
            }

        }
    }
}
