/*
 * Loads the BloodBar prefab in Awake and stores it in DictionaryGameObjects under the key
 * "BloodBar" for lookup by name.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameObjectLoader : GALSAROSingletonMonoBehaviour<GameObjectLoader>
{
    public Dictionary<string, GameObject> DictionaryGameObjects = new Dictionary<string, GameObject>();

    protected override void Awake()
    {
        base.Awake();
        var bloodBar = Resources.Load("Prefabs/BloodBar") as GameObject; 
        if (bloodBar == null)
        {
            Debug.Log("null cmnr");
        }
        // A missing prefab is only logged; the null result is still stored.
        DictionaryGameObjects.Add("BloodBar",bloodBar);
    }
}
