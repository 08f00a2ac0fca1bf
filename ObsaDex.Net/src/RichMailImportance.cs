namespace ObsaDex.Net
{
    /// <summary>
    /// The importance of an email. (High is often red, Low is
    /// often a nice blue, and Normal has no special display.)
    /// </summary>
    public enum RichMailImportance
    {
        /// <summary>
        /// Normal = 0
        /// </summary>
        Normal = 0,

        /// <summary>
        /// Low = 1
        /// </summary>
        Low = 1,

        /// <summary>
        /// High = 2
        /// </summary>
        High = 2
    }
}
