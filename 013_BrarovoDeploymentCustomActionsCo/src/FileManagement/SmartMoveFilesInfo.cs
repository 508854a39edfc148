/*
 * Turns one installer database record into a read-only description of a copy or move: the
 * component, source and destination directory property names, a file mask, an exclusion, a mode
 * and a condition.
 */
using System;
using Microsoft.Deployment.WindowsInstaller;

namespace Brarovo.Deployment.CustomActions.Common.FileManagement {
	/// <summary>
	/// Описывает информацию о перемещении файлов, полученную из таблицы SmartMoveFiles
	/// </summary>
	internal sealed class SmartMoveFilesInfo {
		private SmartMoveFilesInfo() {}
		/// <summary>
		/// Only this factory builds instances. When a column comes back null, FileName falls back
		/// to "*" while Exclude and DestDir stay null. Component, SourceDir and Condition are kept
		/// untrimmed. The InstallMode integer is cast straight to the enum.
		/// </summary>
		public static SmartMoveFilesInfo CreateFromRecord(Record record) => new SmartMoveFilesInfo() {
			Component = record.GetString("Component"),
			SourceDirProperty = record.GetString("SourceDir"),
			FileName = record.GetString("FileName")?.Trim() ?? "*",
			Exclude = record.GetString("Exclude")?.Trim(),
			DestDirProperty = record.GetString("DestDir")?.Trim(),
			InstallMode = (MoveFileModes) record.GetInteger("InstallMode"),
			Condition = record.GetString("Condition")
		};
		public String Component { get; private set; }
		public String SourceDirProperty { get; private set; }
		public String DestDirProperty { get; private set; }
		public String FileName { get; private set; }
		public String Exclude { get; private set; }
		public MoveFileModes InstallMode { get; private set; }
		public String Condition { get; private set; }
	}
}
