/*
 * Holds a sprite array on a prefab loaded from Resources.
 */
using UnityEngine;

public class SelectSpritesHelper : MonoBehaviour {

    public Sprite[] itemsSprites;

}
