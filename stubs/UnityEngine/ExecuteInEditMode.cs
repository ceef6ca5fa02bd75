// Stand-in for Unity's ExecuteInEditMode attribute: there is no editor here, so it changes nothing.
using System;

namespace UnityEngine
{
	public sealed class ExecuteInEditMode : Attribute
	{
	}
}
