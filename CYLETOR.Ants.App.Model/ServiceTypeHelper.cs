/*
 * Treats an int as a bit mask of ServiceType values: Subscribe sets a type's bits, Unsubscribe
 * clears them, and IsSubscribed tests for any overlap.
 */
namespace CYLETOR.Ants.App.Model
{
    public static class ServiceTypeHelper
    {
        public static int Subscribe(int current, ServiceType type)
        {
            return current | (int)type;
        }
        public static int Unsubscribe(int current, ServiceType type)
        {
            // Example with a type valued 4: Subscribe(1) gives 5, and Unsubscribe(5) gives 1.
            return current & ~(int)type;
        }
        public static bool IsSubscribed(int current, ServiceType type)
        {
            return (current & (int)type) != 0;
        }
    }
}
