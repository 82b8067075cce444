/*
 * Holds one shared object that exposes the results of precondition checks to the GUI, mostly by
 * reading through to PreconditionRequest.Instance on every access. Initialize must run before
 * Instance is used: it creates the PreconditionRequest for the given session manager, creates the
 * validator once and refreshes it. Refresh recomputes the user-annotation check, refreshes the
 * request and rebuilds the local restriction list. It then raises PropertyChanged for all
 * properties and a Reset CollectionChanged, so bound views reread everything.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;

using torneTec.SessionManager;
using torneTec.SessionManager.EventArgs;
using torneTec.SessionManager.Services;
using torneTec.SessionManagerGUI.SessionManagerView;
using torneTec.SessionManagerInterfaces;

namespace torneTec.SessionManagerGUI.Validator
{
    public class PreconditionValidator : INotifyPropertyChanged, System.Collections.Specialized.INotifyCollectionChanged
    {
        /// <summary>
        /// Created at most once, by Initialize; null until then.
        /// </summary>
        private static PreconditionValidator theInstance;
        /// <summary>
        /// Static and shared. Initialize assigns it from CreateInstance, and on the first call the
        /// constructor then assigns it again from PreconditionRequest.Instance.
        /// </summary>
        private static PreconditionRequest preconditionRequest;
        /// <summary>
        /// Cached by Refresh, unlike the other flags, which are read from the request on each
        /// access.
        /// </summary>
        private bool areUserAnnotationsModifyable;

        /// <summary>
        /// Rebuilt by each Refresh from the annotation restriction plus the request's restrictions;
        /// the public Restrictions property returns the request's own collection instead.
        /// </summary>
        readonly ObservableCollection<RestrictionItem> restrictions = new ObservableCollection<RestrictionItem>();

        private PreconditionValidator()
        {
            preconditionRequest = PreconditionRequest.Instance;            
        }

        internal static void Initialize(ISessionManager sessionManager)
        {
            SessionManagerLogging.WriteInfoLogEntry("Method "
                                                + "torneTec.SessionManagerGUI.Validator.PreconditionValidator.CreateInstance"
                                                + ": Start.");

            // A new request is created on every call, even when the validator already exists; the
            // existing validator is then refreshed.
            preconditionRequest = PreconditionRequest.CreateInstance(sessionManager, false);

            if (theInstance == null)
            {
                theInstance = new PreconditionValidator();
            }

            theInstance.Refresh();

            SessionManagerLogging.WriteInfoLogEntry("Method "
                                                        + "torneTec.SessionManagerGUI.Validator.PreconditionValidator.CreateInstance"
                                                        + ": End.");
        }

        internal static PreconditionValidator Instance
        {
            get
            {
                // Before Initialize this logs an error and still returns null.
                if (theInstance == null)
                {
                    SessionManagerLogging.WriteErrorLogEntry("Error at Property "
                                                            + "torneTec.SessionManagerGUI.Validator.PreconditionValidator.Instance"
                                                            + ": Method "
                                                            + "torneTec.SessionManagerGUI.Validator.PreconditionValidator.CreateInstance"
                                                            + " must be called before accessing this property.");
                }
                return theInstance;
            }
        }

        /// <summary>
        /// This and the flags below read PreconditionRequest.Instance on each access, not the
        /// preconditionRequest field.
        /// </summary>
        internal bool HasGeneralWriteAccessRight
        {
            get { return PreconditionRequest.Instance.HasGeneralWriteAccessRight; }
        }

        /// <remarks>Informs whether the user has write access to the currently installed version.</remarks>
        public bool HasCurrentInstallationWriteAccess
        {
            get { return PreconditionRequest.Instance.HasCurrentInstallationWriteAccess; }
        }

        internal bool HasCurrentMatlabIntegrationWriteAccess
        {
            get { return PreconditionRequest.Instance.HasCurrentMatlabIntegrationWriteAccess; }
        }

        internal bool HasCurrentMatlabHookWriteAccess
        {
            get { return PreconditionRequest.Instance.HasCurrentMatlabHookWriteAccess; }
        }

        /// <remarks />
        public bool CanModifyRuntimeLicenseFiles
        {
            get { return PreconditionRequest.Instance.CanModifyRuntimeLicenseFiles; }
        }

        /// <remarks />
        public bool CanModifyNetworkLicenseConfigFiles
        {
            get { return PreconditionRequest.Instance.CanModifyNetworkLicenseConfigFiles; }
        }

        /// <remarks />
        internal bool IsSystemRebootRequired
        {
            get { return PreconditionRequest.Instance.IsSystemRebootRequired; }
        }

        /// <remarks />
        public bool IsTornetecMatlabIntegrationRequired
        {
            get { return PreconditionRequest.Instance.IsTornetecMatlabIntegrationRequired; }
        }

        /// <remarks />
        public bool IsTornetecMatlabIntegrationInstalled
        {
            get { return PreconditionRequest.Instance.IsTornetecMatlabIntegrationInstalled; }
        }

        /// <remarks />
        public bool HasUserAdminRights
        {
            get { return PreconditionRequest.Instance.HasUserAdminRights; }
        }

        /// <remarks />
        public bool AreUserAnnotationsModifyable
        {
            get {return this.areUserAnnotationsModifyable;}
        }

        /// <remarks />
        public bool IsMatlabIntegrationWorkingProperly
        {
            get { return PreconditionRequest.Instance.IsMatlabIntegrationWorkingProperly; }
        }

        /// <remarks />
        internal bool HasRestrictions
        {
            get { return PreconditionRequest.Instance.HasRestrictions; }
        }

        /// <remarks />
        public ObservableCollection<RestrictionItem> Restrictions
        {
            // Returns the request's collection, not the local list that Refresh fills.
            get{ return PreconditionRequest.Instance.Restrictions; }
        }

        /// <remarks />
        public event PropertyChangedEventHandler PropertyChanged;

        /// <remarks />
        public event System.Collections.Specialized.NotifyCollectionChangedEventHandler CollectionChanged;

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler changeHandler = PropertyChanged;
            if (changeHandler != null)
            {
                changeHandler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private void OnCollectionChanged()
        {
            System.Collections.Specialized.NotifyCollectionChangedEventHandler handler = CollectionChanged;
            if (null != handler)
            {
                // Reset tells listeners to reread the whole collection, matching Refresh, which
                // replaces all items at once.
                handler(this, new System.Collections.Specialized.NotifyCollectionChangedEventArgs(System.Collections.Specialized.NotifyCollectionChangedAction.Reset));
            }
        }

        internal void Refresh()
        {
            // Clearing first lets Refresh run repeatedly without duplicating items.
            restrictions.Clear();
            areUserAnnotationsModifyable = InstallationSetUserAnnotation.VerifyPreconditionsForUserAnnotations();

            if (!areUserAnnotationsModifyable)
            {
                SessionManagerLogging.WriteErrorLogEntry("Restriction: Cannot modify user annotations of installation sets.");
                RestrictionItem restrictionItemUserAnnotation = new RestrictionItem("The modification of an installation set's user annotation is disabled.",
                                                                                    "Installation Manager functionality is restricted due to insufficient file access rights.",
                                                                                    "Please contact torneTec support.");
                restrictions.Add(restrictionItemUserAnnotation);
            }

            // The request is refreshed before its restrictions are copied, so the copy reflects
            // the new checks; when the annotation restriction is present, it stays first in the
            // list.
            preconditionRequest.Refresh();
            foreach (RestrictionItem item in PreconditionRequest.Instance.Restrictions)
            {
                restrictions.Add(item);
            }

            // An empty property name signals that every property may have changed; both events
            // fire only after all state is rebuilt.
            this.OnPropertyChanged(string.Empty);
            this.OnCollectionChanged();
        }
    }
}
