/*
 * Gathers the play screen's shared helpers. These are a message object of callbacks between the
 * view and the letter cells, factories for the window descriptions the UI manager opens and
 * closes, and singletons that play named sounds, place pooled particle effects at a chosen render
 * layer, and look up sprites and text styles in ResourceManager's pools. For a missing key the
 * lookup helpers return null, return a default value or change nothing instead of throwing, so
 * callers must be ready for those results.
 */
using System;
using System.Collections.Generic;
using BrivaRix.HiBase.Common;

using BrivaRix.HiGame.Controller;
using BrivaRix.HiGame.View;
using BrivaRix.HiGame.View.Data;

using BrivaRix.CallaVik.View.Data;
using BrivaRix.CallaVikView.WordJumblePlaySDK;
using BrivaRix.UIFramework;

using UnityEngine;
using Sprite = UnityEngine.Sprite;

/// <summary>
/// 认识界面与逻辑之间的通讯
/// </summary>
public class ViewToCellMessage
{
    public Action<int> ClickCallback; //通知按下字块，携带id
    public Action<int, int> EnterCallback; //通知进入，携带id，携带与进入点的碰撞数据。准备放置
    public Action<int> ExitCallback; //通知离开，携带id 离开则返回重置等待中的状态
    public Action CheckResultCallback; //当接收到要求检查结果
    public Func<bool> CheckEnterLock; //检查进入锁
    public Action<int> OpenEnterLock; //提醒释放进入锁
    /// <summary>
    /// Every callback starts as a no-op and CheckEnterLock starts out returning false. Callers can
    /// therefore invoke any of them without null checks and override only the ones they need.
    /// </summary>
    public ViewToCellMessage()
    {
        CheckEnterLock = () => false;
        OpenEnterLock = (pointId) => { };
        ClickCallback = (id) => { };
        CheckResultCallback = () => { };
        EnterCallback = (id, pointId) => { };
        ExitCallback = (id) => { };
    }
}
public class PlayViewManager
{
    /// <summary>
    /// The static templates only supply a path and a type. The getters below copy these into a
    /// fresh WindowData, so a template's own UIData instance is never handed out and each caller's
    /// data travels with its own request.
    /// </summary>
    private static WindowData GameUIWindowData = new WindowData
    {
        Path = "UIPrefabs/PlayUI/PlayUI",
        UIType = UIType.Normal,
        UIData = new GameMainUIData(),
    };
    /// <summary>
    /// The guide layer carries no UIData at all.
    /// </summary>
    private static WindowData GuideUIWindowData = new WindowData
    {
        Path = "UIPrefabs/GuideUI/GuideLayer",
        UIType = UIType.Normal,
    };
    private static WindowData ExtraUIWindowData = new WindowData
    {
        Path = "UIPrefabs/ExtraUI/ExtraUI",
        UIType = UIType.PopUp,
        UIData = new ExtraUIData(),
    };
    private static WindowData ClueUIWindowData = new WindowData
    {
        Path = "UIPrefabs/ClueUI/ClueUI",
        UIType = UIType.PopUp,
        UIData = new ClueUIShowData(),
    };

    private static WindowData LevelCompleteUIWindowData = new WindowData
    {
        Path = "UIPrefabs/LevelCompleteUI/LevelCompleteUI",
        UIType = UIType.PopUp,
        UIData = new LevelCompleteUI1Data(),
    };
    /// <summary>
    /// Each call builds a new WindowData, so callers may change the returned object without
    /// touching the template.
    /// </summary>
    public static WindowData GetGameUIWindowData(GameMainUIData uiData)
    {
        WindowData windowData = new WindowData
        {
            Path = GameUIWindowData.Path,
            UIType = GameUIWindowData.UIType,
            UIData = uiData,
        };
        return windowData;
    }
    public static WindowData GetGuideUIWindowData()
    {
        WindowData windowData = new WindowData
        {
            Path = GuideUIWindowData.Path,
            UIType = GuideUIWindowData.UIType,
        };
        return windowData;
    }

    public static WindowData GetExtraUIWindowData(ExtraUIData uiData)
    {
        WindowData windowData = new WindowData
        {
            Path = ExtraUIWindowData.Path,
            UIType = ExtraUIWindowData.UIType,
            UIData = uiData,
        };
        return windowData;
    }
    /// <summary>
    /// Windows close themselves by passing null here, so the closing request carries only the path
    /// and the type.
    /// </summary>
    public static WindowData GetClueUIWindowData(ClueUIShowData uiData)
    {
        WindowData windowData = new WindowData
        {
            Path = ClueUIWindowData.Path,
            UIType = ClueUIWindowData.UIType,
            UIData = uiData,
        };
        return windowData;
    }
    public static WindowData GetLevelCompleteUIWindowData(LevelCompleteUI1Data uiData)
    {
        WindowData windowData = new WindowData
        {
            Path = LevelCompleteUIWindowData.Path,
            UIType = LevelCompleteUIWindowData.UIType,
            UIData = uiData,
        };
        return windowData;
    }
}
public class PlayViewAudioController : Singleton<PlayViewAudioController>
{
    //生命周期明确，不自动播放音乐
    public void PlayBgMusic()
    {
    }
    public void PlayClickAudio()
    {
        MonoSingleton<AudioManager>.Instance.PlayAudio("s_click");
    }
    public void PlayCardChooseAudio()
    {
        //"戳上字"
        MonoSingleton<AudioManager>.Instance.PlayAudio("GameUI_ClickCard_0");
    }
    public void PlayCardChooseSuccessAudio()
    {
        //"拼对声"
        MonoSingleton<AudioManager>.Instance.PlayAudio("GameUI_Correct");
    }
    public void PlayExtraShowAudio()
    {
        //额外奖励弹出
        MonoSingleton<AudioManager>.Instance.PlayAudio("GameUI_ExtraShow_02");
    }
    public void PlayExtraCollectAudio()
    {
        MonoSingleton<AudioManager>.Instance.PlayAudio("coin_fly");
    }
    public void PlayHintAudio()
    {
        //点击提示
        MonoSingleton<AudioManager>.Instance.PlayAudio("GameUI_Hint");
    }
    public void PlaySuperHintAudio()
    {
        //点击提示
        MonoSingleton<AudioManager>.Instance.PlayAudio("GameUI_SuperHint");
    }
    public void PlayClueAudio()
    {
        //"线索"
        MonoSingleton<AudioManager>.Instance.PlayAudio("GameUI_Clue_" + Tool_Compute.GetRandom(1, 6).ToString("00"));
    }
    public void PlayClueFinishAudio()
    {
        //"线索完成"
        MonoSingleton<AudioManager>.Instance.PlayAudio("GameUI_ClueFinish");
    }

}
public class PlayViewEffectController : Singleton<PlayViewEffectController>
{
    private static Dictionary<string, int> BgParticleList;
    /// <summary>
    /// This is the default sort base. Effect names routed through SetParticleRenderLayer end up at
    /// BaseLayer + 5, which is 205 with this value.
    /// </summary>
    public int BaseLayer = 200;
    public bool CheckBgContains(string BgResourcesId)
    {
        // Reports whether the effect pool holds this key, the same check the Add methods make
        // before they take an instance.
        return ResourceManager.EffectPool.ContainsKey(BgResourcesId);
    }
    //这个方法是把背景粒子添加到场景中 BaseLayer 200是为了保证粒子不会被遮到
    //内部能过处理使得通过BaseLayer给粒子的不同层级
    public Transform AddBgParticleAndTargetLayer(Transform parent, string name, int baseLayer = 0)
    {
        // A child already named after the effect blocks a second copy. The new instance is renamed
        // to the key so that this check finds it next time.
        if (parent.Find(name) == null && ResourceManager.EffectPool.ContainsKey(name))
        {
            // The layer is written into the pooled source object's ParticleLayerSet before an
            // instance is taken from the pool.
            SetLayer(name, baseLayer);
            GameObject obj_Particle = GameObjectPoolManager.GetObj(ResourceManager.EffectPool[name]);
            if (obj_Particle != null)
            {
                obj_Particle.name = name;
                obj_Particle.transform.SetParent(parent);
                // As the first sibling, the effect is drawn before the parent's other children.
                obj_Particle.transform.SetAsFirstSibling();
                obj_Particle.transform.localPosition = Vector3.zero;
                obj_Particle.transform.localScale = Vector3.one;
                return obj_Particle.transform;
            }
        }
        // Returns null when the key is unknown, when a copy already exists, or when the pool
        // returns nothing.
        return null;
    }

    public Transform AddParticle(Transform parent, string name, float closeTime, Action callBack = null)
    {
        // This timed overload has no duplicate check and leaves the instance's name unchanged, so
        // several copies can run side by side.
        if (ResourceManager.EffectPool.ContainsKey(name))
        {
            SetParticleRenderLayer(name);
            GameObject obj_Particle = GameObjectPoolManager.GetObj(ResourceManager.EffectPool[name]);
            if (obj_Particle != null)
            {
                obj_Particle.transform.SetParent(parent);
                obj_Particle.transform.SetAsFirstSibling();
                obj_Particle.transform.localPosition = Vector3.zero;
                obj_Particle.transform.localScale = Vector3.one;
                var Updater = MonoSingleton<TimeUpdateMgr>.Instance;

                // After closeTime seconds the instance goes back to the pool. The callback runs
                // only when it is non-null and has a target instance, so a delegate to a static
                // method, whose Target is null, is not run.
                Updater.AddWaitSecondToPlay(closeTime, () =>
                {
                    GameObjectPoolManager.Recycle(obj_Particle);
                    if (callBack != null && callBack.Target != null)
                    {
                        callBack.Invoke();
                    }
                });
                return obj_Particle.transform;
            }
        }
        return null;
    }
    /// <summary>
    /// Places the effect the same way as the timed overload, but the effect stays until something
    /// else recycles it, and duplicates are refused by name.
    /// </summary>
    public Transform AddParticle(Transform parent, string name)
    {
        if (parent.Find(name) == null && ResourceManager.EffectPool.ContainsKey(name))
        {
            SetParticleRenderLayer(name);
            GameObject obj_Particle = GameObjectPoolManager.GetObj(ResourceManager.EffectPool[name]);
            if (obj_Particle != null)
            {
                obj_Particle.name = name;
                obj_Particle.transform.SetParent(parent);
                obj_Particle.transform.SetAsFirstSibling();
                obj_Particle.transform.localPosition = Vector3.zero;
                obj_Particle.transform.localScale = Vector3.one;
                return obj_Particle.transform;
            }
        }
        return null;
    }
    /// <summary>
    /// Follows the same steps as AddBgParticleAndTargetLayer. The caller's baseLayer, default 0, is
    /// used as given instead of a layer chosen by name.
    /// </summary>
    public Transform AddParticleAndTargetLayer(Transform parent, string name, int baseLayer = 0)
    {
        if (parent.Find(name) == null && ResourceManager.EffectPool.ContainsKey(name))
        {
            SetLayer(name, baseLayer);
            GameObject obj_Particle = GameObjectPoolManager.GetObj(ResourceManager.EffectPool[name]);
            if (obj_Particle != null)
            {
                obj_Particle.name = name;
                obj_Particle.transform.SetParent(parent);
                obj_Particle.transform.SetAsFirstSibling();
                obj_Particle.transform.localPosition = Vector3.zero;
                obj_Particle.transform.localScale = Vector3.one;
                return obj_Particle.transform;
            }
        }
        return null;
    }


    public Transform AddParticleAndTargetLayer(Transform parent, GameObject obj, int baseLayer = 0)
    {
        // Uses the given object's name both for the duplicate check and as the instance name. The
        // layer is set on that object itself before an instance is taken from the pool.
        if (parent.Find(obj.name) == null)
        {
            SetLayer(obj, baseLayer);
            GameObject obj_Particle = GameObjectPoolManager.GetObj(obj);
            if (obj_Particle != null)
            {
                obj_Particle.name = obj.name;
                obj_Particle.transform.SetParent(parent);
                obj_Particle.transform.SetAsFirstSibling();
                obj_Particle.transform.localPosition = Vector3.zero;
                obj_Particle.transform.localScale = Vector3.one;
                return obj_Particle.transform;
            }
        }
        return null;
    }

    //设置特效Layer层级
    private void SetParticleRenderLayer(string name)
    {
        // Every listed effect other than the two guide effects gets BaseLayer + 5, which is also
        // the default, so an unlisted name lands on the same layer.
        int layer = BaseLayer + 5;
        switch (name)
        {
            case "PlayEffect_Combo_01":
                layer = BaseLayer + 5;
                break;
            case "PlayEffect_Combo_02":
                layer = BaseLayer + 5;
                break;
            case "PlayEffect_Combo_03":
                layer = BaseLayer + 5;
                break;
            case "PlayEffect_Combo_04":
                layer = BaseLayer + 5;
                break;
            case "PlayEffect_Combo_05":
                layer = BaseLayer + 5;
                break;
            case "PlayEffect_Theme_01":
                layer = BaseLayer + 5;
                break;
            case "PlayUI_Extra_Collect_01":
                layer = BaseLayer + 5;
                break;
            case "PlayUI_Extra_Full_01":
                layer = BaseLayer + 5;
                break;
            case "PlayUI_HintTips_01":
                layer = BaseLayer + 5;
                break;
            case "PlayUI_SuperHint_Particle_01":
                layer = BaseLayer + 5;
                break;
            case "Guide_Click_Effect_01":
                // Guide effects go one above the guide canvas so that they show over the tutorial
                // overlay.
                layer = Singleton<GuideController>.Instance.GetCanvasLayer()+1;
                break;
            case "Guide_Drag_Effect_01":
                layer = Singleton<GuideController>.Instance.GetCanvasLayer()+1;
                break;
            default:
                break;
        }
        // The chosen layer is applied through the same SetLayer that the explicit-layer methods
        // use.
        SetLayer(name, layer);
    }

    private void SetLayer(string name, int baseLayerNumber)
    {
        // Unknown names, and objects without a ParticleLayerSet, are left untouched.
        if (ResourceManager.EffectPool.ContainsKey(name))
        {
            GameObject tempObj = ResourceManager.EffectPool[name];
            ParticleLayerSet particleLayer = tempObj.GetComponent<ParticleLayerSet>();
            if (particleLayer != null)
            {
                particleLayer.TargetLayer = baseLayerNumber;
                particleLayer.SetTargetLowLayer();
            }
        }
    }
    private void SetLayer(GameObject obj, int baseLayerNumber)
    {
        if (obj != null)
        {
            ParticleLayerSet particleLayer = obj.GetComponent<ParticleLayerSet>();
            if (particleLayer != null)
            {
                particleLayer.TargetLayer = baseLayerNumber;
                particleLayer.SetTargetLowLayer();
            }
        }

    }
}
public class PlayViewImageController : Singleton<PlayViewImageController>
{
    public bool ContainsKey(string key)
    {
        return ResourceManager.TexturePool.ContainsKey(key);
    }
    public Sprite GetImage(string key)
    {
        // Returns null for a missing key; callers such as ClueUI and ExtraUI assign the result
        // straight to an Image's sprite.
        if (ResourceManager.TexturePool.ContainsKey(key))
        {
            return ResourceManager.TexturePool[key];
        }
        return null;
    }
}
public class PlayViewTextController : Singleton<PlayViewTextController>
{
    public bool ContainsKey(string key)
    {
        return ResourceManager.TextDataPool.ContainsKey(key);
    }
    public string GetTextString(string key)
    {
        if (ResourceManager.TextDataPool.ContainsKey(key))
        {
            // Returns the stored TextData's Value, or null when the key is missing.
            return ResourceManager.TextDataPool[key].Value;
        }
        return null;
    }
    public BrivaRix.HiBase.Common.TextData GetTextData(string key)
    {
        if (ResourceManager.TextDataPool.ContainsKey(key))
        {
            return ResourceManager.TextDataPool[key];
        }
        // A missing key yields a new empty TextData rather than null, unlike GetTextString.
        return new BrivaRix.HiBase.Common.TextData { };
    }
    /// <summary>
    /// Copies only the styles whose flags are set and never changes the text itself. A missing key
    /// or a null entry leaves the label as it was.
    /// </summary>
    public void SetLabelInfo(string key, ref UnityEngine.UI.Text tempLabel, bool needColor = true, bool needFont = true, bool needfontSize = true)
    {
        BrivaRix.HiBase.Common.TextData tempTextData = null;
        if (ResourceManager.TextDataPool.ContainsKey(key))
        {
            tempTextData = ResourceManager.TextDataPool[key];
            if (tempTextData != null)
            {
                if (needColor) tempLabel.color = tempTextData.FontColor;
                if (needFont) tempLabel.font = tempTextData.TextFont;
                if (needfontSize) tempLabel.fontSize = tempTextData.FontSize;
            }
        }

    }

    public Color GetTextColor(string key)
    {
        // White is the fallback for a missing key, whereas GetTextFont falls back to null.
        Color TempColor = Color.white;
        BrivaRix.HiBase.Common.TextData tempTextData = null;
        if (ResourceManager.TextDataPool.ContainsKey(key))
        {
            tempTextData = ResourceManager.TextDataPool[key];
            TempColor = tempTextData.FontColor;
        }
        return TempColor;
    }
    public Font GetTextFont(string key)
    {
        Font tempFont = null;
        BrivaRix.HiBase.Common.TextData tempTextData = null;
        if (ResourceManager.TextDataPool.ContainsKey(key))
        {
            tempTextData = ResourceManager.TextDataPool[key];
            tempFont = tempTextData.TextFont;
        }
        return tempFont;
    }
}
