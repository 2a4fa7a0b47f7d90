// Stand-in for the impulse of a physics contact (not Unity's code): plain, the momentum of the other body relative to
// this one, which is what stopping it takes.
namespace UnityEngine
{
    public partial class Collision
    {
        public Vector3 impulse => relativeVelocity * (rigidbody != null ? rigidbody.mass : 1);
    }
}
