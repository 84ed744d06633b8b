/*
 * Casts LevelManager.instance to Level4Manager and shows its help panel.
 */
using UnityEngine;

public class anim : MonoBehaviour {

	public void Llamar(){
		((Level4Manager)LevelManager.instance).haveHelp.MostrarPanel ();
	}

}
