// Stand-in for the Android runtime permissions plugin: a permission is granted unless the host
// denied it.
using System.Collections.Generic;

public static class AndroidRuntimePermissions
{
    public enum Permission
    {
        Denied,
        Granted,
        ShouldAsk
    }

    public static readonly HashSet<string> denied = new HashSet<string>();

    public static Permission CheckPermission(string permission)
    {
        return denied.Contains(permission) ? Permission.Denied : Permission.Granted;
    }
}
