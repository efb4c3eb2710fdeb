/*
 * Declares an empty public class with no members or behavior.
 */
namespace Obsalia.DataHelper
{
    public class Class1
    {
    }
}
