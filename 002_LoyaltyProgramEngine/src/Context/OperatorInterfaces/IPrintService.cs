/*
 * Declares operations that run a template against a model, or compile template text for a model
 * type and return a string.
 */
using System;
using System.Dynamic;
using LoyaltyProgramEngine.Razor.Models.Cheques;
using RazorEngine.Templating;

namespace LoyaltyProgramEngine.Context.OperatorInterfaces
{
	public interface IPrintService
	{
		string RunTemplate<T>(T model, string template);

		string TryCompile(string templateText, Type modelType);

		string RunTemplateSafe<T>(T model, string template);
	}
}
