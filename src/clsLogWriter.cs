/*
 * Formats an exception, a message, or a SQL string with its exception into text, and all three
 * public methods pass it to writeLine, which prefixes the local time and the sender's type name
 * and appends the line under one shared lock.
 */
using System;
using System.IO;
using System.Web;

namespace evberex
{
    /// <summary>
    /// Appends one timestamped line a call to App_Data\evberex.log under the application's folder.
    /// A failure to write is swallowed, so logging never throws to the caller.
    /// </summary>
    public static class clsLogWriter
    {
        /// <summary>
        /// Shared by every call, so concurrent requests in this process append whole lines without
        /// interleaving.
        /// </summary>
        private static readonly object objLock = new object();

        public static void writeEx(Exception ex, object objSender)
        {
            writeLine(objSender, ex.ToString());
        }

        public static void writeExMsg(string strMsg, object objSender)
        {
            writeLine(objSender, strMsg);
        }

        public static void writeSQLEx(string strSQL, Exception ex, object objSender)
        {
            writeLine(objSender, strSQL + " : " + ex.ToString());
        }

        private static void writeLine(object objSender, string strText)
        {
            try
            {
                string strFolder = Path.Combine(HttpRuntime.AppDomainAppPath, "App_Data");
                // A null sender leaves the middle field empty, giving "time :  : text".
                string strLine = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " : " + (objSender == null ? "" : objSender.GetType().Name) + " : " + strText + Environment.NewLine;
                lock (objLock)
                {
                    // Runs on each write so that the first append succeeds even if App_Data is
                    // absent.
                    Directory.CreateDirectory(strFolder);
                    File.AppendAllText(Path.Combine(strFolder, "evberex.log"), strLine);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
