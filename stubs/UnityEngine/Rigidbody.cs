// Stands in for Unity's UnityEngine.Rigidbody: a body whose position is its GameObject's; no physics step runs here.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 position
        {
            get => transform.position;
            set => transform.position = value;
        }
    }
}
