/*
 * Calls RecoverCar on any collider whose tag contains "CarAI" when it enters this trigger.
 */
using System;
using UnityEngine;

public class CarTailTrigger : MonoBehaviour {
    private void OnTriggerEnter(Collider other) {
        if (other.tag.Contains("CarAI")) {
            other.GetComponent<CarAICtrl>().RecoverCar();
        }
    }
}
