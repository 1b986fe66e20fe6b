/*
 * Loads the four connection settings from an IConfiguration or from a JSON file and stores them in
 * DatabaseAbstractBase's static state. Both paths turn the settings into a JObject and share
 * SetConnectionString. This must run before any command opens a connection.
 */
using System;
using System.IO;
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CALLAREL.Common.Modules.Security.Library
{
    public class InitialSetup
    {
        public Microsoft.Extensions.Configuration.IConfiguration Configuration { get; }

        public InitialSetup(Microsoft.Extensions.Configuration.IConfiguration configuration)
        {
            Configuration = configuration;
            StartupSetup();
        }

        public InitialSetup(String jsonFile)
        {
            // The path is the current directory joined directly to jsonFile, so jsonFile must
            // start with a separator, for example "/appsettings.json".
            using (StreamReader r = new StreamReader(Directory.GetCurrentDirectory() + jsonFile))
            {
                // Only the appSettings object is kept. Configuration stays null on this path, so
                // StartupSetup cannot be used afterwards.
                JObject jSonObj = JObject.FromObject(JObject.FromObject(JsonConvert.DeserializeObject(r.ReadToEnd())).GetValue("appSettings"));

                SetConnectionString(jSonObj);
            }
        }

        public void StartupSetup()
        {
            ConnectionStringParam connparam = new ConnectionStringParam(Configuration["appSettings:VerToken"],
                Configuration["appSettings:VerPrivate"],
                Configuration["appSettings:VerCat"],
                Configuration["appSettings:VerBase"]);

            JObject jsonObj = JObject.FromObject(connparam);

            SetConnectionString(jsonObj);
        }

        private void SetConnectionString(JObject jobj)
        {
            // GetValue returns null for an absent key, and the ToString calls below would then
            // throw NullReferenceException.
            JToken VerToken = jobj.GetValue("VerToken");
            JToken VerPrivate = jobj.GetValue("VerPrivate");
            JToken VerCat = jobj.GetValue("VerCat");
            JToken VerBase = jobj.GetValue("VerBase");

            IDatabaseSettings databaseSettings = new DatabaseSettings
            {
                VerBase = VerToken.ToString(),
                VerCat = VerPrivate.ToString(),
                VerPrivate = VerCat.ToString(),
                VerToken = VerBase.ToString()
            };

            // The instance is discarded. Its constructor's side effect of storing the settings
            // statically is what matters.
            new Database(databaseSettings);
        }
    }
}
