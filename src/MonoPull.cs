/*
 * A pool keyed by child name. Each child of this object is a group whose first child is a template
 * and whose other children are reusable instances. Pop hands out the first inactive instance, or
 * clones the template under the same parent when all are in use. Return marks an instance inactive
 * and hides it. Init must run before the other methods, and GameManager's Awake calls it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MonoPull : MonoBehaviour
{
	public static MonoPull Instance;
	#region Fields
	Dictionary<string, List<PullNode>> pools;
	Dictionary<string, GameObject> templates;
	#endregion


	#region Methods

	public void Init()
	{
		Instance = this;
		pools = new Dictionary<string, List<PullNode>>();
		templates = new Dictionary<string, GameObject>();
		for(int i = 0; i < transform.childCount; i++)
		{
			var group = transform.GetChild(i);
			pools.Add(group.name, new List<PullNode>());
			// Each group needs at least one child for the template, and group names must be unique
			// or Add throws ArgumentException.
			templates.Add(group.name, group.GetChild(0).gameObject);
			for(int j = 1; j < group.childCount; j++)
			{
				// Pooled nodes start as free, whatever their GameObject's current active state.
				pools[group.name].Add(new PullNode {obj = group.GetChild(j).gameObject});
			}
		}
	}

	public GameObject Pop(string key)
		{
			// An unknown key throws KeyNotFoundException; the template itself is never handed out.
			var node = pools[key].Find(x => !x.active);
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
			var node = pools[key].Find(x => x.obj == obj);
			node.active = false;
			node.obj.SetActive(false);
		}
		
		/// <summary>
		/// Finds the key by searching every pool; First throws if the object belongs to none of
		/// them.
		/// </summary>
		public void Return(GameObject obj)
		{
			string key = pools.First(x => !(x.Value.Find(y => y.obj == obj) == null)).Key;
			Return(obj, key);
		}

		private PullNode Extend(string key)
		{
			//Instantiate new and return
			var go = Instantiate(templates[key]);
			go.transform.SetParent(templates[key].transform.parent);
			var node = new PullNode {obj = go};
			pools[key].Add(node);
			return node;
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
