// Stands in for the missing Wait type that MainForm.ShowWait names; it has no members.
namespace BRILELIN.UpdateApp
{
    /// <summary>
    /// 等待提示（占位）
    /// </summary>
    public class Wait
    {
    }
}
