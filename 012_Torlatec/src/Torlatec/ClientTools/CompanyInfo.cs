using System.Threading.Tasks;
using Torlatec.Common;
using ZenmeTor.Service;
using ZenmeTor.System;

namespace Torlatec.ClientTools
{
    /// <summary>
    /// A company as the business register gives it (UtilityAPI.LookupCVR): its name (life.name) and
    /// its status (companystatus.text, such as NORMAL, AKTIV or SLETTET).
    /// </summary>
    public class CompanyInfo : TorlatecStreamableEntity
    {
        public class Life { public string name { get; set; } }
        public class CompanyStatus { public string text { get; set; } }

        public Life life { get; set; }
        public CompanyStatus companystatus { get; set; } = new CompanyStatus();

        public int Version(int ClientAPIVersion) { return 1; }
        public int ClassId() { return 172; }

        public void saveFields(CustomWriter w, int SaveVersion)
        {
            w.write(life?.name);
            w.write(companystatus?.text);
        }

        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion != 1)
                VersionException.Exit(this, SavedWithVersion);
            var name = r.readString();
            life = name != null ? new Life { name = name } : null;
            companystatus = new CompanyStatus { text = r.readString() };
        }
    }

    public static class CVR
    {
        /// <summary>
        /// Looks the company number up in the register of the given country, through the server
        /// of the logged-in session; null without a session or when nothing is found.
        /// </summary>
        public static Task<CompanyInfo> CheckCountry(string cvr, CountryCode country)
        {
            var ses = Session.GlobalSession;
            if (ses == null || !ses.LoggedIn || string.IsNullOrEmpty(cvr))
                return Task.FromResult<CompanyInfo>(null);
            return new UtilityAPI(ses, null).LookupCVR(cvr, country);
        }
    }
}
