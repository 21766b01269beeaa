/*
 * Finds concrete subclasses of DataWithID<T> in their defining assembly and passes each, with one
 * file path, to GameExcelManagerLoader, one per frame.
 */
using Dorvimex.Core.Data;
using Dorvimex.Game.Utilities;
using System.Collections;
using System.Linq;
using System.Reflection;

public class UnityGameExcelManagerLoader 
{
    private static UnityGameExcelManagerLoader instance = null;
    private UnityGameExcelManagerLoader()
    {
        
    }
    public static UnityGameExcelManagerLoader Instance {
        get {
            // Built on first access; the private constructor prevents any other instance.
            if (instance == null) {
                instance = new UnityGameExcelManagerLoader();
            }
            return instance;
        }       
    }

    public IEnumerator initialExcelManagers<T> (string filePath)
    {
        Assembly targetAssembly = null;

        targetAssembly = Assembly.GetAssembly (typeof (DataWithID<T>));

        var managerTypes = targetAssembly.GetTypes ().Where (myType => myType.IsClass && !myType.IsAbstract && myType.IsSubclassOf (typeof (DataWithID<T>)));
        foreach (var type in managerTypes) {
            GameExcelManagerLoader.initialExcelManager (type, filePath);
            // Yielding per type spreads loading over frames; nothing runs until the enumerator is
            // iterated, for example by StartCoroutine.
            yield return new UnityEngine.WaitForEndOfFrame ();
        }
    }
   
}
