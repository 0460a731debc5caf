namespace Torradex.Winform.Contorls.Reporter
{
    /// <summary>
    /// 保存报表事件。
    /// </summary>
    /// <param name="sender">事件发起者。</param>
    /// <param name="e">事件参数。</param>
    public delegate void SaveReportEventHander(object sender, SaveReportEventArgs e);
}
