using System.Collections.Generic;

namespace BrivaRix.CallaVik.WordJumblePlaySDK
{
    /// <summary>
    /// 开局布局：按行的格子与主题
    /// </summary>
    public class LayoutUIData
    {
        public List<List<WordCellPlayData>> Map;
        public string ThemeInfo;
    }

    /// <summary>
    /// 交换应答。State 为 false 时显示 ExtraInfo.Map
    /// </summary>
    public class UseKeyUIData
    {
        public bool State;
        public List<WordCellPlayData> Map;
        public UseKeyExtraInfo ExtraInfo;
    }

    /// <summary>
    /// 交换被拒绝时的当前地图
    /// </summary>
    public class UseKeyExtraInfo
    {
        public List<WordCellPlayData> Map;
    }

    /// <summary>
    /// 提示应答
    /// </summary>
    public class HintUIData
    {
        public List<WordCellPlayData> Map;
    }

    /// <summary>
    /// 超级提示应答
    /// </summary>
    public class SuperHintUIData
    {
        public List<WordCellPlayData> Map;
    }

    /// <summary>
    /// 线索应答
    /// </summary>
    public class ClueUIData
    {
        public string ThemeInfo;
    }
}
