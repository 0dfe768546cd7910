// Stands in for the ResmgrNative resource manager's platform class: names the platform folder of the resource cache.
#pragma warning disable CS8981
using System;

public class platform
{
    public static string platformString = OperatingSystem.IsWindows() ? "windows" : OperatingSystem.IsMacOS() ? "osx" : "linux";
}
