/*
 * Renders a model through a text template and compiles template text against a model type.
 */
using System;

namespace LoyaltyProgramEngine
{
   public interface IPrintService
   {
      string RunTemplate<T>(T model, string template);
      string TryCompile(string templateText, Type modelType);
      string RunTemplateSafe<T>(T model, string template);
   }
}
