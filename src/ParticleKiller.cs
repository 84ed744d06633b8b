using UnityEngine;
//Este script sirve para hacer destruir una particula luego de un tiempo

public class ParticleKiller : MonoBehaviour 
	{
	void Start () 
		{
		//Al iniciar este script se usa Destroy para que se auto destruya luego de un segundo
		Destroy (gameObject,1.0f);

		}
}
