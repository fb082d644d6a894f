/*
 * Each Change call shows the next sprite, wrapping from last to first.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeSprite : MonoBehaviour {
	public int counter;
	public UI2DSprite btn;
	public Sprite[] sprites;
	public void Change(){
		if(counter < sprites.Length-1){
			counter++;
		}else{
			counter = 0;
		}

		btn.sprite2D = sprites[counter];
	}
}
