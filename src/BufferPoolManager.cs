/*
 * Pools idle GameObjects by Resources path: GetObj reuses a hidden object pushed back under the
 * same path or instantiates a new one, and pushObj hides an object and files it for reuse. Both
 * use the path string as the key, so an object must be pushed under the path it was taken with.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 缓存池：按预制体路径保存用完的物体，取用时优先复用，没有时从Resources加载新的。
/// </summary>
public class BufferPoolManager : SingletonBase<BufferPoolManager>
{
    //路径对应的闲置物体
    private Dictionary<string, List<GameObject>> PoolDic = new Dictionary<string, List<GameObject>>();

    /// <summary>
    /// 取出对应路径的物体，激活后交给回调
    /// </summary>
    public void GetObj(string path, UnityAction<GameObject> callback)
    {
        GameObject Obj;
        if (PoolDic.ContainsKey(path) && PoolDic[path].Count > 0)
        {
            Obj = PoolDic[path][0];
            PoolDic[path].RemoveAt(0);
            Obj.SetActive(true);
        }
        else
        {
            Obj = Object.Instantiate(Resources.Load<GameObject>(path));
            // Naming the clone after its path lets a caller push it back using obj.name.
            Obj.name = path;
        }
        callback(Obj);
    }

    /// <summary>
    /// 放回对应路径的物体，放回时隐藏
    /// </summary>
    public void pushObj(string path, GameObject obj)
    {
        obj.SetActive(false);
        if (!PoolDic.ContainsKey(path))
        {
            PoolDic.Add(path, new List<GameObject>());
        }
        PoolDic[path].Add(obj);
    }

    /// <summary>
    /// 清空缓存池（切换场景前调用，旧场景的物体会被销毁）
    /// </summary>
    public void Clear()
    {
        PoolDic.Clear();
    }
}
