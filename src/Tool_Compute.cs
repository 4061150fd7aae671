using UnityEngine;

/// <summary>
/// 计算工具
/// </summary>
public static class Tool_Compute
{
    /// <summary>
    /// 随机整数，包含 min，不包含 max
    /// </summary>
    public static int GetRandom(int min, int max)
    {
        return Random.Range(min, max);
    }
}
