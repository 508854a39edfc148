/*
 * Registers an MStarAfpFactory cash register factory with the host when the plugin is constructed,
 * logs the outcome, and releases that registration on Dispose.
 */
using System;
using Brarovo.Front.Api;
using Brarovo.Front.Api.Attributes;
using Brarovo.Front.Api.Exceptions;

namespace Brarovo.Front.Api.MStarFiscalRegister
{
    [PluginLicenseModuleId (21024401)]
    public sealed class MStarAfpPlugin : IFrontPlugin
    {
        /// <summary>
        /// Registration handle; it stays null if registration threw, which is why Dispose checks it
        /// first.
        /// </summary>
        private readonly IDisposable subscriptions;

        public void Dispose()
        {
            if (subscriptions != null)
                subscriptions.Dispose();
        }


        public MStarAfpPlugin()
        {
            var factory = new MStarAfpFactory();
            try
            {
                // License or registration failures are caught and logged as warnings, so the
                // plugin still constructs, just without a factory.
                subscriptions = PluginContext.Operations.RegisterCashRegisterFactory(factory);
            }
            catch (LicenseRestrictionException ex)
            {
                PluginContext.Log.Warn(ex.Message);
                // Returning here skips the success log below.
                return;
            }
            catch (PaymentSystemRegistrationException ex)
            {
                PluginContext.Log.WarnFormat("AlfaProtocol factory: '{0}' wasn't registered. Reason: {1}", factory.CodeName, ex.Message);
                return;
            }
            PluginContext.Log.InfoFormat("AlfaProtocol factory: '{0}' was successfully registered on server.", factory.CodeName);
        }
    }
}
