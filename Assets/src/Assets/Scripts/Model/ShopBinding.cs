/*
 * Serializable inspector record tying a booster type to its shop button, label, price and name.
 */
using System;
using UnityEngine;
using GameModel;

namespace Assets.Scripts.Model
{
[Serializable]
public class ShopBinding
{
    public BoosterType BoosterType;
    public GameObject Button;
    public UILabel Label;
    public int Price;
    public string Name;
}
}
