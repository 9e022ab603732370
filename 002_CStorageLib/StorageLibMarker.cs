/*
 * Declares an empty public class with no members in this namespace.
 */
namespace CStorageLib
{
    public class StorageLibMarker
    {
    }
}
