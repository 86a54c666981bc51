/*
 * Shows one weapon model from Skin at a time and switches it with the touchpad: an Up touch steps
 * to the next entry and a Down touch to the previous one, and both wrap around. Start hides every
 * entry, shows the first and subscribes the handler, which OnDestroy removes.
 */
using System;
using UnityEngine;

public class Fire : MonoBehaviour
{
    public GameObject[] Skin;
    private int amountWeapons;

    public int Weapon;
      





    public GameObject Pla;

    void Start()
    {
        DeactivateAllWeapons();

        Skin[0].SetActive(true);

        OVRTouchpad.Create();
        OVRTouchpad.TouchHandler += HandleTouchHandler;
    }

    // The touchpad event is static, so the handler goes with this object.
    void OnDestroy()
    {
        OVRTouchpad.TouchHandler -= HandleTouchHandler;
    }


    void HandleTouchHandler(object sender, EventArgs e)
    {
        OVRTouchpad.TouchArgs touchArgs = (OVRTouchpad.TouchArgs)e;
        if(touchArgs.TouchType == OVRTouchpad.TouchEvent.Up)
        {
            DeactivateAllWeapons();
            Weapon++;
            // With three entries, Weapon 2 steps to 3 and wraps to 0.
            if (Weapon >= Skin.Length)
            {
                Weapon = 0;
            }
            Skin[Weapon].SetActive(true);

            // Only the Up branch re-enables the first three children, so every Skin entry needs at
            // least three.
            Skin[Weapon].transform.GetChild(0).gameObject.SetActive(true);
            Skin[Weapon].transform.GetChild(1).gameObject.SetActive(true);
            Skin[Weapon].transform.GetChild(2).gameObject.SetActive(true);

        }
        if(touchArgs.TouchType == OVRTouchpad.TouchEvent.Down)
        {
            DeactivateAllWeapons();
            Weapon--;
            if (Weapon < 0)
            {
                Weapon = Skin.Length - 1;
            }
            Skin[Weapon].SetActive(true);


        }


    }

    void DeactivateAllWeapons()
    {
        for (int i = 0; i < Skin.Length; i++)
        {
            Skin[i].SetActive(false);
        }
    }
}
