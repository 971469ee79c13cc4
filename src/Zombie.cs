/*
 * Moves each frame toward the squirter while facing it; touching the squirter ends the game, and
 * leaving the screen-bounds trigger deactivates the zombie and counts a kill.
 */
using UnityEngine;

public class Zombie : MonoBehaviour {
    public float speed;
    private Rigidbody rb;

    private void Awake() {
        rb = GetComponent<Rigidbody>();
    }

    void OnEnable() {
        // Mass is reset on each activation from the pool, so a changed Values.zombieMass takes
        // effect on reuse.
        rb.mass = Values.zombieMass;
    }

    void Update() {
        var _squirter = GameManager.Instance.squirter.transform;

        transform.LookAt(_squirter);

        rb.MovePosition(Vector3.MoveTowards(rb.position, _squirter.position, speed * Time.deltaTime));
    }

    private void OnCollisionEnter(Collision coll) {
        if (coll.rigidbody != null && coll.rigidbody.CompareTag("Squirter")) {
            GameManager.Instance.GameOver();
        }
    }


    private void OnTriggerExit(Collider other) {
        if (other.CompareTag("ScreenColliders")) {
            rb.velocity = Vector3.zero;
            gameObject.SetActive(false);
            GameManager.Instance.ZombieKilled();
        }
    }
}
