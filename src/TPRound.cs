/*
 * Spins this object about the forward axis by a fixed step every frame.
 */
using UnityEngine;

public class TPRound : MonoBehaviour {

    private Transform m_tf;
    void Start()
    {
        m_tf = transform;
    }
    void Update()
    {
        m_tf.RotateAround(Vector3.forward,0.035f);
    }
}
