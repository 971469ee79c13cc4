/*
 * Holding the left mouse button aims the tower at the cursor and fires pooled water, spending one
 * capacity unit per frame. A coroutine adds capacity back while the shared filling flag is set.
 * InitSquirter must run before firing, since it fills capacity and starts that coroutine, and
 * StopSquirter stops it and empties capacity.
 */
using System.Collections;
using UnityEngine;

public class BoolWrapper {
    public bool value;
}

public class Squirter : MonoBehaviour {
    public float capacity, recharge; // Variables about how much water squirter can carry and recharge ability
    public float squirterPower; // Determines how fast water will be thrown
    public Transform squirtTransform, airportTower;
    public Vector2 minMaxRotation;

    private Coroutine rechargeRoutine;

    BoolWrapper filling = new BoolWrapper();

    void Update() {
        if (Input.GetMouseButton(0)) {
            // Stop squirting if the squirting capacity is 0
            if (capacity <= 0) {
                filling.value = false;
                capacity = 0;
                return;
            }
            if (capacity > 0) {
                capacity--;
                // A depth of 25 puts the aim point 25 units in front of the camera.
                var _mousePos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 25));
                airportTower.LookAt(_mousePos);
                float _rot = airportTower.rotation.eulerAngles.y;
                // Keeps only the yaw, adding fixed 90-degree turns on y and z.
                airportTower.rotation = Quaternion.Euler(0, _rot + 90, 90);

                // Each shot gets up to 5 degrees of random yaw either side of the aim direction.
                var _water = ObjectPool.Instance.Instantiate("Water", squirtTransform.position, Quaternion.Euler(0, Random.Range(-5f, 5f) + _rot, 0));
                _water.GetComponent<Water>().SquirtWater(squirterPower);

                ScreensManager.Instance.ChangeCapacity(capacity / Values.capacity);
            }
        } else if (Input.GetMouseButtonUp(0)) {
            filling.value = true;
        }
    }

    IEnumerator Recharge() {
        while (true) {
            // Adds one unit every 1/recharge seconds: with recharge 15 that is about 0.067 s, so
            // an empty tank of 100 refills in about 6.7 s.
            yield return new WaitForSeconds(1f / recharge);
            if (filling.value) {
                capacity++;
                if (capacity >= Values.capacity) {
                    capacity = Values.capacity;
                }

                ScreensManager.Instance.ChangeCapacity(capacity / Values.capacity);
            }
        }
    }

    public void InitSquirter() {
        capacity = Values.capacity;
        recharge = Values.recharge;
        filling.value = true;
        rechargeRoutine = StartCoroutine(Recharge());
    }
    public void StopSquirter() {
        filling.value = false;
        StopCoroutine(rechargeRoutine);
        capacity = 0;
    }
}
