namespace GooglePlayGames
{
    using System;
    
    /// <summary>
    /// Report progress delegate.
    /// </summary>
    internal delegate void ReportProgress(string id, double progress, Action<bool> callback);
}
