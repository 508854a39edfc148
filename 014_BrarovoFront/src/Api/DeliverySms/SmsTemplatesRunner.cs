/*
 * Keeps the configured delivery SMS templates compiled and renders messages from a Delivery model
 * through one shared SmsRazorService instance. UpdateCachedTemplates compiles each non-empty
 * template from the delivery settings ahead of rendering. GenerateSmsMessageSafe renders one
 * template and turns any rendering failure into a logged error and a null result.
 */
using System;
using Brarovo.Front.Api.Data.Brd;
using Brarovo.Front.Api.Data.Organization;
using Brarovo.Front.Api.DeliverySms.TemplateModel;

namespace Brarovo.Front.Api.DeliverySms
{
    internal static class SmsTemplatesRunner
    {
        /// <summary>
        /// A single static instance, shared by compiling and rendering, so both go through the same
        /// cache.
        /// </summary>
        private static readonly SmsRazorService razorService = new SmsRazorService();

        public static void UpdateCachedTemplates(IDeliverySettings deliverySettings)
        {
            DeliverySmsNotificationTemplates templates = deliverySettings.SmsNotificationTemplates;
            CompileTemplateIfNeeded(templates.SumChange);
            CompileTemplateIfNeeded(templates.ChangeToUnconfirmedStatus);
            CompileTemplateIfNeeded(templates.ChangeToNewStatus);
            CompileTemplateIfNeeded(templates.ChangeToCookingStartedStatus);
            CompileTemplateIfNeeded(templates.ChangeToCookingCompletedStatus);
            CompileTemplateIfNeeded(templates.ChangeToWaitingStatus);
            CompileTemplateIfNeeded(templates.ChangeToOnWayStatus);
            CompileTemplateIfNeeded(templates.ChangeToDeliveredStatus);
            CompileTemplateIfNeeded(templates.ChangeToDeliveredStatus);
            CompileTemplateIfNeeded(templates.ChangeToCancelledStatus);
        }

        /// <summary>
        /// Null or empty templates are skipped. A compile error is logged and swallowed, so the
        /// remaining templates still get compiled.
        /// </summary>
        private static void CompileTemplateIfNeeded(string template)
        {
            try
            {
                if (string.IsNullOrEmpty(template))
                {
                    return;
                }
                
                razorService.Compile<Delivery>(template);
            }
            catch (Exception exception)
            {
                PluginContext.Log.Error(exception.ToString());
            }
        }

        /// <summary>
        /// A null model throws ArgumentNullException before the try block. Every other failure is
        /// logged and returns null, so callers must handle a null message.
        /// </summary>
        public static string GenerateSmsMessageSafe(Delivery model, string template)
        {
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }
            
            try
            {
                // Removes leading and trailing carriage returns, line feeds and spaces from the
                // rendered text; characters inside the message are kept.
                var result = GenerateSmsMessageInternal(model, template).Trim('\r', '\n', ' ');
                return result;
            }
            catch (Exception exception)
            {
                PluginContext.Log.Error($"Can't generate message by model", exception);
                return null;
            }
        }
        
        private static string GenerateSmsMessageInternal(Delivery model, string template)
        {
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }

            var result = razorService.Run(template, model);
            return result;
        }
    }
}
