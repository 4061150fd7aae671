using UnityEngine;

/// <summary>
/// GameObject 扩展方法
/// </summary>
public static class GameObjectExtension
{
    /// <summary>
    /// 状态不同时才设置激活状态
    /// </summary>
    public static void SetAct(this GameObject obj, bool state)
    {
        if (obj.activeSelf != state)
        {
            obj.SetActive(state);
        }
    }
}
