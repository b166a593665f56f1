// Stand-in for Xamarin.Essentials.Permissions: a status per permission, Unknown until requested; a request is
// answered with EssentialsHost.PermissionAnswer.
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static partial class Permissions
    {
        public static Task<PermissionStatus> CheckStatusAsync<TPermission>()
            where TPermission : BasePermission, new()
            => new TPermission().CheckStatusAsync();

        public static Task<PermissionStatus> RequestAsync<TPermission>()
            where TPermission : BasePermission, new()
            => new TPermission().RequestAsync();

        public static bool ShouldShowRationale<TPermission>()
            where TPermission : BasePermission, new()
            => new TPermission().ShouldShowRationale();
    }
}
