// Stand-in for Unity's Standard Assets (UnityStandardAssets.Vehicles.Ball.Ball): not the original, written from its caller BallUserControl.
using UnityEngine;

namespace UnityStandardAssets.Vehicles.Ball
{
    /// <summary>Pushes its Rigidbody the way BallUserControl asks.</summary>
    public class Ball : MonoBehaviour
    {
        public float m_MovePower = 5;
        public float m_JumpPower = 2;

        public void Move(Vector3 moveDirection, bool jump)
        {
            Rigidbody body = GetComponent<Rigidbody>();
            body.AddForce(moveDirection * m_MovePower);
            if (jump)
                body.AddForce(Vector3.up * m_JumpPower, ForceMode.Impulse);
        }
    }
}
