using System.Collections.Generic;
using UnityEngine;

// Component on "GUI Root": finds the GUI objects under it by name, inactive ones too (nearest level first).
public class Transitions : MonoBehaviour
{
	public GameObject getScreen(string name)
	{
		return find(transform, name);
	}

	public GameObject getCase(string name)
	{
		return find(transform, name);
	}

	public GameObject getTab(string name)
	{
		return find(transform, name);
	}

	public GameObject getDoilogue(string name)
	{
		return find(transform, name);
	}

	public GameObject getButton(GameObject screen, string name)
	{
		return find(screen.transform, name);
	}

	// The HO item name slots: the children of "Item List", in order.
	public List<GameObject> getItemList()
	{
		List<GameObject> items = new List<GameObject>();
		foreach (Transform child in find(transform, "Item List").transform)
			items.Add(child.gameObject);
		return items;
	}

	static GameObject find(Transform root, string name)
	{
		Queue<Transform> open = new Queue<Transform>();
		open.Enqueue(root);
		while (open.Count > 0)
		{
			foreach (Transform child in open.Dequeue())
			{
				if (child.name == name)
					return child.gameObject;
				open.Enqueue(child);
			}
		}
		return null;
	}
}
