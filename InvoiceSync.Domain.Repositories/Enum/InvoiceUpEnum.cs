namespace InvoiceSync.Domain.Enum
{
    /// <summary>
    /// 上传状态，即 ISFINISHED：0 未完成，1 已完成，2 上传出错
    /// </summary>
    public enum InvoiceUpEnum
    {
        Not = 0,
        Yes = 1,
        Error = 2,
    }
}
