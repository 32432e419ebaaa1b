// Stand-in for the Unity engine: 2D bodies and circle colliders, moved and checked once a frame.
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = value;
        }

        /// <summary>Force times the step's time, over a mass of 1.</summary>
        public void AddForce(Vector2 force) => velocity += force * Time.deltaTime;
    }

    public class Collider2D : Component
    {
        public float radius = 0.5f;
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public static class Physics2D
    {
        public static void IgnoreCollision(Collider2D a, Collider2D b)
        {
            Engine.ignored.Add((a, b));
            Engine.ignored.Add((b, a));
        }

        internal static void Step()
        {
            foreach (var r in Object.FindObjectsOfType<Rigidbody2D>()) r.position += r.velocity * Time.deltaTime;
            var cs = Object.FindObjectsOfType<Collider2D>();
            for (int i = 0; i < cs.Length; i++)
                for (int j = i + 1; j < cs.Length; j++)
                {
                    var pair = (cs[i], cs[j]);
                    // Colliders are circles of the given radius, a field Unity's Collider2D base
                    // class lacks. An overlap only raises OnCollisionEnter2D: nothing is pushed
                    // apart or slowed, unlike in Unity's solver.
                    bool over = (cs[i].GetComponent<Rigidbody2D>() ?? cs[j].GetComponent<Rigidbody2D>()) is not null
                        && !Engine.ignored.Contains(pair)
                        && Vector2.Distance(cs[i].transform.position, cs[j].transform.position) < cs[i].radius + cs[j].radius;
                    if (!over) Engine.touching.Remove(pair);
                    else if (Engine.touching.Add(pair))
                    {
                        Hit(cs[i], cs[j]);
                        Hit(cs[j], cs[i]);
                    }
                }
        }

        static void Hit(Collider2D self, Collider2D other)
        {
            foreach (var b in self.gameObject.components.OfType<MonoBehaviour>().ToList())
                Engine.Call(b, "OnCollisionEnter2D", new Collision2D { gameObject = other.gameObject });
        }
    }
}
