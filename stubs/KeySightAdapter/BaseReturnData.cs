// Stand-in for the KeySightAdapter library (the VISA adapter between the program and the meter).
// It holds only the members DMDriver uses; see KeysightServer.cs and the README.
using System.Collections.Generic;

namespace KeySightAdapter
{
    /// <summary>
    /// The result of one adapter call: an error flag with its log, or the reply.
    /// </summary>
    public class BaseReturnData
    {
        public bool HasError { get; set; }

        public string Log { get; set; }

        public string StringValue { get; set; }

        public List<string> StringList { get; set; } = new List<string>();
    }
}
