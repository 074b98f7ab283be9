using System;
using System.IO;
using System.Net;
using System.Text;
using Autodesk.Revit.UI;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using QuateVik.Lib.CustomMn;

namespace QuateVik.Lib.Auth
{
    /// <summary>
    /// This run's usage record, and every call to the vendor's web service. The service's address
    /// is the setting WebService.json in the add-in's Setting folder.
    /// </summary>
    public static class GetWebContent
    {
        public static string CommandName;
        public static string Features;
        public static string ReportError;
        private static DateTime _startTime;

        /// <summary>
        /// Begins this run's usage record. Features and ReportError are cleared, so a past run's
        /// error is not reported again.
        /// </summary>
        public static void StartCountQuatevik(UIApplication uiapp)
        {
            InitializeUtils.GetAppInfo(uiapp);
            _startTime = DateTime.Now;
            Features = null;
            ReportError = null;
        }

        /// <summary>
        /// Asks the service whether the user holds a licence for the app. Throws when the service
        /// can't be reached.
        /// </summary>
        public static bool HasLicence()
        {
            var answer = Post("licence", new { User = InitializeUtils.UserName, InitializeUtils.AppId });
            return answer.Value<bool?>("Licensed") == true;
        }

        /// <summary>
        /// Sends this run's usage record and returns the newest version the service knows. Throws
        /// when the service can't be reached.
        /// </summary>
        public static string ReportUsage()
        {
            var answer = Post("usage", new
            {
                User = InitializeUtils.UserName,
                InitializeUtils.AppId,
                Command = CommandName,
                Features,
                ReportError,
                Version = InitializeUtils.AssemVersion,
                Start = _startTime
            });
            return answer.Value<string>("NewestVersion");
        }

        private static JObject Post(string path, object body)
        {
            var settingFile = Path.Combine(new MNConstraint().SettingFolder, "WebService.json");
            var address = JObject.Parse(File.ReadAllText(settingFile)).Value<string>("Address");
            using (var client = new WebClient())
            {
                client.Encoding = Encoding.UTF8;
                client.Headers[HttpRequestHeader.ContentType] = "application/json";
                var answer = client.UploadString(new Uri(new Uri(address), path), JsonConvert.SerializeObject(body));
                return JObject.Parse(answer);
            }
        }
    }
}
