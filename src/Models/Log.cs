/*
 * Appends timestamped lines to the file named by the LogPath setting, creating the file first if
 * absent; any error while writing is caught and dropped, so logging never throws.
 */
namespace IntegracaoMoovinV2.Models
{
    public class Log
    {

        /// <summary>
        /// Read once, when the class is first used.
        /// </summary>
        static readonly string path = AppSettings.GetValue("LogPath");

        public static void WriteLog(string text)
        {
            try
            {
                if (!System.IO.File.Exists(path))
                {
                    System.IO.File.Create(path).Close();
                }

                TextWriter w = System.IO.File.AppendText(path);
                w.WriteLine(DateTime.Now.ToString() + " - " + text);
                w.Close();
            }
            catch (Exception)
            {
            }
        }
    }
}
