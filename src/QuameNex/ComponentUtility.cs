/*
 * Looks up components on a GameObject passed in, on one found by path through GameObjectUtility's
 * cache, or anywhere in the scene by type through ObjectUtility's cache keyed on the type name.
 * Each miss logs a warning and returns null.
 */
using System;
using UnityEngine;
namespace QuameNex
{
    public static class ComponentUtility
    {
        /// <summary>
        /// 検索
        /// </summary>
        public static T Find<T>(GameObject i_target) where T : UnityEngine.Component
        {
            // A null GameObject, such as the result of a failed path lookup, gives null after a
            // warning.
            if (null == i_target)
            {
                Debug.LogWarning("target is null");
                return null;
            }

            return i_target.GetComponent<T>();
        }


        /// <summary>
        /// 検索
        /// </summary>
        public static T Find<T>(string i_goUri) where T : UnityEngine.Component
        {
            GameObject go = GameObjectUtility.Find(i_goUri);

            return Find<T>(go);
        }

        /// <summary>
        /// 検索
        /// </summary>
        public static T FindAny<T>() where T : UnityEngine.Component
        {
            return ObjectUtility.FindOrAddReference<T>(() => UnityEngine.Object.FindObjectOfType<T>());
        }
    }
}
