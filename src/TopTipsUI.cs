using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 顶部栏：金币与返回主页按钮
/// </summary>
public class TopTipsUI : MonoBehaviour
{
    /// <summary>
    /// The last top bar that woke up.
    /// </summary>
    public static TopTipsUI Instance;
    /// <summary>
    /// 金币图标，飞金币的终点
    /// </summary>
    public Transform GoldTransform;
    public Text GoldLabel;
    public Button HomeBtn;

    public enum TopTipUIType
    {
        LevelUI,
    }

    public class TopTipsUIData
    {
    }

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// The level screen shows the home button.
    /// </summary>
    public void InitUI(TopTipUIType type)
    {
        HomeBtn.gameObject.SetAct(type == TopTipUIType.LevelUI);
    }

    public void SetGoleCount(int count)
    {
        GoldLabel.text = count.ToString();
    }

    /// <summary>
    /// true makes the buttons not interactable.
    /// </summary>
    public void ShiledButtonClick(bool state)
    {
        HomeBtn.interactable = !state;
    }

    public void OnClickHome()
    {
        MonoSingleton<PlayViewController>.Instance.GoHome();
    }
}
