/*
 * Resolves services from a MEF CompositionContainer for code written against the common service
 * locator: a single lookup returns the first matching export or throws ActivationException, and a
 * bulk lookup returns every export under the type's contract name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using CommonServiceLocator;

namespace torneTec.InstallationManager.Shell
{
    /// <summary>
    /// The service locator over the shell's MEF container.
    /// </summary>
    internal class MefServiceLocator : ServiceLocatorImplBase
    {
        private readonly CompositionContainer container;

        internal MefServiceLocator(CompositionContainer container)
        {
            this.container = container;
        }

        protected override object DoGetInstance(Type serviceType, string key)
        {
            // A null key falls back to the type's contract name, so a key replaces the contract
            // name; when several exports match, the first one the container lists is returned.
            var exports = this.container.GetExports(serviceType, null, key ?? AttributedModelServices.GetContractName(serviceType)).ToList();
            if (exports.Count == 0)
            {
                throw new ActivationException($"No export of '{serviceType}' with key '{key}'.");
            }

            return exports[0].Value;
        }

        protected override IEnumerable<object> DoGetAllInstances(Type serviceType)
        {
            return this.container.GetExports(serviceType, null, AttributedModelServices.GetContractName(serviceType)).Select(export => export.Value);
        }
    }
}
