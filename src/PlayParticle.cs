/*
 * Spawns the particle prefab at a given point with z forced to -1; PlayBelow also sets its
 * renderer's sorting order to 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayParticle : MonoBehaviour {

	public GameObject particlePrefab;
	public GameObject level;

	public void Play(Vector3 position){
		position.z = -1;
		Instantiate(particlePrefab, position, Quaternion.identity);
	}

	public void PlayBelow(Vector3 position){
		position.z = -1;
		GameObject particle = Instantiate(particlePrefab, position, Quaternion.identity);
		particle.GetComponent<ParticleSystemRenderer> ().sortingOrder = 0;
	}


}
