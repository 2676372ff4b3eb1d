/*
 * From Start on, keeps this game object alive across scene loads.
 */
using UnityEngine;

public class DoNotDestroy: MonoBehaviour  
{
    void Start()
    {
        DontDestroyOnLoad(gameObject);
    }
}
