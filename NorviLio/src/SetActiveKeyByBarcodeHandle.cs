namespace NorviLio
{
    /// <summary>
    /// 扫码结果回调：Form_Scanner 和 Form_Camera2 把读到的离线激活码交给激活码窗口。
    /// </summary>
    public delegate void SetActiveKeyByBarcodeHandle(string key);
}
