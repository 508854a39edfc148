/*
 * Supplies directory property names for paths. A path that is already a valid installer property
 * name is returned as is. Otherwise a fresh name is generated, and a temporary Directory row ties
 * it to the parent's property and the folder name.
 */
using System.IO;

using Microsoft.Deployment.WindowsInstaller;

namespace Brarovo.Deployment.CustomActions.Common.FileManagement {
	/// <summary>
	/// Провайдер свойств директорий, добавляющий недостающие директории во временные записи таблицы Directory
	/// </summary>
	internal sealed class VirtualDirTreeProvider : DirPropertyProviderBase {
		#region Инициализация

		public VirtualDirTreeProvider(Session session) : base(session, "Dir") {}
		#endregion

		#region Реализация методов DirPropertyProviderBase

		protected override string GetNewDirectoryPropertyName(string directory) {
			var directoryId = directory;
			if(!directoryId.IsValidInstallerPropertyName()) {
				directoryId = GetNewPropertyName();
				// For "C:\App\Data", the parent is "C:\App" and the name is "Data". The parent's
				// property is looked up through DirProperty, so the new row points at that name.
				string parentDirProperty = DirProperty(Path.GetDirectoryName(directory));
				string dirName = Path.GetFileName(directory);

				Session.Log("Modify directory structure: DirectoryId = '" + directoryId + "', Parent = '" + parentDirProperty + "', Name = '" + dirName + "' ");
				using(var view = Session.Database.OpenView("SELECT Directory, Directory_Parent, DefaultDir FROM Directory")) {
					using(var rec = new Record(directoryId, parentDirProperty, dirName)) {
						view.Execute();
						// Temporary rows live only for this session and are not saved to the
						// database file.
						view.InsertTemporary(rec);
					}
				}
			}
			return directoryId;
		}
		#endregion
	}
}
