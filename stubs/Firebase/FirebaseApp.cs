// Stand-in for Firebase (Firebase): the dependency check, which always finds the SDK ready.
using System.Threading.Tasks;

namespace Firebase
{
    public enum DependencyStatus { Available, UnavailableOther }

    public sealed class FirebaseApp
    {
        public static DependencyStatus CheckDependencies() => DependencyStatus.Available;

        public static Task FixDependenciesAsync() => Task.CompletedTask;
    }
}
