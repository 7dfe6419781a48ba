/*
 * Finds GameObjects by name or path, reusing results held weakly in the ObjectUtility cache, and
 * strips a GameObject of all its children.
 */
using UnityEngine;
namespace QuameNex
{
    public static class GameObjectUtility
    {
        /// <summary>
        /// 検索
        /// </summary>
        public static GameObject Find(string i_uri)
        {
            return ObjectUtility.FindOrAddReference<GameObject>(i_uri, (m) => GameObject.Find(m));
        }

        /// <summary>
        /// GameObjectの全ての子オブジェクトを削除
        /// </summary>
        public static void DestroyAllChildren(GameObject i_goRoot)
        {
            if (null == i_goRoot)
            {
                return;
            }

            // 破棄
            while (i_goRoot.transform.childCount != 0)
            {
                // Destroy unparents the child first during play, so childCount falls on each pass
                // and index 0 is always the next child.
                var go = i_goRoot.transform.GetChild(0);
				ObjectUtility.Destroy(go.gameObject);
            }
        }

    }
}
