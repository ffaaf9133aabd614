namespace BRILELIN.UpdateApp
{
    /// <summary>
    /// 等待提示：MainForm.ShowWait 的参数，没有成员
    /// </summary>
    public class Wait
    {
    }
}
