/*
 * Keeps the CPanels under its object by name and shows one page at a time. ShowPage records the
 * name and passes true to the SetActive of that panel and of each panel it lies under, and false
 * to the rest.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIServer : MonoBehaviour {

	public static UIServer main;

	private Dictionary<string, CPanel> panels = new Dictionary<string, CPanel>();
	private string currentPage = string.Empty;

	/// <summary>
	/// The panels are every CPanel below this one, inactive ones included, found by name.
	/// </summary>
	void Awake(){
		main = this;
		foreach(CPanel panel in GetComponentsInChildren<CPanel>(true)){
			panels[panel.name] = panel;
		}
	}

	void Start(){
		ShowPage("MainMenu");
	}

	public void ShowPage(string name){
		currentPage = name;
		CPanel page;
		panels.TryGetValue(name, out page);
		foreach(KeyValuePair<string, CPanel> pair in panels){
			// An unknown name leaves page null, so every panel gets false.
			pair.Value.SetActive(page && page.transform.IsChildOf(pair.Value.transform));
		}
	}

	public string GetCurrentPage(){
		return currentPage;
	}

	public void SetPanelVisible(string name, bool visible){
		if(panels.ContainsKey(name))panels[name].SetActive(visible);
	}
}
