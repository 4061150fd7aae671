/*
 * Keeps one stack of inactive copies per prefab, plus a map from each copy it instantiated back to
 * its prefab. GetObj pops a live copy or instantiates a new one, detaches it to the scene root and
 * activates it. Recycle deactivates a known copy, parents it under a hidden PoolRoot and pushes it
 * back, while unknown objects are destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 物体对象池：按预制体取出激活的副本，回收时隐藏并放到池根节点下
/// </summary>
public static class GameObjectPoolManager
{
    private static Dictionary<GameObject, Stack<GameObject>> poolDic = new Dictionary<GameObject, Stack<GameObject>>();
    /// <summary>
    /// 池里创建的物体对应的预制体
    /// </summary>
    private static Dictionary<GameObject, GameObject> objPrefabDic = new Dictionary<GameObject, GameObject>();
    private static Transform poolRoot;

    public static GameObject GetObj(string path)
    {
        return GetObj(Resources.Load<GameObject>(path));
    }

    public static GameObject GetObj(GameObject prefab)
    {
        if (prefab == null)
        {
            return null;
        }
        GameObject tempObj = null;
        Stack<GameObject> tempStack;
        if (poolDic.TryGetValue(prefab, out tempStack))
        {
            // 已销毁的物体等于 null，跳过
            while (tempObj == null && tempStack.Count > 0)
            {
                tempObj = tempStack.Pop();
            }
        }
        if (tempObj == null)
        {
            tempObj = Object.Instantiate(prefab);
            // Only copies made here are recorded, which lets Recycle tell pooled objects from
            // others.
            objPrefabDic[tempObj] = prefab;
        }
        tempObj.transform.SetParent(null);
        tempObj.SetActive(true);
        return tempObj;
    }

    /// <summary>
    /// 回收；不是池创建的物体直接销毁
    /// </summary>
    public static void Recycle(GameObject obj)
    {
        if (obj == null)
        {
            return;
        }
        GameObject tempPrefab;
        if (!objPrefabDic.TryGetValue(obj, out tempPrefab))
        {
            Object.Destroy(obj);
            return;
        }
        if (poolRoot == null)
        {
            poolRoot = new GameObject("PoolRoot").transform;
            // The root is inactive so pooled children stay hidden; it is rebuilt whenever it has
            // been destroyed.
            poolRoot.gameObject.SetActive(false);
        }
        obj.SetActive(false);
        obj.transform.SetParent(poolRoot);
        Stack<GameObject> tempStack;
        if (!poolDic.TryGetValue(tempPrefab, out tempStack))
        {
            tempStack = new Stack<GameObject>();
            poolDic[tempPrefab] = tempStack;
        }
        // Recycling the same copy twice pushes it once, so GetObj cannot hand it to two callers.
        if (!tempStack.Contains(obj))
        {
            tempStack.Push(obj);
        }
    }
}
