/*
 * String-returning builders named for tree refresh, node lookup and text updates, modal windows,
 * speech bubbles and redirects. Parameters are strings, except the bool flag for speech bubbles
 * and the integer width and height for modals. CloseModalWindowFunction has both a no-argument
 * overload and a url overload.
 */
namespace ZenvaLix.Presentation.UI
{
    public interface IJavaScriptFactory
    {
        string CreateJavascript(params string[] parts);
        string ContentFrameFunction(string redirectUrl);
        string ChildNodeAddedFunction();
        string RefreshTree();
        string UpdateNodeText(string nodeId, string newNodeText);
        string UpdateCurrentNodeText(string newNodeText);
        string FindAndSelectNode(string nodeId);
        string CloseModalWindowFunction();
        string CloseModalWindowFunction(string url);
        string ShowSpeechBubbleFunction(bool ok, string header, string body);
        string OpenModalFunction(string url, string header, int width, int height);
        string BuildRefreshScript(string redirectUrl);
        string RefreshChildren();
        string RefreshChildrenFor(string keyValuePairs);
    }
}
