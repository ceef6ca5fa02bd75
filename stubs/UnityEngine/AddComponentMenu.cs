// Stand-in for Unity's AddComponentMenu attribute: an editor menu path, ignored here.
using System;

namespace UnityEngine
{
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}
}
