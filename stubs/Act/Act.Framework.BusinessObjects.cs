// Stand-in for the host SDK's contact record: only the ID that the plug-in reads.
using System;

namespace Act.Framework.BusinessObjects
{
    public class Contact
    {
        public Guid ID { get; set; }
    }
}
