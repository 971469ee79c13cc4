/*
 * Pooled water projectile: it is launched by a force, pushes any zombie it touches and deactivates
 * itself, returning to the pool, when it leaves the screen-bounds trigger.
 */
using UnityEngine;

public class Water : MonoBehaviour {
    public float power;

    private Rigidbody rb;

    private void Awake() {
        rb = GetComponent<Rigidbody>();
    }

    private void OnEnable() {
        power = Values.power;
    }

    public void SquirtWater(float squirterPower) {
        rb.AddForce(transform.forward * squirterPower);
    }

    private void OnTriggerEnter(Collider other) {
        if (other.CompareTag("Zombie")) {
            other.attachedRigidbody.AddForce(transform.forward * power);
        }
    }

    private void OnTriggerExit(Collider other) {
        if (other.CompareTag("ScreenColliders")) {
            gameObject.SetActive(false);
            // Velocity is cleared so the next reuse from the pool starts at rest before
            // SquirtWater adds its force.
            rb.velocity = Vector3.zero;
        }
    }
}
