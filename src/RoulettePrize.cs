using UnityEngine;

/// <summary>
/// Shows one wheel sector's reward amount and sprite, and holds the type, chance and angle that
/// Roulette uses to pick and pay a prize. Awake displays the inspector values, and ItemInit
/// replaces them with values RouletteManager generates.
/// </summary>
public class RoulettePrize : MonoBehaviour
{
    public RewardManager.RewardType type;
    public float angle;

    public Sprite sprite;
    public UI2DSprite portrait;
    
    public int num;                       //сколько монет выпадает
    public UILabel text;                        //текст

    public int chance = 10;

    private void Awake()
    {
        text.text = num.ToString("0");

        portrait.sprite2D = sprite;
    }

    public void ItemInit  (RewardManager.RewardType _type,int _chance, float _angle, Sprite _sprite, int _num)
    {
        text.text = _num.ToString("0");
        portrait.sprite2D = _sprite;
        type = _type;
        chance = _chance;
        angle = _angle;
        sprite = _sprite;
        num = _num;
    }

}
