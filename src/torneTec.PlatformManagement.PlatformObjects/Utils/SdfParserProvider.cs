using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using torneTec.InterfaceDefinitions.PlatformManagement.Internal;
using torneTec.PlatformManagement.Automation;

namespace torneTec.PlatformManagement.PlatformObjects.Utils
{
    /// <summary>
    /// The SDF parser (the feature "SdfParserProvider"). An SDF file is
    /// &lt;SystemDescription&gt; with one &lt;Application Processor="name" Path="file"/&gt; per
    /// real-time processor (Path relative to the SDF file; optional Enabled="false" and Id); its
    /// applications are &lt;RealTimeApplication Board="type" .../&gt; files. Two applications or
    /// more make a multiprocessor system, one a single processor.
    /// </summary>
    public class SdfParserProvider : ISdfParser2
    {
        public ISdfParseResult2 ParseCompleteFile(string sdfPath)
        {
            var folder = Path.GetDirectoryName(Path.GetFullPath(sdfPath));
            var rtpInfos = XDocument.Load(sdfPath).Root.Elements("Application").Select((application, index) =>
            {
                var targetPath = Path.GetFullPath(Path.Combine(folder, (string)application.Attribute("Path") ?? string.Empty));
                return new RtpInfo
                {
                    Name = (string)application.Attribute("Processor") ?? string.Empty,
                    Enabled = (bool?)application.Attribute("Enabled") ?? true,
                    ServiceId = index,
                    PlatformType = BoardTypeOf(targetPath),
                    TargetPath = targetPath,
                    ApplicationID = (string)application.Attribute("Id") ?? string.Empty,
                };
            }).ToList();
            return new SdfParseResult
            {
                RtpInfos = rtpInfos,
                TargetPath = rtpInfos.Select(r => r.TargetPath).FirstOrDefault(),
                SystemType = rtpInfos.Count > 1 ? SystemType.MultiProcessor : SystemType.SingleProcessor,
            };
        }

        /// <summary>The platform type of the board that the application file is built for, or -1.</summary>
        private static int BoardTypeOf(string applicationPath)
        {
            try
            {
                return Enum.TryParse((string)XDocument.Load(applicationPath).Root.Attribute("Board"), true, out PlatformType type) ? (int)type : -1;
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is System.Xml.XmlException)
            {
                return -1;
            }
        }

        private class RtpInfo : IRtpInfo
        {
            public string Name { get; set; }

            public bool Enabled { get; set; }

            public int ServiceId { get; set; }

            public int PlatformType { get; set; }

            public string TargetPath { get; set; }

            public string ApplicationID { get; set; }
        }

        private class SdfParseResult : ISdfParseResult2
        {
            public string TargetPath { get; set; }

            public SystemType SystemType { get; set; }

            public IEnumerable<IRtpInfo> RtpInfos { get; set; }
        }
    }
}
