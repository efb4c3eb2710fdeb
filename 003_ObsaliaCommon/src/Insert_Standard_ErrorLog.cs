using Obsalia.Common;
namespace Obsalia.Common

{
    public class Insert_Standard_ErrorLog
    {
        /// <summary>
        /// The body is empty, so both arguments are ignored and the call returns at once.
        /// </summary>
        public static void Insert(string x,string y)
        {
        }
    }
}
