// Stand-in for the maker's XRite data transfer library: XRite.DataTransfer.DuplicateJobException,
// thrown when an imported job is already in the database.
using System;

namespace XRite.DataTransfer
{
    public class DuplicateJobException : Exception
    {
        public DuplicateJobException(string strMessage) : base(strMessage) { }
    }
}
