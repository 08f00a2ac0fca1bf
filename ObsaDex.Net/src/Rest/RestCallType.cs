using System;
namespace ObsaDex.Net.Rest
{
    /// <summary>
    /// Type of call to produce. Currently supports GET and POST.
    /// </summary>
    public enum RestCallType
    {
        /// <summary>
        /// GET = 0
        /// </summary>
        Get = 0,

        /// <summary>
        /// POST = 1
        /// </summary>
        Post = 1,
        }
}
