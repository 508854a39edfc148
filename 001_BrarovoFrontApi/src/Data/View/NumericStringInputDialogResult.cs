/*
 * An immutable, serializable input-dialog result: the constructor stores the entered string once,
 * and the read-only NumericString property returns it unchanged.
 */
using System;
using Brarovo.Front.Api.Attributes.JetBrains;

namespace Brarovo.Front.Api.Data.View
{
    [Serializable]
    public sealed class NumericStringInputDialogResult: IInputDialogResult
    {
        public NumericStringInputDialogResult(string numericString)
        {
            NumericString = numericString;
        }

        /// <summary>
        /// Введенная строка, состоящая только из цифр
        /// </summary>
        [PublicAPI]
        public string NumericString { get; }
    }
}
