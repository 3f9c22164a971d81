// Stand-in for the libraries that come with the game engine (not those libraries): the script
// language's growable Array, and the Boo.Lang namespace that some scripts name.
using System.Collections;
using System.Collections.Generic;

namespace UnityScript.Lang {

	public class Array : IEnumerable {
		readonly List<object> items = new List<object>();

		public void Add(params object[] values) { items.AddRange(values); }
		public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
	}
}

namespace Boo.Lang {

	/// <summary>The scripts only name this namespace.</summary>
	public static class Builtins { }
}
