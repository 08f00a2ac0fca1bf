namespace ObsaDex.Net.Rest
{
    /// <summary>
    /// The ResponseType indicates to the REST object how
    /// to handle the response from a REST call: as XML or
    /// raw data.
    /// </summary>
    public enum ResponseType
    {
        /// <summary>
        /// RawStream = 0
        /// </summary>
        RawStream = 0,
        
        /// <summary>
        /// XPath = 1
        /// </summary>
        XPath = 1,
        }
}
