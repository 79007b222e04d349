/*
 * Spawns a friction effect at the first contact point when the object named "Car" hits a rigidbody
 * named "CarAI". The contact count check guards against collisions with no contacts.
 */
using System;
using UnityEngine;

public class CarCollider : MonoBehaviour {
    private void OnCollisionEnter(Collision collision) {
        if (collision.rigidbody != null && collision.rigidbody.name.Equals("CarAI") && transform.name.Equals("Car")) {
            if (collision.contacts.Length > 0) {
                StartCoroutine(EffectManager.ShowFrictByCarEffect(collision.contacts[0].point));
            }
        }
    }
}
