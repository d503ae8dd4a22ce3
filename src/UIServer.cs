using UnityEngine;
using System.Collections.Generic;

public class UIServer : MonoBehaviour {

	public static UIServer main;

	private Dictionary<string, CPanel> panels = new Dictionary<string, CPanel>();
	private string currentPage = string.Empty;

	/// <summary>
	/// The panels are the direct children that carry a CPanel, found by name.
	/// </summary>
	void Awake(){
		main = this;
		panels.Clear();
		foreach(Transform t in transform){
			CPanel panel = t.GetComponent<CPanel>();
			if(panel)panels[t.name] = panel;
		}
	}

	void Start(){
		ShowPage("MainMenu");
	}

	public void ShowPage(string name){
		currentPage = name;
		foreach(KeyValuePair<string, CPanel> pair in panels){
			pair.Value.SetActive(pair.Key == name);
		}
	}

	public string GetCurrentPage(){
		return currentPage;
	}

	public void SetPanelVisible(string name, bool visible){
		if(panels.ContainsKey(name))panels[name].SetActive(visible);
	}
}
