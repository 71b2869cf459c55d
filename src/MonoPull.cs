using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Pool keyed by child name. Each group's first child is the template, and the rest are ready
/// instances.
/// </summary>
public class MonoPull : MonoBehaviour
{
	public static MonoPull Instance;
	#region Fields
	Dictionary<string, List<PullNode>> hash;
	Dictionary<string, GameObject> aux;
	#endregion


	#region Methods

	public void Init()
	{
		Instance = this;
		hash = new Dictionary<string, List<PullNode>>();
		aux = new Dictionary<string, GameObject>();
		for(int i = 0; i < transform.childCount; i++)
		{
			var x = transform.GetChild(i);
			hash.Add(x.name, new List<PullNode>());
			// Every group child needs at least one child to act as the template.
			aux.Add(x.name, x.GetChild(0).gameObject);
			for(int j = 1; j < x.childCount; j++)
			{
				hash[x.name].Add(new PullNode {obj = x.GetChild(j).gameObject});
			}
		}
	}

	public GameObject Pop(string key)
		{
			// When no idle node exists, the pool grows with a clone of the template.
			var node = hash[key].Find(x => !x.active);
			if(node == null)
			{
				node = Extend(key);
			}
			node.active = true;
			node.obj.SetActive(true);
			return node.obj;
		}

		public void Return(GameObject obj, string key)
		{
			// An object that is not in the key's list gives a null node and throws.
			var node = hash[key].Find(x => x.obj == obj);
			node.active = false;
			node.obj.SetActive(false);
		}
		
		public void Return(GameObject obj)
		{
			// Searches every group; throws if the object belongs to none.
			string key = hash.First(x => !(x.Value.Find(y => y.obj == obj) == null)).Key;
			Return(obj, key);
		}

		private PullNode Extend(string key)
		{
			//Instantiate new and return
			var go = Instantiate(aux[key]);
			go.transform.SetParent(aux[key].transform.parent);
			var pn = new PullNode {obj = go};
			hash[key].Add(pn);
			return pn;
		}

		#endregion
		#region Inner classes

		class PullNode
		{
			public GameObject obj;
			public bool active;
		}

		#endregion
}
