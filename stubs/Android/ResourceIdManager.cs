// Stand-in for the Android runtime's ResourceIdManager, compiled with the app: there is no
// Android runtime here and no library resources to renumber, so the ids keep their values.
namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        public static void UpdateIdValues()
        {
        }
    }
}
