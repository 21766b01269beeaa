/*
 * Lazily created singleton whose coroutine finds each concrete subclass of DataWithID<T> in that
 * type's assembly and passes it, with filePath, to GameExcelManagerLoader.initialExcelManager,
 * yielding a frame between types.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Dorvimex.Core.Data;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Utilities;

public class UnityExcelManagerLoader {
    private static UnityExcelManagerLoader instance;

    public static UnityExcelManagerLoader Instance {
        get  {
            if (instance == null) {
                instance = new UnityExcelManagerLoader();
            }
            return instance;
        }
    }

    private UnityExcelManagerLoader () { }
    /// <summary>
    /// When true, initialExcelManagers skips the scan and only waits one frame.
    /// </summary>
    public bool ExcelIsAlreadyLoaded = false;

    public IEnumerator initialExcelManagers<T>(string filePath) {
        if (!ExcelIsAlreadyLoaded) {
            Assembly targetAssembly = null;
            targetAssembly = Assembly.GetAssembly(typeof(DataWithID<T>));

            var ret = new Dictionary<string, byte[]>();
            foreach(Type type in targetAssembly.GetTypes().Where(myType => myType.IsClass && !myType.IsAbstract && myType.IsSubclassOf(typeof(DataWithID<T>)))) {
                DorvimexTuple<string, byte[]> tuple = GameExcelManagerLoader.initialExcelManager(type, filePath);
                // Null results are skipped, and a repeated key keeps its first entry, so Add never
                // throws.
                if (tuple != null && !ret.ContainsKey(tuple.item1))
                    ret.Add(tuple.item1, tuple.item2);

                // When run by StartCoroutine, this spreads loading one type per frame.
                yield return new WaitForEndOfFrame();
            }
        }

        // Runs even when loading is skipped, so the coroutine always yields at least once.
        yield return new WaitForEndOfFrame();
    }
}
