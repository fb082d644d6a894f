/*
 * Spins a prize wheel with a TweenRotation and awards the chosen prize. ApplyRotation picks a
 * sector by weighted chance, aims the tween at four full turns plus that sector's angle, spends a
 * coin and disables the button. Update pays out and raises OnRouletteStopped once the tween
 * component is no longer enabled. StopRouletteAndGivePrize does the same at once by snapping to
 * the final angle. isToGive makes each spin pay only once.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Roulette class.
/// </summary>
public class Roulette : MonoBehaviour
{
    public delegate void RouletteStoppedEvent();
    public static event RouletteStoppedEvent OnRouletteStopped;

    bool isToRotate; //отвечает за то, чтобы спин происходил во время тача
    bool isToGive; //готовность к раздаче (ждем конца вращения)
    
    float rotationForce; // сила вращения колеса

    public Collider theButton; //кнопка
    public UIButton btnClose;
    
    public AudioClip rollSound;     // плавное вращение колеса рулетки
    public AudioClip getRewardSound; // гэнерал начисление приза

    int destination; //призовой сектор куда нужно попасть при остановке

    public int maxCoins = 4;
    public int coins = 4;

    [Space(5)]
    public GameObject prizePopup; //имя выпавшего приза
    public UILabel prizeTxt; //имя выпавшего приза
    public UI2DSprite prizePic; //имя выпавшего приза

    [HideInInspector]
    public List<RoulettePrize> roulettePrizes;

    TweenRotation tr;

    void Start()
    {
        isToRotate = false;
        tr = GetComponent<TweenRotation>();

        tr.from.z =  0 ;
        // 1440 degrees is four full turns.
        tr.to.z = 1440;
    }

    public void AddCoin(int val)
    {
        coins += val;

        // The button is re-enabled only when coins become positive; this method never disables it.
        if (coins > 0)
        {
            theButton.enabled = true;
        }
    }

    public void DisableButton()
    {
        theButton.enabled = false;
    }

    public void ApplyRotation()
    {
        SoundPlayer.Instance.PlaySound(rollSound);

        // Gives 0 to 99. With chances 30, 30 and 40, a roll of 45 passes 30, stops at the
        // cumulative 60 and picks sector 1. A roll at or above the total of all chances keeps
        // sector 0.
        int rndNumber = Random.Range(0, 100);

        int num = 0;
        destination = 0;

        for (int i = 0; i < roulettePrizes.Count; i++)
        {
            num += roulettePrizes[i].chance;
            if (rndNumber < num)
            {
                destination = i;
                break;
            }
        }
        // The spin starts from the angle of the last result, because the previous end minus 1440
        // is that angle. For example, an end of 1530 gives a start of 90.
        tr.from.z = tr.to.z -1440;
        tr.to.z = 1440 + roulettePrizes[destination].angle;

        tr.ResetToBeginning();
        tr.PlayForward();



        isToGive = true;

        //чтобы не было спама
        coins--;
        theButton.enabled = false;
    }
    private void GivePrize()
    {
        if (AchieveManager.Instance != null){
            AchieveManager.Instance.AddLevel(AchieveManager.TypeAchive.SpinWheel, 1);
        }
        SoundPlayer.Instance.PlaySound(getRewardSound);
        RewardManager.Instance.AddCurrency (roulettePrizes[destination].type, roulettePrizes[destination].num);
    }

    private void Update()
    {
        if (!GetComponent<TweenRotation>().enabled && isToGive)
        {
            isToGive = false;
            GivePrize();
            if (OnRouletteStopped != null)
            {
                OnRouletteStopped();
            }
           
        }
    }

    public void StopRouletteAndGivePrize()
    {
        // Only acts while a spin is still running and unpaid; otherwise the call is ignored.
        if (GetComponent<TweenRotation>().enabled && isToGive)
        {
            isToGive = false;
            GivePrize();
            GetComponent<TweenRotation>().enabled = false;
            transform.localEulerAngles = tr.to;
            // Unlike the path through Update, this one re-enables the button if coins remain.
            theButton.enabled = coins > 0;
            SoundPlayer.Instance.StopOneShotSound(rollSound.name);
            if (OnRouletteStopped != null)
            {
                OnRouletteStopped();
            }
        }
    }
}
