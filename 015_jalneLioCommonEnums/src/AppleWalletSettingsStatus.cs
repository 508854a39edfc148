namespace jalneLio.Common.Enums
{
    /// <summary>
    /// Статус настройки Apple Wallet
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public enum AppleWalletSettingsStatus
    {
        /// <summary>
        /// Unknown
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Unknown,

        /// <summary>
        /// Need rebuilding
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Old,

        /// <summary>
        /// Ready
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Ready,

        /// <summary>
        /// Aborted
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Aborted,

        /// <summary>
        /// Error
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Error,

        /// <summary>
        /// Reserved
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Reserved1,

        /// <summary>
        /// Reserved
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Reserved2,

        /// <summary>
        /// Reserved
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Reserved3
    }
}
