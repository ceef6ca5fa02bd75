using UnityEngine;

/// <summary>
/// The loading scene's component: set TARGET_SCENE, load the loading scene, and it loads the
/// target by its build index.
/// </summary>
public class GameLoadingSceneControl : MonoBehaviour {

	public static GameScenes TARGET_SCENE = GameScenes.MAINMENU;

	void Start ()
	{
		Application.LoadLevel ((int)TARGET_SCENE);
	}
}
