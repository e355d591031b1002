/*
 * Shows one of the knife models in knifes, chosen by the 1-based id in
 * GameManager.instance.activeKnife. The first Knife to wake becomes the static instance that
 * KnifeButton calls.
 */
using System;
using UnityEngine;

namespace App {
    public class Knife : MonoBehaviour {

        public static Knife instance = null;

        public GameObject[] knifes;

        void Awake() {
            if (instance == null) {
                instance = this;
            }
        }

        public void SetActivePlayerKnife() {
            int activeKnife = Convert.ToInt32(GameManager.instance.activeKnife);
            for (int i = 0; i < knifes.Length; i++) {
                if (i == (activeKnife - 1)) {
                    knifes[i].SetActive(true);
                } else {
                    knifes[i].SetActive(false);
                }
            }
        }
    }
}
