/*
 * Declares an empty class whose constructor does no work.
 */
namespace SecurityLib
{
    public class SecuritySelf
    {
        public SecuritySelf()
        {
            
        }
    }
}
