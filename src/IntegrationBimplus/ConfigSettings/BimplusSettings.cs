/*
 * Options for the BIM+ connector. Configuration and Login are get-only but created in the
 * constructor, so they are never null and are filled in place.
 */
using System;

namespace Integration.Bimplus.ConfigSettings
{
    public class BimplusSettings
    {
        public BimplusSettings()
        {
            Configuration = new BimplusConfiguration();
            Login = new BimplusLogin();
        }

        public BimplusConfiguration Configuration { get; }
        public BimplusLogin Login { get; }
        public string DefaultTeamSlug { get; set; }
        public Guid? DefaultProjectid { get; set; }
    }
}
