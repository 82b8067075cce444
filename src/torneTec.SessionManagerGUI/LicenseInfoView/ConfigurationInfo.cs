/*
 * Plain data holder for a name, an annotation text and a date, with no logic.
 */
using System;

namespace torneTec.SessionManagerGUI.LicenseInfoView
{
    public class ConfigurationInfo
    {
        public string Name { get; set; }

        public string Annotation { get; set; }

        public DateTime Date { get; set; }
    }
}
