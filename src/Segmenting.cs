using UnityEngine;

/// <summary>
/// Owns the sequin pattern: puts pictures, tints and the sequin shape on its sequins.
/// </summary>
public class Segmenting : MonoBehaviour
{
	public static Segmenting I;

	// The pattern whose children are the sequins.
	public GameObject def;

	[Header("Shapes, by the number saved under SequinsMask")]
	public Texture2D[] masks;
	public Texture2D[] masks2;
	public Texture2D[] shadows;

	void Awake()
	{
		I = this;
	}

	/// <summary>
	/// Puts the picture and tint on one side (child 0 or 1) of every sequin.
	/// </summary>
	public void SetTexture(Texture2D tex, int side, Color color)
	{
		foreach (Sequin sequin in def.GetComponentsInChildren<Sequin>(true)) {
			Material material = sequin.transform.GetChild(side).GetComponent<MeshRenderer>().sharedMaterial;
			material.mainTexture = tex;
			material.color = color;
		}
	}

	/// <summary>
	/// Puts the sequin shape on both sides and its shadow on the shadows.
	/// </summary>
	public void SetMask(Texture2D mask, Texture2D mask2, Texture2D shadow)
	{
		foreach (Sequin sequin in def.GetComponentsInChildren<Sequin>(true)) {
			sequin.transform.GetChild(0).GetComponent<MeshRenderer>().sharedMaterial.SetTexture("_Mask", mask);
			sequin.transform.GetChild(1).GetComponent<MeshRenderer>().sharedMaterial.SetTexture("_Mask", mask2);
			foreach (GameObject s in sequin.shadows) {
				s.GetComponent<MeshRenderer>().sharedMaterial.mainTexture = shadow;
			}
		}
	}

	/// <summary>
	/// Shows the pattern with every sequin, in the shape saved under "SequinsMask".
	/// </summary>
	public void ChangePattern()
	{
		def.SetActive(true);
		int shape = PlayerPrefs.GetInt("SequinsMask", 0);
		if (shape >= 0 && shape < masks.Length) {
			SetMask(masks[shape], masks2[shape], shadows[shape]);
		}
	}

	public void SwitchOffPatterns()
	{
		def.SetActive(false);
	}
}
