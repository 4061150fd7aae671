/*
 * Copies TargetLayer into the sorting order of every Renderer on this object and its children,
 * inactive ones included.
 */
using UnityEngine;

/// <summary>
/// 特效层级设置：把自身及子物体的渲染层级设为目标层级
/// </summary>
public class ParticleLayerSet : MonoBehaviour
{
    public int TargetLayer;

    public void SetTargetLowLayer()
    {
        foreach (Renderer tempRenderer in GetComponentsInChildren<Renderer>(true))
        {
            tempRenderer.sortingOrder = TargetLayer;
        }
    }
}
