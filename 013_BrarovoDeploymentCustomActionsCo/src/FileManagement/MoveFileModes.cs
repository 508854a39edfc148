namespace Brarovo.Deployment.CustomActions.Common.FileManagement {
	/// <summary>
	/// Описывает, производить ли копирование или перемещение файлов.
	/// В отличие от MSI ведет себя определенным образом по перемещению файлов в одну и ту же директорию.
	/// В MSI для такого случая используется свойство OriginalModifiedTime, но оно почему-то совершенно не функционирует.
	/// </summary>
	internal enum MoveFileModes {
		/// <summary>
		/// The numeric values must match the InstallMode column values in the table.
		/// </summary>
		Copy = 0,
		Move = 1,
	}
}
