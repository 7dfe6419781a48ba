/*
 * Keeps a static cache from string keys to weak references, so repeated scene lookups can skip the
 * search. FindOrAddReference first asks FindReference, which drops entries whose target was
 * collected or whose Unity object was destroyed. On a miss it runs the given search and stores the
 * result, while a null result is logged and not cached. The overload without a key uses the simple
 * type name as the key. Destroy picks deferred or immediate destruction by play mode.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace QuameNex
{
    public static class ObjectUtility
    {

        /// <summary>
        /// キャッシュ
        /// </summary>
        internal static System.Collections.Generic.Dictionary<string, WeakReference> dicObject = new Dictionary<string, WeakReference>();


        /// <summary>
        /// キャッシュから検索します
        /// </summary>
        internal static T FindReference<T>(string i_uri) where T : class
        {
            WeakReference reference;

            if (dicObject.TryGetValue(i_uri, out reference) == false)
            {
                return null;
            }

            // A collected or destroyed target leaves a stale entry; removing it lets the next
            // FindOrAddReference search again.
            if (reference.Target == null || (reference.Target is UnityEngine.Object && (UnityEngine.Object)reference.Target == null))
            {
                dicObject.Remove(i_uri);
                return null;
            }

            // ファイル先と型が異なるかもしれない
            T t = reference.Target as T;
            if (t == null)
            {
                // The entry stays, but FindOrAddReference then searches again and overwrites it
                // with the new result.
                Debug.LogWarning(string.Format("invalid cast: {0} to {1}", reference.Target.GetType(), typeof(T)));
            }

            return t;
        }

        /// <summary>
        /// キャッシュから探し、なければ追加して返します
        /// </summary>
        internal static T FindOrAddReference<T>(string i_uri, Func<string, T> i_findFunction) where T : class
        {
            T t = FindReference<T>(i_uri);
            if (t == null)
            {
                t = i_findFunction(i_uri);
                if (t == null)
                {
                    Debug.LogWarning(string.Format("not found: {0}", i_uri));
                    return null;
                }

                // The object is stored only after a successful search, so a later lookup for a
                // missing object searches again.
                dicObject[i_uri] = new WeakReference(t);
            }

            return t;
        }


        /// <summary>
        /// キャッシュから探し、なければ追加して返します
        /// </summary>
        internal static T FindOrAddReference<T>(Func<T> i_findFunction) where T : class
        {
            var objectName = typeof(T).Name;

            T t = FindReference<T>(objectName);
            if (t == null)
            {
                t = i_findFunction();
                if (t == null)
                {
                    Debug.LogWarning(string.Format("not found: {0}", objectName));
                    return null;
                }

                dicObject[objectName] = new WeakReference(t);
            }

            return t;
        }
        
        /// <summary>
        /// 削除
        /// </summary>
        public static void Destroy(UnityEngine.Object i_obj)
        {
            if (null == i_obj)
            {
                return;
            }

            if (Application.isPlaying)
            {
                if (i_obj is GameObject)
                {
                    GameObject go = (i_obj as GameObject);
                    // Unparenting matters because Destroy waits until the end of the frame;
                    // without it, DestroyAllChildren would keep finding the same child at index 0.
                    go.transform.parent = null;
                }

                GameObject.Destroy(i_obj);
            }
            else
            {
                // Outside play mode Unity does not allow deferred Destroy, so the object is
                // removed at once.
                GameObject.DestroyImmediate(i_obj);
            }
        }
    }
}
