/*
 * IPrintService that does nothing: every method ignores its arguments and returns an empty string,
 * so callers get no rendered text or compile message.
 */
using System;

namespace LoyaltyProgramEngine.Placeholders
{
   public class EmptyPrintService : IPrintService
   {
      public string RunTemplate<T>(T model, string template)
      {
         return string.Empty;
      }

      public string TryCompile(string templateText, Type modelType)
      {
         return string.Empty;
      }

      public string RunTemplateSafe<T>(T model, string template)
      {
         return string.Empty;
      }
   }
}
