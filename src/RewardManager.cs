/*
 * Keeps a saved balance per reward type. AddCurrency adds the amount to the stored value, writes
 * it back and logs the new total.
 */
using UnityEngine;

/// <summary>
/// A saved balance per reward type.
/// </summary>
public class RewardManager : MonoBehaviour
{
	public static RewardManager Instance;

	public enum RewardType { Coins, Hints }

	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// Coins gives the key "CurrencyCoins".
	/// </summary>
	public static string BalanceKey(RewardType type)
	{
		return "Currency" + type;
	}

	public void AddCurrency(RewardType type, int amount)
	{
		int balance = PlayerPrefs.GetInt(BalanceKey(type), 0) + amount;
		PlayerPrefs.SetInt(BalanceKey(type), balance);
		Debug.Log("Reward: " + amount + " " + type + ", balance " + balance);
	}
}
