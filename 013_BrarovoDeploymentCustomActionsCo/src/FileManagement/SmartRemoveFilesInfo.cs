/*
 * Turns one installer database record into a description of a removal: the component, a directory
 * property name, a file mask, an exclusion and a mode.
 */
using System;
using Microsoft.Deployment.WindowsInstaller;

namespace Brarovo.Deployment.CustomActions.Common.FileManagement {
	/// <summary>
	/// Описывает информацию об удалении файлов
	/// </summary>
	internal sealed class SmartRemoveFilesInfo {
		private SmartRemoveFilesInfo() {}
		/// <summary>
		/// A null FileName becomes "*", and a null Exclude stays null.
		/// </summary>
		internal static SmartRemoveFilesInfo CreateFromRecord(Record record) => new SmartRemoveFilesInfo() {
			Component = record.GetString("Component"),
			DirProperty = record.GetString("DirProperty"),
			FileName = record.GetString("FileName")?.Trim() ?? "*",
			Exclude = record.GetString("Exclude")?.Trim(),
			InstallMode = (RemoveFileModes)record.GetInteger("InstallMode")
		};
		public String Component { get; private set; }
		public String DirProperty { get; private set; }
		public String FileName { get; private set; }
		public String Exclude { get; private set; }
		/// <summary>
		/// Unlike the other properties, InstallMode can be reassigned after creation.
		/// </summary>
		public RemoveFileModes InstallMode { get; set; }
	}
}
