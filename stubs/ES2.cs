// Stand-in for Easy Save 2 (ES2): a component's saved values as a JSON file of that name under
// Application.persistentDataPath. Saved are its public and [SerializeField] fields and its public
// auto-properties of plain types: numbers, bools, strings, enums, and arrays and lists of those.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using UnityEngine;

public static class ES2
{
    static readonly JsonSerializerOptions options = new JsonSerializerOptions { WriteIndented = true, NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals, Converters = { new JsonStringEnumConverter() } };

    static string PathOf(string name) => Path.Combine(Application.persistentDataPath, name);

    public static bool Exists(string name) => File.Exists(PathOf(name));

    public static void Delete(string name) => File.Delete(PathOf(name));

    public static void Save<T>(T data, string name)
    {
        var json = new JsonObject();
        foreach (var (key, field) in Members(data.GetType()))
            json[key] = JsonSerializer.SerializeToNode(field.GetValue(data), field.FieldType, options);
        string path = PathOf(name);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, json.ToJsonString(options));
    }

    /// <summary>Reads the file back into the object; members the file lacks keep their values.</summary>
    public static void Load<T>(string name, T data)
    {
        var json = JsonNode.Parse(File.ReadAllText(PathOf(name))).AsObject();
        foreach (var (key, field) in Members(data.GetType()))
            if (json.TryGetPropertyValue(key, out JsonNode node))
                field.SetValue(data, node?.Deserialize(field.FieldType, options));
    }

    // The saved members by name: fields as they are, auto-properties through their backing fields.
    static IEnumerable<(string, FieldInfo)> Members(Type type)
    {
        for (Type t = type; t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (f.IsInitOnly || !IsPlain(f.FieldType)) continue;
                if (f.IsPublic || f.IsDefined(typeof(SerializeField)))
                    yield return (f.Name, f);
                else if (f.Name.StartsWith("<") && f.Name.EndsWith(">k__BackingField"))
                {
                    string property = f.Name.Substring(1, f.Name.IndexOf('>') - 1);
                    if (t.GetProperty(property, BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly)?.SetMethod?.IsPublic == true)
                        yield return (property, f);
                }
            }
    }

    static bool IsPlain(Type t)
    {
        if (t.IsArray) t = t.GetElementType();
        else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) t = t.GetGenericArguments()[0];
        return t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal);
    }
}
