/*
 * Sends one custom "gameOver" analytics event on Start, with the inspector potion count, a coin
 * count of 100 and a fixed weapon ID.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System.Collections.Generic;

public class Analitic : MonoBehaviour {

  public int totalPotions = 5;
  int totalCoins = 100;
  string weaponID = "Weapon_102";

  void Start () {

    Analytics.CustomEvent("gameOver", new Dictionary<string, object>{
      {"potions", totalPotions }, { "coins",  totalCoins}, {"activeWeapon",  weaponID}
    });

 

  }

}
