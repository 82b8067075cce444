/*
 * Lazily created single instance holding a map from a source license file to a clone target path.
 * DemandClone records a pair only if the source has none yet, UpdateRcpHilLicFileClone copies each
 * source over its target, and Clear empties the map. Pairs therefore stay registered until Clear
 * is called, and every update copies all of them again.
 */
using torneTec.SessionManagerGUI.UserMessages;
using System;
using System.Collections.Generic;

namespace torneTec.SessionManagerGUI.LicenseInfoView
{
    internal class RcpHilLicenseFileCloner
    {

        static RcpHilLicenseFileCloner theRcpHilLicenseFileCloner = null;
        Dictionary<string, string> rcpHilLicFileClone = new Dictionary<string, string>();

        private RcpHilLicenseFileCloner()
        {
        }

        internal static RcpHilLicenseFileCloner Instance
        {
            get
            {
                if (null == theRcpHilLicenseFileCloner)
                {
                    theRcpHilLicenseFileCloner = new RcpHilLicenseFileCloner();
                }
                return theRcpHilLicenseFileCloner;
            }
        }

        internal bool DemandClone(string location1, string location2)
        {
            bool isAddedToRcpHilCloneMap = false;
            // First registration wins: calling again with the same location1 and another location2
            // returns false and keeps the first target.
            if (!rcpHilLicFileClone.ContainsKey(location1))
            {
                rcpHilLicFileClone[location1] = location2;
                isAddedToRcpHilCloneMap = true;
            }
            return isAddedToRcpHilCloneMap;
        }

        internal void Clear()
        {
            rcpHilLicFileClone.Clear();
        }

        internal void UpdateRcpHilLicFileClone()
        {
            // Enumerates the keys and looks up each target. The map is not changed inside the
            // loop, so the enumeration stays valid.
            foreach (var fileAndClone in rcpHilLicFileClone.Keys)
            {
                try
                {
                    System.IO.FileInfo fiOrig = new System.IO.FileInfo(fileAndClone);
                    // true lets the copy replace an existing clone; the target folder must exist,
                    // or CopyTo throws and the error is logged.
                    fiOrig.CopyTo(rcpHilLicFileClone[fileAndClone], true);//overwrite
                }
                catch (Exception ex)
                {
                    // A failed copy is logged, and the remaining pairs are still copied.
                    MessageHandler.Instance.WriteExceptionToLog(
                        string.Format("Failed synchonizing license clone for RCP & HIL greater equal 7.2: '{0}' '{1}'", fileAndClone, rcpHilLicFileClone[fileAndClone]), ex, true);
                    //don't panic.. it could also be the case that the original file
                    //will be overwritten at the end.
                }
            }
        }
    }
}
