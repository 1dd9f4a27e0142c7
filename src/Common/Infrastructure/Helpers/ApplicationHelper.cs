/*
 * Keeps the granted permissions in one static HashSet shared by the whole process, so a grant is
 * seen everywhere until it is revoked. Granting twice or revoking an absent permission changes
 * nothing, and IsEnabled only tests membership.
 */
using System.Collections.Generic;
using Common.Infrastructure.Enums;

namespace Common.Infrastructure.Helpers
{
    /// <summary>
    /// Answers which permissions the application has granted. None is granted at start.
    /// </summary>
    public static class ApplicationHelper
    {
        private static readonly HashSet<PermissionEnum> GrantedPermissions = new HashSet<PermissionEnum>();

        public static bool IsEnabled(PermissionEnum permission)
        {
            return GrantedPermissions.Contains(permission);
        }

        internal static void SetEnabled(PermissionEnum permission, bool isEnabled)
        {
            if (isEnabled)
            {
                GrantedPermissions.Add(permission);
            }
            else
            {
                GrantedPermissions.Remove(permission);
            }
        }
    }
}
