using UnityEngine;

/// <summary>
/// Builds the wheel at Start. For each item it instantiates prefab as a child of roulette, rotated
/// to the item's sector, initializes its RoulettePrize and appends it to roulette.roulettePrizes in
/// item order. With useRandomValues, the chances are made equal and the quantities random.
/// </summary>
public class RouletteManager : MonoBehaviour {

    public GameObject prefab;
    [System.Serializable]
    public class RouletteItem
    {
        public RewardManager.RewardType type;
        public Sprite sprite;
        public int chance = 10;
        public int quantity = 5;

        public int randomMultiplier = 10;
        public Vector2 randomValues = new Vector2 (10,200);
        public void SetRandomQuantity ()
        {
            // The cast truncates before the multiplication, so a roll of 57.8 gives 57 * 10 = 570.
            quantity = (int)Random.Range (randomValues.x, randomValues.y) * randomMultiplier;
        }
    }
    public Roulette roulette;
    public RouletteItem[] items;

    public bool useHalfOffset = true;
    public bool useRandomValues = true;


    void Start ()
    {

        int num = 0;

        foreach (RouletteItem item in items)
        {
            if (useRandomValues)
            {
                // Integer division of the 100 percent: 3 items get 33 each, leaving a total of 99.
                item.chance = (int)(100f / items.Length);
                item.SetRandomQuantity();
            }
            float angle = 360f * (num / (float)items.Length);
            if (useHalfOffset)
            {
                // With 4 items the angles are 0, 90, 180 and 270, and the half offset turns them
                // into 45, 135, 225 and 315.
                angle += 360f * (1f / items.Length) * .5f;
            }
            GameObject prize = Instantiate(prefab, roulette.gameObject.transform.position, Quaternion.Euler(0, 0, -angle), roulette.gameObject.transform);
            prize.name = "Prize" + (num + 1);
            RoulettePrize prizeInfo = prize.GetComponent<RoulettePrize>();
            prizeInfo.ItemInit (item.type, item.chance, angle, item.sprite, item.quantity);
            roulette.roulettePrizes.Add(prizeInfo);
            num++;
        }

    }

    
}
