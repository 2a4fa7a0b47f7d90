// Stand-in for Unity's PlayerPrefs (JSON in a file under persistentDataPath) and JsonUtility (Newtonsoft.Json over
// the fields that Unity serializes). Not Unity's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static partial class PlayerPrefs
    {
        static Dictionary<string, JToken> values = new Dictionary<string, JToken>();
        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");

        internal static void Reload()
        {
            values = File.Exists(FilePath)
                ? JsonConvert.DeserializeObject<Dictionary<string, JToken>>(File.ReadAllText(FilePath))
                : new Dictionary<string, JToken>();
        }

        public static void SetString(string key, string value) => values[key] = value;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out JToken v) && v.Type == JTokenType.String ? (string)v : defaultValue;
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out JToken v) && v.Type == JTokenType.Integer ? (int)v : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => values.TryGetValue(key, out JToken v) && (v.Type == JTokenType.Float || v.Type == JTokenType.Integer) ? (float)v : defaultValue;
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteKey(string key) => values.Remove(key);
        public static void DeleteAll() => values.Clear();

        /// <summary>Writes every pref to the file.</summary>
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(values, Formatting.Indented));
        }
    }

    public static partial class JsonUtility
    {
        /// <summary>Serializes public fields and [SerializeField] fields, as Unity does; no properties.</summary>
        class UnityFields : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                var members = new List<MemberInfo>();
                for (Type t = objectType; t != null && t != typeof(object); t = t.BaseType)
                {
                    // Fields whose type is a class without [Serializable] are still written and
                    // read here, unlike Unity's JsonUtility, which skips them.
                    members.InsertRange(0, t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(f => !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.Name.Contains("<")));
                }
                return members;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                return p;
            }

            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                JsonObjectContract c = base.CreateObjectContract(objectType);
                if (c.DefaultCreator == null && !objectType.IsAbstract) c.DefaultCreator = () => Activator.CreateInstance(objectType, true);
                return c;
            }
        }

        /// <summary>
        /// Newtonsoft also handles dictionaries and top-level arrays, which Unity's JsonUtility
        /// does not serialize.
        /// </summary>
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new UnityFields(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
        };

        public static string ToJson(object obj) => ToJson(obj, false);
        public static string ToJson(object obj, bool prettyPrint) => obj == null ? "" : JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, settings);
        public static void FromJsonOverwrite(string json, object objectToOverwrite) => JsonConvert.PopulateObject(json, objectToOverwrite, settings);
    }
}
