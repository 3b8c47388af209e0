namespace FineReader.Setup.UI
{
    /// <summary>
    /// A wizard page. Model.PageExit calls ValidateModel before leaving the page with Next; a
    /// UserMessageException keeps the user on the page.
    /// </summary>
    public interface IPage
    {
        void ValidateModel();
    }
}
