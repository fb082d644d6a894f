/*
 * Sets the renderer's sorting order once on Awake. It keeps the particles moving during a pause:
 * while timeScale is near zero, each frame advances them by unscaled time.
 */
using UnityEngine;

public class ParticleNoTimeScale : MonoBehaviour {
    public int sortingOrder = 1;
	private ParticleSystem particle;
	private ParticleSystemRenderer psRenderer;

	void Awake() {
		particle = GetComponent<ParticleSystem> ();
		psRenderer = GetComponent<ParticleSystemRenderer> ();
        psRenderer.sortingOrder = sortingOrder;
	}

	void Update() {
		if (Time.timeScale < 0.01f) {
			particle.Simulate(Time.unscaledDeltaTime, true, false);		
		}
    }
}
