namespace BrivaRix.CallaVik.WordJumblePlaySDK
{
    /// <summary>
    /// 卡牌网格间距（与 WordItem 预制体 100 x 153 对应）
    /// </summary>
    public class JumbleConfigMgr : Singleton<JumbleConfigMgr>
    {
        public float cellH = 153;
        public float yLen = 20;
        public float onceAdd = 104;
        public float halfAdd = 52;
    }
}
