/*
 * Holds a public number set in the inspector; the class has no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorsByNumbersCategoryButton : MonoBehaviour
{
	public int number;

}
