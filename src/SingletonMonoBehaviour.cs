/*
 * Instance looks up the first active T anew on every read, without caching.
 */
using UnityEngine;

/**
 * シーンに一つだけ置くマネージャ
 */
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
    public static T Instance
    {
        get { return FindObjectOfType<T>(); }
    }
}
