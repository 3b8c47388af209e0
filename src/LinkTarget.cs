namespace FineReader.Setup.UI
{
    /// <summary>
    /// Pages that TORLATIXLinks opens.
    /// </summary>
    enum LinkTarget
    {
        PrivacyPolicy,
        Uninstall,
        OnlineHelp
    }

    /// <summary>
    /// Online help topics that TORLATIXLinks opens.
    /// </summary>
    enum LinkOnlineHelpTopic
    {
        ContentOverview
    }
}
