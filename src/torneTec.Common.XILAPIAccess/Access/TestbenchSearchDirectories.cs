/*
 * Keeps the list of extra directories searched for XIL API implementation manifests. Each change
 * to the list that is made through this class starts a full new search in the owning
 * XILAPIInfoProvider, so the set of found implementations follows the list.
 */
using System.Collections.Generic;
using System.IO;
using torneTec.Common.XILAPIAccess.Messages;

namespace torneTec.Common.XILAPIAccess.Access
{
    public class TestbenchSearchDirectories
    {
        #region Members

        private readonly List<string> testbenchSearchDirectories = new List<string>();

        private readonly MessageHandlerWrapper messageHandlerWrapper;
        private readonly XILAPIInfoProvider xilapiInfoProvider;

        #endregion Members

        #region Constructors

        /// <summary>
        /// The provider passed in is the one whose search is started after each change.
        /// </summary>
        public TestbenchSearchDirectories(XILAPIInfoProvider xilapiInfoProvider, MessageHandlerWrapper messageHandlerWrapper)
        {
            this.xilapiInfoProvider = xilapiInfoProvider;
            this.messageHandlerWrapper = messageHandlerWrapper;
        }

        #endregion Constructors

        #region Properties

        public IReadOnlyList<string> AsList
        {
            // Callers get a read-only view and have to change the list through the methods below.
            get { return testbenchSearchDirectories.AsReadOnly(); }
        } //return as readonly list

        #endregion Properties

        #region Methods

        /// <summary>
        /// Adds every directory first and starts only one new search after that.
        /// </summary>
        public void Add(IList<string> directories)
        {
            foreach (var directory in directories)
            {
                AddInternal(directory);
            }

            xilapiInfoProvider.SearchMAPortImplementations();
        }

        public void Add(string directory)
        {
            AddInternal(directory);

            xilapiInfoProvider.SearchMAPortImplementations();
        }

        public void Clear()
        {
            testbenchSearchDirectories.Clear();

            xilapiInfoProvider.SearchMAPortImplementations();
        }

        /// <summary>
        /// A new search starts only if the directory was in the list; the comparison is by exact
        /// string.
        /// </summary>
        public void Remove(string directory)
        {
            if (testbenchSearchDirectories.Remove(directory))
            {
                xilapiInfoProvider.SearchMAPortImplementations();
            }
        }

        /// <summary>
        /// A directory that does not exist is still added after a message is shown, so it is
        /// searched again once it exists.
        /// </summary>
        private void AddInternal(string directory)
        {
            if (Directory.Exists(directory) == false)
            {
                var ids = new IDS_DIRECTORY_NOT_FOUND(directory);
                messageHandlerWrapper.ShowMessage(ids);
            }

            testbenchSearchDirectories.Add(directory);
        }

        #endregion Methods
    }
}
