/*
 * A homing missile that unparents itself when enabled, steers its rigidbody toward a target, and
 * explodes on hitting that target or when its lifetime runs out. Once both particle systems
 * finish, it destroys itself.
 */
using UnityEngine;

public class Missile : MonoBehaviour {

    /// <summary>
    /// Number of currently enabled missiles; Missions reads it for the out-of-ammo check.
    /// </summary>
    public static int count = 0;

    public Transform target;

    /// <summary>
    /// -1 means the missile has no lifetime limit.
    /// </summary>
    public float lifeTime = -1.0f;

    public ParticleSystem explosion;
    public ParticleSystem trail;

    public bool arcade;
    private bool collided = false;

    private Quaternion rotation;
    private float angularSpeed;

    void OnEnable() {
        transform.parent = null;
        count++;
    }

    void OnDisable() {
        count--;
    }

    void Update() {

        // After the explosion, the object stays until the trail and explosion particles have died
        // out.
        if (collided) {

            if (!trail.IsAlive() && !explosion.IsAlive()) {
                Destroy(gameObject);
            }

            return;
        }

        if (lifeTime != -1.0f) {
            lifeTime -= Time.deltaTime;
            if (lifeTime <= 0) {
                Explosion();
                return;
            }
        }


        if (!target) {
            return;
        }

        // Saves the rotation before LookAt, so that RotateTowards below turns only part of the way
        // toward the target.
        rotation = transform.rotation;
        transform.LookAt(target);

        // The turn rate grows as the target gets closer: 200 or more units away gives 10 degrees
        // per second, 100 gives 22.5, and 0 gives 60.
        angularSpeed = Vector3.Distance(transform.position, target.position);
        angularSpeed = 200 - angularSpeed;
        angularSpeed = Mathf.Clamp(angularSpeed, 0, 200) / 200;
        angularSpeed *= angularSpeed;
        angularSpeed *= 50;
        angularSpeed += 10;

        // Blends velocity toward 20 units per second along the new facing, and arcade missiles
        // blend at 0.3 of that rate.
        rigidbody.velocity += (transform.forward * 20 - rigidbody.velocity) * Time.deltaTime * Mathf.Min(4, angularSpeed) * (arcade ? 0.3f : 1);
        transform.rotation = Quaternion.RotateTowards(rotation, transform.rotation, angularSpeed * Time.deltaTime);
    }

    void OnCollisionEnter(Collision c) {

        // Collisions with anything other than the target are ignored.
        if (c.transform != target) {
            return;
        }

        c.transform.SendMessage("MissileDamage", SendMessageOptions.DontRequireReceiver);

        Explosion();
    }

    private void Explosion() {
        explosion.Play();
        trail.Stop();

        collided = true;
        rigidbody.velocity = Vector3.zero;
        rigidbody.Sleep();
    }

}
