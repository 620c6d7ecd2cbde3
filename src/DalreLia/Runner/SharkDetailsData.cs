/*
 * Holds a shark's serialized facts and returns a fact's text by its ID.
 */
using UnityEngine;

using Resource;
using Resource.Properties;


namespace DalreLia.Runner {
[System.Serializable]
public class SharkDetailsData {

	[System.Serializable]
	public class SharkFact {
		
		[SerializeField]
		private string id;

		[SerializeField]
		private string text;


		public string ID {
			get { return id; }
		}

		public string Text {
			get { return text; }
		}
	}

	[SerializeField]
	private SharkDetailsData.SharkFact[] facts;

	public SharkDetailsData.SharkFact[] Facts {
		get { return facts; }
	}

	public string GetSharkFact(string aID) {
		SharkDetailsData.SharkFact sharkFact = System.Array.Find(facts, delegate(SharkDetailsData.SharkFact f) {
			return f.ID == aID;
		});
		// Array.Find returns the first match, so with duplicate IDs the earlier fact wins; with no
		// match this returns null.
		return sharkFact != null ? sharkFact.Text : null;
	}
}

}
