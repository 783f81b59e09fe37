// Stand-in for Windows.Storage: local settings kept in a file with their value types, and real folders and files.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using IOPath = System.IO.Path;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Windows.Foundation.Collections;

namespace Windows.Storage
{
    public enum ApplicationDataCreateDisposition { Always, Existing }
    public enum StorageDeleteOption { Default, PermanentDelete }

    public interface IStorageFile { string Name { get; } string Path { get; } }

    public sealed class ApplicationData
    {
        private static ApplicationData _current;

        /// <summary>Folder under which each package keeps its data; WINDOWS_STANDIN_APPDATA moves it.</summary>
        internal static string Root { get; set; } = Environment.GetEnvironmentVariable("WINDOWS_STANDIN_APPDATA")
            ?? IOPath.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "WindowsStandIn");

        private ApplicationData()
        {
            string packageFolder = IOPath.Combine(Root, ApplicationModel.Package.Current.Id.Name);
            LocalCacheFolder = StorageFolder.Create(IOPath.Combine(packageFolder, "LocalCache"));
            LocalSettings = ApplicationDataContainer.Load(IOPath.Combine(packageFolder, "settings.json"));
        }

        public static ApplicationData Current => _current ??= new ApplicationData();
        public ApplicationDataContainer LocalSettings { get; }
        public StorageFolder LocalCacheFolder { get; }

        internal static void Reset(string root)
        {
            Root = root;
            _current = null;
        }
    }

    public sealed class ApplicationDataContainer
    {
        private readonly Dictionary<string, ApplicationDataContainer> _containers = new Dictionary<string, ApplicationDataContainer>();
        private readonly Action _save;

        private ApplicationDataContainer(string name, Action save)
        {
            Name = name;
            _save = save;
            Values = new SettingsValues(save);
        }

        public string Name { get; }
        public IPropertySet Values { get; }

        /// <summary>
        /// The disposition is ignored and a missing container is always created, whereas Existing
        /// in the real class never creates one.
        /// </summary>
        public ApplicationDataContainer CreateContainer(string name, ApplicationDataCreateDisposition disposition)
        {
            if (!_containers.TryGetValue(name, out var container))
            {
                _containers[name] = container = new ApplicationDataContainer(name, _save);
                _save();
            }
            return container;
        }

        internal static ApplicationDataContainer Load(string file)
        {
            ApplicationDataContainer root = null;
            root = new ApplicationDataContainer(string.Empty, () =>
            {
                Directory.CreateDirectory(IOPath.GetDirectoryName(file));
                File.WriteAllText(file, root.ToJson().ToJsonString());
            });
            if (File.Exists(file))
                root.Read(JsonNode.Parse(File.ReadAllText(file)).AsObject());
            return root;
        }

        private JsonObject ToJson() => new JsonObject
        {
            ["values"] = new JsonObject(Values.Select(v => KeyValuePair.Create(v.Key,
                (JsonNode)new JsonArray(v.Value.GetType().FullName, Convert.ToString(v.Value, CultureInfo.InvariantCulture))))),
            ["containers"] = new JsonObject(_containers.Select(c => KeyValuePair.Create(c.Key, (JsonNode)c.Value.ToJson()))),
        };

        private void Read(JsonObject json)
        {
            var values = (SettingsValues)Values;
            foreach (var value in json["values"].AsObject())
                values.Load(value.Key, Convert.ChangeType((string)value.Value[1], Type.GetType((string)value.Value[0]), CultureInfo.InvariantCulture));
            foreach (var container in json["containers"].AsObject())
                (_containers[container.Key] = new ApplicationDataContainer(container.Key, _save)).Read(container.Value.AsObject());
        }

        /// <summary>Values of a container; a missing key reads as null, and every change is saved.</summary>
        private sealed class SettingsValues : Dictionary<string, object>, IPropertySet
        {
            private readonly Action _save;
            public SettingsValues(Action save) => _save = save;

            internal void Load(string key, object value) => base[key] = value;

            object IDictionary<string, object>.this[string key]
            {
                get => TryGetValue(key, out var value) ? value : null;
                set
                {
                    if (value == null) base.Remove(key); else base[key] = value;
                    _save();
                }
            }

            void IDictionary<string, object>.Add(string key, object value) { Add(key, value); _save(); }
            bool IDictionary<string, object>.Remove(string key) { bool removed = Remove(key); _save(); return removed; }
        }
    }

    public sealed class StorageFolder
    {
        private StorageFolder(string path) => Path = path;

        public string Name => IOPath.GetFileName(Path.TrimEnd(IOPath.DirectorySeparatorChar));
        public string Path { get; }

        internal static StorageFolder Create(string path)
        {
            Directory.CreateDirectory(path);
            return new StorageFolder(path);
        }

        public async Task<StorageFile> GetFileAsync(string name)
        {
            string path = IOPath.Combine(Path, name);
            if (!File.Exists(path))
                throw new FileNotFoundException("The system cannot find the file specified.", name);
            return new StorageFile(path);
        }

        public async Task<StorageFile> CreateFileAsync(string desiredName)
        {
            string path = IOPath.Combine(Path, desiredName);
            using (new FileStream(path, FileMode.CreateNew)) { }
            return new StorageFile(path);
        }
    }

    public sealed class StorageFile : IStorageFile
    {
        internal StorageFile(string path) => Path = path;

        public string Name => IOPath.GetFileName(Path);
        public string Path { get; }
        public bool IsAvailable => File.Exists(Path);

        /// <summary>
        /// The option is ignored and the file is always deleted for good, where the real Default
        /// moves it to the Recycle Bin.
        /// </summary>
        public async Task DeleteAsync(StorageDeleteOption option) => File.Delete(Path);
    }

    public static class FileIO
    {
        public static Task<string> ReadTextAsync(IStorageFile file) => File.ReadAllTextAsync(file.Path);
        public static Task WriteTextAsync(IStorageFile file, string contents) => File.WriteAllTextAsync(file.Path, contents);
    }
}

namespace Windows.Storage.Streams
{
    public interface IBuffer
    {
        uint Length { get; }
    }

    internal sealed class Buffer : IBuffer
    {
        internal Buffer(byte[] bytes) => Bytes = bytes;
        internal byte[] Bytes { get; }
        public uint Length => (uint)Bytes.Length;
    }

    public sealed class DataReader
    {
        private readonly byte[] _bytes;
        private int _position;

        private DataReader(byte[] bytes) => _bytes = bytes;

        /// <summary>
        /// Accepts only this file's Buffer and throws InvalidCastException for any other IBuffer,
        /// which the real reader would read.
        /// </summary>
        public static DataReader FromBuffer(IBuffer buffer) => new DataReader(((Buffer)buffer).Bytes);

        public void ReadBytes(byte[] value)
        {
            Array.Copy(_bytes, _position, value, 0, value.Length);
            _position += value.Length;
        }
    }

    public interface IRandomAccessStreamReference { }

    public sealed class RandomAccessStreamReference : IRandomAccessStreamReference
    {
        private RandomAccessStreamReference(IStorageFile file) => File = file;
        internal IStorageFile File { get; }
        public static RandomAccessStreamReference CreateFromFile(IStorageFile file) => new RandomAccessStreamReference(file);
    }
}
