/*
 * Declares an empty public class with no members or behaviour.
 */
namespace CSystemLib
{
    public class LibraryMarker
    {
    }
}
