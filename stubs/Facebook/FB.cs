// Stand-in for the Facebook SDK's FB: no network; Init calls back, Login succeeds, Feed and ActivateApp log; each call logs "[facebook] ...".
using System.Collections.Generic;
using UnityEngine;

namespace Facebook
{
	public static class FB
	{
		public static bool IsLoggedIn;

		public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null)
		{
			Debug.Log("[facebook] init");
			if (onInitComplete != null) onInitComplete();
		}

		public static void ActivateApp()
		{
			Debug.Log("[facebook] activate app");
		}

		public static void Login(string scope = "", FacebookDelegate callback = null)
		{
			Debug.Log("[facebook] login " + scope);
			// Login always succeeds at once and calls back with a logged-in result, unlike the
			// Facebook SDK, where the player sees a dialog and may cancel or fail.
			IsLoggedIn = true;
			if (callback != null) callback(new FBResult("{\"is_logged_in\":true}"));
		}

		public static void Feed(string toId = "", string link = "", string linkName = "", string linkCaption = "", string linkDescription = "",
			string picture = "", string mediaSource = "", string actionName = "", string actionLink = "", string reference = "",
			Dictionary<string, string[]> properties = null, FacebookDelegate callback = null)
		{
			Debug.Log("[facebook] feed " + linkName + " | " + linkCaption + " | " + linkDescription + " | " + link + " | " + picture);
			if (callback != null) callback(new FBResult("{\"id\":\"local_post\"}"));
		}
	}
}
