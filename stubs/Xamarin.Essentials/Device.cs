// Stand-in for the Xamarin.Essentials package (its netstandard build only throws): the device, only the members FenbeLix
// uses. Files live under $FENBELIX_DATA, or LocalApplicationData/FenbeLix; the network is always there; every permission
// is granted; the app is the assembly holding FenbeLix.App, on an Android phone.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Xamarin.Essentials
{
    public static class FileSystem
    {
        public static string AppDataDirectory => Folder("files");

        public static string CacheDirectory => Folder("cache");

        static string Folder(string name)
        {
            var root = Environment.GetEnvironmentVariable("FENBELIX_DATA");
            if (string.IsNullOrEmpty(root))
            {
                root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "FenbeLix");
            }
            return Directory.CreateDirectory(Path.Combine(root, name)).FullName;
        }
    }

    // Kept in AppDataDirectory/preferences.json, read and written on each call.
    public static class Preferences
    {
        static readonly object gate = new object();
        static readonly CultureInfo inv = CultureInfo.InvariantCulture;

        public static string Get(string key, string defaultValue) => Read(key) ?? defaultValue;

        public static int Get(string key, int defaultValue) => Read(key) is string s ? int.Parse(s, inv) : defaultValue;

        public static double Get(string key, double defaultValue) => Read(key) is string s ? double.Parse(s, inv) : defaultValue;

        public static DateTime Get(string key, DateTime defaultValue) =>
            Read(key) is string s ? DateTime.FromBinary(long.Parse(s, inv)) : defaultValue;

        public static void Set(string key, string value) => Write(key, value);

        public static void Set(string key, int value) => Write(key, value.ToString(inv));

        public static void Set(string key, double value) => Write(key, value.ToString("R", inv));

        public static void Set(string key, DateTime value) => Write(key, value.ToBinary().ToString(inv));

        public static void Remove(string key) => Write(key, null);

        public static void Clear()
        {
            lock (gate) File.Delete(FilePath);
        }

        static string FilePath => Path.Combine(FileSystem.AppDataDirectory, "preferences.json");

        static Dictionary<string, string> Load() => File.Exists(FilePath)
            ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(FilePath))
            : new Dictionary<string, string>();

        static string Read(string key)
        {
            lock (gate) return Load().TryGetValue(key, out var value) ? value : null;
        }

        static void Write(string key, string value)
        {
            lock (gate)
            {
                var values = Load();
                if (value == null) values.Remove(key); else values[key] = value;
                File.WriteAllText(FilePath, JsonConvert.SerializeObject(values, Formatting.Indented));
            }
        }
    }

    public enum NetworkAccess { Unknown, None, Local, ConstrainedInternet, Internet }

    public static class Connectivity
    {
        public static NetworkAccess NetworkAccess => NetworkAccess.Internet;
    }

    public static class AppInfo
    {
        // The app's assembly: the one holding FenbeLix.App, else the entry assembly.
        internal static Assembly App =>
            AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetType("FenbeLix.App") != null) ?? Assembly.GetEntryAssembly();

        /// <summary>
        /// The real AppInfo gives the Android package name from the manifest; this stub gives the
        /// assembly's simple name, or null when no assembly is found.
        /// </summary>
        public static string PackageName => App?.GetName().Name;
    }

    public static class VersionTracking
    {
        // Nothing in the app reads the version history, only the current version.
        public static void Track()
        {
        }

        /// <summary>
        /// The real class reads the app's version name; here it is the informational version with
        /// any '+' build suffix cut off, falling back to the assembly version.
        /// </summary>
        public static string CurrentVersion =>
            AppInfo.App?.GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion.Split('+')[0]
            ?? AppInfo.App?.GetName().Version.ToString();
    }

    public readonly struct DevicePlatform : IEquatable<DevicePlatform>
    {
        readonly string name;

        DevicePlatform(string name) => this.name = name;

        public static DevicePlatform Android { get; } = new DevicePlatform("Android");

        public bool Equals(DevicePlatform other) => name == other.name;

        public override bool Equals(object obj) => obj is DevicePlatform other && Equals(other);

        public override int GetHashCode() => name?.GetHashCode() ?? 0;

        public override string ToString() => name;

        public static bool operator ==(DevicePlatform left, DevicePlatform right) => left.Equals(right);

        public static bool operator !=(DevicePlatform left, DevicePlatform right) => !left.Equals(right);
    }

    public static class DeviceInfo
    {
        public static DevicePlatform Platform => DevicePlatform.Android;
    }

    public enum PermissionStatus { Unknown, Denied, Disabled, Granted, Restricted }

    public static class Permissions
    {
        public abstract class BasePermission
        {
        }

        public class LocationWhenInUse : BasePermission
        {
        }

        public class Camera : BasePermission
        {
        }

        public static Task<PermissionStatus> CheckStatusAsync<T>() where T : BasePermission, new() =>
            Task.FromResult(PermissionStatus.Granted);

        public static Task<PermissionStatus> RequestAsync<T>() where T : BasePermission, new() =>
            Task.FromResult(PermissionStatus.Granted);
    }

    public class FeatureNotSupportedException : NotSupportedException
    {
        public FeatureNotSupportedException(string message) : base(message)
        {
        }
    }

    public class FeatureNotEnabledException : InvalidOperationException
    {
        public FeatureNotEnabledException(string message) : base(message)
        {
        }
    }
}
