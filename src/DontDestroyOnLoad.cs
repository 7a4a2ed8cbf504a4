/*
 * Keeps the first object carrying this script across scene loads and destroys any later copy, so
 * one instance survives.
 */
using UnityEngine;

public class DontDestroyOnLoad : MonoBehaviour
{
    public static DontDestroyOnLoad Instance = null;
    void Awake()
    {
        if(Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }

        else if(Instance != this)
        {
            Destroy(gameObject);
        }
    }
}
