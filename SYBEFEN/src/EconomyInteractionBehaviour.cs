/*
 * Forwards each purchase or ad-reward request to the EconomyManager singleton through
 * parameterless public methods, so UI events can be bound to them. No state is kept here.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class EconomyInteractionBehaviour : MonoBehaviour
{
    public void BuyEnergyPack1()
    {
        EconomyManager.Instance.BuyEnergyPack1();
    }

    public void BuyUnlimitedEnergy()
    {
        EconomyManager.Instance.BuyUnlimitedEnergy();
    }
    public void BuyGroovePack1()
    {
        EconomyManager.Instance.BuyGroovePack1();
    }
    public void BuyGroovePack2()
    {
        EconomyManager.Instance.BuyGroovePack2();
    }

    public void WatchAdForEnergy()
    {
        EconomyManager.Instance.WatchAdForEnergy();
    }
    public void WatchAdForGroove()
    {
        EconomyManager.Instance.WatchAdForGroove();
    }
}
