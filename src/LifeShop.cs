/*
 * Writes the refill cost into the price text each time the shop is enabled.
 */
using UnityEngine;
using System;
using TMPro;

public class LifeShop : MonoBehaviour {
	public TextMeshProUGUI Price;
	public GameObject BuyLife;
	public int CostIfRefill = 12;

	void OnEnable () {
		Price.text = String.Empty + this.CostIfRefill;
    
	}

}
