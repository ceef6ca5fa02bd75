// Stand-in for the Facebook SDK's callback delegates: init done, game hidden/shown, and a call's result.
namespace Facebook
{
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);
	public delegate void FacebookDelegate(FBResult result);
}
