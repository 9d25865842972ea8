// Stand-in for the Unity engine: gravity, rigid bodies and flat ground. No rotation, friction, drag or other shapes.
namespace UnityEngine
{
    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        /// <summary>
        /// One fixed step: each non-kinematic body gains gravity and moves by its velocity; one that reaches
        /// the top of a Collider's object is held on it with no downward speed and gets OnCollisionStay.
        /// </summary>
        internal static void Simulate(float step)
        {
            foreach (GameObject body in Engine.objects.ToArray())
            {
                Rigidbody rigidbody = body.GetComponent<Rigidbody>();
                if (!body.activeSelf || rigidbody == null || rigidbody.isKinematic)
                    continue;
                rigidbody.velocity += gravity * step;
                body.transform.position += rigidbody.velocity * step;
                foreach (GameObject ground in Engine.objects.ToArray())
                {
                    if (!ground.activeSelf || ground.GetComponent<Collider>() == null || body.transform.position.y > ground.transform.position.y)
                        continue;
                    body.transform.position.y = ground.transform.position.y;
                    rigidbody.velocity.y = Mathf.Max(rigidbody.velocity.y, 0);
                    foreach (Component component in body.components.ToArray())
                        if (component is MonoBehaviour behaviour && behaviour.isActiveAndEnabled)
                            Engine.Send(behaviour, "OnCollisionStay", new Collision(ground));
                }
            }
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool isKinematic;
        public float drag;
        public float angularDrag;
    }

    public class Collider : Component { }

    public class Collision
    {
        public readonly GameObject gameObject;

        public Collision(GameObject gameObject)
        {
            this.gameObject = gameObject;
        }
    }
}
