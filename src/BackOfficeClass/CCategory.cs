/*
 * Declares an empty public class with no members.
 */
namespace BackOfficeClass
{
    public class CCategory
    {
    }
}
