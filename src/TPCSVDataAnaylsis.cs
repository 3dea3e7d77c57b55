/*
 * Component with an empty Start and no other members, so attaching it changes nothing at runtime.
 */
using UnityEngine;

public class TPCSVDataAnaylsis : MonoBehaviour
{
    void Start()
    {
    }
}
