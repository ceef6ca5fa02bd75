// Stand-in for the Facebook SDK's FBResult: a call's answer text and error (null on success).
namespace Facebook
{
	public class FBResult
	{
		public string Text;
		public string Error;

		public FBResult(string text, string error = null) { Text = text; Error = error; }
	}
}
