/*
 * Appends each exception, with a local timestamp, to ErrorLog_yyyyMMdd.txt under ~/ErrorLog. When
 * MapPath gives null it uses the app base directory instead, and it creates the folder if needed.
 */
using System;
using System.IO;
using System.Web.Hosting;

namespace CLS_BL
{
    public class BL_ErrorLog
    {
        private static readonly object LockObj = new object();

        //Error Log: one file a day under ~/ErrorLog
        public void Write(Exception ex)
        {
            try
            {
                string folder = HostingEnvironment.MapPath("~/ErrorLog/") ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ErrorLog");
                Directory.CreateDirectory(folder);
                string file = Path.Combine(folder, "ErrorLog_" + DateTime.Now.ToString("yyyyMMdd") + ".txt");
                // The static lock orders appends from all instances; any failure inside Write is
                // swallowed.
                lock (LockObj)
                {
                    File.AppendAllText(file, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + ex + Environment.NewLine);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
