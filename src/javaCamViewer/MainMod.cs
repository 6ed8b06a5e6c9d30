/*
 * Static helpers that send HTTP GET requests to a camera's CGI pages or to any URL, plus byte-size
 * formatting and resource-string lookup. Each request method builds its URL, sends the process's
 * default credentials, reads the whole reply, closes it, and reports the outcome as a bool. Any
 * exception is caught and turned into false, so callers never see network errors.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Net;



namespace javaCamViewer
{
    public class MainMod
    {

        public static bool cameraDecoderControl(int cmd, String host, String query)
        {
            // A negative command returns false without sending any request.
            if (cmd < 0) return false;
            // The command is appended with "&", so the query needs a leading "?" to form a valid
            // query string.
            if (!query.StartsWith("?")) query = "?" + query;
            try
            {
                WebRequest request = WebRequest.Create( String.Format("http://{0}/decoder_control.cgi{1}&command={2}", host, query, cmd)) ;
                request.Credentials = CredentialCache.DefaultCredentials;
                WebResponse response;
                response = request.GetResponse();
                Stream dataStream;
                dataStream = response.GetResponseStream();
                StreamReader reader = new StreamReader(dataStream);
                String responseFromServer;
                // Released even when the connection fails while the reply is read.
                try
                {
                    responseFromServer = reader.ReadToEnd();
                }
                finally
                {
                    reader.Close();
                    response.Close();
                }
                // Success depends only on the reply text containing "ok.". An HTTP error status
                // throws from GetResponse and ends up in the catch.
                return responseFromServer.Contains("ok.");
            }
            catch
            {
                return false;
            }
        }

        public static bool cameraCameraControl(String param, String value, string host, String query)
        {
            if (!query.StartsWith("?"))  query = "?" + query;
            try
            {
                // param and value are inserted exactly as given, after the caller's query.
                WebRequest request = WebRequest.Create( String.Format(  "http://{0}/camera_control.cgi{1}&param={2}&value={3}", host, query, param, value)) ;
                request.Credentials = CredentialCache.DefaultCredentials;
                WebResponse response;
                response = request.GetResponse();
                Stream dataStream;
                dataStream = response.GetResponseStream();
                StreamReader reader = new StreamReader(dataStream);
                String responseFromServer;
                // Released even when the connection fails while the reply is read.
                try
                {
                    responseFromServer = reader.ReadToEnd();
                }
                finally
                {
                    reader.Close();
                    response.Close();
                }
                return responseFromServer.Contains("ok.");
            }
            catch
            {
                return false;
            }
        }

        public static bool hitUrl(String url)
        {
            try
            {
                WebRequest request = WebRequest.Create(url);
                request.Credentials = CredentialCache.DefaultCredentials;
                WebResponse response;
                response = request.GetResponse();
                Stream dataStream;
                dataStream = response.GetResponseStream();
                StreamReader reader = new StreamReader(dataStream);
                try
                {
                    reader.ReadToEnd();
                }
                finally
                {
                    reader.Close();
                    response.Close();
                }
                // True only means the whole reply was read; its content is ignored.
                return true;
            }
            catch
            {
                return false;
            }
        }
        public static string formatBytes(double number)
        {
            string[] suffixes = {"B", "Kb", "Mb", "Gb", "Tb", "Pb" };
            int counter = 0;
            // Divides by 1024 once per step. Example: 1536 becomes 1.5 after one step, so counter
            // 1 gives "1.5 Kb".
            while (number >= 1024)
            {
                number /= 1024;
                counter++;
            }
            // Plain bytes are rounded to a whole number, e.g. 500 gives "500 B"; larger units keep
            // two decimals.
            return Math.Round(number, counter == 0 ? 0 : 2) + " " + suffixes[counter];
        }

        public static string getResourceString(String sResName)
        {
            try
            {
                // A missing resource makes GetObject return null, so ToString throws and the catch
                // returns an empty string.
                return Properties.Resources.ResourceManager.GetObject(sResName).ToString();
            }
            catch
            {
                return "";
            }
        }
    }
}
