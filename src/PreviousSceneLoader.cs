using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Kept across scenes; the back key closes the popup on top, else opens the previous scene, else
/// quits.
/// </summary>
public class PreviousSceneLoader : MonoBehaviour {
	public static PreviousSceneLoader SharedInstance;
	List<string> loadedScenes = new List<string>();
	GameObject currentUI;
	bool destroyOnBack;

	void Awake () {
		if (null == SharedInstance) {
			DontDestroyOnLoad (gameObject);
			SharedInstance = this;
		} else {
			Destroy (gameObject);
		}
	}

	/// <summary>
	/// Called right after Application.LoadLevel, while the scene being left is still loaded.
	/// </summary>
	public void AddCurrentSceneToLoadedScenes() {
		loadedScenes.Add (Application.loadedLevelName);
	}

	public void setCurrentUI(GameObject ui, bool destroyOnBack) {
		currentUI = ui;
		this.destroyOnBack = destroyOnBack;
	}

	void Update () {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if (currentUI != null && currentUI.activeInHierarchy) {
				if (destroyOnBack) {
					Destroy (currentUI);
				} else {
					currentUI.SetActive (false);
				}
				currentUI = null;
			} else if (loadedScenes.Count > 0) {
				string scene = loadedScenes [loadedScenes.Count - 1];
				loadedScenes.RemoveAt (loadedScenes.Count - 1);
				Time.timeScale = 1;
				Application.LoadLevel (scene);
			} else {
				Application.Quit ();
			}
		}
	}
}
