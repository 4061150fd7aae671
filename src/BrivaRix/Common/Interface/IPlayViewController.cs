/*
 * Shell-side contract: Init passes the callback interface and the rules controller, followed by
 * ShowPlayWindow and Close.
 */
using BrivaRix.CallaVik.Controller;

namespace BrivaRix.Common.Interface
{
    /// <summary>
    /// 外壳调用玩法界面的接口
    /// </summary>
    public interface IPlayViewController
    {
        void Init(IPlayController playController, PlayController gamePlayCtrl);
        void ShowPlayWindow();
        void Close();
    }
}
