using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using Dorvimex.Core.Data;
using Dorvimex.Core.DataStructures;
using UnityEngine;

/// <summary>
/// Fills the table managers: for a row class X it takes the asset "X" (editor path
/// filePath + "X.bytes") from the CSVData.unity3d bundle, hands its bytes to X's manager as
/// DataStream and initializes it. The manager is the subclass of DataWithIDManager&lt;X, key&gt;
/// that declares a static Instance, or the plain DataWithIDManager&lt;X, key&gt; when there is none.
/// </summary>
public static class GameExcelManagerLoader
{
    public const string CSV_BUNDLE_NAME = "CSVData.unity3d";

    /// <summary>
    /// Told how long each table took, e.g. "HeroExcelEntity 12ms\n".
    /// </summary>
    public static Action<string> debugExcelTimeFunc = null;

    public static void initialExcelManagers<T>(string filePath)
    {
        Assembly targetAssembly = Assembly.GetAssembly(typeof(DataWithID<T>));
        foreach (Type type in targetAssembly.GetTypes().Where(myType => myType.IsClass && !myType.IsAbstract && myType.IsSubclassOf(typeof(DataWithID<T>))))
        {
            initialExcelManager(type, filePath);
        }
    }

    /// <summary>
    /// Null when the bundle holds no table for this row class (records that are not tables).
    /// </summary>
    public static DorvimexTuple<string, byte[]> initialExcelManager(Type entityType, string filePath)
    {
        Stopwatch watch = Stopwatch.StartNew();
        string name = entityType.Name;
        TextAsset asset = DorvimexAssetBundleReader.LoadAsset<TextAsset>(name, filePath + "{0}.bytes", CSV_BUNDLE_NAME);
        if (asset == null || asset.bytes == null)
            return null;

        Type keyType = findKeyType(entityType);
        Type baseManagerType = typeof(DataWithIDManager<,>).MakeGenericType(entityType, keyType);

        // Creating the subclass's own Instance registers it as the shared instance.
        Type managerType = entityType.Assembly.GetTypes().FirstOrDefault(t => t.IsClass && !t.IsAbstract && t.IsSubclassOf(baseManagerType));
        if (managerType != null)
        {
            MemberInfo own = managerType.GetMember("Instance", BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly).FirstOrDefault();
            if (own is FieldInfo)
                ((FieldInfo)own).GetValue(null);
            else if (own is PropertyInfo)
                ((PropertyInfo)own).GetValue(null, null);
        }

        object manager = baseManagerType.GetProperty("Instance", BindingFlags.Public | BindingFlags.Static).GetValue(null, null);
        baseManagerType.GetProperty("DataStream").SetValue(manager, new MemoryStream(asset.bytes), null);
        baseManagerType.GetMethod("Initialize").Invoke(manager, new object[] { true });

        watch.Stop();
        if (debugExcelTimeFunc != null)
            debugExcelTimeFunc(string.Format("{0} {1}ms\n", name, watch.ElapsedMilliseconds));

        return new DorvimexTuple<string, byte[]>(name, asset.bytes);
    }

    private static Type findKeyType(Type entityType)
    {
        for (Type t = entityType; t != null; t = t.BaseType)
        {
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(DataWithID<>))
                return t.GetGenericArguments()[0];
        }
        return null;
    }
}
